/*
 * Shows the user's name, avatar and stats, and lets the player edit the name and avatar. Each edit
 * updates the user, saves it through a GameManager setter, and then raises a static event that
 * HomeMenuUI listens to.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerProfileDialog : MonoBehaviour {

    public delegate void PlayerProfileEvents();
    /// <summary>
    /// Raised only after the user has been updated, so listeners read the new values.
    /// </summary>
    public static event PlayerProfileEvents onProfilePictureChanged;
    public static event PlayerProfileEvents onPlayerNameChanged;

    [Header("Editable Items")]
    public Image profilePic;
    public InputField playerName;
    public Text winsAmount;
    public Text lostAmount;
    public Text gamesAmount;
    public Text chipsAmount;
    public Text pointsAmount;
    public GameObject selectAvatar;
    public Sprite defaultProfilePic;
    public GameObject selectAvatarObject;

    private void OnEnable()
    {
        // The avatar picker is closed every time the profile opens.
        if (selectAvatarObject.activeInHierarchy)
        {
            selectAvatarObject.SetActive(false);
        }
    }

    void Start()
    {
        // Defaults for when there is no user; lostAmount gets none here.
        playerName.text = "Guest";
        winsAmount.text = "0";
        gamesAmount.text = "0";
        chipsAmount.text = "0";
        pointsAmount.text = "0";
        // SetProfilePic ignores null, so the default picture stays when the user has no avatar.
        SetProfilePic(defaultProfilePic);
        
        #region User Data Setting
        if(GameManager.instance.user != null)
        {
            playerName.text = GameManager.instance.user.name;
            winsAmount.text = GameManager.instance.user.totalGameWins.ToString();
            lostAmount.text = GameManager.instance.user.totalGameLoss.ToString();
            gamesAmount.text = GameManager.instance.user.totalGames.ToString();
            chipsAmount.text = GameManager.instance.user.chips.ToString();
            pointsAmount.text = GameManager.instance.user.totalPoints.ToString();
            SetProfilePic(GameManager.instance.user.avatar);
        }
        #endregion
    }

    #region Profile Editing Buttons
    public void Close()
    {
        Time.timeScale = 1;
        SoundManager.instance.ButtonClickSound();
        gameObject.SetActive(false);
    }

    public void EditPlayerAvatar()
    {
        if (selectAvatar != null)
        {
            SoundManager.instance.ButtonClickSound();
            selectAvatar.SetActive(true);
        }
    }
    
    /// <summary>
    /// An empty name is ignored entirely. A non-empty name raises the event even when there is no
    /// user.
    /// </summary>
    public void EditPlayerNameComplete()
    {
        SoundManager.instance.ButtonClickSound();
        if(!string.IsNullOrEmpty(playerName.text))
        {
            if (GameManager.instance.user != null)
            {
                GameManager.instance.user.SetPlayerName(playerName.text);
                // Saves user.name as read back after SetPlayerName, rather than the raw input
                // text.
                GameManager.instance.SetPlayerName(GameManager.instance.user.name);
            }

            if(onPlayerNameChanged != null)
            {
                onPlayerNameChanged();
            }

        }
    }

    public void OnAvatarSelected(Image avatar)
    {
        SoundManager.instance.ButtonClickSound();
        if (avatar != null)
        {
            if (GameManager.instance.user != null)
            {
                GameManager.instance.user.SetAvatar(avatar.sprite);
                // The avatar is saved by sprite name.
                GameManager.instance.SetPlayerAvatar(avatar.sprite.name);
            }
            
            SetProfilePic(avatar.sprite);
            if (selectAvatar != null)
                selectAvatar.SetActive(false);

            // Raised last, after the picture and picker are updated.
            if(onProfilePictureChanged != null)
            {
                onProfilePictureChanged();
            }
        }
    }
    #endregion

    /// <summary>
    /// A null sprite keeps the current picture.
    /// </summary>
    private void SetProfilePic(Sprite avatar)
    {
        if(avatar != null)
        {
            profilePic.sprite = avatar;
        }
    }

    /// <summary>
    /// A click outside the avatar picker closes it.
    /// </summary>
    public void OnBackgroundClick()
    {
        if(selectAvatarObject.activeInHierarchy)
        {
            selectAvatarObject.SetActive(false);
        }
    }
}
