using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public static class Deck{

	private static int cardcount=0;
	private static List<Card> pile;

	// make a list of cards, one for each suit and rank
	public static List<Card> GetCardDeck()
	{
		List<Card> cards = new List<Card>();
		List<SuitType> suits=Enum.GetValues(typeof(SuitType)).Cast<SuitType>().ToList();
		List<RankType> ranks=Enum.GetValues(typeof(RankType)).Cast<RankType>().ToList();
		for (int suit = 0; suit < suits.Count; suit++)
		{
			for (int value = 0; value < ranks.Count; value++)
			{
				SuitType s=suits[suit];
				RankType r=ranks[value];
				if (r!=RankType.None && s!=SuitType.None) 
				{
					Card newCard = new Card((int)r, s.ToString());
					cards.Add(newCard);
				}
			}
		}
		return cards;
	}
    
    // Shuffle the Cards up
	public static List<Card> Shuffle(List<Card> list)
	{
		int n=list.Count;
		System.Random rng = new System.Random();
		
		// Loop around until there are no cards left in the pile
		while (n > 1)
		{
			// Pick a position in the list and select the card at the current position
			int k = (rng.Next(0, n) % n);
			n--;
			Card value = list[k];
			list[k] = list[n];
			list[n] = value;
		}
		return list;
	}

	// Pulls the next card of a shuffled deck, and starts a newly shuffled one when all 52 are pulled
	public static Card pullCard()
	{
		if (pile == null || cardcount == pile.Count)
		{
			pile = Deck.Shuffle(Deck.GetCardDeck());
			cardcount = 0;
		}
		return pile[cardcount++];
	}
}
