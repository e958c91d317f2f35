/*
 * Tests for a three-player card game, covering the deck, hand types and weights, trick and set
 * winners, payouts, bonus points, dealing, the computer players' hand building, player chips and
 * several screen flows. Some tests call the rule objects directly. Others load a scene, set shared
 * static state on `Game` and `GameManager`, and then invoke non-public methods by name or script
 * clicks, keys and waits through the `GameTest` helpers. Scene-based tests first load "Home" and
 * then their target scene, so that the shared players exist before the screen under test reads
 * them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// Parses "rank suit", such as "7 Heart", into a card by splitting on the single space; a rank
    /// that is not a number makes int.Parse throw.
    /// </summary>
    static Card C(string card)
    {
        string[] parts = card.Split(' ');
        return new Card(int.Parse(parts[0]), parts[1]);
    }

    /// <summary>
    /// The hand type is passed in and not worked out from the cards, so the Is* checks below are
    /// tested against cards whose declared type may not match them.
    /// </summary>
    static Hand H(string a, string b, string c, HandType type)
    {
        return new Hand(C(a), C(b), C(c), type);
    }

    [Fact]
    public void Deck_has_52_distinct_cards_shuffles_and_pulls_from_a_shuffled_deck()
    {
        List<Card> deck = Deck.GetCardDeck();
        // Each of the 52 cards prints to a distinct string, so string comparison can stand in for
        // card identity in the rest of the test.
        Assert.Equal(52, deck.Select(c => c.ToString()).Distinct().Count());
        Assert.All(new[] { "Heart", "Spade", "Diamond", "Club" }, s => Assert.Equal(13, deck.Count(c => c.Suit == s)));
        // The fresh deck lists each suit's ranks in order from 1 to 13, with the ace as rank 1.
        Assert.Equal(Enumerable.Range(1, 13), deck.Where(c => c.Suit == "Club").Select(c => c.Rank));
        List<Card> shuffled = Deck.Shuffle(Deck.GetCardDeck());
        // Sorting both sides by string shows the shuffle keeps exactly the same 52 cards and only
        // reorders them.
        Assert.Equal(deck.Select(c => c.ToString()).OrderBy(s => s), shuffled.Select(c => c.ToString()).OrderBy(s => s));
        List<string> pulled = Enumerable.Range(0, 53).Select(i => Deck.pullCard().ToString()).ToList(); // the 53rd from a newly shuffled deck
        Assert.Equal(52, pulled.Take(52).Distinct().Count());
        // The first 52 pulls differ in order from the fresh deck, so pulling draws from a shuffled
        // deck rather than from the ordered one.
        Assert.NotEqual(deck.Select(c => c.ToString()), pulled.Take(52));
    }

    [Fact]
    public void Hand_types_follow_the_cards()
    {
        Assert.True(H("7 Heart", "7 Spade", "7 Club", HandType.Trio).IsTrio());
        // The declared type is Trio, yet two identical 7 Hearts fail, so a trio needs three
        // distinct cards and not just three equal ranks.
        Assert.False(H("7 Heart", "7 Heart", "7 Club", HandType.Trio).IsTrio());
        Assert.True(H("1 Heart", "2 Spade", "3 Club", HandType.Straight).IsStraight());
        // Queen, ace and king count as a straight, so the ace can sit above the king; the cards
        // need not be given in order, as the next case also shows.
        Assert.True(H("12 Heart", "1 Spade", "13 Club", HandType.Straight).IsStraight());
        Assert.True(H("11 Heart", "13 Spade", "12 Club", HandType.Straight).IsStraight());
        // King, ace and two do not count, so the ace cannot link the king to the two.
        Assert.False(H("13 Heart", "1 Spade", "2 Club", HandType.Straight).IsStraight());
        Assert.True(H("4 Heart", "5 Heart", "6 Heart", HandType.StraightFlush).IsStraightFlush());
        Assert.False(H("4 Heart", "5 Club", "6 Heart", HandType.StraightFlush).IsStraightFlush());
        Assert.True(H("2 Heart", "9 Heart", "5 Heart", HandType.Flush).IsFlush());
        Assert.True(H("2 Heart", "9 Club", "2 Spade", HandType.PairOfTwos).IsPairOfTwo());
        // Three twos are not a pair of twos, so that check needs exactly two matching ranks.
        Assert.False(H("2 Heart", "2 Club", "2 Spade", HandType.PairOfTwos).IsPairOfTwo());
    }

    /// <summary>
    /// For the same suit pattern, an ace-led hand weighs far more than one led by a 2, for example
    /// 409500 against 95200 for the flushes. A pair of aces, at 15450, weighs more than a pair of
    /// nines at 9930.
    /// </summary>
    [Theory]
    [InlineData("7 Heart", "7 Spade", "7 Club", HandType.Trio, 21000)]
    [InlineData("3 Heart", "2 Heart", "4 Heart", HandType.StraightFlush, 4500)]
    [InlineData("1 Heart", "2 Spade", "3 Club", HandType.Straight, 11250)]
    [InlineData("9 Heart", "1 Heart", "5 Heart", HandType.Flush, 409500)]
    [InlineData("9 Heart", "2 Heart", "5 Heart", HandType.Flush, 95200)]
    [InlineData("1 Heart", "5 Spade", "1 Club", HandType.PairOfTwos, 15450)]
    [InlineData("7 Heart", "1 Spade", "7 Club", HandType.PairOfTwos, 7840)]
    [InlineData("3 Heart", "9 Spade", "3 Club", HandType.PairOfTwos, 3390)]
    [InlineData("9 Heart", "3 Spade", "9 Club", HandType.PairOfTwos, 9930)]
    [InlineData("9 Heart", "1 Spade", "4 Club", HandType.HighCards, 409400)]
    [InlineData("9 Heart", "2 Spade", "4 Club", HandType.HighCards, 94200)]
    public void Hand_weight_follows_its_type(string a, string b, string c, HandType type, int weight)
    {
        Assert.Equal(weight, H(a, b, c, type).GetHandWeight());
    }

    /// <summary>
    /// The order of these names matches the three throws in each Tricks row and the ai1, ai2, user
    /// order used to map a winning throw to a player.
    /// </summary>
    static readonly string[] throwNames = { "FirstThrow", "SecondThrow", "ThirdThrow" };

    /// <summary>Three throws (rank and suit index per card, suits as the hand check screen lists them) and the winning throw.</summary>
    public static readonly object[][] Tricks =
    {
        new object[] { "9 0 9 1 9 2", "9 0 9 1 9 3", "3 0 3 1 3 2", "SecondThrow" },
        new object[] { "9 0 9 1 9 2", "9 0 9 1 9 3", "9 1 9 2 9 3", "ThirdThrow" },
        new object[] { "9 0 9 1 9 2", "3 0 3 1 3 2", "9 1 9 2 9 3", "ThirdThrow" },
        new object[] { "2 0 5 1 9 2", "2 1 5 2 9 3", "2 2 4 1 8 3", "SecondThrow" },
        new object[] { "4 0 4 1 9 2", "5 0 5 1 9 2", "3 0 3 1 3 2", "ThirdThrow" },
        new object[] { "10 0 11 1 12 2", "2 0 3 1 4 2", "2 0 5 1 9 2", "FirstThrow" },
        new object[] { "2 0 5 0 9 0", "2 1 5 1 9 1", "2 0 4 1 8 2", "SecondThrow" },
        new object[] { "7 0 7 1 7 2", "2 0 5 1 9 2", "3 0 6 1 10 2", "FirstThrow" },
        new object[] { "2 0 5 0 9 0", "2 0 4 1 8 2", "2 1 5 1 9 1", "ThirdThrow" },
        new object[] { "2 0 5 1 9 2", "2 0 3 0 4 0", "4 0 4 1 9 2", "SecondThrow" }
    };

    /// <summary>
    /// Drives the hand check screen through its dropdowns and compares the displayed winner with
    /// the expected throw name.
    /// </summary>
    [Theory]
    [MemberData(nameof(Tricks))]
    public void Hand_check_decides_each_trick_case(string first, string second, string third, string winner)
    {
        Start("AlgorithmCheck");
        string[] throws = { first, second, third };
        for (int t = 0; t < 3; t++)
        {
            // A row holds six numbers: even positions are ranks and odd positions are suit
            // indexes, so card n reads values[2n] and values[2n+1].
            int[] values = throws[t].Split(' ').Select(int.Parse).ToArray();
            for (int card = 0; card < 3; card++)
            {
                // The rank number is written straight into the dropdown's value, which sets the
                // dropdown index equal to the rank.
                Find<Dropdown>(throwNames[t] + "_Card_" + (card + 1) + "_Rank").value = values[2 * card];
                Find<Dropdown>(throwNames[t] + "_Card_" + (card + 1) + "_Suit").value = values[2 * card + 1];
            }
        }
        Run("click Check");
        Assert.Equal(winner, TextOf("Winner"));
    }

    /// <summary>
    /// Uses the same Tricks rows as the screen test, but goes through the results logic, so both
    /// paths must agree on every case.
    /// </summary>
    [Theory]
    [MemberData(nameof(Tricks))]
    public void Results_give_each_trick_case_to_the_thrower_of_the_winning_hand(string first, string second, string third, string winner)
    {
        GameResultInteraction results = OpenResults(17);
        var check = new GameObject("Check").AddComponent<AlgorithmCheck>();
        Hand[] hands = new[] { first, second, third }.Select(t =>
        {
            int[] v = t.Split(' ').Select(int.Parse).ToArray();
            // Suit indexes go through the check component's getSuit, so the hands use the same
            // suit mapping as the screen test.
            var hand = new Hand(Enumerable.Range(0, 3).Select(c => new Card(v[2 * c], check.getSuit(v[2 * c + 1]))).ToList());
            // The hand type is worked out by the check component rather than declared, so a wrong
            // type here would also change the winner.
            hand.typeOfHand = (HandType)Call(check, "GetHandType", hand);
            return hand;
        }).ToArray();
        SetField(results, "disabled_Ai_Cards", new List<Image>());
        Call(results, "ShowCurrentHandResult", hands[0], hands[1], hands[2], Game.user);
        // The winning throw's position in throwNames selects ai1 for the first throw, ai2 for the
        // second and the user for the third.
        Player expected = new[] { Game.ai1, Game.ai2, Game.user }[System.Array.IndexOf(throwNames, winner)];
        // The trick winner is held in a non-public static field and read by reflection.
        Assert.Same(expected, typeof(GameResultInteraction).GetField("currentWinnerOfTheHand", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null));
        // After a single trick, the winner's table point count is exactly 1.
        Assert.Equal(1, expected.currentTablePoints);
    }

    [Fact]
    public void Results_trick_winner_takes_the_higher_weight_and_ties_go_to_the_later_throw()
    {
        Start("Home");
        var results = new GameObject("Results").AddComponent<GameResultInteraction>();
        Hand trio9 = H("9 Heart", "9 Spade", "9 Club", HandType.Trio), trio3 = H("3 Heart", "3 Spade", "3 Club", HandType.Trio);
        Hand high = H("2 Heart", "5 Spade", "9 Club", HandType.HighCards), sameHigh = H("2 Spade", "5 Club", "9 Heart", HandType.HighCards);
        // With two trios of 3 and one of 9, the heavier trio wins wherever it sits among the
        // throws.
        Assert.Same(Game.ai1, Call(results, "GetWinnerFromSameTypeofHands", trio9, trio3, trio3, Game.user));
        Assert.Same(Game.ai2, Call(results, "GetWinnerFromSameTypeofHands", trio3, trio9, trio3, Game.user));
        // Two equal trios of 9 in the first and third throws go to the later thrower, the user.
        Assert.Same(Game.user, Call(results, "GetWinnerFromSameTypeofHands", trio9, trio3, trio9, Game.user));
        // Equal high-card weights in different suits return the second hand passed in, so ties
        // favour the later hand here too.
        Assert.Same(sameHigh, Call(results, "GetWinningHand", high, sameHigh));
        // Seating around ai2 has the user on the left and ai1 on the right.
        Assert.Same(Game.user, Call(results, "GetPlayerLeft", Game.ai2));
        Assert.Same(Game.ai1, Call(results, "GetPlayerRight", Game.ai2));
    }

    /// <summary>
    /// Sets up the results screen over a loaded "UserHands" scene, with a table target of 11 points
    /// and a pot of 500 chips, and returns its results component.
    /// </summary>
    GameResultInteraction OpenResults(int cardsInGame)
    {
        Start("Home");
        // SceneManager.LoadScene finishes on the next frame, so a frame is stepped before and
        // after loading to make the scene's objects findable.
        Engine.Frame();
        SceneManager.LoadScene("UserHands");
        Engine.Frame();
        GameManager.numberOfCardInGame = cardsInGame;
        Game.CurrentTablePoints = 11;
        Game.CurrentTableChips = 500;
        // The results canvas is reached through the make-hands panel and switched on by hand,
        // because the test skips the flow that would normally show it.
        GameObject results = Find<UserHands>("MakeHandsPanel").ResultCanvas;
        results.SetActive(true);
        return results.GetComponent<GameResultInteraction>();
    }

    /// <summary>
    /// Rows show the payout rules: one player at 11 or more takes 16500; two split it at 8250 each;
    /// in the three-way tie the user gains 5500, a third of 16500.
    /// </summary>
    [Theory]
    [InlineData(11, 11, 11, 50000 + 5500, 50000, "Tie between")]
    [InlineData(3, 11, 11, 50000, 50000 + 8250, "Tie between")]
    [InlineData(11, 11, 3, 50000 + 8250, 50000 + 8250, "Tie between")]
    [InlineData(11, 3, 11, 50000 + 8250, 50000, "Tie between")]
    [InlineData(3, 12, 3, 50000, 50000 + 16500, " wins !!")]
    [InlineData(3, 3, 11, 50000, 50000, " wins !!")]
    [InlineData(11, 3, 3, 50000 + 16500, 50000, " wins !!")]
    public void Game_end_pays_out_by_who_reached_the_table_points(int user, int ai1, int ai2, int userChips, int ai1Chips, string winnerText)
    {
        GameResultInteraction results = OpenResults(17);
        Game.user.currentTablePoints = user;
        Game.ai1.currentTablePoints = ai1;
        Game.ai2.currentTablePoints = ai2;
        Assert.True((bool)Call(results, "HasAnyTableWinner"));
        Call(results, "ShowTableWinner");
        // A missing saved chip value is treated as the starting 50000, which covers rows where the
        // user is paid nothing.
        Assert.Equal(userChips.ToString(), Saved("player_chips") ?? "50000");
        Assert.Equal(ai1Chips, Game.ai1.chips);
        Assert.Contains(winnerText, results.GetComponentInChildren<GameEndDialog>().winnerText.text);
        // A game win is recorded for the user only when the user reached the 11-point target, ties
        // included; otherwise nothing is saved.
        Assert.Equal(user >= 11 ? "1" : null, Saved("player_game_wins"));
    }

    /// <summary>
    /// The user starts one point short of the 11-point target, so only bonus points can produce a
    /// table winner.
    /// </summary>
    [Fact]
    public void Bonus_points_count_toward_the_table_only_in_the_17_card_game()
    {
        GameResultInteraction results = OpenResults(17);
        Game.user.currentTablePoints = 10;
        // Four sevens in the hand qualify for the four-card bonus.
        Game.user.cardList = new[] { "7 Heart", "7 Spade", "7 Club", "7 Diamond", "2 Heart" }.Select(C).ToList();
        SetField(results, "maxHands", 5);
        SetField(results, "userHandPointForSet", 5);
        Call(results, "CheckForFourCardBonus", Game.user);
        // Calling the four-card bonus check a second time adds nothing, so the bonus is counted
        // once per set.
        Call(results, "CheckForFourCardBonus", Game.user);
        Assert.Equal(1, Game.user.currentTableBonusPoints);
        // With userHandPointForSet equal to maxHands, the user took every hand, which earns the
        // all-hand bonus and brings the bonus to 2.
        Call(results, "CheckForAllHandBonus");
        Assert.Equal(2, Game.user.currentTableBonusPoints);
        Assert.True((bool)Call(results, "HasAnyTableWinner"));
        GameManager.numberOfCardInGame = 9;
        // The same points and bonuses give no winner in the 9-card game, so bonus points count
        // toward the table only with 17 cards.
        Assert.False((bool)Call(results, "HasAnyTableWinner"));
    }

    /// <summary>
    /// One top score names that player alone; a two-way tie joins both names with "and", user
    /// first.
    /// </summary>
    [Theory]
    [InlineData(3, 1, 1, "Guest won the set")]
    [InlineData(2, 2, 1, "Guest and A1 won the set")]
    [InlineData(1, 2, 2, "A1 and A2 won the set")]
    [InlineData(2, 2, 2, " won the set")]
    public void Set_winner_text_names_the_winner_or_the_tie(int user, int ai1, int ai2, string text)
    {
        GameResultInteraction results = OpenResults(17);
        Game.ai1.name = "A1";
        Game.ai2.name = "A2";
        SetField(results, "userHandPointForSet", user);
        SetField(results, "ai1HandPointForSet", ai1);
        SetField(results, "ai2HandPointForSet", ai2);
        Call(results, "DisplayCurrentSetWinner");
        Assert.Equal(text, TextOf("WinningText"));
    }

    /// <summary>
    /// Loads the "GamePlay" scene over "Home" and replaces the table's deck, so the deal that
    /// follows uses a known card order.
    /// </summary>
    GamePlayUI OpenTable(List<Card> deck, int cardsInGame)
    {
        Start("Home");
        Engine.Frame();
        SceneManager.LoadScene("GamePlay");
        Engine.Frame();
        GameManager.numberOfCardInGame = cardsInGame;
        GamePlayUI table = Find<GamePlayUI>("GamePlayCanvas");
        table.cardDeck = deck;
        return table;
    }

    /// <summary>
    /// Takes the ordered deck and moves one card to a chosen index, leaving the others in their
    /// relative order.
    /// </summary>
    static List<Card> DeckWith(string card, int position)
    {
        List<Card> deck = Deck.GetCardDeck();
        Card moved = deck.Single(c => c.ToString() == card);
        deck.Remove(moved);
        deck.Insert(position, moved);
        return deck;
    }

    /// <summary>
    /// With 17 cards each, 51 cards are dealt and the 52nd goes to whoever holds the two of spade.
    /// Positions 5, 20 and 40 are expected to land the card with the user, ai1 and ai2
    /// respectively.
    /// </summary>
    [Theory]
    [InlineData("2 Spade", 20, "ai1")]
    [InlineData("2 Spade", 40, "ai2")]
    [InlineData("2 Spade", 5, "user")]
    public void The_52nd_card_goes_to_the_holder_of_the_two_of_spade(string card, int position, string holder)
    {
        GamePlayUI table = OpenTable(DeckWith(card, position), 17);
        Call(table, "SeventeenCardsInGame");
        Player expected = holder == "ai1" ? Game.ai1 : holder == "ai2" ? Game.ai2 : Game.user;
        // A computer holder ends with 18 cards. The user keeps 17, and the remaining-card button
        // becomes clickable so the user can take the card.
        Assert.Equal(holder == "user" ? 17 : 18, expected.cardList.Count);
        Assert.Equal(holder == "user", table.RemainingCard.GetComponent<Button>().interactable);
    }

    [Fact]
    public void The_two_of_club_decides_when_the_two_of_spade_is_the_last_card()
    {
        // Index 51 makes the two of spade the undealt 52nd card, so nobody holds it after the
        // deal.
        List<Card> deck = DeckWith("2 Spade", 51);
        Card club = deck.Single(c => c.ToString() == "2 Club");
        deck.Remove(club);
        // The two of club at index 30 is expected to be dealt to ai1, which then receives the two
        // of spade as its 18th card.
        deck.Insert(30, club);
        OpenTable(deck, 17);
        Call(Find<GamePlayUI>("GamePlayCanvas"), "SeventeenCardsInGame");
        Assert.Equal(18, Game.ai1.cardList.Count);
        Assert.Contains(Game.ai1.cardList, c => c.ToString() == "2 Spade");
    }

    [Fact]
    public void The_nine_card_game_deals_nine_each()
    {
        GamePlayUI table = OpenTable(Deck.GetCardDeck(), 9);
        Call(table, "VaryingNumberOfCardsInGame");
        Assert.All(new[] { Game.user, Game.ai1, Game.ai2 }, p => Assert.Equal(9, p.cardList.Count));
        // With the ordered deck, the user's first shown card is the deck's first card, the ace of
        // hearts.
        Assert.Equal("1 Heart", table.userCardsDisplay[0].sprite.name);
    }

    [Fact]
    public void AI_arranges_17_cards_into_5_typed_hands_with_no_card_twice()
    {
        // Twenty random 17-card draws check the arrangement rules across varied hands rather than
        // a single fixed case.
        for (int round = 0; round < 20; round++)
        {
            List<Card> cards = Deck.Shuffle(Deck.GetCardDeck()).Take(17).ToList();
            List<Hand> hands = new AIHandsManager().GetAIHands(cards);
            List<Card> used = hands.SelectMany(h => h.handCards).ToList();
            Assert.True(hands.Count >= 5);
            Assert.Equal(used.Count, used.Distinct().Count());
            Assert.All(hands, h => Assert.Equal(3, h.handCards.Count));
            // Hands come out ordered by ascending type value, with heavier hands first within a
            // type.
            Assert.Equal(hands.OrderBy(h => (int)h.typeOfHand).ThenByDescending(h => h.GetHandWeight()), hands);
        }
        // Nine cards yield exactly three hands.
        List<Hand> nine = new AIHandsManager().GetAIHands(Deck.GetCardDeck().Take(9).ToList());
        Assert.Equal(3, nine.Count);
    }

    [Fact]
    public void AI_makes_a_trio_from_four_of_a_kind_and_finds_a_flush()
    {
        // Four eights must give up one card to make a trio, and the clubs 2, 6 and 11 with the
        // spare eight offer a flush.
        string[] cards = { "8 Heart", "8 Spade", "8 Club", "8 Diamond", "2 Club", "6 Club", "11 Club", "13 Heart", "13 Spade",
            "13 Diamond", "1 Heart", "1 Spade", "4 Heart", "4 Diamond", "4 Spade", "10 Heart", "10 Diamond" };
        List<Hand> hands = new AIHandsManager().GetAIHands(cards.Select(C).ToList());
        Assert.Contains(hands, h => h.typeOfHand == HandType.Trio && h.handCards.All(c => c.Rank == 8));
        Assert.Contains(hands, h => h.typeOfHand == HandType.Flush);
    }

    [Fact]
    public async Task AI_finds_ace_queen_king_beside_a_second_ace_and_ends_when_only_pairs_are_left()
    {
        string[] cards = { "8 Spade", "3 Heart", "13 Heart", "9 Spade", "7 Diamond", "7 Club", "6 Diamond", "9 Heart", "2 Spade",
            "12 Spade", "9 Diamond", "4 Club", "5 Heart", "1 Heart", "5 Spade", "1 Spade", "3 Diamond" };
        List<Hand> hands = new AIHandsManager().GetAIHands(cards.Select(C).ToList());
        Assert.Contains(hands, h => h.typeOfHand == HandType.Straight && h.handCards.Select(c => c.Rank).OrderBy(r => r).SequenceEqual(new[] { 1, 12, 13 }));
        // Six cards that form only three pairs could stall the arrangement, so it runs on a worker
        // task with a 5-second limit and the test fails instead of hanging.
        Task<List<Hand>> pairsOnly = Task.Run(() => new AIHandsManager().GetAIHands(new[] { "2 Heart", "2 Spade", "4 Diamond", "4 Spade", "5 Club", "5 Diamond" }.Select(C).ToList()));
        Assert.Same(pairsOnly, await Task.WhenAny(pairsOnly, Task.Delay(5000)));
        // The six cards end up in two pair-of-twos hands, each with exactly one matching pair, and
        // no card is used twice.
        Assert.Equal(2, pairsOnly.Result.Count(h => h.typeOfHand == HandType.PairOfTwos && h.IsPairOfTwo()));
        Assert.Equal(6, pairsOnly.Result.SelectMany(h => h.handCards).Distinct().Count());
    }

    [Fact]
    public void Player_keeps_chips_counts_fours_and_sorts_by_suit_then_rank()
    {
        var player = new Player("Ann", PlayerType.User);
        player.SetChips(100);
        // Subtracting more chips than the player holds leaves 0 rather than a negative count.
        player.SubtractChips(150);
        Assert.Equal(0, player.GetChips());
        player.AddChips(40);
        Assert.Equal(40, player.chips);
        player.cardList = new[] { "5 Spade", "5 Heart", "5 Club", "5 Diamond", "9 Heart", "2 Heart" }.Select(C).ToList();
        Assert.True(player.HasFour());
        Assert.Equal(1, player.numberOfFourCards());
        // Sorting goes by suit in alphabetical order (Club, Diamond, Heart, Spade) and then by
        // ascending rank within each suit.
        Assert.Equal(new[] { "5 Club", "5 Diamond", "2 Heart", "5 Heart", "9 Heart", "5 Spade" },
            player.sortedUserCardsBasedOnRankAndSuit().Select(c => c.ToString()));
        // An empty name is ignored and the earlier name stays.
        player.SetPlayerName("");
        Assert.Equal("Ann", player.name);
    }

    /// <summary>
    /// 5500 chips is the smallest amount that opens the play dialog; one chip less opens the
    /// not-enough-chips dialog.
    /// </summary>
    [Theory]
    [InlineData(5500, "PlayDialog")]
    [InlineData(5499, "NotEnoughChipsDialog")]
    public void Play_needs_the_smallest_bet(int chips, string opened)
    {
        Start("Home", "player_chips=" + chips);
        Run("click Play");
        Assert.True(Shown(opened));
    }

    [Fact]
    public void Play_now_refuses_a_bet_above_the_chips()
    {
        Start("Home", "player_chips=6000");
        // Moving the slider to 1 sets a bet above the 6000 chips, so play is refused, the scene
        // stays "Home" and the saved chips are unchanged.
        Run("click Play", "slide ChipSlider 1", "click PlayNow", "wait 2");
        Assert.True(Shown("NotEnoughChipsDialog") && !Shown("PlayDialog"));
        Assert.Equal("Home", Engine.ActiveScene);
        Assert.Equal("6000", Saved("player_chips"));
    }

    [Fact]
    public void Daily_bonus_is_due_two_hours_after_the_last_one()
    {
        Start("Home");
        Assert.True(PlayerPrefs.HasKey("daily_bonus"));
        Assert.True(Game.GetGiftReceived());
        // 7100 seconds is just under the two hours (7200 seconds) needed, so the gift still counts
        // as received.
        Game.SetGiftReceived(DateTime.Now.AddSeconds(-7100));
        Assert.True(Game.GetGiftReceived());
        Game.SetGiftReceived(DateTime.Now.AddHours(-2).AddSeconds(-1));
        Assert.False(Game.GetGiftReceived());
    }

    [Fact]
    public void Ads_are_off_only_while_the_subscription_date_is_ahead()
    {
        Start("Home", "player_playing_firsttime=false");
        Assert.True(Game.ShowAds());
        PlayerPrefsUtility.SetDateTime("subdate", DateTime.Now.AddDays(1));
        Assert.False(Game.ShowAds());
        PlayerPrefsUtility.SetDateTime("subdate", DateTime.Now.AddDays(-1));
        Assert.True(Game.ShowAds());
        // An expired subscription date turns ads back on and removes the saved key.
        Assert.False(PlayerPrefs.HasKey("subdate"));
        PlayerPrefsUtility.SetDateTime("subdate", DateTime.Now.AddDays(1));
        PlayFirstSet("21"); // with ads off, the set ends in its dialog all the same
        Assert.True(Shown("SetWinnerDialog"));
        // The subscription lasts 14 seconds and so ends in the middle of the next set; the set
        // must still reach its winner dialog.
        PlayerPrefsUtility.SetDateTime("subdate", DateTime.Now.AddSeconds(14)); // runs out during the next set: no interstitial was loaded
        Run("click ContinueNextSet", "wait 9", "click MakeHands", "wait 1");
        MakeHands(5);
        Run("click Continue");
        PlayUntil(() => Shown("SetWinnerDialog"));
        Assert.Equal("Set : 2", TextOf("SetNumberText"));
    }

    [Fact]
    public void An_empty_player_name_is_refused()
    {
        Start("Home", "player_name=Ann");
        // Typing with no text into the name input leaves both the saved and the shown name as
        // "Ann".
        Run("click HomeCanvas/Avatar", "type PlayerNameInput");
        Assert.Equal("Ann", Saved("player_name"));
        Assert.Equal("Ann", TextOf("HomeCanvas/PlayerName"));
    }

    [Fact]
    public void Too_few_chips_to_play_again_sends_the_player_home()
    {
        GameResultInteraction results = OpenResults(17);
        Game.ai1.currentTablePoints = 11;
        Call(results, "ShowTableWinner");
        // The chips are cut to 100 after the game ends, so "PlayAgain" meets a player who can no
        // longer afford a table.
        Game.user.chips = 100;
        Run("wait 0.1", "click PlayAgain", "wait 0.1");
        Assert.True(Shown("NotEnoughChipsToPlayAgainDialog"));
        Assert.False(Shown("GameEndDialog(Clone)"));
        Run("click NotEnoughChipsToPlayAgainDialog/Close");
        Assert.Equal("Home", Engine.ActiveScene);
    }

    [Fact]
    public void Back_key_on_the_results_closes_the_quit_dialog_and_home_opens_a_new_one()
    {
        Start("Home", "player_playing_firsttime=false");
        StartTable();
        Run("click MakeHands", "wait 1");
        MakeHands(5);
        // Clicking the results "Home" button opens a quit dialog, which the escape key must close.
        Run("click Continue", "click Results/Home", "wait 0.1");
        GameObject first = GameObject.Find("QuitGameDialog");
        Run("key escape", "wait 0.1");
        // Comparing with null uses Unity's overloaded equality, so a destroyed dialog counts as
        // gone.
        Assert.True(first == null);
        Assert.False(Shown("QuitGameDialog") || Shown("QuitGameDialog(Clone)"));
        Run("click Results/Home");
        // A second click on "Home" opens a new quit dialog under the results rather than reusing
        // the closed one.
        Assert.True(Shown("Results/QuitGameDialog"));
        NoExceptions();
    }

    [Fact]
    public void Back_key_on_the_game_end_dialog_goes_home()
    {
        GameResultInteraction results = OpenResults(17);
        Game.ai1.currentTablePoints = 11;
        Call(results, "ShowTableWinner");
        Run("wait 0.1", "key escape", "wait 0.1");
        Assert.Equal("Home", Engine.ActiveScene);
        NoExceptions();
    }

    [Fact]
    public void Store_opens_again_after_a_game_and_a_return_home()
    {
        Start("Home", "player_playing_firsttime=false");
        StartTable();
        // The game is left through "Home" and confirm, then the store is opened again to check it
        // still works after the scene change.
        Run("click Home", "click Confirm", "wait 1");
        Assert.Equal("Home", Engine.ActiveScene);
        Game.user.chips = 1000;
        Run("click Play", "click Purchase", "click 100000 Chips");
        Assert.True(Shown("Store"));
        // A purchase made in the test setup reports "Purchase Failed" in the store's progress
        // text.
        Assert.Equal("Purchase Failed", TextOf("ProgressText"));
        NoExceptions();
    }

    [Fact]
    public void A_rewarded_ad_after_a_return_home_pays_once()
    {
        Start("Home", "player_chips=1000");
        // The first rewarded ad is watched and acknowledged, then "Home" is loaded again so the
        // second ad runs against a fresh scene.
        Run("wait 3", "click Play", "click WatchAd", "wait 0.2", "click RewardDialog/Okay");
        SceneManager.LoadScene("Home");
        Run("wait 3");
        Game.user.chips = 1000;
        Run("click Play", "click WatchAd", "wait 0.2");
        // Starting from 1000 chips, the second ad leaves 7000 saved, so that ad pays only once.
        Assert.Equal("7000", Saved("player_chips"));
        NoExceptions();
    }

    [Fact]
    public void The_nine_card_game_plays_three_hands_a_set_without_bonus()
    {
        Start("Home", "player_playing_firsttime=false");
        PlayFirstSet("11", "9CardGame", 3);
        // Three hands a set hand out exactly three table points among the players.
        Assert.Equal(3, new[] { Game.user, Game.ai1, Game.ai2 }.Sum(p => p.currentTablePoints));
        Assert.All(new[] { Game.user, Game.ai1, Game.ai2 }, p => Assert.Equal(0, p.currentTableBonusPoints));
        Assert.Equal("Table 9 Cards", Find<Image>("Results/Table").sprite.name);
        NoExceptions();
    }

    [Fact]
    public void The_remaining_card_can_be_taken_while_making_hands()
    {
        Start("Home", "player_playing_firsttime=false");
        StartTable();
        // The first card of ai1 is taken out and made the remaining card, so the user can pick it
        // up while making hands.
        Card remaining = Game.ai1.cardList[0];
        Game.ai1.cardList.RemoveAt(0);
        Game.remainingCard = remaining;
        Run("click MakeHands", "wait 1", "click Cards/0", "click Cards/1", "click Cards/2", "click MakeHandsPanel/RemainingCard",
            "wait 0.27", "click Confirm", "wait 0.1");
        Assert.Equal(3, Object.FindObjectsOfType<Image>().Count(i => i.name == "selectedCard")); // the remaining card lands; the confirmed ones fly on
        Run("wait 1");
        Assert.Contains(remaining, Game.user.cardList);
        Assert.False(Shown("MakeHandsPanel/RemainingCard"));
        // The picked-up card becomes the user's 18th card, shown at index 17.
        Assert.Same(remaining, Find<UserHandCardSelection>("Cards/17").card);
        NoExceptions();
    }
}
