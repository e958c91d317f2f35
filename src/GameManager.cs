/*
 * Singleton kept across scene loads that owns the user and two AI players, the table state and
 * every persisted setting, each read and written through encrypted PlayerPrefsUtility keys with a
 * save after each write. Awake keeps the first instance, cancels pending Android notifications and
 * records the first-play flag. Start loads the daily-bonus time, builds the players from saved
 * data and subscribes to scene loads, so each load of "Home" rebuilds them through NewGame. The
 * daily-bonus methods share timer and timerDate, filled by SetDailyBonusTimer from the stored gift
 * time, and pausing or destroying the manager schedules a reminder for the time still remaining.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public enum PlayerType
{
    User, AI
}

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by the first manager; methods below reach the shared state through it.
    /// </summary>
    public static GameManager instance;
    public static int defaultChipsAmount = 50000;
    public static int maxChipAmount = 100000;
    public static int minChipAmount = 500;
    public static int maxPointAmount = 21;
    public static int minPointAmount = 11;
    public static int numberOfCardInGame = 17;

    public Player user;
    public Player ai1;
    public Player ai2;

    public int CurrentTablePoints;

    public int CurrentTableChips;

    public int Set;

    public Player Dealer;

    public Card remainingCard;

    public bool giftReceived;

    public List<int> user_points_till_now = new List<int>();
    public List<int> ai_1_points_till_now = new List<int>();
    public List<int> ai_2_points_till_now = new List<int>();

    /// <summary>
    /// GetDailyBonus picks one of these amounts with equal chance.
    /// </summary>
    public static int[] dailyBonusSlot = { 5500, 11000, 16500, 22000 };
    /// <summary>
    /// Added to the stored gift time to get when the next bonus becomes available.
    /// </summary>
    public static int gapBetweenDailyGiftInHours = 2;

    public Sprite[] maleAvatar;
    public Sprite[] femaleAvatar;

    public string[] maleNames = new string[] { "Kachorilal", "Nandkishor", "Kundan", "Anuj", "Shivraj", "Vishnu", "Baldev", "Lokesh" };
    public string[] femaleNames = new string[] { "Anandi", "Sumitra", "Gehna", "Kangana", "Nandini", "Surbhi", "Chanda", "Gunvanti", "Mishri", "Kajri", "Ratan" };

    public static bool isUserPlayingFirstTime = true;
    public static int clickno = 1;
    /// <summary>
    /// Kept up to date by focus and pause callbacks so OnDestroy can tell whether the app was in
    /// the background.
    /// </summary>
    private bool isPaused;

    /// <summary>
    /// Holds the stored gift time text after SetDailyBonusTimer, or the countdown text after
    /// GetDailyBonusTimeRemaining; only whether it is non-empty is tested, while timerDate keeps
    /// the parsed time.
    /// </summary>
    public string timer;
    public DateTime timerDate;

    public string androidUrl = "https://play.google.com/store/apps/details?id=com.example.casinokittytiptophit";
    public string iOSUrl = "https://itunes.apple.com/us/app/hit-tip-top-casino-kitty/id0000000000?ls=1&mt=8";

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // A duplicate manager destroys itself and returns before DontDestroyOnLoad, so only
            // the first instance persists.
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        SetNotificationInit();
        SetFirstTimePlayData();
    }

    private void OnLowMemoryWarning()
    {
        GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    private void OnSceneLoaded(Scene s, LoadSceneMode mode)
    {
        if (s.name == "Home")
        {
            // The handler is registered in Start, so this runs on Home loads that follow Start.
            NewGame();
        }
    }

    private void ClearDataOnGameRestart()
    {
        user_points_till_now.Clear();
        ai_1_points_till_now.Clear();
        ai_2_points_till_now.Clear();
        // ClearAll runs on the old players before they are dropped, so user, ai1 and ai2 must
        // already exist here.
        user.ClearAll();
        ai1.ClearAll();
        ai2.ClearAll();
        user = null;
        ai1 = null;
        ai2 = null;
        Dealer = null;
        remainingCard = null;
    }

    private void SetNotificationInit()
    {
        Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
    }

    private void SetFirstTimePlayData()
    {
        // A missing key is stored as "true" and counts as a first play; a stored "true" stays a
        // first play; any other stored value means a returning player.
        if (PlayerPrefsUtility.HasKey("player_playing_firsttime"))
        {
            if (PlayerPrefsUtility.GetEncryptedString("player_playing_firsttime", string.Empty) == "true")
            {
                isUserPlayingFirstTime = true;
            }
            else
            {
                isUserPlayingFirstTime = false;

                PlayerPrefsUtility.SetEncryptedString("player_playing_firsttime", "false");

                PlayerPrefs.Save();
            }
        }
        else
        {
            PlayerPrefsUtility.SetEncryptedString("player_playing_firsttime", "true");

            PlayerPrefs.Save();
            isUserPlayingFirstTime = true;
        }
    }

    /// <summary>
    /// Rebuilds all three players for a fresh game: the user comes from saved data, while both AIs
    /// get default chips and zero points, unlike Start, which loads saved AI chips. The user deals
    /// first and Set restarts at 1.
    /// </summary>
    public void NewGame()
    {
        ClearDataOnGameRestart();

        user = new Player();
        user.name = GetPlayerName();
        user.playerType = PlayerType.User;
        user.currentTablePoints = 0;
        user.currentTableBonusPoints = 0;
        user.chips = GetPlayerChips();
        user.totalPoints = GetPlayerPoints();
        user.totalGameWins = GetPlayerGameWins();
        user.totalGameLoss = GetPlayerGameLoss();
        user.totalGames = user.totalGameWins + user.totalGameLoss;
        user.avatar = Resources.Load("Avatar/" + GetPlayerAvatar(), typeof(Sprite)) as Sprite;

        ai1 = new Player();
        ai1.playerType = PlayerType.AI;
        ai1.currentTablePoints = 0;
        ai1.currentTableBonusPoints = 0;
        ai1.chips = defaultChipsAmount;
        ai1.totalPoints = 0;
        // The name comes from a randomly chosen gender list, and the avatar from the matching set
        // minus the user's avatar.
        ai1.name = instance.GetRandomAIName();

        // Pick an avatar that matches the gender of the name
        if (maleNames.ToList().Contains(ai1.name))
        {
            ai1.avatar = instance.GetAIAvatar(instance.maleAvatar, new Sprite[] { user.avatar });
        }
        else
        {
            ai1.avatar = instance.GetAIAvatar(instance.femaleAvatar, new Sprite[] { user.avatar });
        }

        ai2 = new Player();
        ai2.playerType = PlayerType.AI;
        ai2.currentTablePoints = 0;
        ai2.currentTableBonusPoints = 0;
        ai2.chips = defaultChipsAmount;
        ai2.totalPoints = 0;
        // Passing ai1's name only excludes it when the same gender list is drawn again.
        ai2.name = instance.GetRandomAIName(ai1.name);

        // Pick an avatar that matches the gender of the name
        if (maleNames.ToList().Contains(ai2.name))
        {
            // Excluding both earlier avatars keeps the three seats distinct, provided the matching
            // set still has a sprite left after the exclusions.
            ai2.avatar = instance.GetAIAvatar(instance.maleAvatar, new Sprite[] { user.avatar, ai1.avatar });
        }
        else
        {
            ai2.avatar = instance.GetAIAvatar(instance.femaleAvatar, new Sprite[] { user.avatar, ai1.avatar });
        }

        Set = 1;
        Dealer = instance.user;
    }

    // Use this for initialization
    void Start()
    {
        // Subscribing here, after Awake, means the very first scene load does not call NewGame.
        SceneManager.sceneLoaded += OnSceneLoaded;
        SetDailyBonusTimer();

        user = new Player();
        user.name = GetPlayerName();
        user.playerType = PlayerType.User;
        user.currentTablePoints = 0;
        user.currentTableBonusPoints = 0;
        user.chips = GetPlayerChips();
        user.totalPoints = GetPlayerPoints();
        user.totalGameWins = GetPlayerGameWins();
        user.totalGameLoss = GetPlayerGameLoss();
        user.totalGames = user.totalGameWins + user.totalGameLoss;
        user.avatar = Resources.Load("Avatar/" + GetPlayerAvatar(), typeof(Sprite)) as Sprite;

        ai1 = new Player();
        ai1.playerType = PlayerType.AI;
        ai1.currentTablePoints = 0;
        ai1.currentTableBonusPoints = 0;
        ai1.chips = GetAi1Chips();
        ai1.totalPoints = GetPlayerPoints(); //At the first game let both the ai's have the same points as the user.
        ai1.name = GetRandomAIName();

        if (maleNames.ToList().Contains(ai1.name))
        {
            ai1.avatar = GetAIAvatar(maleAvatar, new Sprite[] { user.avatar });
        }
        else
        {
            ai1.avatar = GetAIAvatar(femaleAvatar, new Sprite[] { user.avatar });
        }

        ai2 = new Player();
        ai2.playerType = PlayerType.AI;
        ai2.currentTablePoints = 0;
        ai2.currentTableBonusPoints = 0;
        ai2.chips = GetAi2Chips();
        ai2.totalPoints = GetPlayerPoints(); //At the first game let both the ai's have the same points as the user.
        ai2.name = GetRandomAIName(ai1.name);

        // Pick an avatar that matches the gender of the name
        if (maleNames.ToList().Contains(ai2.name))
        {
            ai2.avatar = GetAIAvatar(maleAvatar, new Sprite[] { user.avatar, ai1.avatar });
        }
        else
        {
            ai2.avatar = GetAIAvatar(femaleAvatar, new Sprite[] { user.avatar, ai1.avatar });
        }

        Set = 1;
        Dealer = instance.user;
        // GetGiftReceived returns false once the wait is over or no timer text exists, so this
        // flag is true exactly when the bonus can be collected.
        giftReceived = !GetGiftReceived();
    }

    public Sprite GetAIAvatar(Sprite[] avatarArray, Sprite[] ExceptSprite = null)
    {
        // Works on a copy, so the serialized array is untouched; List.Remove drops only the first
        // match of each excluded sprite.
        List<Sprite> candidates = avatarArray.ToList();
        for (int i = 0; ExceptSprite != null && i < ExceptSprite.Length; i++)
        {
            Sprite s = ExceptSprite[i];
            if (avatarArray.Contains(s))
            {
                candidates.Remove(s);
            }
        }

        // Integer Random.Range excludes the upper bound: with 4 sprites and one excluded, the
        // index is 0, 1 or 2.
        return candidates[UnityEngine.Random.Range(0, candidates.Count)];
    }

    public Sprite GetAIAvatar(Sprite ExistingAvatar, Sprite[] ExceptSprite = null)
    {
        List<Sprite> candidates = null;
        // An avatar missing from the male set, even one absent from both sets, selects the female
        // set.
        if (maleAvatar.Contains(ExistingAvatar))
        {
            candidates = maleAvatar.ToList();
        }
        else
        {
            candidates = femaleAvatar.ToList();
        }
        for (int i = 0; ExceptSprite != null && i < ExceptSprite.Length; i++)
        {
            Sprite s = ExceptSprite[i];
            if (candidates.Contains(s))
            {
                candidates.Remove(s);
            }
        }

        return candidates[UnityEngine.Random.Range(0, candidates.Count)];
    }

    private string GetRandomAIName(string ExceptName = null)
    {
        List<string> candidates = null;
        // Integer range 0 to 2 yields 0 or 1, an even choice between the two name lists.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            candidates = maleNames.ToList();
        }
        else
        {
            candidates = femaleNames.ToList();
        }

        // Null or empty means no exclusion, and a name from the other gender list is never in
        // these candidates.
        if (!(string.IsNullOrEmpty(ExceptName)))
        {
            if (candidates.Contains(ExceptName))
            {
                candidates.Remove(ExceptName);
            }
        }

        return candidates[UnityEngine.Random.Range(0, candidates.Count)];
    }

    public static int GetDailyBonus()
    {
        return dailyBonusSlot[UnityEngine.Random.Range(0, dailyBonusSlot.Length)];
    }

    //Music turned off (0) or turned on (1)
    public int GetMusicStatus()
    {
        // An unset key reads as 1, so music starts on.
        return PlayerPrefsUtility.GetEncryptedInt("music", 1);
    }

    public void SetMusicStatus(int value)
    {
        PlayerPrefsUtility.SetEncryptedInt("music", value);
        PlayerPrefs.Save();
    }

    //All sound turned off (0) or turned on (1)
    public int GetSoundStatus()
    {
        return PlayerPrefsUtility.GetEncryptedInt("sound", 1);
    }

    public void SetSoundStatus(int value)
    {
        PlayerPrefsUtility.SetEncryptedInt("sound", value);
        PlayerPrefs.Save();
    }

    public void SetPlayerName(string value)
    {
        PlayerPrefsUtility.SetEncryptedString("player_name", value);
        PlayerPrefs.Save();
    }

    public string GetPlayerName()
    {
        return PlayerPrefsUtility.GetEncryptedString("player_name", "Guest");
    }

    public int GetPlayerPoints()
    {
        return PlayerPrefsUtility.GetEncryptedInt("player_points", 0);
    }

    public void SetPlayerPoints(int value)
    {
        PlayerPrefsUtility.SetEncryptedInt("player_points", value);
        PlayerPrefs.Save();
    }

    public int GetPlayerChips()
    {
        // A new player starts with defaultChipsAmount chips.
        return PlayerPrefsUtility.GetEncryptedInt("player_chips", defaultChipsAmount);
    }

    public void SetPlayerChips(int value)
    {
        PlayerPrefsUtility.SetEncryptedInt("player_chips", value);
        PlayerPrefs.Save();
    }

    public int GetPlayerGameWins()
    {
        return PlayerPrefsUtility.GetEncryptedInt("player_game_wins", 0);
    }

    public void SetPlayerGameWins(int value)
    {
        PlayerPrefsUtility.SetEncryptedInt("player_game_wins", value);
        PlayerPrefs.Save();
    }

    public int GetPlayerGameLoss()
    {
        return PlayerPrefsUtility.GetEncryptedInt("player_game_loss", 0);
    }

    public void SetPlayerGameLoss(int value)
    {
        PlayerPrefsUtility.SetEncryptedInt("player_game_loss", value);
        PlayerPrefs.Save();
    }

    public string GetPlayerAvatar()
    {
        // Start and NewGame load "Avatar/" plus this name from Resources, so the value must match
        // a sprite asset path.
        return PlayerPrefsUtility.GetEncryptedString("player_avatar", "avatar 1");
    }

    public void SetPlayerAvatar(string value)
    {
        PlayerPrefsUtility.SetEncryptedString("player_avatar", value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A true result means the bonus is still waiting. With a stored time, false comes only when
    /// the hours, minutes and seconds of the remaining span are each at most zero: 0:10:00 overdue
    /// gives -0:10:00 and returns false, while 1:30:00 left returns true. It relies on timer
    /// already being loaded by SetDailyBonusTimer.
    /// </summary>
    public bool GetGiftReceived()
    {
        if (PlayerPrefsUtility.HasKey("daily_bonus"))
        {
            // The gift is available again once the waiting time has run out.
            if (!string.IsNullOrEmpty(timer))
            {
                if (instance.GetDailyBonusTimeRemainingTimeSpan().Hours <= 0)
                {
                    if (instance.GetDailyBonusTimeRemainingTimeSpan().Minutes <= 0)
                    {
                        if (instance.GetDailyBonusTimeRemainingTimeSpan().Seconds <= 0)
                        {
                            return false;
                        }
                    }
                }
            }
            else
            {
                //daily_bonus timer was empty.
                return false;
            }
        }
        else
        {
            // The first check with no stored time records the current time, starting the wait, and
            // reports the gift as waiting.
            SetGiftReceived(DateTime.Now);
            return true;
        }

        return true;
    }

    public void SetGiftReceived(DateTime date)
    {
        // Stored as DateTime.ToString text and parsed back by Convert.ToDateTime, both under the
        // current culture, so fractions of a second are lost.
        PlayerPrefsUtility.SetEncryptedString("daily_bonus", date.ToString());
        PlayerPrefs.Save();

        // Reloads timer and timerDate so the new wait applies at once.
        SetDailyBonusTimer();
    }

    public string GetDailyBonusTimeRemaining()
    {
        if (!string.IsNullOrEmpty(timer))
        {
            // Gift taken at 10:00 and checked at 11:15: dt is 12:00, the span is 0:45:00, and the
            // text becomes "00   45   00".
            DateTime dt = timerDate.AddHours(gapBetweenDailyGiftInHours);
            TimeSpan ts = dt.Subtract(DateTime.Now);
            int hours = ts.Hours;
            int minutes = ts.Minutes;
            int seconds = ts.Seconds;

            // Once the wait has passed, each part is negative and shows as "00"; values under 10
            // get a leading zero.
            timer = hours < 0 ? "00" : hours < 10 ? "0" + hours : "" + hours;
            timer = timer + "   " + (minutes < 0 ? "00" : minutes < 10 ? "0" + minutes : "" + minutes);
            timer = timer + "   " + (seconds < 0 ? "00" : seconds < 10 ? "0" + seconds : "" + seconds);
        }

        return timer;
    }

    public TimeSpan GetDailyBonusTimeRemainingTimeSpan()
    {
        // With no timer text the span stays zero, so no reminder is scheduled on pause.
        TimeSpan ts = new TimeSpan();
        if (!string.IsNullOrEmpty(timer))
        {
            DateTime dt = timerDate.AddHours(gapBetweenDailyGiftInHours);
            ts = dt.Subtract(DateTime.Now);
        }

        return ts;
    }

    public void SetDailyBonusTimer()
    {
        if (PlayerPrefsUtility.HasKey("daily_bonus"))
        {
            timer = PlayerPrefsUtility.GetEncryptedString("daily_bonus", string.Empty);
            // Convert.ToDateTime throws FormatException if the stored text does not parse under
            // the current culture.
            timerDate = Convert.ToDateTime(timer);
        }
    }

    public int GetAi1Chips()
    {
        // Each AI seat has its own chip and point keys, and its chips default to the same amount
        // as the user's.
        return PlayerPrefsUtility.GetEncryptedInt("ai_1_chips", defaultChipsAmount);
    }

    public void SetAi1Chips(int value)
    {
        PlayerPrefsUtility.SetEncryptedInt("ai_1_chips", value);
        PlayerPrefs.Save();
    }

    public int GetAi1Points()
    {
        return PlayerPrefsUtility.GetEncryptedInt("ai_1_points", 0);
    }

    public void SetAi1Points(int value)
    {
        PlayerPrefsUtility.SetEncryptedInt("ai_1_points", value);
        PlayerPrefs.Save();
    }

    public int GetAi2Chips()
    {
        return PlayerPrefsUtility.GetEncryptedInt("ai_2_chips", defaultChipsAmount);
    }

    public void SetAi2Chips(int value)
    {
        PlayerPrefsUtility.SetEncryptedInt("ai_2_chips", value);
        PlayerPrefs.Save();
    }

    public int GetAi2Points()
    {
        return PlayerPrefsUtility.GetEncryptedInt("ai_2_points", 0);
    }

    public void SetAi2Points(int value)
    {
        PlayerPrefsUtility.SetEncryptedInt("ai_2_points", value);
        PlayerPrefs.Save();
    }

    public static string GetStringOfCardList(List<Card> list)
    {
        // Each card adds its "rank suit" text and a comma, keeping a trailing separator, e.g. "1
        // Heart, 5 Club, "; a null list gives an empty string.
        string str = string.Empty;
        if (list != null)
            list.ForEach(c => { str += c.ToString() + ", "; });
        return str;
    }
    
    // Below was mainly developed with the intention of showing the notification only when the
    // application was closed
    private void OnDestroy()
    {
        // Losing focus before quitting leaves isPaused true, so a reminder is still scheduled when
        // the manager is destroyed.
        OnGameQuitOrInBackground(isPaused);
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        // Only records the state; the pause callback is the one that also acts on it.
        isPaused = !hasFocus;
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        isPaused = pauseStatus;
        // Pausing schedules the reminder and resuming cancels it, in both cases only while some
        // waiting time remains.
        OnGameQuitOrInBackground(isPaused);
    }

    // This method will be responsible for notifying user for daily bonus
    private void OnGameQuitOrInBackground(bool isPause)
    {
        // Get the remaining time span for the daily bonus at the time of background or exit called.
        TimeSpan timeRemaining = instance.GetDailyBonusTimeRemainingTimeSpan();

        // Check if it's time to send notification to user for daily bonus or not.
        // It's true while any time is left till the daily bonus.
        if (timeRemaining > TimeSpan.Zero)
        {
            // This is when the game is in background, push the notification with the time till the daily bonus is achieved
            if (isPause)
            {
                // The delay equals the remaining wait, so the reminder fires when the bonus
                // becomes collectable.
                Assets.SimpleAndroidNotifications.NotificationManager.Send(timeRemaining, "Collect Reward", "Your daily reward is ready", new Color(1, 0.3f, 0.15f), Assets.SimpleAndroidNotifications.NotificationIcon.Bell);
            }
            else
            {
                // Clear the notification when the game is opened again.
                Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
            }
        }
    }

    public bool ShowAds()
    {
        if (PlayerPrefs.HasKey("subdate"))
        {
            // The key is checked with PlayerPrefs directly but read through PlayerPrefsUtility,
            // falling back to the current time.
            DateTime subdate = PlayerPrefsUtility.GetDateTime("subdate", DateTime.Now);

            // A future date suppresses ads, while an expired one deletes the key so later calls
            // return true without reading it.
            if (subdate > DateTime.Now)
            {
                //subscription valid
                return false;
            }
            else //subscription expired
            {
                PlayerPrefs.DeleteKey("subdate");
            }
        }
        return true;
    }
}
