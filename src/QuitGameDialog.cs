/*
 * Cancel hides the dialog and Confirm loads the Home scene; both first restore Time.timeScale to
 * 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class QuitGameDialog : MonoBehaviour {

    public void Cancel()
    {
        Time.timeScale = 1;
        SoundManager.instance.ButtonClickSound();
        gameObject.SetActive(false);
    }

    public void Confirm()
    {
        Time.timeScale = 1;
         SoundManager.instance.ButtonClickSound();
        SceneManager.LoadScene("Home");
    }
}
