/*
 * On each enable, shows the music and sound on/off objects according to GameManager's saved
 * statuses. Its buttons mute the music or sound manager and save the new status, and other buttons
 * open a store link, a share sheet and a privacy page.
 */
using UnityEngine;

public class SettingsDialog : MonoBehaviour {

    public GameObject MusicOn;
    public GameObject MusicOff;
    public GameObject SoundOn;
    public GameObject SoundOff;
    private string privacyURL = "http://privacypolicy.example/";

    private void OnEnable()
    {
        // A status of 1 shows MusicOn. OnMusicOff writes 1 and OnMusicOn writes 0, and the
        // handlers below leave these objects alone; they change only here.
        if (GameManager.instance.GetMusicStatus() == 1)
        {
            MusicOn.SetActive(true);
            MusicOff.SetActive(false);
        }
        else
        {
            MusicOn.SetActive(false);
            MusicOff.SetActive(true);
        }

        if (GameManager.instance.GetSoundStatus() == 1)
        {
            SoundOn.SetActive(true);
            SoundOff.SetActive(false);
        }
        else
        {
            SoundOn.SetActive(false);
            SoundOff.SetActive(true);
        }
    }

    public void Close()
    {
        Time.timeScale = 1;
        SoundManager.instance.ButtonClickSound();
        gameObject.SetActive(false);
    }

    public void OnMusicOn()
    {
        SoundManager.instance.ButtonClickSound();
        MusicManager.instance.Mute(0);
        GameManager.instance.SetMusicStatus(0);
    }

    public void OnSoundOn()
    {
        SoundManager.instance.ButtonClickSound();
        SoundManager.instance.Mute(0);
        GameManager.instance.SetSoundStatus(0);
    }

    public void OnMusicOff()
    {
        SoundManager.instance.ButtonClickSound();
        MusicManager.instance.Mute(1);
        GameManager.instance.SetMusicStatus(1);
        // Music playback is started after muting with 1 and saving the status.
        MusicManager.instance.PlayMusic();
    }

    /// <summary>
    /// Unlike the other handlers, this one plays no click sound.
    /// </summary>
    public void OnSoundOff()
    {
        SoundManager.instance.Mute(1);
        GameManager.instance.SetSoundStatus(1);
    }

    public void OnRateUs()
    {
        SoundManager.instance.ButtonClickSound();
        Application.OpenURL("market://details?id=YOUR_APP_ID");
    }

    public void OnShare()
    {
        SoundManager.instance.ButtonClickSound();
        // Needs a NativeShare component on this same object.
        GetComponent<NativeShare>().ShareStoreURL();
    }

    public void OnPrivacyPolicy()
    {
        SoundManager.instance.ButtonClickSound();
        Application.OpenURL(privacyURL);
    }
}
