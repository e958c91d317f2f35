/*
 * Models a playing card as an integer rank plus a suit stored as the suit enum's name, with None
 * as value zero in both enums. Cards sort by rank alone, so two cards of equal rank but different
 * suits compare as equal. Only isInHand can be changed after construction.
 */
using System;

public enum RankType {
	None,
	Ace,
	Two,
	Three,
	Four,
	Five,
	Six,
	Seven,
	Eight,
	Ten,
	Nine,
	Eleven,
	Twelve,
	Thirtheen
}

public enum SuitType {
	None,
	Heart,
    Spade,
	Diamond,
	Club
}

public class Card : System.IComparable {

    public Card(int rank, string suit)
    {
        this.Suit = suit;
        this.Rank = rank;
        this.isInHand = false;
    }

    /// <summary>
    /// The default card has rank 0 and suit text "None", a value the deck builder never produces.
    /// </summary>
    public Card()
        : this(0, SuitType.None.ToString())
    {
        
    }

    public int CompareTo(object o)
    {
        if (o is Card)
        {
            Card other = (Card)o;
            if (this.Rank < other.Rank)
            {
                return -1;
            }
            else if (this.Rank > other.Rank)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
        else
        {
            throw new System.ArgumentException("Object is not a Card");
        }
    }

    public override string ToString()
    {
        return this.Rank + " " + this.Suit;
    }

    public string Suit
    {
        get;
        private set;
    }

    public int Rank
    {
        get;
        private set;
    }

    public bool isInHand
    {
        get;
        set;
    }

    public int GetCardWeight()
    {
        // Ace has enum value 1 but weighs 40, above any other rank; a Five weighs 5.
        return (this.Rank == (int)RankType.Ace)? 40 : this.Rank;
    }

}
