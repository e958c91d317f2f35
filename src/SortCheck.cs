/*
 * Reads up to five three-card hands from UI dropdowns, classifies each one, sorts them and writes
 * the ranked result into text lines. OnSort is the entry point. It rebuilds FinalHandsList for as
 * many hands as numberOfHands selects and tags each hand with GetHandType. It then calls
 * DisplayUserHands to sort and show them. FinalHandsList is the state the two methods share, so
 * DisplayUserHands must only run after OnSort has created the list.
 */
using Assets.SimpleAndroidNotifications;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SortCheck : MonoBehaviour
{
    /// <summary>
    /// The selection is zero-based: value 0 means one hand and value 4 means five.
    /// </summary>
    public Dropdown numberOfHands;
    /// <summary>
    /// Output lines, one per displayed hand; this must hold at least as many entries as the
    /// selected hand count.
    /// </summary>
    public Text[] Hands;

    [Header("Hand 1")]
    public Dropdown Hand1_Card_1_Rank;
    public Dropdown Hand1_Card_1_Suit;
    public Dropdown Hand1_Card_2_Rank;
    public Dropdown Hand1_Card_2_Suit;
    public Dropdown Hand1_Card_3_Rank;
    public Dropdown Hand1_Card_3_Suit;
    [Header("Hand 2")]
    public Dropdown Hand2_Card_1_Rank;
    public Dropdown Hand2_Card_1_Suit;
    public Dropdown Hand2_Card_2_Rank;
    public Dropdown Hand2_Card_2_Suit;
    public Dropdown Hand2_Card_3_Rank;
    public Dropdown Hand2_Card_3_Suit;
    [Header("Hand 3")]
    public Dropdown Hand3_Card_1_Rank;
    public Dropdown Hand3_Card_1_Suit;
    public Dropdown Hand3_Card_2_Rank;
    public Dropdown Hand3_Card_2_Suit;
    public Dropdown Hand3_Card_3_Rank;
    public Dropdown Hand3_Card_3_Suit;
    [Header("Hand 4")]
    public Dropdown Hand4_Card_1_Rank;
    public Dropdown Hand4_Card_1_Suit;
    public Dropdown Hand4_Card_2_Rank;
    public Dropdown Hand4_Card_2_Suit;
    public Dropdown Hand4_Card_3_Rank;
    public Dropdown Hand4_Card_3_Suit;
    [Header("Hand 5")]
    public Dropdown Hand5_Card_1_Rank;
    public Dropdown Hand5_Card_1_Suit;
    public Dropdown Hand5_Card_2_Rank;
    public Dropdown Hand5_Card_2_Suit;
    public Dropdown Hand5_Card_3_Rank;
    public Dropdown Hand5_Card_3_Suit;

    private List<Hand> FinalHandsList;

    void DisplayUserHands()
    {
        // The primary key is the hand type's numeric enum value, ascending, so lower enum values
        // come first; ties are broken by GetHandWeight, with the higher weight first.
        FinalHandsList = FinalHandsList.OrderBy(x => (int)x.typeOfHand).ThenByDescending(x => x.GetHandWeight()).ToList();

        Debug.Log("FinalHandsList.Count: " + FinalHandsList.Count + " numberOfHands: " + (numberOfHands.value + 1));
        // OnSort builds at most five hands, so a selection above index 4 leaves too few hands and
        // nothing on screen is updated.
        if (FinalHandsList.Count >= (numberOfHands.value + 1))
        {
            for (int i = 0; i < (numberOfHands.value + 1); i++)
            {

                // The label number is the sorted position, not the input slot, so "Hand 1" is
                // whichever hand sorts first.
                string str = "Hand " + (i + 1) + ": \t\t";
                str += FinalHandsList[i].handCards[0].ToString() + ", ";
                str += FinalHandsList[i].handCards[1].ToString() + ", ";
                str += FinalHandsList[i].handCards[2].ToString() + ", ";
                str += "\t\ttype of hand: " + FinalHandsList[i].typeOfHand;
                Hands[i].gameObject.SetActive(true);
                Hands[i].text = str;
            }
            // Hides lines left over from an earlier, larger sort; for example, with value 1 the
            // lines at index 2 and up are turned off.
            for (int i = (numberOfHands.value + 1); i < Hands.Length; i++)
            {
                Hands[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The tests run in this order and the first match wins, so a hand passing several tests gets
    /// the earliest type listed; HighCards is the fallback when none match.
    /// </summary>
    HandType GetHandType(Hand hand)
    {
        if (hand.IsTrio())
            return HandType.Trio;

        if (hand.IsStraightFlush())
            return HandType.StraightFlush;

        if (hand.IsStraight())
            return HandType.Straight;

        if (hand.IsFlush())
            return HandType.Flush;

        if (hand.IsPairOfTwo())
            return HandType.PairOfTwos;

        return HandType.HighCards;
    }

    public void OnSort()
    {
        // A new list on every call keeps hands from a previous sort from carrying over.
        FinalHandsList = new List<Hand>();
        // Each block adds one hand once the zero-based selection reaches it; for example, value 2
        // runs the first three blocks and yields three hands.
        if (numberOfHands.value >= 0)
        {
            // The rank is passed as the raw dropdown index, while the suit index is turned into a
            // name by getSuit.
            Card card1 = new Card(Hand1_Card_1_Rank.value, getSuit(Hand1_Card_1_Suit.value));
            Card card2 = new Card(Hand1_Card_2_Rank.value, getSuit(Hand1_Card_2_Suit.value));
            Card card3 = new Card(Hand1_Card_3_Rank.value, getSuit(Hand1_Card_3_Suit.value));

            Hand hand = new Hand(card1, card2, card3);
            hand.typeOfHand = GetHandType(hand);

            FinalHandsList.Add(hand);
        }

        if (numberOfHands.value >= 1)
        {
            Card card1 = new Card(Hand2_Card_1_Rank.value, getSuit(Hand2_Card_1_Suit.value));
            Card card2 = new Card(Hand2_Card_2_Rank.value, getSuit(Hand2_Card_2_Suit.value));
            Card card3 = new Card(Hand2_Card_3_Rank.value, getSuit(Hand2_Card_3_Suit.value));

            Hand hand = new Hand(card1, card2, card3);
            hand.typeOfHand = GetHandType(hand);
            FinalHandsList.Add(hand);
        }
        if (numberOfHands.value >= 2)
        {
            Card card1 = new Card(Hand3_Card_1_Rank.value, getSuit(Hand3_Card_1_Suit.value));
            Card card2 = new Card(Hand3_Card_2_Rank.value, getSuit(Hand3_Card_2_Suit.value));
            Card card3 = new Card(Hand3_Card_3_Rank.value, getSuit(Hand3_Card_3_Suit.value));

            Hand hand = new Hand(card1, card2, card3);
            hand.typeOfHand = GetHandType(hand);
            FinalHandsList.Add(hand);
        }
        if (numberOfHands.value >= 3)
        {
            Card card1 = new Card(Hand4_Card_1_Rank.value, getSuit(Hand4_Card_1_Suit.value));
            Card card2 = new Card(Hand4_Card_2_Rank.value, getSuit(Hand4_Card_2_Suit.value));
            Card card3 = new Card(Hand4_Card_3_Rank.value, getSuit(Hand4_Card_3_Suit.value));

            Hand hand = new Hand(card1, card2, card3);
            hand.typeOfHand = GetHandType(hand);
            FinalHandsList.Add(hand);

        }
        if (numberOfHands.value >= 4)
        {
            Card card1 = new Card(Hand5_Card_1_Rank.value, getSuit(Hand5_Card_1_Suit.value));
            Card card2 = new Card(Hand5_Card_2_Rank.value, getSuit(Hand5_Card_2_Suit.value));
            Card card3 = new Card(Hand5_Card_3_Rank.value, getSuit(Hand5_Card_3_Suit.value));

            Hand hand = new Hand(card1, card2, card3);
            hand.typeOfHand = GetHandType(hand);
            FinalHandsList.Add(hand);
        }

        DisplayUserHands();
    }

    /// <summary>
    /// Maps a suit dropdown index from 0 to 3 to its name; any other index yields "ERROR".
    /// </summary>
    public string getSuit(int i)
    {
        if (i == 0)
            return "Heart";
        else if (i == 1)
            return "Diamond";
        else if (i == 2)
            return "Club";
        else if (i == 3)
            return "Spade";

        return "ERROR";
    }
}
