/*
 * Keeps one persistent looping music player. The first instance survives scene loads and starts
 * the clip, and later copies destroy themselves. A stored music status of 1 sets volume 1; any
 * other value sets 0.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {

    public static MusicManager instance;
    public AudioClip music;
    public AudioSource audioSource;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this.gameObject);
        PlayMusic();
        // PlayMusic runs before this lookup, so audioSource must already hold a source when Awake
        // runs.
        audioSource = GetComponent<AudioSource>();
        if (GameManager.instance.GetMusicStatus() == 1)
        {
            Mute(1);
        }
        else
        {
            Mute(0);
        }
    }

    public void Mute(int value)
    {
        audioSource.volume = value;
    }

    public void StopMusic()
    {
        audioSource.Stop();
    }

    public void PlayMusic()
    {
        audioSource.clip = music;
        audioSource.loop = true;
        audioSource.Play();
    }
}
