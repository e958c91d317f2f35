/*
 * Each test boots the game on one screen through GameTest.Start, with the given prefs written
 * before the first frame. It then drives the game with console commands such as click, wait,
 * toggle, slide, type, select and key, and checks texts, buttons, saved prefs and the state of
 * GameManager and its players. The wait commands stand for game seconds, and the timed checks are
 * worked out from them. Restart boots again on the prefs the game itself saved, which is how the
 * tests check what is kept. NoExceptions, at the end of most tests, fails if any script callback
 * threw on the way.
 */
using System.Linq;
using Assets.SimpleAndroidNotifications;
using GoogleMobileAds.Api;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of shared/JOBS.md, played through the console on the real layouts.</summary>
public class JobTests : GameTest
{
    /// <summary>
    /// Start pref that marks the player as having played before; tests without it get the
    /// first-time tutorial steps, as the make-hands and deal tests show.
    /// </summary>
    const string Played = "player_playing_firsttime=false";

    [Fact]
    public void Splash_opens_home_after_four_seconds()
    {
        // The two waits bracket the four-second change: at 3.8 s the game is still on the splash,
        // and at 4.2 s it is on home.
        Start("Splash");
        Assert.True(Shown("SplashScreen/Logo"));
        Run("wait 3.8");
        Assert.Equal("Splash", Engine.ActiveScene);
        Run("wait 0.4");
        Assert.Equal("Home", Engine.ActiveScene);
        NoExceptions();
    }

    [Fact]
    public void Home_shows_the_saved_player_and_the_bonus_countdown()
    {
        // daily_bonus is set an hour back, so with the two-hour wait the next test shows, about 59
        // minutes 58 seconds remain after the 1.5-second wait, which the pattern 00 59 5x matches;
        // the fields are split by three spaces.
        Start("Home", "player_name=Ann", "player_chips=12345", "player_avatar=avatar 3",
            "daily_bonus=" + DateTime.Now.AddHours(-1));
        Run("wait 1.5");
        Assert.Equal("Ann", TextOf("HomeCanvas/PlayerName"));
        Assert.Equal("12345", TextOf("HomeCanvas/Chips"));
        Assert.Equal("avatar 3", Find<Image>("HomeCanvas/Avatar").sprite.name);
        string before = TextOf("TimeRemainingText");
        Assert.Matches(@"^00   59   5\d$", before);
        // One more second must change the shown text, so the countdown is refreshed while the
        // screen is up, and with time still left the reward marker stays hidden.
        Run("wait 1");
        Assert.NotEqual(before, TextOf("TimeRemainingText"));
        Assert.False(Shown("CollectReward"));
        NoExceptions();
    }

    [Fact]
    public void Daily_bonus_adds_chips_and_starts_the_countdown()
    {
        // Three hours since the last collect is past the two-hour wait, so the reward shows at
        // once.
        Start("Home", "player_chips=1000", "daily_bonus=" + DateTime.Now.AddHours(-3));
        Run("wait 1.5");
        Assert.True(Shown("CollectReward"));
        int chips = 1000;
        for (int time = 0; time < 2; time++) // two hours later, on the same home screen, it pays again
        {
            // The first pass waits 0 seconds and the second 7200, the full wait the countdown
            // began from; the bonus is read back as the rise in saved chips and must be one of the
            // values in GameManager.dailyBonusSlot.
            Run("wait " + time * 7200, "click DailyBonus", "wait 0.1");
            int bonus = int.Parse(Saved("player_chips")) - chips;
            Assert.Contains(bonus, GameManager.dailyBonusSlot);
            Assert.Equal("You received " + bonus + " chips !!", TextOf("DailyBonusDialog/Description"));
            Run("click DailyBonusDialog/Okay", "wait 1.5");
            chips += bonus;
            Assert.Equal(chips.ToString(), TextOf("HomeCanvas/Chips"));
            // Right after a collect the button is not pressable, the countdown starts again from
            // just under two hours, and the console refuses the click with a message.
            Assert.False(Pressable("DailyBonus"));
            Assert.StartsWith("01   59   5", TextOf("TimeRemainingText"));
            Assert.Contains("cannot be pressed", Run("click DailyBonus"));
        }
        NoExceptions();
        Restart("Home"); // the device clock, far ahead of the real one after the game time passed, goes on from there
        Run("wait 1");
        Assert.StartsWith("01   59   5", TextOf("TimeRemainingText"));
    }

