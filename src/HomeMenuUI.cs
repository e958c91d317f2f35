/*
 * Runs the home screen. On Start it fills the chip count, name and avatar from GameManager's user,
 * falling back to "0" and "Guest", resets both AI players' chips to the default amount, and
 * enables the daily-bonus button from the gift flag. While enabled it listens to static events
 * from the profile and not-enough-chips dialogs to refresh the name, picture and chips, and it
 * polls the daily-bonus timer once a second; OnDisable removes the same handlers and stops the
 * poll. Button handlers play a click and open the matching dialog, and Play and On9CardGame first
 * set the card count, then check that the user can afford the smallest bet. A coroutine loops a
 * shimmer animation over a list of objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

public class HomeMenuUI : MonoBehaviour {

    [Header("JORDAN")]
    public GameObject SettingsDialog;
    public GameObject PlayProfileDialog;
    public GameObject PlayDialog;
    public GameObject NotenoughchipsDialog;
    public GameObject DailyBonusDialog;
    public GameObject HowToPlayDialog;
    public GameObject ExitAppDialog;

    public Text chipsAmountText;
    public Text playerName;
    public Image profilePicture;
    public Button DailyBonus;
    public Text timeRemainingText;
    public GameObject exitApplicationDialogPrefab;
    public GameObject TimeRemainingPanel;
    public GameObject CollectRewardPanel;
    public GameObject[] ShimmerObjects;
    private bool settingsMenuOpen;

    // Use this for initialization
    void Start()
    {
        // Each visit to the home screen makes the user the dealer and sets the card count back to
        // 17, so a 9-card choice made through On9CardGame does not carry over.
        GameManager.instance.Dealer = GameManager.instance.user;
        GameManager.numberOfCardInGame = 17;
        // These are placeholders; they are overwritten just below whenever a user exists.
        chipsAmountText.text = "0";
        playerName.text = "Guest";

        //user data settings
        if (GameManager.instance.user != null)
        {
            chipsAmountText.text = GameManager.instance.user.chips.ToString();
            playerName.text = GameManager.instance.user.name.ToString();
            SetProfilePicture(GameManager.instance.user.avatar);
        }

        settingsMenuOpen = false;
        // Both AI opponents are reset to the default chip amount on every Start, whatever they
        // held before.
        GameManager.instance.SetAi1Chips(GameManager.defaultChipsAmount);
        GameManager.instance.SetAi2Chips(GameManager.defaultChipsAmount);

        // The button is clickable only while the gift has not been received.
        DailyBonus.interactable = !GameManager.instance.GetGiftReceived();
        // The shimmer loop first starts 3 seconds after Start. Invoke finds the method by its
        // string name, so renaming PlayShimmer breaks this call.
        Invoke("PlayShimmer", 3.0f);
        Resources.UnloadUnusedAssets();
    }

    void Update()
    {
        // GetKey is true on every frame while the key is held, so the dialog is activated
        // repeatedly; activating an object that is already active has no further effect.
        if (Input.GetKey(KeyCode.Escape))
        {
            ExitAppDialog.SetActive(true);
             
        }   
    }

    public void SetUserChipsString()
    {
        chipsAmountText.text = GameManager.instance.user.chips.ToString();
    }

    /// <summary>
    /// Called once a second through InvokeRepeating, which OnEnable starts. It shows either the
    /// countdown panel or the collect panel, never both.
    /// </summary>
    public void SetDailyBonusTime()
    {
        if (GameManager.instance.GetGiftReceived())
        {
            TimeSpan remainingTime = GameManager.instance.GetDailyBonusTimeRemainingTimeSpan();

            // The wait counts as over when the hour, minute and second parts are all zero or
            // negative. For example, a span of -5 s passes this test, while 0:00:01 does not.
            if (remainingTime.Hours <= 0 && remainingTime.Minutes <= 0 && remainingTime.Seconds <= 0)
            {
                CollectRewardPanel.SetActive(true);
                TimeRemainingPanel.SetActive(false);
                // The value is recomputed from the gift flag rather than forced to true.
                DailyBonus.interactable = !GameManager.instance.GetGiftReceived();
            }
            else
            {
                TimeRemainingPanel.SetActive(true);
                CollectRewardPanel.SetActive(false);
                timeRemainingText.text = GameManager.instance.GetDailyBonusTimeRemaining();
            }
        }
        else
        {
            CollectRewardPanel.SetActive(true);
            TimeRemainingPanel.SetActive(false);
            // No gift has been received yet, so the bonus can be collected straight away.
            DailyBonus.interactable = true;
        }
    }

    /// <summary>
    /// Handlers added here are removed in OnDisable. Without that pairing, the static events would
    /// call into this object after it is disabled and would gain a duplicate subscription on each
    /// re-enable. A delay of 0 makes the bonus panels correct at once.
    /// </summary>
    void OnEnable()
    {
        PlayerProfileDialog.onPlayerNameChanged += onPlayerNameChanged;
        PlayerProfileDialog.onProfilePictureChanged += onProfilePictureChanged;
        NotEnoughChipsDialog.onRewardAdded += ShowChips;
        InvokeRepeating("SetDailyBonusTime", 0f, 1f);
    }

    /// <summary>
    /// The smallest affordable table is minPointAmount × minChipAmount. For example, if those were
    /// 11 and 500, a user with 5500 chips could open PlayDialog and one with 5499 could not.
    /// </summary>
    public void Play()
    {
        GameManager.numberOfCardInGame = 17;
        SoundManager.instance.ButtonClickSound();
        int minbet = GameManager.minPointAmount * GameManager.minChipAmount;

        // Equal chips count as enough. The user is dereferenced here without a null check.
        if (minbet <= GameManager.instance.user.chips)
        {
            PlayDialog.SetActive(true);
        }
        else
        {
            NotenoughchipsDialog.SetActive(true);
        }
    }

    /// <summary>
    /// Same as Play but selects 9 cards. The count is set before the affordability check, so it
    /// stays at 9 even when the chips dialog opens instead.
    /// </summary>
    public void On9CardGame()
    {
        SoundManager.instance.ButtonClickSound();
        GameManager.numberOfCardInGame = 9; 
        int minbet = GameManager.minPointAmount * GameManager.minChipAmount;

        if (minbet <= GameManager.instance.user.chips)
        {
            PlayDialog.SetActive(true);
        }
        else
        {
            NotenoughchipsDialog.SetActive(true);
        }
    }

    public void HowToPlay()
    {
        SoundManager.instance.ButtonClickSound();
        HowToPlayDialog.SetActive(true);
    }

    public void Settings()
    {
        SoundManager.instance.ButtonClickSound();
        SettingsDialog.SetActive(true);
    }

    public void OnProfilePictureClick()
    {
        SoundManager.instance.ButtonClickSound();
        PlayProfileDialog.SetActive(true);
    }

    /// <summary>
    /// A null sprite changes nothing. Otherwise GetAIAvatar receives each AI's current avatar plus
    /// an array of sprites: only the user's picture for ai1, and the user's picture plus ai1's
    /// newly assigned avatar for ai2. That is why ai1 must be reassigned first.
    /// </summary>
    public void SetProfilePicture(Sprite profilePic)
    {
        if (profilePic != null)
        {
            profilePicture.sprite = profilePic;

            GameManager.instance.ai1.avatar = GameManager.instance.GetAIAvatar(GameManager.instance.ai1.avatar, new Sprite[] {profilePic});
            GameManager.instance.ai2.avatar = GameManager.instance.GetAIAvatar(GameManager.instance.ai2.avatar, new Sprite[] { profilePic, GameManager.instance.ai1.avatar });
        }
    }

    /// <summary>
    /// Reacts to PlayerProfileDialog's static event and ignores it when there is no user.
    /// </summary>
    private void onProfilePictureChanged()
    {
        if (GameManager.instance.user != null)
        {
            SetProfilePicture(GameManager.instance.user.avatar);
        }
    }

    private void onPlayerNameChanged()
    {
        if (GameManager.instance.user != null)
        {
            playerName.text = GameManager.instance.user.name.ToString();
        }
    }

    void OnDisable()
    {
        PlayerProfileDialog.onPlayerNameChanged -= onPlayerNameChanged;
        PlayerProfileDialog.onProfilePictureChanged -= onProfilePictureChanged;
        NotEnoughChipsDialog.onRewardAdded -= ShowChips;
        CancelInvoke("SetDailyBonusTime");
    }

    /// <summary>
    /// Only clears the settingsMenuOpen flag.
    /// </summary>
    public void OnBackgroundClick()
    {
        if (settingsMenuOpen)
        {
            settingsMenuOpen = false;
        }
    }

    /// <summary>
    /// The button is normally clicked while interactable, so the toggle disables it. The
    /// once-a-second SetDailyBonusTime may set it again.
    /// </summary>
    public void OnDailyBonus()
    {
        SoundManager.instance.ButtonClickSound();
        if (!GameManager.instance.GetGiftReceived())
        {
            DailyBonusDialog.SetActive(true);
            DailyBonus.interactable = !DailyBonus.interactable;
        }
    }

    public void ShowChips()
    {
        chipsAmountText.text = GameManager.instance.user.chips.ToString();
    }

    private void PlayShimmer()
    {
        StartCoroutine(PlayShimmerAnimation());
    }

    /// <summary>
    /// Plays each object's "ShimmerAnimation" clip in turn and waits for that clip's length before
    /// moving on. Objects without an Animation component are skipped without any wait.
    /// </summary>
    IEnumerator PlayShimmerAnimation()
    {
        for (int i = 0; i < ShimmerObjects.Length; ++i)
        {
            Animation anim = ShimmerObjects[i].GetComponent<Animation>();
            if (anim != null)
            {
                anim.Play("ShimmerAnimation");
                yield return new WaitForSeconds(anim["ShimmerAnimation"].length);
            }
        }

        // A fresh coroutine restarts the cycle, so the shimmer loops until this GameObject is
        // deactivated or destroyed.
        StartCoroutine(PlayShimmerAnimation());
    }
}
