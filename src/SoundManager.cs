using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public AudioClip shuffleSound;
    public AudioClip raiseCardSound;
    public AudioClip buttonClickSound;
    public AudioClip confirmHandSound;
    public AudioClip placeHandSound;
    public AudioClip dailyBonusSound;
    public AudioClip rewardSound;
    public AudioClip handLostSound;
    public AudioClip handWinSound;
    public AudioClip currentSetResultSound;
    public AudioClip tableWinResultSound;
    public AudioClip tableLossResultSound;
    public AudioClip dialogOpenCloseSound;
    public AudioClip localNotificationSound;
    public AudioClip setWinSound;
    public AudioClip startAnimationSoundForAllPlayerCardsSound;

    AudioSource audioSource;

    // Use this for initialization
    void Awake ()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        audioSource = GetComponent<AudioSource>();
        if(GameManager.instance.GetSoundStatus() == 1)
        {
            Mute(1);
        }
        else
        {
            Mute(0);
        }
    }

    /// <summary>
    /// Mute or unmute sound
    /// </summary>
    /// <param name="value">0 = off , 1 = on</param>
    public void Mute(int value)
    {
        audioSource.volume = value;
    }

    public void StopSound()
    {
        audioSource.Stop();
    }

    /// <summary>
    /// play aduioclip when user press shuffle button
    /// </summary>
    public void ShuffleCardSound()
    {
        if(audioSource.isPlaying)
        {
            audioSource.Stop();
        }

        if (shuffleSound != null)
        {
            
            audioSource.PlayOneShot(shuffleSound);
        }
    }

    /// <summary>
    /// play audio clip for raise card
    /// </summary>
    public void RaiseCardSound()
    {
        if (raiseCardSound != null)
        {
            
            audioSource.PlayOneShot(raiseCardSound);
        }
    }

    /// <summary>
    /// play button click audio clip
    /// </summary>
    public void ButtonClickSound()
    {
        if (buttonClickSound != null)
        {
            if (!audioSource.isPlaying)
            audioSource.PlayOneShot(buttonClickSound);
        }
    }


    /// <summary>
    /// play confirm hand audio clip when player confirmd his set
    /// </summary>
    public void ConfirmHandSound()
    {
        if (audioSource != null && confirmHandSound != null)
        {
            if (!audioSource.isPlaying)
            audioSource.PlayOneShot(confirmHandSound);
        }
    }

    /// <summary>
    /// Play hand place animation audio clip
    /// </summary>
    public void PlaceHandSound()
    {
        if (placeHandSound != null)
        {
            if (!audioSource.isPlaying)
            audioSource.PlayOneShot(placeHandSound);
        }
    }

    /// <summary>
    ///Play audio clip when player receives his daily bonus of chips
    /// </summary>
    public void DailyBonusSound()
    {
        if(dailyBonusSound != null)
        {
            if (!audioSource.isPlaying)
            audioSource.PlayOneShot(dailyBonusSound);
        }
    }

    /// <summary>
    /// play audio clip when player receives his reward
    /// </summary>
    public void RewardSound()
    {
        if (rewardSound != null)
        {
            if (!audioSource.isPlaying)
            audioSource.PlayOneShot(rewardSound);
        }
    }

    public void HandWinSound()
    {
        if (handWinSound != null)
        {
            audioSource.PlayOneShot(handWinSound);
        }
    }

    public void HandLostSound()
    {
        if (handLostSound != null)
        {
            audioSource.PlayOneShot(handLostSound);
        }
    }

    public void CurrentSetResultSound()
    {
        if (currentSetResultSound != null)
        {
            audioSource.PlayOneShot(currentSetResultSound);
        }
    }

    public void TableWinResultSound()
    {
        if (tableWinResultSound != null)
        {
            audioSource.PlayOneShot(tableWinResultSound);
        }
    }

    /// <summary>
    /// play result sound when player loses the game
    /// </summary>
    public void TableLossResultSound()
    {
        if (tableLossResultSound != null)
        {
            audioSource.PlayOneShot(tableLossResultSound);
        }
    }

    /// <summary>
    /// play audio when user open or clse dialog
    /// </summary>
    public void DialogOpenClose()
    {
        if (dialogOpenCloseSound != null && audioSource != null)
        {
            audioSource.PlayOneShot(dialogOpenCloseSound);
        }
    }

    public void StartAnimationSoundForAllPlayerCardsSound()
    {
        if (startAnimationSoundForAllPlayerCardsSound != null && audioSource != null)
        {
            audioSource.PlayOneShot(startAnimationSoundForAllPlayerCardsSound);
        }
    }
}
