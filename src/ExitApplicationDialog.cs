/*
 * Quit prompt: Cancel hides it and resumes time; Confirm resumes time and exits the application.
 */
using UnityEngine;

public class ExitApplicationDialog : MonoBehaviour {

    public void Cancel()
    {
        Time.timeScale = 1f;
        SoundManager.instance.ButtonClickSound();
        this.gameObject.SetActive(false);
        
    }

    public void Confirm()
    {
        Time.timeScale = 1f;
        SoundManager.instance.ButtonClickSound();
        Application.Quit();
    }
}