    [Fact]
    public void A_quit_keeps_the_time_the_device_clock_reached()
    {
        // Program.Main reads its commands from the console input set here: 7201 game seconds, just
        // past the two-hour wait, then quit; the Restart after it must find the reward ready.
        System.Console.SetIn(new System.IO.StringReader("wait 7201\nquit\n"));
        Program.Main(new[] { "--scene", "Home" });
        Restart("Home");
        Run("wait 1");
        Assert.True(Shown("CollectReward"));
    }

    [Fact]
    public void Profile_saves_the_name_and_avatar_shown_on_home()
    {
        Start("Home", Played, "player_game_wins=3", "player_game_loss=2", "player_points=40", "player_avatar=avatar 3");
        StartTable();
        Run("click Home", "click Confirm", "wait 0.1"); // back home from a game, the saved player is loaded again
        Assert.Equal("avatar 3", Find<Image>("HomeCanvas/Avatar").sprite.name);
        Run("click HomeCanvas/Avatar", "wait 0.1");
        // Games is wins plus losses, 3 + 2 = 5; ProfileChips 44500 is the default 50000 (the play
        // test leaves 35000 after a 15000 bet) less the 5500 bet of an 11-point table at slider
        // step 0, which leaving the game did not give back.
        Assert.Equal(new[] { "3", "2", "5", "44500", "40" },
            new[] { "Wins", "Lost", "Games", "ProfileChips", "Points" }.Select(TextOf));
        // type fills the name field; picking an avatar saves both prefs and updates home without a
        // reload.
        Run("type PlayerNameInput Zoe", "click ProfilePic", "click SelectAvatar/avatar 6");
        Assert.Equal("Zoe", Saved("player_name"));
        Assert.Equal("avatar 6", Saved("player_avatar"));
        Assert.Equal("Zoe", TextOf("HomeCanvas/PlayerName"));
        Sprite chosen = Find<Image>("HomeCanvas/Avatar").sprite;
        Assert.Equal("avatar 6", chosen.name);
        // The picked sprite must not be the same object that either computer player shows.
        Assert.NotSame(chosen, Game.ai1.avatar);
        Assert.NotSame(chosen, Game.ai2.avatar);
        NoExceptions();
        // A restart shows that name, chips and avatar come back from the saved prefs.
        Restart("Home");
        Run("wait 0.1");
        Assert.Equal("Zoe", TextOf("HomeCanvas/PlayerName"));
        Assert.Equal("44500", TextOf("HomeCanvas/Chips"));
        Assert.Equal("avatar 6", Find<Image>("HomeCanvas/Avatar").sprite.name);
    }

    [Fact]
    public void Settings_switch_music_and_sound_and_keep_them()
    {
        Start("Home");
        Run("click Settings", "click MusicOn", "click SoundOn", "click Share", "click RateUs", "click Privacy");
        Assert.Equal(0f, MusicManager.instance.audioSource.volume);
        Assert.Equal(0f, SoundManager.instance.GetComponent<AudioSource>().volume);
        Assert.Contains("share: " + Game.androidUrl, printed.ToString());
        Assert.Contains("open url: http://privacypolicy.example/", printed.ToString());
        Run("click SettingsDialog/Close");
        Assert.False(Shown("SettingsDialog"));
        // After a restart the off state comes back from the prefs: the Off buttons show and the
        // music stays silent.
        Restart("Home");
        Run("click Settings");
        Assert.True(Shown("MusicOff") && Shown("SoundOff"));
        Assert.False(Shown("MusicOn"));
        Assert.Equal(0f, MusicManager.instance.audioSource.volume);
        NoExceptions();
    }

