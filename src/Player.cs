/*
 * Holds one participant's hand, per-table scores, lifetime win/loss counts and chip balance. Three
 * reset methods clear different scopes: the cards and final hand, the two current-table scores, or
 * both. Chip changes go through add, subtract (floored at 0) and set, and the card helpers group
 * cardList by rank or order it by suit then rank.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Player
{
    public PlayerType playerType;
    public bool isDealer;
    public List<Card> cardList = new List<Card>();
    public List<Hand> finalHand = new List<Hand>();
    public int currentTablePoints;
    public int currentTableBonusPoints;
    public int totalPoints;
    public int totalGameWins;
    public int totalGameLoss;
    public int totalGames;
    public int chips;

    public string name;
    public Sprite avatar;

	public Player()
    {
        
    }

    public Player(string playerName , PlayerType playerType)
    {
        // An empty or null name leaves name null rather than overwriting it.
        if (!string.IsNullOrEmpty(playerName))
        {
            this.name = playerName;
        }
        this.playerType = playerType;
    }

    //Clear old data from player
    public void ClearOldData()
    {
        cardList.Clear();
        finalHand.Clear();
    }

    //Clear all the old data except total points
    public void clearForNewGame()
    {
        // Only the current-table scores are zeroed; totals, wins, losses and chips stay.
        this.currentTablePoints = 0;
        this.currentTableBonusPoints = 0;
    }

    //Clear all the data
    public void ClearAll()
    {
        clearForNewGame();
        ClearOldData();
    }


    public bool HasFour()
    {
        if (cardList != null)
        {
            // True when any rank occurs exactly four times, e.g. four 7s in the hand.
            bool isFourFound = cardList.GroupBy(x => x.Rank).Any(group => group.Count() == 4);
            return isFourFound; 
        }

        return false;
    }

    public int numberOfFourCards()
    {
        if (cardList != null)
        {
            // Counts ranks with exactly four cards, so four 7s and four Kings gives 2.
            int fourCount = cardList.GroupBy(x => x.Rank).Count(group => group.Count() == 4);
            return fourCount;
        }

        return 0;
    }

    public void AddChips(int chips)
    {
        this.chips += chips;
    }

    public void SubtractChips(int chips)
    {
        this.chips -= chips;
        if(this.chips < 0)
        {
            // Balance never goes negative: 30 chips minus 50 leaves 0.
            this.chips = 0;
        }
    }

    public void SetChips(int chips)
    {
        this.chips = chips;
    }

    public int GetChips()
    {
        return this.chips;
    }

    public void SetAvatar(Sprite avatar)
    {
        if(avatar != null)
        {
            this.avatar = avatar;
        }
    }

    public void SetPlayerName(string name)
    {
        if(!string.IsNullOrEmpty(name))
        {
            this.name = name;
        }
    }

    //Used for sorting of cardList based on rank and suit
    public List<Card> sortedUserCardsBasedOnRankAndSuit()
    {
        //Sorted by suit in first step
        List<string> suitHand = cardList.Select(x => x.Suit).Distinct().ToList();
        // Suits are ordered by string sort, and each suit's cards are then sorted by ascending
        // Rank, so the result is grouped suit by suit in that order.
        suitHand.Sort();

        //Sorted by rank in second step
        List<List<Card>> hand = new List<List<Card>>();
        for (int i = 0; i < suitHand.Count; i++)
        {
            string suitStr = suitHand[i];
            List<Card> sortedByRank = cardList.FindAll( c => c.Suit == suitStr );
            sortedByRank.Sort(
                (Card x, Card y) =>
                { return x.Rank.CompareTo(y.Rank); }
            );
            hand.Add(sortedByRank);
        }
        //CardList is ready
        List<Card> tmpCardList = new List<Card>();
        for (int i = 0; i < hand.Count; i++)
        {
            List<Card> tmp1 = hand[i];
            tmpCardList.AddRange(tmp1);
        }

        return tmpCardList;
    }
}
