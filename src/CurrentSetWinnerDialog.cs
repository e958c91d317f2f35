/*
 * Shows the end-of-set scoreboard for the user and two AI players, and offers buttons to go on to
 * the next set or to go home. The caller fills each label group through the four setters and
 * SetWinningText, all of which take preformatted strings. Default arguments let a caller reset a
 * row of labels to "Guest"/"AI 1"/"AI 2" or "0".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CurrentSetWinnerDialog : MonoBehaviour {

    public Text player_Name;
    public Text Ai_1_Name;
    public Text Ai_2_Name;
    public Text player_Point;
    public Text Ai_1_Point;
    public Text Ai_2_Point;
    public Text player_Bonus_Point;
    public Text Ai_1_Bonus_Point;
    public Text Ai_2_Bonus_Point;
    public Text player_Total_Point;
    public Text Ai_1_Total_Point;
    public Text Ai_2_Total_Point;
    public Text winningText;
    // Use this for initialization
    void Start () {
		
	}
	
	public void OnContinueToNextSet()
    {
        // Time is restored first because dialogs in this game pause play by setting timeScale to
        // 0, and a paused scale would carry into the reloaded GamePlay scene.
        Time.timeScale = 1f;
        SoundManager.instance.ButtonClickSound();
        // Freeing unreferenced assets before reloading keeps memory from piling up across repeated
        // set reloads.
        Resources.UnloadUnusedAssets();
        SceneManager.LoadScene("GamePlay");
    }

    #region Set Data
    public void SetNames(string userName = "Guest" , string ai_1_Name = "AI 1" , string ai_2_Name = "AI 2")
    {
        player_Name.text = userName;
        Ai_1_Name.text = ai_1_Name;
        Ai_2_Name.text = ai_2_Name;
    }

    public void SetCurrentSetPoints(string userPoint = "0" , string ai_1_Point = "0" , string ai_2_Point = "0")
    {
        player_Point.text = userPoint;
        Ai_1_Point.text = ai_1_Point;
        Ai_2_Point.text = ai_2_Point;
    }

    public void SetCurrentSetBonusPoints(string userBonusPoint = "0", string ai_1_BonusPoint = "0", string ai_2_BonusPoint = "0")
    {
        player_Bonus_Point.text = userBonusPoint;
        Ai_1_Bonus_Point.text = ai_1_BonusPoint;
        Ai_2_Bonus_Point.text = ai_2_BonusPoint;
    }

    public void SetCurrentSetTotalPoints(string userTotalPoint = "0", string ai_1_TotalPoint = "0", string ai_2_TotalPoint = "0")
    {
        player_Total_Point.text = userTotalPoint;
        Ai_1_Total_Point.text = ai_1_TotalPoint;
        Ai_2_Total_Point.text = ai_2_TotalPoint;
    }

    public void SetWinningText(string winnerString)
    {
        winningText.text = winnerString;
    }

    #endregion

    public void OnHome()
    {
        SoundManager.instance.ButtonClickSound();
        // The quit prompt is loaded from Resources by path at click time; it is parented under
        // this dialog with worldPositionStays false so it takes the canvas layout, then its scale
        // and position are reset to sit centred.
        GameObject obj = Instantiate(Resources.Load("DialogBoxes/QuitGameDialog")) as GameObject;
        obj.name = "QuitGameDialog";
        obj.transform.SetParent(this.transform, false);
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;
    }
}