    [Fact]
    public void How_to_play_pages_and_closes()
    {
        Start("Home");
        Run("wait 3", "click HowToPlay");
        Assert.Contains("ad: InterstitialAd shown", printed.ToString());
        Assert.False(Pressable("Previous"));
        // There are four pages: three Next clicks reach page 4, where Next is off, and Previous
        // returns to page 3, where both buttons work and Finish is hidden.
        Run("click Next", "click Next", "click Next");
        Assert.False(Pressable("Next"));
        Assert.True(Shown("Pages/Page 4") && !Shown("Pages/Page 3"));
        Run("click Previous");
        Assert.True(Pressable("Next") && Pressable("Previous"));
        Assert.False(Shown("Finish"));
        Run("click Close");
        Assert.False(Shown("HowToPlayDialog"));
        // Reopening after Close must show the dialog again.
        Run("click HowToPlay");
        Assert.True(Shown("HowToPlayDialog"));
        NoExceptions();
    }

    [Fact]
    public void Play_takes_the_bet_from_all_three_and_opens_the_table()
    {
        Start("Home", Played);
        // The total bet is points times chips per point: 15 × 1000 = 15000 at slider step 1, and
        // the table keeps the 1000 as CurrentTableChips.
        Run("click Play", "toggle 15", "slide ChipSlider 1");
        Assert.Equal("15000", TextOf("TotalBet"));
        Run("click PlayNow");
        // Each of the three players pays the full bet at once, and 50000 − 15000 = 35000 is saved
        // for every one of them before the table opens.
        Assert.Equal("-15000", TextOf("ChipAmountAnimation"));
        Assert.Equal("35000", Saved("player_chips"));
        Assert.Equal("35000", Saved("ai_1_chips"));
        Assert.Equal("35000", Saved("ai_2_chips"));
        Run("wait 1.2");
        Assert.Equal("GamePlay", Engine.ActiveScene);
        Assert.Equal(15, Game.CurrentTablePoints);
        Assert.Equal(1000, Game.CurrentTableChips);
        NoExceptions();
    }

    [Fact]
    public void Not_enough_chips_pays_a_watched_ad_and_opens_the_store()
    {
        // With 1000 chips Play opens the not-enough-chips dialog instead of the play dialog.
        Start("Home", "player_chips=1000");
        Run("wait 3", "click Play");
        Assert.True(Shown("NotEnoughChipsDialog") && !Shown("PlayDialog"));
        Run("click Purchase");
        Assert.True(Shown("Store"));
        // The watched ad pays 6000 chips, so 1000 + 6000 = 7000 is saved and shown on home.
        Run("click CloseStore", "click WatchAd", "wait 0.2");
        Assert.Equal("7000", Saved("player_chips"));
        Assert.Equal("You received 6000 chips !!", TextOf("RewardText"));
        Assert.Equal("7000", TextOf("HomeCanvas/Chips"));
        NoExceptions();
    }

    [Fact]
    public void Store_answers_unpaid_and_already_purchased()
    {
        Start("Home", "player_chips=1000");
        Run("wait 1", "click Play", "click Purchase", "wait 0.1");
        Assert.Equal("", TextOf("100000 Chips/Price"));
        Run("click 100000 Chips");
        // The store answers unpaid, so the buy ends in OnPurchaseFailed and the progress dialog
        // offers OK.
        Assert.Equal("Purchase Failed", TextOf("ProgressText"));
        Assert.True(Pressable("ProgressDialog/OK"));
        Run("click ProgressDialog/OK");
        // A subscription end date three days ahead makes the month's no-ads item answer at once
        // that it is bought, and no chips move.
        PlayerPrefsUtility.SetDateTime("subdate", DateTime.Now.AddDays(3));
        Run("click No Ads 1 Month");
        Assert.Equal("Already Purchase", TextOf("ProgressText"));
        Assert.Equal("1000", Saved("player_chips"));
        NoExceptions();
    }

