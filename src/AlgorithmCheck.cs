/*
 * Reads nine cards from UI dropdowns as three three-card throws, classifies each throw into a
 * HandType and decides which throw wins, writing "FirstThrow", "SecondThrow" or "ThirdThrow" into
 * the Winner text. check is the entry point: it builds the hands, sets their typeOfHand, then
 * calls ShowCurrentHandResult, which depends on that classification because every comparison
 * starts from typeOfHand. Hand types are ranked by their integer value, the smallest value being
 * the strongest; within one type, Flush, PairOfTwos and HighCards go through GetWinningHand while
 * the other types compare GetHandWeight directly, and in both paths the later throw wins a tie.
 * Each throw maps to a seat: the first to the player left of the current one, the second to the
 * player right, the third to the current player, resolved through GameManager.instance.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class AlgorithmCheck : MonoBehaviour
{
    /// <summary>
    /// Replaced by a new Guest player on every check call and passed on as the current player, so
    /// it is a new object each time and not GameManager.instance.user.
    /// </summary>
    public static Player user;
    public Color firstTh;
    public Color secTh;
    public Color thrdTh;
    /// <summary>
    /// Rank dropdowns feed their selected index straight into Card as the rank; suit dropdowns go
    /// through getSuit, so their options must be ordered Heart, Spade, Diamond, Club.
    /// </summary>
    public Dropdown FirstThrow_Card_1_Rank;
    public Dropdown FirstThrow_Card_1_Suit;
    public Dropdown FirstThrow_Card_2_Rank;
    public Dropdown FirstThrow_Card_2_Suit;
    public Dropdown FirstThrow_Card_3_Rank;
    public Dropdown FirstThrow_Card_3_Suit;

    public Dropdown SecondThrow_Card_1_Rank;
    public Dropdown SecondThrow_Card_1_Suit;
    public Dropdown SecondThrow_Card_2_Rank;
    public Dropdown SecondThrow_Card_2_Suit;
    public Dropdown SecondThrow_Card_3_Rank;
    public Dropdown SecondThrow_Card_3_Suit;

    public Dropdown ThirdThrow_Card_1_Rank;
    public Dropdown ThirdThrow_Card_1_Suit;
    public Dropdown ThirdThrow_Card_2_Rank;
    public Dropdown ThirdThrow_Card_2_Suit;
    public Dropdown ThirdThrow_Card_3_Rank;
    public Dropdown ThirdThrow_Card_3_Suit;
    /// <summary>
    /// Overwritten with new hands on every check call.
    /// </summary>
    public Hand FirstThrow = new Hand();
    public Hand SecondThrow = new Hand();
    public Hand ThirdThrow = new Hand();

    /// <summary>
    /// Cleared at the start of each evaluation and then set to the winning throw's name; it must be
    /// assigned in the Inspector, or ShowCurrentHandResult fails on its first access.
    /// </summary>
    public Text Winner;

    private void Start()
    {
    }


    private void ShowWinner(Color winnercolor)
    {
        winnercolor = new Color32(0, 148, 32, 255);
    }


    /// <summary>
    /// Builds the three hands from the current dropdown selections, classifies them and evaluates
    /// the winner; it reads the dropdowns on each call, so it reflects whatever is selected at that
    /// moment.
    /// </summary>
    public void check()
    {
        var card1 = new Card(FirstThrow_Card_1_Rank.value, getSuit(FirstThrow_Card_1_Suit.value));
        var card2 = new Card(FirstThrow_Card_2_Rank.value, getSuit(FirstThrow_Card_2_Suit.value));
        var card3 = new Card(FirstThrow_Card_3_Rank.value, getSuit(FirstThrow_Card_3_Suit.value));
        var card4 = new Card(SecondThrow_Card_1_Rank.value, getSuit(SecondThrow_Card_1_Suit.value));
        var card5 = new Card(SecondThrow_Card_2_Rank.value, getSuit(SecondThrow_Card_2_Suit.value));
        var card6 = new Card(SecondThrow_Card_3_Rank.value, getSuit(SecondThrow_Card_3_Suit.value));
        var card7 = new Card(ThirdThrow_Card_1_Rank.value, getSuit(ThirdThrow_Card_1_Suit.value));
        var card8 = new Card(ThirdThrow_Card_2_Rank.value, getSuit(ThirdThrow_Card_2_Suit.value));
        var card9 = new Card(ThirdThrow_Card_3_Rank.value, getSuit(ThirdThrow_Card_3_Suit.value));

        // Cards are grouped in dropdown order: cards 1 to 3 form the first throw, 4 to 6 the
        // second and 7 to 9 the third.
        FirstThrow = new Hand(card1, card2, card3);
        SecondThrow = new Hand(card4, card5, card6);
        ThirdThrow = new Hand(card7, card8, card9);

        // Classification must come before ShowCurrentHandResult, since every branch there compares
        // typeOfHand.
        FirstThrow.typeOfHand = GetHandType(FirstThrow);
        SecondThrow.typeOfHand = GetHandType(SecondThrow);
        ThirdThrow.typeOfHand = GetHandType(ThirdThrow);

        Debug.LogWarning("Throw 1: " + FirstThrow.typeOfHand);
        Debug.LogWarning("Throw 2: " + SecondThrow.typeOfHand);
        Debug.LogWarning("Throw 3: " + ThirdThrow.typeOfHand);
        user = new Player();
        user.name = "Guest";
        user.playerType = PlayerType.User;
        ShowCurrentHandResult(FirstThrow, SecondThrow, ThirdThrow, user);
    }


    /// <summary>
    /// Maps indexes 0 to 3 to suit names; any other index, such as a dropdown with a fifth option,
    /// yields "ERROR" instead of throwing.
    /// </summary>
    public string getSuit(int i)
    {
        if (i == 0) return "Heart";
        if (i == 1) return "Spade";
        if (i == 2) return "Diamond";
        if (i == 3) return "Club";
        return "ERROR";
    }

    /// <summary>
    /// Splits on which throws share a type: all three, the first two, the last two, first and
    /// third, or none; these five cases cover every combination and cannot overlap.
    /// </summary>
    private void ShowCurrentHandResult(Hand FirstThrow, Hand SecondThrow, Hand ThirdThrow, Player currentPlayer)
    {
        Debug.Log("***** ShowCurrentHandResult" + " FirstThrow.typeOfHand: " + FirstThrow +
                  " SecondThrow.typeOfHand: " + SecondThrow +
                  " ThirdThrow.typeOfHand: " + ThirdThrow);


        Player PreviousWinner = null;
        Winner.text = null;

        // All three types equal, so the decision rests entirely on strength within that type.
        if (IsSameTypeOfHand(FirstThrow, SecondThrow) && IsSameTypeOfHand(SecondThrow, ThirdThrow))
        {
            PreviousWinner = GetWinnerFromSameTypeofHands(FirstThrow, SecondThrow, ThirdThrow, currentPlayer);
        }
        else if (IsSameTypeOfHand(FirstThrow, SecondThrow) && !IsSameTypeOfHand(SecondThrow, ThirdThrow))
        {
            // FirstThrow and SecondThrow share a type, so comparing FirstThrow with ThirdThrow is
            // enough: if ThirdThrow's value is smaller, it beats both.
            var higherType = GetHigherType(FirstThrow.typeOfHand, ThirdThrow.typeOfHand);
            if (ThirdThrow.typeOfHand == higherType)
            {
                PreviousWinner = currentPlayer;
                Winner.text = "ThirdThrow";
            }
            else
            {
                // Otherwise FirstThrow and SecondThrow share the stronger type and have to be
                // split by strength.
                if (FirstThrow.typeOfHand == HandType.Flush || FirstThrow.typeOfHand == HandType.PairOfTwos ||
                    FirstThrow.typeOfHand == HandType.HighCards)
                {
                    var winningHand = GetWinningHand(FirstThrow, SecondThrow);
                    if (winningHand == FirstThrow)
                    {
                        PreviousWinner = GetPlayerLeft(currentPlayer);
                        Winner.text = "FirstThrow";
                    }
                    else
                    {
                        PreviousWinner = GetPlayerRight(currentPlayer);
                        Winner.text = "SecondThrow";
                    }
                }

                else
                {
                    // Equal weights fall to the second branch, so SecondThrow takes ties, the same
                    // rule GetWinningHand applies.
                    if (FirstThrow.GetHandWeight() > SecondThrow.GetHandWeight())
                    {
                        PreviousWinner = GetPlayerLeft(currentPlayer);
                        Winner.text = "FirstThrow";
                    }
                    else if (FirstThrow.GetHandWeight() <=
                             SecondThrow.GetHandWeight())
                    {
                        PreviousWinner = GetPlayerRight(currentPlayer);
                        Winner.text = "SecondThrow";
                    }
                }
            }
        }
        else if (!IsSameTypeOfHand(FirstThrow, SecondThrow) && IsSameTypeOfHand(SecondThrow, ThirdThrow))
        {
            // SecondThrow and ThirdThrow share a type here, so FirstThrow against ThirdThrow
            // decides whether FirstThrow stands alone on top.
            var higherType = GetHigherType(FirstThrow.typeOfHand, ThirdThrow.typeOfHand);

            Debug.Log(" higherType: " + higherType +
                      " FirstThrow.typeOfHand: " + FirstThrow.typeOfHand +
                      " SecondThrow.typeOfHand: " + SecondThrow.typeOfHand +
                      " ThirdThrow.typeOfHand: " + ThirdThrow.typeOfHand);


            if (FirstThrow.typeOfHand == higherType)
            {
                PreviousWinner = GetPlayerLeft(currentPlayer);
                Winner.text = "FirstThrow";
            }
            else if (SecondThrow.typeOfHand == HandType.Flush || SecondThrow.typeOfHand == HandType.PairOfTwos ||
                     SecondThrow.typeOfHand == HandType.HighCards)
            {
                // GetWinningHand gives ties to its second argument, so ThirdThrow wins equal
                // weights.
                var winningHand = GetWinningHand(SecondThrow, ThirdThrow);


                if (winningHand == SecondThrow)
                {
                    PreviousWinner = GetPlayerRight(currentPlayer);
                    Winner.text = "SecondThrow";
                }
                else
                {
                    PreviousWinner = currentPlayer;
                    Winner.text = "ThirdThrow";
                }
            }
            else
            {
                // Weight comparison for the other types; equal weights go to ThirdThrow through
                // the second branch.
                if (SecondThrow.GetHandWeight() > ThirdThrow.GetHandWeight())
                {
                    PreviousWinner = GetPlayerRight(currentPlayer);
                    Winner.text = "SecondThrow";
                }
                else if (SecondThrow.GetHandWeight() <= ThirdThrow.GetHandWeight())
                {
                    PreviousWinner = currentPlayer;
                    Winner.text = "ThirdThrow";
                }
            }
        }
        else if (!IsSameTypeOfHand(FirstThrow, SecondThrow) && IsSameTypeOfHand(FirstThrow, ThirdThrow))
        {
            // FirstThrow and ThirdThrow share a type, so comparing FirstThrow with SecondThrow
            // tells whether SecondThrow alone is strongest.
            var higherType = (HandType) Mathf.Min((int) FirstThrow.typeOfHand, (int) SecondThrow.typeOfHand);
            Debug.Log("higherType: " + higherType +
                      "   FirstThrow.typeOfHand: " + FirstThrow.typeOfHand +
                      "   SecondThrow.typeOfHand: " + SecondThrow.typeOfHand +
                      "   ThirdThrow.typeOfHand: " + ThirdThrow.typeOfHand);

            if (SecondThrow.typeOfHand == higherType)
            {
                PreviousWinner = GetPlayerRight(currentPlayer);
                Winner.text = "SecondThrow";
            }
            else
            {
                Debug.Log("FirstThrow.GetHandWeight (): " + FirstThrow.GetHandWeight() +
                          "ThirdThrow.GetHandWeight (): " + ThirdThrow.GetHandWeight() + " currentPlayer: " +
                          currentPlayer.name);


                if (FirstThrow.typeOfHand == HandType.Flush || FirstThrow.typeOfHand == HandType.PairOfTwos ||
                    FirstThrow.typeOfHand == HandType.HighCards)
                {
                    // Same-type tie break between the first and third throws; equal weights give
                    // ThirdThrow.
                    var winningHand = GetWinningHand(FirstThrow, ThirdThrow);

                    if (winningHand == FirstThrow)
                    {
                        PreviousWinner = GetPlayerLeft(currentPlayer);
                        Winner.text = "FirstThrow";
                    }
                    else
                    {
                        PreviousWinner = currentPlayer;
                        Winner.text = "ThirdThrow";
                    }
                }
                else
                {
                    // Equal weights go to ThirdThrow, the later of the two throws.
                    if (FirstThrow.GetHandWeight() > ThirdThrow.GetHandWeight())
                    {
                        PreviousWinner = GetPlayerLeft(currentPlayer);
                        Winner.text = "FirstThrow";
                    }
                    else if (FirstThrow.GetHandWeight() <= ThirdThrow.GetHandWeight())
                    {
                        PreviousWinner = currentPlayer;
                        Winner.text = "ThirdThrow";
                    }
                }
            }
        }
        else if (!IsSameTypeOfHand(FirstThrow, SecondThrow) && !IsSameTypeOfHand(SecondThrow, ThirdThrow))
        {
            // All three types differ, so exactly one throw holds the smallest value and exactly
            // one of the following branches runs.
            var higherType = (HandType) Mathf.Min(
                (int) FirstThrow.typeOfHand,
                (int) SecondThrow.typeOfHand, (int) ThirdThrow.typeOfHand);


            Debug.Log("higherType: " + higherType +
                      "   FirstThrow.typeOfHand: " + FirstThrow.typeOfHand +
                      "   SecondThrow.typeOfHand: " + SecondThrow.typeOfHand +
                      "   ThirdThrow.typeOfHand: " + ThirdThrow.typeOfHand);


            if (FirstThrow.typeOfHand == higherType)
            {
                PreviousWinner = GetPlayerLeft(currentPlayer);
                Winner.text = "FirstThrow";
            }
            else if (SecondThrow.typeOfHand == higherType)
            {
                PreviousWinner = GetPlayerRight(currentPlayer);
                Winner.text = "SecondThrow";
            }
            else if (ThirdThrow.typeOfHand == higherType)
            {
                PreviousWinner = currentPlayer;
                Winner.text = "ThirdThrow";
            }
        }


        Debug.LogWarning("WINNER    : " + Winner.text);
    }

    private bool IsSameTypeOfHand(Hand FirstThrow, Hand SecondThrow)
    {
        if (FirstThrow.typeOfHand == SecondThrow.typeOfHand) return true;
        return false;
    }

    /// <summary>
    /// The stronger type is the smaller integer value; for example, values 1 and 3 give the type
    /// whose value is 1.
    /// </summary>
    private HandType GetHigherType(HandType FirstThrow, HandType ThirdThrow)
    {
        return (HandType) Mathf.Min((int) FirstThrow, (int) ThirdThrow);
    }

    /// <summary>
    /// Seat to the left of the given player: ai1 gives ai2, ai2 gives user, and any player that is
    /// neither ai1 nor ai2 gives ai1.
    /// </summary>
    private Player GetPlayerLeft(Player PreviousWinner)
    {
        if (PreviousWinner == GameManager.instance.ai1)
            return GameManager.instance.ai2;
        if (PreviousWinner == GameManager.instance.ai2)
            return GameManager.instance.user;

        return GameManager.instance.ai1;
    }

    /// <summary>
    /// Seat to the right of the given player: ai1 gives user, ai2 gives ai1, and any player that is
    /// neither ai1 nor ai2 gives ai2.
    /// </summary>
    private Player GetPlayerRight(Player PreviousWinner)
    {
        if (PreviousWinner == GameManager.instance.ai1)
            return GameManager.instance.user;
        if (PreviousWinner == GameManager.instance.ai2)
            return GameManager.instance.ai1;

        return GameManager.instance.ai2;
    }

    /// <summary>
    /// Compares two hands of the same type by GetHandWeight, but only for Flush, PairOfTwos and
    /// HighCards; the second argument wins a tie.
    /// </summary>
    private Hand GetWinningHand(Hand FirstThrow, Hand SecondThrow)
    {
        Hand winningHand = null;
        // Hands of different types, or a shared type outside the three listed, return null; the
        // callers here only pass same-type hands of those three types.
        if (FirstThrow.typeOfHand == SecondThrow.typeOfHand)
        {
            var currentHandType = SecondThrow.typeOfHand;
            if (currentHandType == HandType.Flush || currentHandType == HandType.PairOfTwos ||
                currentHandType == HandType.HighCards)
            {
                if (FirstThrow.GetHandWeight() > SecondThrow.GetHandWeight())
                {
                    Debug.LogWarning("FirstThrow.GetHandWeight : " + FirstThrow.GetHandWeight());
                    Debug.LogWarning("SecondThrow.GetHandWeight : " + SecondThrow.GetHandWeight());
                    winningHand = FirstThrow;
                    Debug.LogWarning("winningHand is FirstThrow");
                }
                else if (SecondThrow.GetHandWeight() > FirstThrow.GetHandWeight())
                {
                    Debug.LogWarning("FirstThrow.GetHandWeight : " + FirstThrow.GetHandWeight());
                    Debug.LogWarning("SecondThrow.GetHandWeight : " + SecondThrow.GetHandWeight());

                    winningHand = SecondThrow;

                    Debug.LogWarning("winningHand is SecondThrow");
                }
                else if (SecondThrow.GetHandWeight() == FirstThrow.GetHandWeight())
                {
                    Debug.LogWarning("FirstThrow.GetHandWeight : " + FirstThrow.GetHandWeight());
                    Debug.LogWarning("SecondThrow.GetHandWeight : " + SecondThrow.GetHandWeight());

                    // Tie goes to the second argument; for example, weights 12 and 12 return
                    // SecondThrow.
                    winningHand = SecondThrow;

                    Debug.LogWarning("winningHand is SecondThrow");
                }

                if (winningHand != null)
                {
                    Debug.LogWarning("RETURN Winning Hand: " + winningHand);

                    return winningHand;
                }


                Debug.LogWarning("RETURN SecondThrow: " + SecondThrow);
                return SecondThrow;
            }
        }


        Debug.LogWarning("RETURN Winning Hand: " + winningHand);
        return winningHand;
    }

    /// <summary>
    /// Decides among three hands of one type and returns the seat of the winning throw, setting
    /// Winner.text to match; the later throw wins any tie.
    /// </summary>
    private Player GetWinnerFromSameTypeofHands(Hand FirstThrow, Hand SecondThrow, Hand ThirdThrow,
        Player PreviousWinner)
    {
        var currentHandType = FirstThrow.typeOfHand;
        if (FirstThrow.typeOfHand == SecondThrow.typeOfHand && SecondThrow.typeOfHand == ThirdThrow.typeOfHand)
            currentHandType = FirstThrow.typeOfHand;


        // Trio, straight-type and other types compare GetHandWeight here; Flush, PairOfTwos and
        // HighCards skip down to the chained GetWinningHand calls.
        if (currentHandType != HandType.Flush && currentHandType != HandType.PairOfTwos &&
            currentHandType != HandType.HighCards)
        {
            // Seats are resolved before comparing, so every return below uses the same left, right
            // and previous-winner mapping as ShowCurrentHandResult.
            var left = GetPlayerLeft(PreviousWinner);
            var right = GetPlayerRight(PreviousWinner);

            //who got maximum  weight
            var maxWeight = Mathf.Max(FirstThrow.GetHandWeight(), SecondThrow.GetHandWeight(),
                ThirdThrow.GetHandWeight());

            //If all are equal, then prev winner is the winner
            if (maxWeight == FirstThrow.GetHandWeight() && maxWeight == SecondThrow.GetHandWeight() &&
                maxWeight == ThirdThrow.GetHandWeight())
            {
                Winner.text = "ThirdThrow";
                return PreviousWinner;
            }

            // The first two throws share the maximum and the third is lower, so the later one of
            // the pair wins; for example, weights 9, 9 and 5 give SecondThrow and the right-hand
            // seat.
            if (maxWeight == FirstThrow.GetHandWeight() && maxWeight == SecondThrow.GetHandWeight())
            {
                Winner.text = "SecondThrow";
                return right;
            }

            // Any tie that includes ThirdThrow at the maximum goes to ThirdThrow and the previous
            // winner.
            if (maxWeight == FirstThrow.GetHandWeight() && maxWeight == ThirdThrow.GetHandWeight())
            {
                Winner.text = "ThirdThrow";
                return PreviousWinner;
            }


            if (maxWeight == SecondThrow.GetHandWeight() && maxWeight == ThirdThrow.GetHandWeight())
            {
                Winner.text = "ThirdThrow";
                return PreviousWinner;
            }


            // A unique maximum wins outright; for example, weights 4, 7 and 2 give SecondThrow.
            if (maxWeight == FirstThrow.GetHandWeight())
            {
                Winner.text = "FirstThrow";
                return left;
            }

            if (maxWeight == SecondThrow.GetHandWeight())
            {
                Winner.text = "SecondThrow";
                return right;
            }

            if (maxWeight == ThirdThrow.GetHandWeight())
            {
                Winner.text = "ThirdThrow";
                return PreviousWinner;
            }


            Winner.text = "NULL";
            return null;
        }

        // Chained pairwise: the first call keeps the better of the first two throws and the second
        // call compares it with ThirdThrow, so ties move to the later hand; for example, equal
        // weights end on ThirdThrow. All three hands share one of the three types here, so neither
        // call returns null.
        var winningHand = GetWinningHand(FirstThrow, SecondThrow);
        winningHand = GetWinningHand(winningHand, ThirdThrow);

        var pLeft = GetPlayerLeft(PreviousWinner);
        var pRight = GetPlayerRight(PreviousWinner);

        if (winningHand == FirstThrow)
        {
            Winner.text = "FirstThrow";
            return pLeft;
        }

        if (winningHand == SecondThrow)
        {
            Winner.text = "SecondThrow";
            return pRight;
        }

        Winner.text = "ThirdThrow";
        return PreviousWinner;
    }


    /// <summary>
    /// The first matching test wins, so the order sets priority: a hand that passes IsTrio is never
    /// checked for a straight flush, and straight flush is tested before straight and flush.
    /// </summary>
    private HandType GetHandType(Hand hand)
    {
        if (hand.IsTrio()) return HandType.Trio;
        if (hand.IsStraightFlush()) return HandType.StraightFlush;
        if (hand.IsStraight()) return HandType.Straight;
        if (hand.IsFlush()) return HandType.Flush;
        if (hand.IsPairOfTwo()) return HandType.PairOfTwos;
        return HandType.HighCards;
    }
}
