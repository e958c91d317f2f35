/*
 * Models a three-card hand. The constructors store the cards sorted by ascending Rank, the Is*
 * predicates classify the hand from ranks and suits, and GetHandWeight turns typeOfHand plus
 * per-card weights into one comparable score. The predicates never set typeOfHand; it comes from
 * the constructors that take a HandType or from direct assignment to the public field. Scoring and
 * straight checks read cards 0 to 2 by position.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class Hand
{
    public List<Card> handCards = new List<Card>();

    public HandType typeOfHand;

	public int handWeight;

    public Hand() { }

    public Hand(Card Card1, Card Card2, Card Card3)
    {
        handCards.Add(Card1);
        handCards.Add(Card2);
        handCards.Add(Card3);

        // Sorting by Rank puts the lowest rank at index 0, which GetHandWeight and IsStraight read
        // by position.
        handCards.Sort((x, y) => x.Rank.CompareTo(y.Rank));
    }

    public Hand(Card Card1, Card Card2, Card Card3, HandType type)
    {
        handCards.Add(Card1);
        handCards.Add(Card2);
        handCards.Add(Card3);

        handCards.Sort((x, y) => x.Rank.CompareTo(y.Rank));

        this.typeOfHand = type;
    }

    public Hand(List<Card> cards)
    {
        if (cards.Count == 3)
        {
            // The caller's list itself is kept, so the in-place sort below also reorders it. Any
            // other count leaves handCards as the empty list.
            handCards = cards;
        }

        handCards.Sort((x, y) => x.Rank.CompareTo(y.Rank));
    }

    public Hand(List<Card> cards, HandType type)
    {
        if (cards.Count == 3)
        {
            handCards = cards;
        }

        handCards.Sort((x, y) => x.Rank.CompareTo(y.Rank));

        this.typeOfHand = type;
    }

    public override string ToString()
    {
        string allString = string.Empty;

        handCards.ForEach(x =>
        {
            // Each card is followed by a comma and a space, so the text keeps a trailing ", "
            // before the tab and hand type.
            allString = allString + x.ToString() + ", ";
        });

        allString = allString + "\tHAND TYPE: " + this.typeOfHand.ToString();

        return allString;
    }

    public int GetCardsWeight()
    {
        // A hand without exactly three cards scores zero rather than a partial sum.
        if (this.handCards != null && this.handCards.Count == 3)
        {
            int weight = 0;

            this.handCards.ForEach(card =>
            {
                weight += card.GetCardWeight();
            });

            return weight;
        }
        return 0;
    }

	public int GetHandWeight(){
		// The card-weight sum is scaled by 1000, 500 or 250. For example, a sum of 30 gives 30000
		// as a trio or 7500 as a straight.
		if (typeOfHand == HandType.Trio) {
			return GetCardsWeight () * 1000;		
		}else if (typeOfHand == HandType.StraightFlush) {
			return GetCardsWeight () * 500;
		}else if (typeOfHand == HandType.Straight) {
			return GetCardsWeight () * 250;
		}else if (typeOfHand == HandType.Flush) {
			// The weights fill the hundreds, tens and units places, times 100. Weights 3, 7, 9 at
			// indexes 0 to 2 give (900 + 70 + 3) * 100 = 97300. When index 0 weighs 40, it takes
			// the hundreds place instead.
			if (handCards [0].GetCardWeight () == 40) {
				return ((handCards [0].GetCardWeight () * 100) + (handCards [2].GetCardWeight () * 10) + (handCards [1].GetCardWeight ())) * 100;
			} else {
				return ((handCards [2].GetCardWeight () * 100) + (handCards [1].GetCardWeight () * 10) + (handCards [0].GetCardWeight ())) * 100;
			}
		}else if (typeOfHand == HandType.PairOfTwos) {
			// The pair's weights fill the hundreds and tens places and the odd card fills the
			// units, times 10: weights 5, 5, 9 give 5590. Two leading weights of 40 score 1540
			// plus the third weight, times 10.
			if (handCards [0].GetCardWeight () == 40 && handCards [1].GetCardWeight () == 40) {
				return (1540 + handCards [2].GetCardWeight ()) * 10;
			} else if(handCards [0].GetCardWeight () == 40){
				// When only index 0 weighs 40, the other two cards take the leading places and a
				// fixed 14 fills the units.
				return ((handCards [1].GetCardWeight () * 100) + (handCards [2].GetCardWeight () * 10) + 14) * 10;
			} else if (handCards [0].GetCardWeight () == handCards [1].GetCardWeight ()) {
				return ((handCards [0].GetCardWeight () * 100) + (handCards [1].GetCardWeight () * 10) + (handCards [2].GetCardWeight ())) * 10;
			} else if (handCards [1].GetCardWeight () == handCards [2].GetCardWeight ()) {
				return ((handCards [1].GetCardWeight () * 100) + (handCards [2].GetCardWeight () * 10) + (handCards [0].GetCardWeight ())) * 10;
			} else {
				return ((handCards [1].GetCardWeight () * 100) + (handCards [2].GetCardWeight () * 10) + (handCards [0].GetCardWeight ())) * 10;
			}
		}else if (typeOfHand == HandType.HighCards) {
			if (handCards [0].GetCardWeight () == 40) {
				return ((handCards [0].GetCardWeight () * 100) + (handCards [2].GetCardWeight () * 10) + (handCards [1].GetCardWeight ())) * 100;
			} else {
				return ((handCards [2].GetCardWeight () * 100) + (handCards [1].GetCardWeight () * 10) + (handCards [0].GetCardWeight ())) * 100;
			}
		}else{
			// Any other HandType scores 0.
			return 0;
		}
	}

    public bool IsTrio()
    {
        // All ranks must match the first card and all three suits must differ.
        bool ranksAreEqual = this.handCards.All(x => x.Rank == this.handCards.First().Rank);

        bool suitsNotEqual = this.handCards.GroupBy(y => y.Suit).Count() == 3;

        return ranksAreEqual && suitsNotEqual;
    }

    public bool IsStraightFlush()
    {
        // Suits are checked first, so IsStraight runs only for single-suit hands.
        bool suitsAreEqual = this.handCards.All(x => x.Suit == this.handCards.First().Suit);

        if (suitsAreEqual)
        {
            return this.IsStraight();
        }
        else
        {
            return false;
        }
    }

    public bool IsStraight()
    {
        // Runs with rank 1, 12 or 13 at index 0 are listed one pattern at a time, in both orders
        // of the last two cards. Rank 1 joins 2-3 or 12-13, 13 joins 11-12 or 12-1, and 12 also
        // joins 10-11.
        if (this.handCards[0].Rank == 1 && this.handCards[1].Rank == 2 && this.handCards[2].Rank == 3)
            return true;
        if (this.handCards[0].Rank == 1 && this.handCards[1].Rank == 3 && this.handCards[2].Rank == 2)
            return true;
        if (this.handCards[0].Rank == 1 && this.handCards[1].Rank == 13 && this.handCards[2].Rank == 12)
            return true;
        if (this.handCards[0].Rank == 1 && this.handCards[1].Rank == 12 && this.handCards[2].Rank == 13)
            return true;

        if (this.handCards[0].Rank == 13 && this.handCards[1].Rank == 12 && this.handCards[2].Rank == 1)
            return true;
        if (this.handCards[0].Rank == 13 && this.handCards[1].Rank == 1 && this.handCards[2].Rank == 12)
            return true;
        if (this.handCards[0].Rank == 13 && this.handCards[1].Rank == 11 && this.handCards[2].Rank == 12)
            return true;
        if (this.handCards[0].Rank == 13 && this.handCards[1].Rank == 12 && this.handCards[2].Rank == 11)
            return true;

        if (this.handCards[0].Rank == 12 && this.handCards[1].Rank == 13 && this.handCards[2].Rank == 1)
            return true;
        if (this.handCards[0].Rank == 12 && this.handCards[1].Rank == 1 && this.handCards[2].Rank == 13)
            return true;
        if (this.handCards[0].Rank == 12 && this.handCards[1].Rank == 11 && this.handCards[2].Rank == 13)
            return true;
        if (this.handCards[0].Rank == 12 && this.handCards[1].Rank == 13 && this.handCards[2].Rank == 11)
            return true;
        if (this.handCards[0].Rank == 12 && this.handCards[1].Rank == 11 && this.handCards[2].Rank == 10)
            return true;
        if (this.handCards[0].Rank == 12 && this.handCards[1].Rank == 10 && this.handCards[2].Rank == 11)
            return true;

        // For an index 0 rank from 2 to 11, the other two ranks must make a three-rank run with it
        // in any order. For example, 4, 5, 6 passes the +1, +2 test. Other index 0 ranks that
        // missed the listed patterns return false.
        if (this.handCards[0].Rank > 1 && this.handCards[0].Rank < 12)
        {
            if (this.handCards[1].Rank == this.handCards[0].Rank + 1 && this.handCards[2].Rank == this.handCards[0].Rank + 2)
                return true;
            if (this.handCards[1].Rank == this.handCards[0].Rank + 2 && this.handCards[2].Rank == this.handCards[0].Rank + 1)
                return true;
            if (this.handCards[1].Rank == this.handCards[0].Rank - 1 && this.handCards[2].Rank == this.handCards[0].Rank + 1)
                return true;
            if (this.handCards[1].Rank == this.handCards[0].Rank + 1 && this.handCards[2].Rank == this.handCards[0].Rank - 1)
                return true;
            if (this.handCards[1].Rank == this.handCards[0].Rank - 1 && this.handCards[2].Rank == this.handCards[0].Rank - 2)
                return true;
            if (this.handCards[1].Rank == this.handCards[0].Rank - 2 && this.handCards[2].Rank == this.handCards[0].Rank - 1)
                return true;
        }
        else
            return false;

        return false;
    }

    public bool IsFlush()
    {
        // This only checks that every suit matches the first card, so a straight flush also
        // passes.
        return this.handCards.All(x => x.Suit == this.handCards.First().Suit);
    }

    public bool IsPairOfTwo()
    {
        // Three cards with two distinct ranks hold exactly one pair. A trio forms one group and
        // fails.
        return this.handCards.GroupBy(x => x.Rank).Count() == 2;
    }
}