    [Fact]
    public void Store_paid_answer_is_refused_by_the_receipt_check()
    {
        Start("Home", "player_chips=1000");
        UnityPurchasing.paid = true;
        Run("wait 1", "click Play", "click Purchase", "click 500000 Chips", "wait 0.1");
        Assert.Equal("Purchase Failed", TextOf("ProgressText"));
        Assert.Equal("1000", Saved("player_chips"));
        Assert.False(PlayerPrefs.HasKey("subdate"));
        NoExceptions();
    }

    [Fact]
    public void Deal_gives_seventeen_cards_each_and_the_last_card_to_the_two_of_spade()
    {
        Start("Home");
        StartTable();
        Assert.Equal("Set : 1", TextOf("SetText"));
        Player[] players = { Game.user, Game.ai1, Game.ai2 };
        // The last card of the deck goes to whoever holds the two of spades; when that last card
        // is itself the two of spades, the test looks for the holder of the two of clubs instead.
        Card last = Find<GamePlayUI>("GamePlayCanvas").cardDeck.Last();
        bool spadeLast = last.Rank == 2 && last.Suit == "Spade";
        Player holder = players.Single(p => p.cardList.Any(c => c.Rank == 2 && c.Suit == (spadeLast ? "Club" : "Spade")));
        // A user who is the holder has 17 cards until RemainingCard is clicked, and has the card
        // 4.5 s later; any other holder already has 18.
        if (holder == Game.user)
        {
            Assert.Equal(17, Game.user.cardList.Count);
            Assert.True(Pressable("RemainingCard"));
            Run("click RemainingCard", "wait 4.5");
            Assert.Equal(18, Game.user.cardList.Count);
        }
        else
        {
            Assert.Equal(18, holder.cardList.Count);
            Assert.Equal(17, Game.user.cardList.Count);
        }
        // 52 distinct cards across the three players means each card was dealt once, and the
        // computer players have already formed their hands.
        Assert.Equal(52, players.SelectMany(p => p.cardList).Distinct().Count());
        Assert.True(Game.ai1.finalHand.Count >= 5 && Game.ai2.finalHand.Count >= 5);
        Run("wait 1");
        Assert.True(Pressable("MakeHands"));
        // Without Played, the first-time hint is shown over the table.
        Assert.True(Shown("GamePlayCanvas/TutorialHand"));
        NoExceptions();
    }

    [Fact]
    public void Make_hands_leads_a_first_time_player_and_forms_typed_hands()
    {
        Start("Home");
        StartTable();
        Run("click MakeHands", "wait 1");
        // The tutorial allows one card at a time, in the order 4, 7, 2.
        Assert.True(Pressable("Cards/4") && !Pressable("Cards/7"));
        Run("click Cards/4");
        Assert.True(Pressable("Cards/7") && !Pressable("Cards/2"));
        Run("click Cards/7", "click Cards/2", "click Confirm", "wait 1");
        // After the guided hand is confirmed the tutorial points at Cancel, which undoes hand 1.
        Assert.True(Shown("TutorialCancel"));
        Run("click Hand 1/Cancel", "wait 1", "click Sort");
        string[] sorted = Enumerable.Range(0, 17).Select(i => Find<UserHandCardSelection>("Cards/" + i).card.ToString()).ToArray();
        // Sort must lay the 17 cards out in the order sortedUserCardsBasedOnRankAndSuit gives.
        Assert.Equal(Game.user.sortedUserCardsBasedOnRankAndSuit().Select(c => c.ToString()), sorted);
        Run("click Cards/0", "click Cards/1", "click Cards/2", "click Cards/3");
        // A hand takes three cards, so the fourth click leaves card 3 down; clicking 2 and then 3
        // swaps it in, making a hand of cards 0, 1 and 3, which Reset then removes.
        Assert.False(Find<UserHandCardSelection>("Cards/3").isRaised);
        Run("click Cards/2", "click Cards/3", "click Confirm", "wait 1", "click Reset", "wait 1");
        Assert.False(Shown("Hand 1"));
        MakeHands(5);
        Assert.Equal(5, Game.user.finalHand.Count);
        // Each confirmed hand must carry the type that HandTypeOf works out from its cards.
        Assert.All(Game.user.finalHand, h => Assert.Equal(HandTypeOf(h), h.typeOfHand));
        Run("click Continue");
        Assert.True(Shown("Results"));
        // Finishing the hands ends the tutorial, and the first-time flag is saved as false.
        Assert.Equal("false", Saved("player_playing_firsttime"));
        NoExceptions();
    }

