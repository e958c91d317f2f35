/*
 * End-of-table results screen. Start copies each player's name, bonus points, points, chips and
 * their sum from GameManager into the labels, and a SetData overload records the user's win or
 * loss and writes the winner line. PlayAgain either charges the table entry cost to all three
 * players and reloads GamePlay, or shows the not-enough-chips prompt and closes this dialog
 * through its Dialog component. Close returns to Home.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using System.Linq;



public class GameEndDialog : MonoBehaviour
{
    public Text UserBonusPointText;
    public Text UserPointsText;
    public Text UserChipsText;
    public Text UserTotalText;

    public Text ai1_BonusPointText;
    public Text ai1_PointsText;
    public Text ai1_ChipsText;
    public Text ai1_TotalText;

    public Text ai2_BonusPointText;
    public Text ai2_PointsText;
    public Text ai2_ChipsText;
    public Text ai2_TotalText;

    public Text winnerText;
    public Text playerNameText;
    public Text ai_1_NameText;
    public Text ai_2_NameText;
    public Transform shineImage;
    public GameObject NotEnoughChipsToPlayAgainDialogPrefab;
    public TextMeshProUGUI congratulationsText;
    public TextMeshProUGUI chipsWonText;

    public Sprite winImage;
    public Sprite loseImage;
    public Image rewardImage;

    // Use this for initialization
    void Start()
    {
        if(GameManager.instance.user != null)
        {
            playerNameText.text = GameManager.instance.user.name;
            UserBonusPointText.text = GameManager.instance.user.currentTableBonusPoints.ToString();
            UserPointsText.text = GameManager.instance.user.currentTablePoints.ToString();
            UserChipsText.text = GameManager.instance.user.chips.ToString();
            // The total column is bonus plus points, e.g. 12 bonus and 40 points shows 52.
            UserTotalText.text = (GameManager.instance.user.currentTableBonusPoints + GameManager.instance.user.currentTablePoints).ToString();
        }
        
        // Each AI row is filled only when that player exists, so a missing AI leaves its labels as
        // set in the scene.
        if(GameManager.instance.ai1 != null)
        {
            ai_1_NameText.text = GameManager.instance.ai1.name;
            ai1_BonusPointText.text = GameManager.instance.ai1.currentTableBonusPoints.ToString();
            ai1_PointsText.text = GameManager.instance.ai1.currentTablePoints.ToString();
            ai1_ChipsText.text = GameManager.instance.ai1.chips.ToString();
            ai1_TotalText.text = (GameManager.instance.ai1.currentTableBonusPoints + GameManager.instance.ai1.currentTablePoints).ToString();
        }

        if (GameManager.instance.ai2 != null)
        {
            ai_2_NameText.text = GameManager.instance.ai2.name;
            ai2_BonusPointText.text = GameManager.instance.ai2.currentTableBonusPoints.ToString();
            ai2_PointsText.text = GameManager.instance.ai2.currentTablePoints.ToString();
            ai2_ChipsText.text = GameManager.instance.ai2.chips.ToString();
            ai2_TotalText.text = (GameManager.instance.ai2.currentTableBonusPoints + GameManager.instance.ai2.currentTablePoints).ToString();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Unscaled time keeps the shine turning at 90 degrees per second while Dialog has
        // timeScale at 0.
        shineImage.Rotate(0f, 0f, -90f * Time.unscaledDeltaTime);
    }

    public void PlayAgain()
    {
        Time.timeScale = 1f;
        SoundManager.instance.ButtonClickSound();
        // The cost to play again is table points times table chips, e.g. 10 × 5 = 50 chips.
        int amountToSubtract = GameManager.instance.CurrentTablePoints * GameManager.instance.CurrentTableChips;

        // Only the user's balance is checked; with 50 chips and a cost of 50 the result is 0 and
        // play continues.
        if (GameManager.instance.user.chips - amountToSubtract >= 0)
        {
            // NewGame runs before the subtraction, and each new balance is passed to its matching
            // GameManager setter after SubtractChips, which floors at 0.
            GameManager.instance.NewGame();
            GameManager.instance.user.SubtractChips(amountToSubtract);
            GameManager.instance.SetPlayerChips(GameManager.instance.user.chips);
            GameManager.instance.ai1.SubtractChips(amountToSubtract);
            GameManager.instance.SetAi1Chips(GameManager.instance.ai1.chips);
            GameManager.instance.ai2.SubtractChips(amountToSubtract);
            GameManager.instance.SetAi2Chips(GameManager.instance.ai2.chips);
            SceneManager.LoadScene("GamePlay");
        }
        else
        {
            GameObject obj = Instantiate(NotEnoughChipsToPlayAgainDialogPrefab);
            obj.name = "NotEnoughChipsToPlayAgainDialog";
            // The prompt is parented to this dialog's parent, not to the dialog, so it stays on
            // screen when this dialog is destroyed by the reverse animation.
            obj.transform.SetParent(this.transform.parent, false);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;

            // "DialogAnimation" is a name DestroyGameObject accepts, so this closes and destroys
            // the results dialog.
            GetComponent<Dialog>().PlayReverseAnimation("DialogAnimation");
        }
    }

    public void Close()
    {
        Time.timeScale = 1f;
        SoundManager.instance.ButtonClickSound();
        SceneManager.LoadScene("Home");
    }

    public void SetData(Player[] winners)
    {
        // Player does not override Equals, so Contains matches the exact user object held by
        // GameManager.
        if (!winners.ToList().Contains(GameManager.instance.user))
        {
            GameManager.instance.user.totalGameLoss++;
            GameManager.instance.SetPlayerGameLoss(GameManager.instance.user.totalGameLoss);
        }
        else
        {
            GameManager.instance.user.totalGameWins++;
            GameManager.instance.SetPlayerGameWins(GameManager.instance.user.totalGameWins);
        }


        // Winners are expected as one to three players; any other count leaves winnerText
        // unchanged.
        if (winners.Length == 3)
        {
            winnerText.text = "Tie between " + winners[0].name + ", " + winners[1].name + " and " + winners[2].name;
        }
        else if (winners.Length == 2)
        {
            winnerText.text = "Tie between " + winners[0].name + " and " + winners[1].name + " !!";
        }
        else if (winners.Length == 1)
        {
            winnerText.text = winners[0].name + " wins !!";

        }
    }

    public void SetData(Player[] winners , int chipsWon)
    {
        // Same bookkeeping as the one-argument overload, plus the headline, chip message and
        // reward sprite for a win or a loss.
        if (!winners.ToList().Contains(GameManager.instance.user))
        {
            GameManager.instance.user.totalGameLoss++;
            GameManager.instance.SetPlayerGameLoss(GameManager.instance.user.totalGameLoss);
            congratulationsText.SetText("You lose !!");
            chipsWonText.SetText("Sorry, you have not won any chips.");
            rewardImage.sprite = loseImage;
        }
        else
        {
            GameManager.instance.user.totalGameWins++;
            GameManager.instance.SetPlayerGameWins(GameManager.instance.user.totalGameWins);
            congratulationsText.SetText("Congratulations !!");
            // chipsWon is only shown here; this method does not add it to any balance.
            chipsWonText.SetText("You won " + chipsWon.ToString() + " chips");
            rewardImage.sprite = winImage;
        }


        if (winners.Length == 3)
        {
            winnerText.text = "Tie between " + winners[0].name + ", " + winners[1].name + " and " + winners[2].name;
        }
        else if (winners.Length == 2)
        {
            winnerText.text = "Tie between " + winners[0].name + " and " + winners[1].name;
        }
        else if (winners.Length == 1)
        {
            winnerText.text = winners[0].name + " wins !!";

        }
    }
}
