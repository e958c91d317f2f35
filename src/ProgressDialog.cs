/*
 * Shows a status message, reset to "Processing..." on every enable; callers replace it through
 * OnChangeProgressText, and Close hides the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressDialog : MonoBehaviour {

    public Text progressText;
    public Button okayButton;

    private void OnEnable()
    {
        OnChangeProgressText("Processing...");
    }

    public void OnChangeProgressText(string s)
    {
        progressText.text = s;
    }

    public void Close()
    {
        Time.timeScale = 1;
        SoundManager.instance.ButtonClickSound();
        gameObject.SetActive(false);
    }

}