    /// <summary>
    /// The first check that passes gives the type, so IsTrio is tried before all others, and a hand
    /// that passes IsStraightFlush as well as IsStraight or IsFlush is typed StraightFlush.
    /// </summary>
    static HandType HandTypeOf(Hand h)
    {
        return h.IsTrio() ? HandType.Trio : h.IsStraightFlush() ? HandType.StraightFlush : h.IsStraight() ? HandType.Straight
            : h.IsFlush() ? HandType.Flush : h.IsPairOfTwo() ? HandType.PairOfTwos : HandType.HighCards;
    }

    [Fact]
    public void Hands_are_played_in_tricks_from_the_left_of_the_dealer()
    {
        Start("Home", Played);
        StartTable();
        Run("click MakeHands", "wait 1");
        MakeHands(5);
        // 3.2 seconds after Continue the first computer player has thrown and the second has not,
        // so play starts with ai1.
        Run("click Continue", "wait 3.2");
        Assert.True(Shown("Ai1Throw") && !Shown("Ai2Throw"));
        PlayUntil(() => Shown("SetWinnerDialog"));
        int[] tricks = new[] { Game.user, Game.ai1, Game.ai2 }.Select(p => p.currentTablePoints).ToArray();
        // Five hands per player make five tricks of one point each, so the trick points of all
        // three add up to 5.
        Assert.Equal(5, tricks.Sum());
        // The label shows trick points plus bonus points, over the 11 that win the game.
        Assert.Equal(Game.user.currentTablePoints + Game.user.currentTableBonusPoints + "/11", TextOf("UserTablePoints"));
        NoExceptions();
    }

    [Fact]
    public void End_of_a_set_shows_its_dialog_and_deals_the_next_set()
    {
        Start("Home", Played);
        PlayFirstSet();
        // The dialog text ends in won the set, and it repeats the user's trick points.
        Assert.Matches("won the set$", TextOf("WinningText"));
        Assert.Equal(Game.user.currentTablePoints.ToString(), TextOf("SetWinnerDialog/UserPoints"));
        Run("click ContinueNextSet", "wait 8");
        Assert.Equal("GamePlay", Engine.ActiveScene);
        Assert.Equal("Set : 2", TextOf("SetText"));
        // In the second set ai1 deals, and the dealer marker moves off the user.
        Assert.Same(Game.ai1, Game.Dealer);
        Assert.True(Shown("Ai1Dealer") && !Shown("UserDealer"));
        NoExceptions();
    }

