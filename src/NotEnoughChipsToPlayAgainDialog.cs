/*
 * Closing resumes normal time, plays a click if a SoundManager exists, and returns to the Home
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NotEnoughChipsToPlayAgainDialog : MonoBehaviour {

    public void Close()
    {
        Time.timeScale = 1;
        if (SoundManager.instance != null)
        {
            SoundManager.instance.ButtonClickSound();
        }
        SceneManager.LoadScene("Home");
    }
}
