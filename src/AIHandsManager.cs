/*
 * Groups a set of cards into three-card hands, flagging each used card through isInHand so later
 * passes see only free cards. GetAIHands runs a fixed pass order on the shared aiCardList: trios
 * from fours, trios, straight flushes, straights, flushes, pairs, then high cards. Between passes
 * it re-sorts the list by rank or by suit group, because some passes read cards by position.
 * GetReshuffleAIHands runs only flushes, pairs and high cards, then SetupFinalHands promotes hand
 * types. Both entry points return the shared FinalAiHandsList sorted by type value, then by Hand
 * weight, highest first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class AIHandsManager
{
    /// <summary>
    /// The cards every pass reads. The two sort methods replace it with a reordered copy rather
    /// than sorting in place, so each pass must be handed the field after the sort it depends on.
    /// The Card objects inside are the caller's own, and the isInHand flags set on them here are
    /// never cleared by this class.
    /// </summary>
    private List<Card> aiCardList;
    /// <summary>
    /// Every hand built by any pass is appended here. It is created on first use and never emptied
    /// in this class, so hands from an earlier call stay in it and are returned again together with
    /// the new ones.
    /// </summary>
    private List<Hand> FinalAiHandsList;

    public AIHandsManager()
    {

    }
    /// <summary>
    /// Builds hands with the full pass order and returns them sorted ascending by the integer value
    /// of each hand's type, then by Hand.GetHandWeight, highest first.
    /// </summary>
    public List<Hand> GetAIHands(List<Card> cardList)
    {
        // The argument is stored only when no list is held yet, so a second call keeps working on
        // the first call's cards and the new argument is not read.
        if (aiCardList == null)
        {
            aiCardList = cardList;
        }

        if (FinalAiHandsList == null)
        {
            FinalAiHandsList = new List<Hand>();
        }

        //sort by hand type firstly and sort by sum of weights of cards of hand afterwards
        return MakeAiHands().OrderBy(hand => ((int)hand.typeOfHand)).ThenByDescending(hand => hand.GetHandWeight()).ToList();
    }

    /// <summary>
    /// Runs the shorter pass order of MakeReshuffleAIHands and sorts the result the same way as
    /// GetAIHands. Unlike GetAIHands it replaces the stored card list on every call, but card flags
    /// and the result list carry over from earlier calls.
    /// </summary>
    public List<Hand> GetReshuffleAIHands(List<Card> cardList){
        aiCardList = cardList;
        if (FinalAiHandsList == null)
        {
            FinalAiHandsList = new List<Hand>();
        }
        return MakeReshuffleAIHands().OrderBy(hand => ((int)hand.typeOfHand)).ThenByDescending(hand => hand.GetHandWeight()).ToList();
    }

    /// <summary>
    /// Builds hands from flushes, pairs and high cards only; straights, straight flushes and trios
    /// reach the result only when SetupFinalHands promotes a hand that was already built.
    /// </summary>
    List<Hand> MakeReshuffleAIHands()
    {
        // Sorting by rank before grouping by suit fixes the tie order of equal-sized suit groups.
        // GroupBy keeps groups in order of first appearance and OrderBy is stable, so the suit
        // holding the lowest rank comes first. Example: hearts 2 and 9 and clubs 5 and 6 put the
        // hearts first.
        Sort_By_Rank();
        Sort_By_Color_and_Rank();
        // The club, diamond and heart flush scans do not sort their cards, so they rely on the
        // suit-then-rank order set just above.
        Check_for_Flush(aiCardList);

        Sort_By_Rank();
        Sort_By_Color_and_Rank();
        // Pairs are drawn only from cards the flush pass left unflagged.
        Check_for_Pair_of_Two(aiCardList);

        // Collects what is left in groups of three; zero to two cards can stay outside every hand.
        Check_for_High_cards(aiCardList);

        // Runs after every card has been placed, so type promotion sees each hand's final cards.
        SetupFinalHands();

        Sort_By_Rank();
        Sort_By_Color_and_Rank();

        // Unity call that starts freeing assets no longer referenced; the returned operation is
        // not waited on, so the hands are returned before it completes.
        Resources.UnloadUnusedAssets();

        return FinalAiHandsList;
    }

    /// <summary>
    /// Upgrades hand types using the Hand's own tests. The checks run in sequence on the same hand,
    /// so a hand can move several steps in one iteration: a HighCards hand that passes IsPairOfTwo
    /// becomes PairOfTwos and is then also tested with IsTrio below.
    /// </summary>
    private void SetupFinalHands()
    {
        for (int i = 0; i < FinalAiHandsList.Count; i++)
        {
            if (FinalAiHandsList[i].typeOfHand == HandType.HighCards)
            {
                if (FinalAiHandsList[i].IsStraightFlush())
                {
                    FinalAiHandsList[i].typeOfHand = HandType.StraightFlush;
                }
                else if (FinalAiHandsList[i].IsStraight())
                {
                    FinalAiHandsList[i].typeOfHand = HandType.Straight;
                }
                // This test is not part of the else chain, so a positive pair test overrides a
                // Straight or StraightFlush type set just above.
                if (FinalAiHandsList[i].IsPairOfTwo())
                {
                    FinalAiHandsList[i].typeOfHand = HandType.PairOfTwos;
                }
            }
            // Flush hands can only become StraightFlush; a hand promoted from HighCards above
            // never reaches this test, because none of its new types is Flush.
            if (FinalAiHandsList[i].typeOfHand == HandType.Flush)
            {
                if (FinalAiHandsList[i].IsStraightFlush())
                {
                    FinalAiHandsList[i].typeOfHand = HandType.StraightFlush;
                }
            }
            // Also catches hands that were set to PairOfTwos earlier in this same iteration.
            if (FinalAiHandsList[i].typeOfHand == HandType.PairOfTwos){
                if (FinalAiHandsList[i].IsTrio())
                {
                    FinalAiHandsList[i].ToString();
                    FinalAiHandsList[i].typeOfHand = HandType.Trio;
                }
            }
        }
    }

    /// <summary>
    /// Runs the full pass order, strongest hand types first. Each pass flags the cards it uses, so
    /// later passes only see what earlier ones left. The sorts between passes matter because
    /// Check_For_Trio compares neighbouring positions and the flush scans take cards in list order.
    /// </summary>
    List<Hand> MakeAiHands()
    {
        // Check_For_Trio below needs equal ranks next to each other.
        Sort_By_Rank();
        // Runs before Check_For_Trio so that, from four cards of one rank, the trio leaving the
        // most straight flush material is chosen rather than the first three by position.
        Check_for_fours(aiCardList);

        Check_For_Trio(aiCardList);

        // Straight flush candidates are read from the suit-grouped order; Check_for_straightFlush
        // uses list positions to choose which cards act as the centre card.
        Sort_By_Color_and_Rank();
        Check_for_Straight_Flush(aiCardList);

        // Straights are searched on a rank-sorted list after straight flushes have flagged their
        // cards.
        Sort_By_Rank();
        Check_for_Straights(aiCardList);

        // Restores the suit-then-rank order that the flush scans rely on.
        Sort_By_Color_and_Rank();
        Check_for_Flush(aiCardList);

        // Check_for_Pair_of_Two filters and sorts its own copy of the free cards, so the list
        // order does not affect it.
        Check_for_Pair_of_Two(aiCardList);

        Check_for_High_cards(aiCardList);

        Resources.UnloadUnusedAssets();

        return FinalAiHandsList;
    }

    /// <summary>
    /// Replaces aiCardList with a new list in ascending rank; OrderBy is stable, so cards of equal
    /// rank keep their previous relative order.
    /// </summary>
    public void Sort_By_Rank()
    {
        aiCardList = aiCardList.OrderBy(x => x.Rank).ToList();
    }

    /// <summary>
    /// For every rank held exactly four times, picks one three-card trio and leaves the fourth card
    /// free. Each candidate trio is scored by the straight flush weight still available in the
    /// other cards. The best-scoring trio is added as a Trio with its cards flagged.
    /// </summary>
    public void Check_for_fours(List<Card> cardList)
    {

        // Ranks run from 1 to 13.
        for (int fours_Rank = 1; fours_Rank <= 13; fours_Rank++)
        {
            List<List<Card>> results = Get_All_Trio_Combinations_from_fours(fours_Rank, cardList);
            if (results != null && results.Count > 0)
            {
                // The comparison below is strict and starts at 0, so a trio is chosen only when
                // some straight flush material remains. If every score is 0, nothing is added
                // here, and Check_For_Trio later takes the first three cards of that rank by
                // position. On equal scores the earliest candidate is kept.
                int maxWeight = 0;
                Hand bestTrio = null;
                for (int i = 0; i < results.Count; i++)
                {
                    List<Card> trio = results[i];
                    int weight = GetTotalHandCardWeightAfterTrioRemoval(trio, cardList);
                    if (maxWeight < weight)
                    {
                        maxWeight = weight;
                        bestTrio = new Hand(trio);
                    }
                }
                if (bestTrio != null)
                {
                    for (int i = 0; i < bestTrio.handCards.Count; i++)
                    {
                        // Flagging here makes Check_For_Trio skip these three cards, so the fourth
                        // card of the rank stays free.
                        bestTrio.handCards[i].isInHand = true;
                    }
                    bestTrio.typeOfHand = HandType.Trio;
                    FinalAiHandsList.Add(bestTrio);
                }
            }
        }
    }

    /// <summary>
    /// Returns every three-card subset of the rank's four cards whose three suits differ, or null
    /// when the rank is not held exactly four times.
    /// </summary>
    private List<List<Card>> Get_All_Trio_Combinations_from_fours(int rank, List<Card> cardList)
    {
        List<Card> AllFours = Get_same_Rank_four_cards(rank, cardList);
        List<List<Card>> res = null;
        if (AllFours != null)
        {

            // Enumerates all subsets by bitmask: each mask from 0 to 2^n - 1 takes the cards whose
            // bit is set. With four cards, only masks 7, 11, 13 and 14 have three bits, giving
            // cards {0,1,2}, {0,1,3}, {0,2,3} and {1,2,3} in that order.
            var combine = Enumerable.Range(0, 1 << AllFours.Count).Select(mask => Enumerable.Range(0, AllFours.Count).Where(i => (mask & (1 << i)) != 0).Select(i => AllFours[i]));
            var subsets = combine.ToList();
            if (subsets.Count > 0)
            {
                res = new List<List<Card>>();
                for (int i = 0; i < subsets.Count; i++)
                {
                    IEnumerable<Card> hand = subsets[i];
                    if (hand.Count() == 3)
                    {
                        // Three distinct suits are required, so a subset holding two cards of the
                        // same suit and rank is excluded.
                        if (hand.GroupBy(c => c.Suit).Count() == 3)
                        {
                            res.Add(hand.ToList());
                        }
                    }
                }
                return res;
            }
        }
        return res;
    }

    /// <summary>
    /// Returns all cards of the rank when there are exactly four of them, else null.
    /// </summary>
    List<Card> Get_same_Rank_four_cards(int rank, List<Card> cardList)
    {
        if (Check_for_same_Rank_fours(rank, cardList))
        {
            return cardList.FindAll(x => x.Rank == rank);
        }
        return null;
    }

    bool Check_for_same_Rank_fours(int rank, List<Card> cardList)
    {
        // Exactly four, so five or more cards of one rank are not treated as fours.
        if (cardList.FindAll(x => x.Rank == rank).Count == 4)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Scores a candidate trio. It takes the other cards, lists every straight flush triple they
    /// can form, and adds up the weights of those triples. Triples overlap, and each one is built
    /// once from each of its cards, so a suited 5-6-7 adds its weight three times.
    /// </summary>
    int GetTotalHandCardWeightAfterTrioRemoval(List<Card> trio, List<Card> cardList)
    {
        return GetTotalHandCardWeightFromSetOfHands(Get_Straight_Flush_From_List(Get_User_Cards_Except_Trio_Cards(trio, cardList)));
    }

    List<Card> Get_User_Cards_Except_Trio_Cards(List<Card> trios, List<Card> cardList)
    {
        // Enumerable.Except compares with the Card type's equality and also drops repeated entries
        // from the result.
        return cardList.Except(trios).ToList();
    }

    /// <summary>
    /// Collects straight flush triples built around every card in the list, flagged or not, and
    /// returns them heaviest first by GetCardsWeight. It is used only for scoring, so no cards are
    /// flagged here.
    /// </summary>
    List<Hand> Get_Straight_Flush_From_List(List<Card> list)
    {
        List<Hand> results = new List<Hand>();
        for (int i = 0; i < list.Count; i++)
        {
            Card card = list[i];
            List<Hand> temporaryResults = GetStraightFlushByCard(card, list);
            if (temporaryResults != null && temporaryResults.Count > 0)
            {
                results.AddRange(temporaryResults);
            }
        }

        //order results by cards weight
        results.Sort(delegate (Hand x, Hand y)
        {
            return y.GetCardsWeight().CompareTo(x.GetCardsWeight());
        });
        return results;
    }

    /// <summary>
    /// Lists the same-suit three-card runs that include the given card, with rank 1 counted as next
    /// to both 2 and 13. A run is formed only when the lookup for its two other ranks returns
    /// exactly two cards. Each Hand holds the two found cards first and the given card last.
    /// </summary>
    List<Hand> GetStraightFlushByCard(Card card, List<Card> cardSet)
    {
        List<Hand> result = new List<Hand>();
        // Rank 1 can close Q-K-1 or open 1-2-3; runs wrapping past 13, such as K-1-2, are not
        // formed.
        if (card.Rank == 1)
        {
            List<Card> res = cardSet.FindAll(x => x.Suit == card.Suit && (x.Rank == 13 || x.Rank == 12));
            if (res.Count == 2)
            {
                List<Card> tmp = new List<Card>();
                tmp.AddRange(res);
                tmp.Add(card);
                result.Add(new Hand(tmp));
            }

            List<Card> res1 = cardSet.FindAll(x => x.Suit == card.Suit && (x.Rank == 2 || x.Rank == 3));
            if (res1.Count == 2)
            {
                List<Card> tmp1 = new List<Card>();
                tmp1.AddRange(res1);
                tmp1.Add(card);
                result.Add(new Hand(tmp1));
            }
        }
        else if (card.Rank == 13)
        {
            // Rank 13 can sit in Q-K-1 or J-Q-K; it is never the low end of a run.
            List<Card> res = cardSet.FindAll(x => x.Suit == card.Suit && (x.Rank == 12 || x.Rank == 1));
            if (res.Count == 2)
            {
                List<Card> tmp = new List<Card>();
                tmp.AddRange(res);
                tmp.Add(card);
                result.Add(new Hand(tmp));
            }
            List<Card> res1 = cardSet.FindAll(x => x.Suit == card.Suit && (x.Rank == 12 || x.Rank == 11));
            if (res1.Count == 2)
            {
                List<Card> tmp1 = new List<Card>();
                tmp1.AddRange(res1);
                tmp1.Add(card);
                result.Add(new Hand(tmp1));
            }
        }
        else if (card.Rank == 12)
        {
            // Rank 12 can sit in J-Q-K, Q-K-1 or 10-J-Q.
            List<Card> res = cardSet.FindAll(x => x.Suit == card.Suit && (x.Rank == 11 || x.Rank == 13));
            if (res.Count == 2)
            {
                List<Card> tmp = new List<Card>();
                tmp.AddRange(res);
                tmp.Add(card);
                result.Add(new Hand(tmp));
            }

            List<Card> res1 = cardSet.FindAll(x => x.Suit == card.Suit && (x.Rank == 13 || x.Rank == 1));
            if (res1.Count == 2)
            {
                List<Card> tmp1 = new List<Card>();
                tmp1.AddRange(res1);
                tmp1.Add(card);
                result.Add(new Hand(tmp1));
            }

            List<Card> res2 = cardSet.FindAll(x => x.Suit == card.Suit && (x.Rank == 10 || x.Rank == 11));
            if (res2.Count == 2)
            {
                List<Card> tmp2 = new List<Card>();
                tmp2.AddRange(res2);
                tmp2.Add(card);
                result.Add(new Hand(tmp2));
            }
        }
        else
        {
            if (card.Rank != 1 && card.Rank != 13 && card.Rank != 12)
            {
                // Other ranks are tried as the middle, the top and the bottom of a run. For
                // example, a 7 looks for 6 and 8, then for 5 and 6, then for 8 and 9.
                List<Card> r1 = cardSet.FindAll(x => x.Suit == card.Suit && (x.Rank == card.Rank - 1 || x.Rank == card.Rank + 1));
                if (r1.Count == 2)
                {
                    List<Card> t1 = new List<Card>();
                    t1.AddRange(r1);
                    t1.Add(card);
                    result.Add(new Hand(t1));
                }

                List<Card> r2 = cardSet.FindAll(x => x.Suit == card.Suit && (x.Rank == card.Rank - 1 || x.Rank == card.Rank - 2));
                if (r2.Count == 2)
                {
                    List<Card> t2 = new List<Card>();
                    t2.AddRange(r2);
                    t2.Add(card);
                    result.Add(new Hand(t2));
                }

                List<Card> r3 = cardSet.FindAll(x => x.Suit == card.Suit && (x.Rank == card.Rank + 1 || x.Rank == card.Rank + 2));
                if (r3.Count == 2)
                {
                    List<Card> t3 = new List<Card>();
                    t3.AddRange(r3);
                    t3.Add(card);
                    result.Add(new Hand(t3));
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Adds up Hand.GetCardsWeight over the hands; null or an empty list gives 0.
    /// </summary>
    int GetTotalHandCardWeightFromSetOfHands(List<Hand> hands)
    {
        int weight = 0;
        if (hands != null && hands.Count > 0)
        {
            hands.ForEach((hand) =>
            {
                weight += hand.GetCardsWeight();
            });
        }
        return weight;
    }

    /// <summary>
    /// Scans a rank-sorted list with a window of three and makes a Trio from any three neighbouring
    /// unflagged cards of the same rank. After a match, the next two windows start on flagged cards
    /// and are skipped. So four unflagged cards of a rank yield one trio from the first three and
    /// leave the fourth free.
    /// </summary>
    public void Check_For_Trio(List<Card> cardList)
    {
        // The bound Count - 2 keeps i + 2 in range; with fewer than three cards the loop does not
        // run.
        for (int i = 0; i < cardList.Count - 2; i++)
        {
            if (cardList[i].Rank == cardList[i + 1].Rank && !cardList[i].isInHand && !cardList[i + 1].isInHand && cardList[i + 1].Rank == cardList[i + 2].Rank && !cardList[i + 2].isInHand)
            {
                cardList[i].isInHand = true;
                cardList[i + 1].isInHand = true;
                cardList[i + 2].isInHand = true;
                Hand hand = new Hand(cardList[i], cardList[i + 1], cardList[i + 2], HandType.Trio);

                FinalAiHandsList.Add(hand);
            }
        }
    }

    /// <summary>
    /// Replaces aiCardList with the cards grouped by suit, smallest group first, each group in
    /// ascending rank. Example: spades 9, 2 and 5 with a single heart give the heart, then spades
    /// 2, 5, 9.
    /// </summary>
    public void Sort_By_Color_and_Rank()
    {
        aiCardList = aiCardList.GroupBy(l => l.Suit).OrderBy(g => g.Count()).SelectMany(g => g.OrderBy(c => c.Rank)).ToList();
    }

    /// <summary>
    /// Adds straight flushes greedily by weight, visiting candidates from heaviest to lightest. A
    /// candidate is accepted only when none of its cards is flagged or already in a final hand, so
    /// accepted straight flushes never share a card.
    /// </summary>
    public void Check_for_Straight_Flush(List<Card> cardList)
    {
        var tempHands = Check_for_straightFlush(cardList);
        tempHands.Sort(delegate (Hand x, Hand y)
        {
            return y.GetCardsWeight().CompareTo(x.GetCardsWeight());
        });

        // Adjacent copies of one triple are thinned here; any copy left is still rejected by the
        // card check below once the first copy is accepted.
        List<Hand> removedDuplicatedHands = RemoveDuplicateHands(tempHands);
        for (int i = 0; i < removedDuplicatedHands.Count; i++)
        {
            Hand hand = removedDuplicatedHands[i];
            if (!FinalAiHandsList.Contains(hand))
            {
                bool alreadyExist = false;
                // A single flagged or already-used card rejects the whole candidate.
                for (int j = 0; j < hand.handCards.Count; j++)
                {
                    Card card = hand.handCards[j];
                    if (card.isInHand || FinalAiHandsList.Any(h => h.handCards.Contains(card)))
                    {
                        alreadyExist = true;
                        break;
                    }
                }

                if (!alreadyExist)
                {
                    hand.typeOfHand = HandType.StraightFlush;
                    FinalAiHandsList.Add(hand);
                    // Flagging at once makes later, lighter candidates that share one of these
                    // cards fail the check above.
                    for (int j = 0; j < hand.handCards.Count; j++)
                    {
                        hand.handCards[j].isInHand = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds straight flush candidates around each unflagged card, from the end of the list down
    /// to position 2, and returns them heaviest first. Positions 0 and 1 never act as the centre
    /// card but still join runs as neighbours. Each run can be built from any of its three cards,
    /// and any three positions include one at 2 or above.
    /// </summary>
    public List<Hand> Check_for_straightFlush(List<Card> cardList)
    {
        List<Hand> results = new List<Hand>();
        for (int i = cardList.Count - 1; i > 1; i--)
        {
            if (!cardList[i].isInHand)
            {
                List<Hand> hands = GetStraightFlushByCard(cardList[i], cardList);
                for (int j = 0; j < hands.Count; j++)
                {
                    Hand hand = hands[j];
                    // A candidate with at least one free card is kept even if its other cards are
                    // flagged; the per-card check in the caller rejects it later.
                    if (hand.handCards.Any(card => !card.isInHand))
                    {
                        results.Add(hand);
                    }
                }
            }
        }

        //order results by cards weight
        results.Sort(delegate (Hand x, Hand y)
        {
            return y.GetCardsWeight().CompareTo(x.GetCardsWeight());
        });
        return results;
    }

    /// <summary>
    /// Removes copies of the same three cards from a weight-sorted list and returns that same list
    /// object. Neighbouring hands are compared card by card after each hand's cards are sorted by
    /// rank, and the first of each matching pair is removed. Example: three copies A, B, C match as
    /// A-B and B-C, so A and B go and C remains.
    /// </summary>
    List<Hand> RemoveDuplicateHands(List<Hand> hands)
    {
        List<Hand> results = new List<Hand>();
        // Both names refer to one list, so both sorts act on it and the caller's list is changed.
        List<Hand> tempHands = hands;
        tempHands.Sort(delegate (Hand x, Hand y)
        {
            return y.GetCardsWeight().CompareTo(x.GetCardsWeight());
        });
        hands.Sort(delegate (Hand x, Hand y)
        {
            return y.GetCardsWeight().CompareTo(x.GetCardsWeight());
        });

        for (int i = 0; i < tempHands.Count - 1; i++)
        {
            if (i + 1 < tempHands.Count)
            {
                Hand h1 = tempHands[i];
                Hand h2 = tempHands[i + 1];
                // Sorting in place changes the card order inside each Hand for all later users;
                // rank 1 sorts first, so Q-K-1 becomes 1, Q, K.
                h1.handCards.Sort(delegate (Card x, Card y)
                {
                    return x.Rank.CompareTo(y.Rank);
                });

                h2.handCards.Sort(delegate (Card x, Card y)
                {
                    return x.Rank.CompareTo(y.Rank);
                });

                if (h1.handCards.Count == h2.handCards.Count && h1.handCards.Count == 3)
                {
                    bool isTheSameHand = true;
                    // The three positions are compared with the Card type's != operator.
                    if (h1.handCards[0] != h2.handCards[0] || h1.handCards[1] != h2.handCards[1] || h1.handCards[2] != h2.handCards[2])
                    {
                        isTheSameHand = false;
                    }

                    if (isTheSameHand)
                    {
                        results.Add(h1);
                    }
                }
            }
        }

        for (int i = 0; i < results.Count; i++)
        {
            // List.Remove drops the first entry equal to each listed hand.
            hands.Remove(results[i]);
        }
        return hands;
    }

    /// <summary>
    /// Uses the same greedy acceptance as Check_for_Straight_Flush, but over runs of any suits,
    /// typed Straight. Cards already used by trios and straight flushes are flagged, so they are
    /// not reused.
    /// </summary>
    public void Check_for_Straights(List<Card> cardList)
    {
        var tempHands = Check_for_straight(cardList);
        tempHands.Sort(delegate (Hand x, Hand y)
        {
            return y.GetCardsWeight().CompareTo(x.GetCardsWeight());
        });

        List<Hand> removedDuplicatedHands = RemoveDuplicateHands(tempHands);
        for (int i = 0; i < removedDuplicatedHands.Count; i++)
        {
            Hand hand = removedDuplicatedHands[i];
            if (!FinalAiHandsList.Contains(hand))
            {
                bool alreadyExist = false;
                for (int j = 0; j < hand.handCards.Count; j++)
                {
                    Card card = hand.handCards[j];
                    if (card.isInHand || FinalAiHandsList.Any(h => h.handCards.Contains(card)))
                    {
                        alreadyExist = true;
                        break;
                    }
                }

                if (!alreadyExist)
                {
                    hand.typeOfHand = HandType.Straight;
                    FinalAiHandsList.Add(hand);
                    for (int j = 0; j < hand.handCards.Count; j++)
                    {
                        hand.handCards[j].isInHand = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds straight candidates around every unflagged card, from the last position down to 0,
    /// and returns them heaviest first.
    /// </summary>
    public List<Hand> Check_for_straight(List<Card> cardList)
    {
        List<Hand> results = new List<Hand>();

        for (int i = cardList.Count - 1; i >= 0; i--)
        {
            if (!cardList[i].isInHand)
            {
                List<Hand> hands = GetStraightByCard(cardList[i], cardList);
                for (int j = 0; j < hands.Count; j++)
                {
                    Hand hand = hands[j];
                    if (hand.handCards.Any(card => !card.isInHand))
                    {
                        results.Add(hand);
                    }
                }
            }
        }

        //order results by cards weight
        results.Sort(delegate (Hand x, Hand y)
        {
            return y.GetCardsWeight().CompareTo(x.GetCardsWeight());
        });
        return results;
    }

    /// <summary>
    /// Pairs cards of rank1 with cards of rank2 from the whole set to make runs with the given
    /// card. Exactly one card of each rank gives one run. More than one card of rank1 gives one run
    /// for every rank1 card paired with every rank2 card. One rank1 card with several rank2 cards
    /// gives nothing here.
    /// </summary>
    List<Hand> makeCombination(int rank1, int rank2, Card card, List<Card> tmp)
    {
        List<Hand> result = new List<Hand>();
        // The Count >= 2 guard checks the whole set, not just the cards of the two ranks.
        if (tmp.Count >= 2)
        {
            List<Card> resRank1 = tmp.FindAll(x => x.Rank == rank1);
            List<Card> resRank2 = tmp.FindAll(x => x.Rank == rank2);
            if (resRank1.Count == 1 && resRank2.Count == 1)
            {
                List<Card> temporarylist = new List<Card>();
                temporarylist.AddRange(resRank1);
                temporarylist.AddRange(resRank2);
                temporarylist.Add(card);
                result.Add(new Hand(temporarylist, HandType.Straight));
            }
            // Example with cards 1, 12, 12 and 13: the ace as centre calls with rank1 = 13 and
            // gets nothing, while the 13 as centre calls with rank1 = 12 and gets both 12-13-1
            // runs.
            if (resRank1.Count > 1)
            {
                for (int i = 0; i < resRank1.Count; i++)
                {
                    Card card1 = resRank1[i];
                    for (int j = 0; j < resRank2.Count; j++)
                    {
                        Card card2 = resRank2[j];
                        List<Card> straightCards = new List<Card>();
                        straightCards.Add(card1);
                        straightCards.Add(card2);
                        straightCards.Add(card);
                        result.Add(new Hand(straightCards, HandType.Straight));
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Lists straight candidates of any suits that include the given card, using the same rank
    /// patterns as GetStraightFlushByCard. Each pattern adds the makeCombination runs when at least
    /// two cards have its two ranks. It also adds a direct run when exactly two cards of different
    /// ranks are found, holding the same three cards as makeCombination's single run; the copies
    /// are thinned later.
    /// </summary>
    List<Hand> GetStraightByCard(Card card, List<Card> cardSet)
    {
        List<Hand> result = new List<Hand>();
        if (card.Rank == 1)
        {
            List<Card> res = cardSet.FindAll(x => x.Rank == 13 || x.Rank == 12);
            if(res.Count >= 2){
                result.AddRange(makeCombination(13, 12, card, cardSet));
            }
            if (res.Count == 2 && res[0].Rank != res[1].Rank)
            {
                List<Card> tmp = new List<Card>();
                tmp.AddRange(res);
                tmp.Add(card);
                // These ace runs are made without a type; Check_for_Straights sets Straight on any
                // it accepts.
                result.Add(new Hand(tmp));
            }

            List<Card> res1 = cardSet.FindAll(x => x.Rank == 2 || x.Rank == 3);
            if (res1.Count >= 2)
            {
                result.AddRange(makeCombination(2, 3, card, cardSet));
            }
            if (res1.Count == 2 && res1[0].Rank != res1[1].Rank)
            {
                List<Card> tmp1 = new List<Card>();
                tmp1.AddRange(res1);
                tmp1.Add(card);
                result.Add(new Hand(tmp1));
            }
        }
        else if (card.Rank == 13)
        {
            List<Card> res = cardSet.FindAll(x => x.Rank == 12 || x.Rank == 1);
            if(res.Count >= 2){
                result.AddRange(makeCombination(12, 1, card, cardSet));
            }
            if (res.Count == 2 && res[0].Rank != res[1].Rank)
            {
                List<Card> tmp = new List<Card>();
                tmp.AddRange(res);
                tmp.Add(card);
                result.Add(new Hand(tmp, HandType.Straight));
            }
            List<Card> res1 = cardSet.FindAll(x => x.Rank == 12 || x.Rank == 11);
            if(res1.Count >= 2){
                result.AddRange(makeCombination(12, 11, card, cardSet));
            }
            if (res1.Count == 2 && res1[0].Rank != res1[1].Rank)
            {
                List<Card> tmp1 = new List<Card>();
                tmp1.AddRange(res1);
                tmp1.Add(card);
                result.Add(new Hand(tmp1, HandType.Straight));
            }
        }
        else if(card.Rank == 12)
        {
            List<Card> res = cardSet.FindAll(x => x.Rank == 11 || x.Rank == 13);
            if(res.Count >= 2){
                result.AddRange(makeCombination(11, 13, card, cardSet));
            }
            if (res.Count == 2 && res[0].Rank != res[1].Rank)
            {
                List<Card> tmp = new List<Card>();
                tmp.AddRange(res);
                tmp.Add(card);
                result.Add(new Hand(tmp, HandType.Straight));
            }

            List<Card> res1 = cardSet.FindAll(x => x.Rank == 13 || x.Rank == 1);
            if(res1.Count >= 2){
                result.AddRange(makeCombination(13, 1, card, cardSet));
            }
            if (res1.Count == 2 && res1[0].Rank != res1[1].Rank)
            {
                List<Card> tmp1 = new List<Card>();
                tmp1.AddRange(res1);
                tmp1.Add(card);
                result.Add(new Hand(tmp1, HandType.Straight));
            }

            List<Card> res2 = cardSet.FindAll(x => x.Rank == 10 || x.Rank == 11);
            if(res2.Count >= 2){
                result.AddRange(makeCombination(10, 11, card, cardSet));
            }
            if (res2.Count == 2 && res2[0].Rank != res2[1].Rank)
            {
                List<Card> tmp2 = new List<Card>();
                tmp2.AddRange(res2);
                tmp2.Add(card);
                result.Add(new Hand(tmp2, HandType.Straight));
            }
        }
        else
        {
            if (card.Rank != 1 && card.Rank != 13 && card.Rank != 12)
            {
                List<Card> r1 = cardSet.FindAll(x => x.Rank == card.Rank - 1 || x.Rank == card.Rank + 1);
                 if(r1.Count >= 2){
                    result.AddRange(makeCombination(card.Rank - 1, card.Rank + 1, card, cardSet));
                }
                if (r1.Count == 2 && r1[0].Rank != r1[1].Rank)
                {
                    List<Card> t1 = new List<Card>();
                    t1.AddRange(r1);
                    t1.Add(card);
                    result.Add(new Hand(t1, HandType.Straight));
                }

                List<Card> r2 = cardSet.FindAll(x => x.Rank == card.Rank - 1 || x.Rank == card.Rank - 2);
                if(r2.Count >= 2){
                    result.AddRange(makeCombination(card.Rank - 1, card.Rank - 2, card, cardSet));
                }
                if (r2.Count == 2 && r2[0].Rank != r2[1].Rank)
                {
                    List<Card> t2 = new List<Card>();
                    t2.AddRange(r2);
                    t2.Add(card);
                    result.Add(new Hand(t2, HandType.Straight));
                }

                List<Card> r3 = cardSet.FindAll(x => x.Rank == card.Rank + 1 || x.Rank == card.Rank + 2);
                if(r3.Count >= 2){
                    result.AddRange(makeCombination(card.Rank + 1, card.Rank + 2, card, cardSet));
                }
                if (r3.Count == 2 && r3[0].Rank != r3[1].Rank)
                {
                    List<Card> t3 = new List<Card>();
                    t3.AddRange(r3);
                    t3.Add(card);
                    result.Add(new Hand(t3, HandType.Straight));
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Gathers flushes from each suit, orders them heaviest first and appends them to the final
    /// hands. The suit scans flag their cards as they go, and suits share no cards, so the scan
    /// order does not change which cards are used.
    /// </summary>
    void Check_for_Flush(List<Card> cardList)
    {
        List<Hand> allPossibleFlushes = new List<Hand>();
        allPossibleFlushes.AddRange(Check_for_Flush_in_Spade(cardList));
        allPossibleFlushes.AddRange(Check_for_Flush_in_Club(cardList));
        allPossibleFlushes.AddRange(Check_for_Flush_in_Diamond(cardList));
        allPossibleFlushes.AddRange(Check_for_Flush_in_Heart(cardList));
        allPossibleFlushes.Sort(delegate (Hand x, Hand y)
        {
            return y.GetCardsWeight().CompareTo(x.GetCardsWeight());
        });
        FinalAiHandsList.AddRange(allPossibleFlushes);
    }

    /// <summary>
    /// Repeatedly takes three unflagged spades until fewer than three remain. With an ace present
    /// it takes the ace plus the two highest, otherwise the three highest. Example: spades 1, 4, 7,
    /// 9, 12 give 1, 9, 12, leaving 4 and 7 out; spades 2, 3, 5, 8, 10, 13 give 13, 10, 8, then 5,
    /// 3, 2.
    /// </summary>
    public List<Hand> Check_for_Flush_in_Spade(List<Card> cardList)
    {
        List<Hand> results = new List<Hand>();
        List<Card> tmp = cardList.FindAll(x => x.Suit == "Spade").FindAll(y => !y.isInHand);
        tmp.Sort(delegate (Card x, Card y)
        {
            return x.Rank.CompareTo(y.Rank);
        });
        // Each round with three or more cards flags three of them, so the loop ends; with fewer
        // than three at the start, the body does nothing and the condition fails.
        do
        {
            if (tmp.Count >= 3)
            {
                List<Card> temporaryHand = new List<Card>();
                // In an ascending list the ace, rank 1, is first, so First() picks it.
                if (tmp.Find(x => x.Rank == 1) != null)
                {
                    temporaryHand.Add(tmp.First());
                    temporaryHand.Add(tmp[tmp.Count - 2]);
                    temporaryHand.Add(tmp[tmp.Count - 1]);
                }
                else
                {
                    temporaryHand.Add(tmp[tmp.Count - 1]);
                    temporaryHand.Add(tmp[tmp.Count - 2]);
                    temporaryHand.Add(tmp[tmp.Count - 3]);
                }
                if (temporaryHand.Count == 3)
                {
                    results.Add(new Hand(temporaryHand, HandType.Flush));
                    for (int i = 0; i < temporaryHand.Count; i++)
                    {
                        Card card = temporaryHand[i];
                        card.isInHand = true;
                    }
                }

            }

            // Re-read without sorting, so later rounds rely on cardList itself being in rank order
            // within the suit.
            tmp = cardList.FindAll(x => x.Suit == "Spade").FindAll(y => !y.isInHand);

        } while (tmp.Count >= 3);

        return results;
    }

    /// <summary>
    /// Makes the same selection as the spade scan but never sorts. Picks by position hit the
    /// highest ranks, and First() hits the ace, only because the callers put cardList in
    /// suit-then-rank order first.
    /// </summary>
    public List<Hand> Check_for_Flush_in_Club(List<Card> cardList)
    {
        List<Hand> results = new List<Hand>();

        List<Card> tmp = cardList.FindAll(x => x.Suit == "Club").FindAll(y => !y.isInHand);
        do
        {
            if (tmp.Count >= 3)
            {
                List<Card> temporaryHand = new List<Card>();
                if (tmp.Find(x => x.Rank == 1) != null)
                {
                    temporaryHand.Add(tmp.First());
                    temporaryHand.Add(tmp[tmp.Count - 2]);
                    temporaryHand.Add(tmp[tmp.Count - 1]);
                }
                else
                {
                    temporaryHand.Add(tmp[tmp.Count - 1]);
                    temporaryHand.Add(tmp[tmp.Count - 2]);
                    temporaryHand.Add(tmp[tmp.Count - 3]);
                }
                if (temporaryHand.Count == 3)
                {
                    results.Add(new Hand(temporaryHand, HandType.Flush));

                    for (int i = 0; i < temporaryHand.Count; i++)
                    {
                        temporaryHand[i].isInHand = true;
                    }
                }
            }

            tmp = cardList.FindAll(x => x.Suit == "Club").FindAll(y => !y.isInHand);

        } while (tmp.Count >= 3);

        return results;
    }

    /// <summary>
    /// Same as the club scan for diamonds, with the same ordering requirement on cardList.
    /// </summary>
    public List<Hand> Check_for_Flush_in_Diamond(List<Card> cardList)
    {
        List<Hand> results = new List<Hand>();
        List<Card> tmp = cardList.FindAll(x => x.Suit == "Diamond").FindAll(y => !y.isInHand);
        do
        {
            if (tmp.Count >= 3)
            {
                List<Card> temporaryHand = new List<Card>();
                if (tmp.Find(x => x.Rank == 1) != null)
                {
                    temporaryHand.Add(tmp.First());
                    temporaryHand.Add(tmp[tmp.Count - 2]);
                    temporaryHand.Add(tmp[tmp.Count - 1]);
                }
                else
                {
                    temporaryHand.Add(tmp[tmp.Count - 1]);
                    temporaryHand.Add(tmp[tmp.Count - 2]);
                    temporaryHand.Add(tmp[tmp.Count - 3]);
                }
                if (temporaryHand.Count == 3)
                {
                    results.Add(new Hand(temporaryHand, HandType.Flush));

                    for (int i = 0; i < temporaryHand.Count; i++)
                    {
                        Card card = temporaryHand[i];
                        card.isInHand = true;
                    }
                }
            }

            tmp = cardList.FindAll(x => x.Suit == "Diamond").FindAll(y => !y.isInHand);

        } while (tmp.Count >= 3);
        return results;
    }

    /// <summary>
    /// Same as the club scan for hearts, with the same ordering requirement on cardList.
    /// </summary>
    public List<Hand> Check_for_Flush_in_Heart(List<Card> cardList)
    {
        List<Hand> results = new List<Hand>();
        List<Card> tmp = cardList.FindAll(x => x.Suit == "Heart").FindAll(y => !y.isInHand);
        do
        {
            if (tmp.Count >= 3)
            {
                List<Card> temporaryHand = new List<Card>();
                if (tmp.Find(x => x.Rank == 1) != null)
                {
                    temporaryHand.Add(tmp.First());
                    temporaryHand.Add(tmp[tmp.Count - 2]);
                    temporaryHand.Add(tmp[tmp.Count - 1]);
                }
                else
                {
                    temporaryHand.Add(tmp[tmp.Count - 1]);
                    temporaryHand.Add(tmp[tmp.Count - 2]);
                    temporaryHand.Add(tmp[tmp.Count - 3]);
                }
                if (temporaryHand.Count == 3)
                {
                    results.Add(new Hand(temporaryHand, HandType.Flush));

                    foreach (Card card in temporaryHand)
                    {
                        card.isInHand = true;
                    }
                }
            }
            tmp = cardList.FindAll(x => x.Suit == "Heart").FindAll(y => !y.isInHand);

        } while (tmp.Count >= 3);
        return results;
    }

    /// <summary>
    /// Builds PairOfTwos hands, each a pair plus one more card, from unflagged cards. Each round
    /// finds the ranks held exactly twice, then picks a pair and a third card. The branches depend
    /// on how many cards of ranks 1, 11, 12 and 13 are free and whether one of those ranks is
    /// paired. The round then flags the three cards.
    /// </summary>
    public void Check_for_Pair_of_Two(List<Card> cardList)
    {
        List<Card> tmp = cardList.FindAll(x => !x.isInHand);
        // Declared outside the loop so the exit test after each round sees what the round left;
        // each round that has enough cards refills it from scratch.
        List<int> rankOfPairs = new List<int>();
        do
        {
            tmp = tmp.FindAll(x => !x.isInHand);

            tmp.Sort(delegate (Card x, Card y)
            {
                return x.Rank.CompareTo(y.Rank);
            });
            // With fewer than three free cards no hand is made, and rankOfPairs keeps its previous
            // contents.
            if (tmp.Count >= 3)
            {
                rankOfPairs = new List<int>();
                List<Card> temporaryHand = new List<Card>();
                tmp = tmp.OrderBy(x => x.Rank).ToList();

                // Only ranks held exactly twice count; a rank held three or four times is treated
                // as unpaired. Example: ranks 4, 4, 4, 9, 9 give pair ranks [9].
                if (tmp.GroupBy(x => x.Rank).Any(y => y.Count() == 2))
                {
                    List<Card> pairs = tmp.GroupBy(x => x.Rank).Where(y => y.Count() == 2).SelectMany(z => z).ToList();
                    rankOfPairs.AddRange(pairs.Select(x => x.Rank).Distinct());
                }

                rankOfPairs.Sort();
                if (rankOfPairs.Count > 0)
                {
                    // Splits the free cards into ranks 1, 11, 12, 13 and ranks 2 to 10, and
                    // separately lists the cards whose rank is not a pair rank; each list is
                    // sorted ascending.
                    List<Card> ace_King_Queen_Jack = tmp.FindAll(x => x.Rank == 1 || x.Rank == 13 || x.Rank == 12 || x.Rank == 11);
                    List<Card> temporaryCardHolder = tmp.Where(x => !ace_King_Queen_Jack.Any(y => x == y)).ToList();

                    List<Card> removingRankOfPairsFromList = tmp.FindAll(x => !rankOfPairs.Contains(x.Rank));

                    temporaryCardHolder.Sort(delegate (Card x, Card y)
                    {
                        return x.Rank.CompareTo(y.Rank);
                    });
                    ace_King_Queen_Jack.Sort(delegate(Card x, Card y){
                        return x.Rank.CompareTo(y.Rank);
                    });
                    removingRankOfPairsFromList.Sort(delegate (Card x, Card y)
                    {
                        return x.Rank.CompareTo(y.Rank);
                    });

                    // More than one free card of ranks 1, 11, 12 or 13.
                    if(ace_King_Queen_Jack.Count > 1){
                    // A pair among ranks 1, 11, 12, 13 supplies the two paired cards.
                    if (rankOfPairs.Contains(1) || rankOfPairs.Contains(11) || rankOfPairs.Contains(12) || rankOfPairs.Contains(13))
                    {
                        // An ace pair is taken first; the two aces are the first two cards of the
                        // sorted list. rankOfPairs holds distinct values, so the second Remove
                        // finds nothing.
                        if (rankOfPairs.Contains(1))
                        {
                            for (int i = 0; i < 2; i++)
                            {
                                Card ace = ace_King_Queen_Jack.First();
                                temporaryHand.Add(ace);
                                ace_King_Queen_Jack.Remove(ace);
                                rankOfPairs.Remove(ace.Rank);
                            }
                        }
                        else
                        {
                            // Without an ace pair, the last pair rank is the highest; ranks 11 to
                            // 13 exceed 2 to 10, so it is the paired 11, 12 or 13 here.
                            List<Card> prioritycardWithRank = ace_King_Queen_Jack.FindAll(x => x.Rank == rankOfPairs.Last());

                            for (int i = 0; i < 2; i++)
                            {
                                Card prioritycard = prioritycardWithRank[i];
                                temporaryHand.Add(prioritycard);
                                ace_King_Queen_Jack.Remove(prioritycard);
                                if (i == 1)
                                {
                                    rankOfPairs.Remove(prioritycard.Rank);
                                }
                            }
                        }

                        // With four or five free cards, the third card comes from comparing the
                        // highest remaining pair with the highest unpaired card. Example: free
                        // ranks 1, 1, 5, 5, 9 take both aces, leaving pair ranks [5] and unpaired
                        // [9]; 5 does not beat 9, so the hand is 1, 1, 9.
                        List<Card> temporaryListCards = tmp.Where(x => !temporaryHand.Any(y => x == y)).ToList();
                        if (temporaryListCards.Count == 2 || temporaryListCards.Count == 3)
                        {
                            if (removingRankOfPairsFromList.Count > 0 && removingRankOfPairsFromList.Find(x => x.Rank == 1) == null && rankOfPairs.Count > 0)
                            {
                                // A card from a still-unused pair is taken only when its rank
                                // beats every unpaired card.
                                if (rankOfPairs.Last() > removingRankOfPairsFromList.Last().Rank)
                                {
                                    // A pair rank in 2 to 10 is looked up among the cards of ranks
                                    // 2 to 10, otherwise among ranks 1, 11, 12, 13.
                                    if (rankOfPairs.Any(x => x > 1 && x < 11))
                                    {
                                        Card card = temporaryCardHolder.Find(x => x.Rank == rankOfPairs.Last());
                                        temporaryHand.Add(card);
                                        temporaryCardHolder.Remove(card);
                                        rankOfPairs.Remove(card.Rank);
                                    }
                                    else
                                    {
                                        Card card = ace_King_Queen_Jack.Find(x => x.Rank == rankOfPairs.Last());
                                        temporaryHand.Add(card);
                                        ace_King_Queen_Jack.Remove(card);
                                        rankOfPairs.Remove(card.Rank);
                                    }
                                }
                                else if (removingRankOfPairsFromList.Count > 0)
                                {
                                    if (removingRankOfPairsFromList.Find(x => x.Rank == 1) != null)
                                    {
                                        Card card = removingRankOfPairsFromList.Find(x => x.Rank == 1);
                                        temporaryHand.Add(card);
                                        removingRankOfPairsFromList.Remove(card);
                                    }
                                    else
                                    {
                                        Card card = removingRankOfPairsFromList.Last();
                                        temporaryHand.Add(card);
                                        removingRankOfPairsFromList.Remove(card);
                                    }
                                }
                            }
                            else if (rankOfPairs.Count > 0)
                            {
                                // When an unpaired ace exists or there are no unpaired cards, a
                                // card of the highest remaining pair is taken, ahead of that ace.
                                if (rankOfPairs.Any(x => x > 1 && x < 11))
                                {
                                    Card card = temporaryCardHolder.Find(x => x.Rank == rankOfPairs.Last());
                                    temporaryHand.Add(card);
                                    temporaryCardHolder.Remove(card);
                                    rankOfPairs.Remove(card.Rank);
                                }
                                else
                                {
                                    Card card = ace_King_Queen_Jack.Find(x => x.Rank == rankOfPairs.Last());
                                    temporaryHand.Add(card);
                                    ace_King_Queen_Jack.Remove(card);
                                    rankOfPairs.Remove(card.Rank);
                                }
                            }
                            else if (removingRankOfPairsFromList.Count > 0)
                            {
                                if (removingRankOfPairsFromList.Find(x => x.Rank == 1) != null)
                                {
                                    // With no pair left, the unpaired ace is taken, or else the
                                    // highest unpaired card.
                                    Card card = removingRankOfPairsFromList.Find(x => x.Rank == 1);
                                    temporaryHand.Add(card);
                                    removingRankOfPairsFromList.Remove(card);
                                }
                                else
                                {
                                    Card card = removingRankOfPairsFromList.Last();
                                    temporaryHand.Add(card);
                                    removingRankOfPairsFromList.Remove(card);
                                }
                            }
                        }
                        else if (removingRankOfPairsFromList.Count > 0)
                        {
                            if (removingRankOfPairsFromList.Find(x => x.Rank == 1) != null)
                            {
                                // With three, or six or more, free cards, the third card is the
                                // unpaired ace if there is one, else the highest unpaired card.
                                Card card = removingRankOfPairsFromList.Find(x => x.Rank == 1);
                                temporaryHand.Add(card);
                                removingRankOfPairsFromList.Remove(card);
                            }
                            else
                            {
                                Card card = removingRankOfPairsFromList.Last();
                                temporaryHand.Add(card);
                                removingRankOfPairsFromList.Remove(card);
                            }
                        }
                        else if (temporaryCardHolder.Count > 0)
                        {
                            // No unpaired card: the highest remaining card of ranks 2 to 10.
                            Card card = temporaryCardHolder[temporaryCardHolder.Count - 1];
                            temporaryHand.Add(card);
                            temporaryCardHolder.Remove(card);
                        }
                        else
                        {
                            // Otherwise, the lowest remaining card of ranks 1, 11, 12, 13.
                            Card card = ace_King_Queen_Jack[0];
                            temporaryHand.Add(card);
                            ace_King_Queen_Jack.Remove(card);
                        }
                    }
                    else
                    {
                        // Here every pair rank lies in 2 to 10. A single distinct rank among two
                        // or more of these cards means three or more cards of that rank, which is
                        // not a pair; one of them joins the highest pair in 2 to 10.
                        List<int> temporryCardLst = ace_King_Queen_Jack.Select(x => x.Rank).Distinct().ToList();
                        if (temporryCardLst.Count == 1)
                        {
                            Card card = ace_King_Queen_Jack.First();
                            temporaryHand.Add(card);
                            ace_King_Queen_Jack.Remove(card);
                            if (rankOfPairs.Any(x => x > 1 && x < 11))
                            {
                                List<Card> temporaryCardLs = temporaryCardHolder.FindAll(x => x.Rank == rankOfPairs.Last());
                                for (int i = 0; i < 2; i++)
                                {
                                    Card tempCard = temporaryCardLs[i];
                                    temporaryHand.Add(tempCard);
                                    temporaryCardHolder.Remove(tempCard);
                                    if (i == 1)
                                    {
                                        rankOfPairs.Remove(tempCard.Rank);
                                    }
                                }
                            }
                        }
                        else if (removingRankOfPairsFromList.Contains(ace_King_Queen_Jack.Last()) || ace_King_Queen_Jack.Find(x => x.Rank == 1) != null && removingRankOfPairsFromList.Contains(ace_King_Queen_Jack.Find(x => x.Rank == 1)))
                        {
                            // No rank among 1, 11, 12, 13 is paired here. The ace if present,
                            // otherwise the highest of these cards, joins the two cards of the
                            // highest pair.
                            if (rankOfPairs.Any(x => x > 1 && x < 11))
                            {

                                if (ace_King_Queen_Jack.Find(x => x.Rank == 1) != null)
                                {
                                    Card card = ace_King_Queen_Jack.Find(x => x.Rank == 1);
                                    temporaryHand.Add(card);
                                    ace_King_Queen_Jack.Remove(card);
                                    removingRankOfPairsFromList.Remove(card);
                                }
                                else
                                {
                                    Card card = ace_King_Queen_Jack.Last();
                                    temporaryHand.Add(card);
                                    ace_King_Queen_Jack.Remove(card);
                                    removingRankOfPairsFromList.Remove(card);
                                }

                                List<Card> temporaryCardLs = temporaryCardHolder.FindAll(x => x.Rank == rankOfPairs.Last());
                                for (int i = 0; i < 2; i++)
                                {
                                    Card tempCard = temporaryCardLs[i];
                                    temporaryHand.Add(tempCard);
                                    temporaryCardHolder.Remove(tempCard);
                                    if (i == 1)
                                    {
                                        rankOfPairs.Remove(tempCard.Rank);
                                    }
                                }
                            }
                        }
                    }
                    }
                    else if (ace_King_Queen_Jack.Count == 1)
                    {
                        // Exactly one card of ranks 1, 11, 12, 13: it joins the two cards of the
                        // highest pair, which lies in 2 to 10. Example: 13, 7, 7, 3 give 13, 7, 7.
                        Card card = ace_King_Queen_Jack.First();
                        temporaryHand.Add(card);
                        ace_King_Queen_Jack.Remove(card);
                        List<Card> temporaryCardLs = temporaryCardHolder.FindAll(x => x.Rank == rankOfPairs.Last());
                        for (int i = 0; i < 2; i++)
                        {
                            Card tempCard = temporaryCardLs[i];
                            temporaryHand.Add(tempCard);
                            temporaryCardHolder.Remove(tempCard);
                            if (i == 1)
                            {
                                rankOfPairs.Remove(tempCard.Rank);
                            }
                        }
                    }
                    else if (rankOfPairs.FindAll(x => x > 1 && x < 11).Count > 1)
                    {
                            // No cards of ranks 1, 11, 12, 13 and at least two pairs: the highest
                            // pair is taken, then the third card is chosen as above. Example: 8,
                            // 8, 4, 4, 6 take 8, 8; 4 does not beat the unpaired 6, so the hand is
                            // 8, 8, 6.
                            List<Card> temporaryCardLs = tmp.FindAll(x => x.Rank == rankOfPairs.Last());
                            for (int i = 0; i < 2; i++)
                            {
                                Card tempCard = temporaryCardLs[i];
                                temporaryHand.Add(tempCard);
                                temporaryCardHolder.Remove(tempCard);
                                if (i == 1)
                                {
                                    rankOfPairs.Remove(tempCard.Rank);
                                }
                            }
                            // With two or more unpaired cards, the highest unpaired card is taken
                            // at once.
                            if (removingRankOfPairsFromList.Count > 1)
                            {
                                if (removingRankOfPairsFromList.Find(x => x.Rank == 1) != null)
                                {
                                    Card card = removingRankOfPairsFromList.Find(x => x.Rank == 1);
                                    temporaryHand.Add(card);
                                    removingRankOfPairsFromList.Remove(card);
                                }
                                else
                                {
                                    Card card = removingRankOfPairsFromList.Last();
                                    temporaryHand.Add(card);
                                    removingRankOfPairsFromList.Remove(card);
                                }
                            }else{
                                List<Card> temporaryListCards = tmp.Where(x => !temporaryHand.Any(y => x == y)).ToList();
                                if (temporaryListCards.Count == 2 || temporaryListCards.Count == 3)
                                {
                                    if (removingRankOfPairsFromList.Count > 0 && removingRankOfPairsFromList.Find(x => x.Rank == 1) == null && rankOfPairs.Count > 0)
                                    {
                                        if (rankOfPairs.Last() > removingRankOfPairsFromList.Last().Rank)
                                        {
                                            if (rankOfPairs.Any(x => x > 1 && x < 11))
                                            {
                                                Card card = temporaryCardHolder.Find(x => x.Rank == rankOfPairs.Last());
                                                temporaryHand.Add(card);
                                                temporaryCardHolder.Remove(card);
                                                rankOfPairs.Remove(card.Rank);
                                            }
                                            else
                                            {
                                                Card card = ace_King_Queen_Jack.Find(x => x.Rank == rankOfPairs.Last());
                                                temporaryHand.Add(card);
                                                ace_King_Queen_Jack.Remove(card);
                                                rankOfPairs.Remove(card.Rank);
                                            }
                                        }
                                        else if (removingRankOfPairsFromList.Count > 0)
                                        {
                                            if (removingRankOfPairsFromList.Find(x => x.Rank == 1) != null)
                                            {
                                                Card card = removingRankOfPairsFromList.Find(x => x.Rank == 1);
                                                temporaryHand.Add(card);
                                                removingRankOfPairsFromList.Remove(card);
                                            }
                                            else
                                            {
                                                Card card = removingRankOfPairsFromList.Last();
                                                temporaryHand.Add(card);
                                                removingRankOfPairsFromList.Remove(card);
                                            }
                                        }
                                    }
                                    else if (rankOfPairs.Count > 0)
                                    {
                                        if (rankOfPairs.Any(x => x > 1 && x < 11))
                                        {
                                            Card card = temporaryCardHolder.Find(x => x.Rank == rankOfPairs.Last());
                                            temporaryHand.Add(card);
                                            temporaryCardHolder.Remove(card);
                                            rankOfPairs.Remove(card.Rank);
                                        }
                                        else
                                        {
                                            Card card = ace_King_Queen_Jack.Find(x => x.Rank == rankOfPairs.Last());
                                            temporaryHand.Add(card);
                                            ace_King_Queen_Jack.Remove(card);
                                            rankOfPairs.Remove(card.Rank);
                                        }
                                    }
                                    else if (removingRankOfPairsFromList.Count > 0)
                                    {
                                        if (removingRankOfPairsFromList.Find(x => x.Rank == 1) != null)
                                        {
                                            Card card = removingRankOfPairsFromList.Find(x => x.Rank == 1);
                                            temporaryHand.Add(card);
                                            removingRankOfPairsFromList.Remove(card);
                                        }
                                        else
                                        {
                                            Card card = removingRankOfPairsFromList.Last();
                                            temporaryHand.Add(card);
                                            removingRankOfPairsFromList.Remove(card);
                                        }
                                    }
                                }
                            }
                    }
                    else
                    {
                        // Remaining case, with no cards of ranks 1, 11, 12, 13 and one pair. The
                        // pair's two cards are taken, and the highest other card joins them when
                        // its rank is not a pair rank. Example: 6, 6, 3, 9 give 6, 6, 9.
                        List<Card> temporaryCardLs = temporaryCardHolder.FindAll(x => x.Rank == rankOfPairs.Last(y => y > 1 && y < 11));
                        if (temporaryCardLs.Count == 2)
                        {
                            for (int i = 0; i < temporaryCardLs.Count; i++)
                            {
                                Card card = temporaryCardLs[i];
                                temporaryHand.Add(card);
                                temporaryCardHolder.Remove(card);
                            }

                            if (removingRankOfPairsFromList.Contains(temporaryCardHolder.Last()))
                            {
                                if (rankOfPairs.Any(x => x > 1 && x < 11))
                                {
                                    Card card = temporaryCardHolder.Last();
                                    temporaryHand.Add(card);
                                    temporaryCardHolder.Remove(card);
                                    removingRankOfPairsFromList.Remove(card);
                                }
                            }
                        }
                    }

                    // A pick still one card short takes the lowest free card not already chosen.
                    if (temporaryHand.Count == 2)
                    {
                        temporaryHand.Add(tmp.First(x => !temporaryHand.Contains(x)));
                    }

                    // Only complete three-card picks become hands; a shorter pick is dropped and
                    // its cards stay unflagged.
                    if (temporaryHand.Count == 3)
                    {
                        FinalAiHandsList.Add(new Hand(temporaryHand, HandType.PairOfTwos));
                        for (int i = 0; i < temporaryHand.Count; i++)
                        {
                            temporaryHand[i].isInHand = true;
                        }
                    }
                }
            }

            // No pair ranks left, or none found, ends the rounds even when three or more cards are
            // free; Check_for_High_cards places those later.
            if(rankOfPairs.Count <= 0){
                break;
            }
        } while (tmp.FindAll(x => !x.isInHand).Count >= 3);
    }



    /// <summary>
    /// Groups unflagged cards three at a time until fewer than three remain, taking a free ace
    /// first and then the highest ranks. Example: free ranks 1, 4, 9, 12, 13 give 1, 13, 12 and
    /// leave 4 and 9 outside any hand.
    /// </summary>
    public void Check_for_High_cards(List<Card> cardList)
    {
        List<Card> temporaryCardHolder = new List<Card>();
        do
        {
            List<Card> hightCards = new List<Card>();
            // Each round re-reads the free cards, so cards flagged in the previous round are
            // excluded.
            temporaryCardHolder = cardList.FindAll(x => !x.isInHand);
            if (temporaryCardHolder.Count >= 3)
            {
                temporaryCardHolder.Sort(delegate (Card x, Card y)
                {
                    return x.Rank.CompareTo(y.Rank);
                });

                if (temporaryCardHolder.Any(x => x.Rank == 1))
                {
                    Card card1 = temporaryCardHolder.Find(x => x.Rank == 1);
                    hightCards.Add(card1);
                    temporaryCardHolder.Remove(card1);
                }

                // Two more cards when an ace was taken, otherwise three, each taken from the top
                // of the ascending list.
                int numberOfCardsRequired = 3 - hightCards.Count;
                for (int i = 0; i < numberOfCardsRequired; i++)
                {
                    Card card = temporaryCardHolder[temporaryCardHolder.Count - 1];
                    hightCards.Add(card);
                    temporaryCardHolder.Remove(card);
                }

                if (hightCards.Count == 3)
                {
                    FinalAiHandsList.Add(new Hand(hightCards, HandType.HighCards));
                    for (int i = 0; i < hightCards.Count; i++)
                    {
                        hightCards[i].isInHand = true;
                    }
                }
            }

        } while (cardList.FindAll(x => !x.isInHand).Count >= 3);
    }
}