    [Fact]
    public void End_of_a_game_pays_the_winner_and_plays_again()
    {
        Start("Home", Played);
        StartTable();
        // Starting the user at 10 of the 11 points brings the end of the game closer.
        Game.user.currentTablePoints = 10;
        Run("click MakeHands", "wait 1");
        MakeHands(5);
        Run("click Continue");
        PlayUntil(() => Shown("SetWinnerDialog") || Shown("GameEndDialog(Clone)"));
        while (!Shown("GameEndDialog(Clone)"))
        {
            // Each further set runs through the set dialog, the next deal, the hands and the play,
            // until the end dialog appears.
            Run("wait 1", "click ContinueNextSet", "wait 9", "click MakeHands", "wait 1");
            MakeHands(5);
            Run("click Continue");
            PlayUntil(() => Shown("SetWinnerDialog") || Shown("GameEndDialog(Clone)"));
        }
        // The user won if trick and bonus points reach 11; the matching win or loss count is saved
        // as 1, and the other stays unset or 0.
        bool userWon = Game.user.currentTablePoints + Game.user.currentTableBonusPoints >= 11;
        Assert.Equal(userWon ? "1" : "0", Saved("player_game_wins") ?? "0");
        Assert.Equal(userWon ? "0" : "1", Saved("player_game_loss") ?? "0");
        Assert.Equal(userWon ? "Congratulations !!" : "You lose !!", TextOf("Congratulations"));
        Player[] players = { Game.user, Game.ai1, Game.ai2 };
        // The 10 points given at the start were never won in play, so subtracting them leaves what
        // the three players saved as points; totals of 11, 3 and 2, for example, mean 16 − 10 = 6
        // saved.
        int wonInSets = players.Sum(p => p.currentTablePoints + p.currentTableBonusPoints) - 10; // each point is saved once
        Assert.Equal(wonInSets, new[] { "player_points", "ai_1_points", "ai_2_points" }.Sum(k => int.Parse(Saved(k) ?? "0")));
        int chips = int.Parse(Saved("player_chips"));
        Run("click PlayAgain", "wait 0.1");
        Assert.Equal("GamePlay", Engine.ActiveScene);
        // Play again takes a new bet of 5500, which is 11 points at 500 each at slider step 0, and
        // starts again at set 1.
        Assert.Equal((chips - 5500).ToString(), Saved("player_chips"));
        Assert.Equal(1, Game.Set);
        NoExceptions();
    }

    [Fact]
    public void Quit_dialog_cancels_back_to_the_game_or_goes_home()
    {
        Start("Home", Played);
        StartTable();
        Run("click Home");
        Assert.True(Shown("QuitGameDialog"));
        Run("click Cancel");
        Assert.False(Shown("QuitGameDialog"));
        // Cancel must leave Time.timeScale at 1, so the game runs on after the dialog.
        Assert.Equal(1f, Time.timeScale);
        // The back key opens the dialog again, and Confirm leaves for home.
        Run("key escape", "click Confirm");
        Assert.Equal("Home", Engine.ActiveScene);
        NoExceptions();
    }

    [Fact]
    public void Back_key_on_home_asks_before_exiting()
    {
        Start("Home");
        Run("key escape");
        Assert.True(Shown("ExitAppDialog"));
        Run("click ExitAppDialog/Cancel");
        // Cancel closes the dialog without asking the engine to quit; Confirm then sets
        // QuitRequested.
        Assert.False(Shown("ExitAppDialog") || Engine.QuitRequested);
        Run("key escape", "click ExitAppDialog/Confirm");
        Assert.True(Engine.QuitRequested);
        NoExceptions();
    }

    [Fact]
    public void Background_schedules_the_bonus_notification_and_return_clears_it()
    {
        Start("Home", "daily_bonus=" + DateTime.Now.AddHours(-1));
        // Say 3599.8 s remain at boot: 3599.8 % 60 = 59.8, and less 0.5 that gives a wait of 59.3
        // s, leaving 3540.5 s, so the delay reads 59 minutes within the 0.05 tolerance; the wait
        // is written invariantly so the console gets a decimal point.
        double toWholeMinutes = Game.GetDailyBonusTimeRemainingTimeSpan().TotalSeconds % 60 - 0.5;
        Run(System.FormattableString.Invariant($"wait {toWholeMinutes}"), "pause"); // 59 minutes and no whole second left
        // Going to the background schedules exactly one notification, with a delay equal to the
        // time left; Look lists it, and resume cancels it.
        NotificationParams sent = Assert.Single(NotificationManager.Scheduled);
        Assert.Equal("Collect Reward", sent.Title);
        Assert.Equal("Your daily reward is ready", sent.Message);
        Assert.Equal(59, sent.Delay.TotalMinutes, 0.05);
        Assert.Contains("\"Collect Reward\"", Program.Look());
        Run("resume");
        Assert.Empty(NotificationManager.Scheduled);
        NoExceptions();
    }

