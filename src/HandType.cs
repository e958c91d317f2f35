/// <summary>
/// The type of a three-card hand. A lower value is the stronger type: the code takes Mathf.Min
/// of two types as the higher one and sorts hands by (int)typeOfHand.
/// </summary>
public enum HandType
{
    Trio,
    StraightFlush,
    Straight,
    Flush,
    PairOfTwos,
    HighCards
}