    [Fact]
    public void Banner_shows_at_the_bottom_of_home_and_the_top_of_the_table()
    {
        Start("Home", Played);
        Run("wait 3");
        // The banner sits at the bottom of home and moves to the top on the table, where the
        // interstitial exists and the rewarded video is loaded.
        Assert.Equal("shown at the bottom", BannerView.State);
        StartTable();
        Assert.Equal("shown at the top", BannerView.State);
        Assert.NotNull(Find<GoogleAd>("GoogleAd").interstitial);
        Assert.True(Find<GoogleAd>("GoogleAd").rewardBasedVideo.IsLoaded());
        NoExceptions();
    }

    [Fact]
    public void Banner_stays_hidden_while_a_subscription_runs()
    {
        // The subscription date is saved in round-trip form, ten days ahead, so no banner is
        // shown, and a banner asked for anyway is hidden a second later.
        Start("Home", "subdate=" + DateTime.Now.AddDays(10).ToString("o", System.Globalization.CultureInfo.InvariantCulture));
        Run("wait 3");
        Assert.Equal("none", BannerView.State);
        Find<GoogleAd>("GoogleAd").RequestBanner();
        Run("wait 1.1");
        Assert.Equal("hidden", BannerView.State);
        NoExceptions();
    }

    [Fact]
    public void Push_service_is_initialised_with_the_handlers()
    {
        Start("Home");
        // The push service must be set up at start with a placeholder app id, both handlers,
        // in-focus display as a notification, and observers attached.
        Assert.True(OneSignal.Initialized);
        Assert.Equal("YOUR_ONESIGNAL_APP_ID", OneSignal.AppId);
        Assert.NotNull(OneSignal.ReceivedHandler);
        Assert.NotNull(OneSignal.OpenedHandler);
        Assert.Equal(OneSignal.OSInFocusDisplayOption.Notification, OneSignal.inFocusDisplayType);
        Assert.True(OneSignal.HasObservers);
    }

    [Fact]
    public void Music_loops_and_effects_play_at_the_saved_volume()
    {
        // music=1 and sound=0 must start looping music at full volume and set the effects volume
        // to 0; the Settings click still plays a one-shot effect, at that volume.
        Start("Home", "music=1", "sound=0");
        AudioSource music = MusicManager.instance.audioSource;
        Assert.True(music.isPlaying && music.loop);
        Assert.Equal(1f, music.volume);
        Run("click Settings");
        AudioSource effects = SoundManager.instance.GetComponent<AudioSource>();
        Assert.Equal(0f, effects.volume);
        Assert.NotNull(effects.lastOneShot);
        NoExceptions();
    }

    [Fact]
    public void Hand_check_screen_names_the_winning_throw()
    {
        Start("AlgorithmCheck");
        // The first throw gets three equal rank choices and three different suit choices, a trio,
        // and it must be named the winner over the two throws set after it.
        foreach (string card in new[] { "FirstThrow_Card_1", "FirstThrow_Card_2", "FirstThrow_Card_3" })
        {
            Run("select " + card + "_Rank 9");
        }
        Run("select FirstThrow_Card_2_Suit 1", "select FirstThrow_Card_3_Suit 2");
        Run("select SecondThrow_Card_1_Rank 3", "select SecondThrow_Card_2_Rank 4", "select SecondThrow_Card_3_Rank 5");
        Run("select ThirdThrow_Card_1_Rank 13", "select ThirdThrow_Card_2_Rank 13", "select ThirdThrow_Card_3_Rank 2", "select ThirdThrow_Card_2_Suit 3");
        Run("click Check");
        Assert.Equal("FirstThrow", TextOf("Winner"));
        NoExceptions();
    }

    [Fact]
    public void Sort_check_screen_lists_hands_strongest_first()
    {
        Start("SortCheck");
        // Option 2 gives three hands, as Hand 4 Result must stay hidden.
        Run("select numberOfHands 2");
        Run("select Hand1_Card_1_Rank 2", "select Hand1_Card_2_Rank 9", "select Hand1_Card_3_Rank 13", "select Hand1_Card_3_Suit 1");
        Run("select Hand2_Card_1_Rank 4", "select Hand2_Card_2_Rank 5", "select Hand2_Card_3_Rank 6", "select Hand2_Card_3_Suit 2");
        Run("select Hand3_Card_1_Rank 7", "select Hand3_Card_2_Rank 7", "select Hand3_Card_3_Rank 12", "select Hand3_Card_2_Suit 1");
        Run("click Sort");
        // Results are listed strongest first, not in the order entered: the second hand, with
        // ranks chosen in a run, comes first as the straight, and the first hand comes last as
        // high cards.
        Assert.EndsWith("type of hand: Straight", TextOf("Hand 1 Result"));
        Assert.EndsWith("type of hand: PairOfTwos", TextOf("Hand 2 Result"));
        Assert.EndsWith("type of hand: HighCards", TextOf("Hand 3 Result"));
        Assert.False(Shown("Hand 4 Result"));
        NoExceptions();
    }

    [Fact]
    public void Reset_table_turns_the_cards_back()
    {
        Start("Home", Played);
        StartTable();
        Transform remaining = Find<GamePlayUI>("GamePlayCanvas").RemainingCard.transform;
        Run("click ResetTable");
        // Reset table turns every shown user card and the remaining card to the deck back, and it
        // puts the remaining card back at the origin.
        Assert.All(Find<GamePlayUI>("GamePlayCanvas").userCardsDisplay, c => Assert.Equal("Deck Back", c.sprite.name));
        Assert.True(Shown("GamePlayCanvas/RemainingCard"));
        Assert.Equal("Deck Back", Find<Image>("GamePlayCanvas/RemainingCard").sprite.name);
        Assert.Equal(new Vector3(0, 0, 0), remaining.position);
        NoExceptions();
    }

    [Fact]
    public void Components_count_down_fan_tween_and_spawn()
    {
        Start("Benchmark03");
        // The Benchmark03 screen builds twelve text objects that show @.
        Assert.Equal(12, Object.FindObjectsOfType<TMPro.TextMeshPro>().Count(t => t.text == "@"));
        var timerObject = new GameObject("Timer");
        timerObject.AddComponent<Text>();
        var timer = timerObject.AddComponent<Timer>();
        int elapsed = 0;
        Timer.onTimerElapsed += () => elapsed++;
        Engine.Frame();
        // With the interval at 3 seconds, the label reads 1 after 1.1 s, and after 3.1 s the
        // elapsed event has fired once.
        timer.intervalTimeInSec = 3;
        timer.startTimer();
        Run("wait 1.1");
        Assert.Equal("1", timerObject.GetComponent<Text>().text);
        Run("wait 2");
        Assert.Equal(1, elapsed);
        var fan = new GameObject("Fan").AddComponent<FanShape>();
        fan.items = Enumerable.Range(0, 3).Select(i => new GameObject("Card " + i).AddComponent<Image>()).ToList();
        var tweened = new GameObject("Tweened").AddComponent<ImageTransition>();
        tweened.CardImage = true;
        Run("wait 0.3");
        // After 0.3 s the fan has turned its three cards: the first by 40 degrees and the middle
        // one not at all.
        Assert.Equal(Quaternion.Euler(0, 0, 40), fan.items[0].transform.rotation);
        Assert.Equal(Quaternion.identity, fan.items[1].transform.rotation);
        fan.start = new GameObject("Start").transform;
        fan.HandDeck = new GameObject("HandDeck").transform;
        Image fanned = new GameObject("Fanned").AddComponent<Image>();
        fan.FitCards(fanned); // the first card turns by 70 degrees, then moves 21.7 down its own turned axis
        // With 21.7 taken along the turned axis, x = 21.7 × sin 70° ≈ 20.39 and y = −21.7 × cos
        // 70° ≈ −7.42, checked to three decimals.
        Assert.Equal(21.7 * System.Math.Sin(70 * System.Math.PI / 180), fanned.transform.position.x, 3);
        Assert.Equal(-21.7 * System.Math.Cos(70 * System.Math.PI / 180), fanned.transform.position.y, 3);
        // With CardImage set, the tween grows the object past scale 1 within the 0.3 s.
        Assert.True(tweened.transform.localScale.x > 1f);
        NoExceptions();
    }
}
