/*
 * Fills one player's HUD panel from game data: picture, buttons, income, 7x7 bonus, and scores
 * counted from the 9x9 board. It also shows a colour set chosen by index.
 */
using ddNet.Logic.PXW.Model;
using UnityEngine;
using UnityEngine.UI;

public class HUDPlayer : MonoBehaviour
{
    public MinimapController Minimap;
    [SerializeField]
    private RawImage PlayerImage;
    [SerializeField]
    private Text ButtonAmount;
    [SerializeField]
    private Text IncomeAmount;
    [SerializeField]
    private Image[] extendableColors;
    [SerializeField]
    private Image[] mainColors;
    [SerializeField]
    private Image[] markerColors;
    [SerializeField]
    private Text totalScore;
    [SerializeField]
    private Text fieldScore;
    [SerializeField]
    private Text bonusScore;
    private bool extendedscore;

    public Animator MarkerAnimator;

    public void SetupValues(PXWPlayer player, bool nocoins)
    {
        PXWGame Data = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData().Data;
        // The picture is set later, when the download promise completes.
        ProfilePicsRepo.Instance.GetProfilePic(player.ImageUrl).Done((tuple) =>
        {
            PlayerImage.texture = tuple.Item2;
        });
        // With nocoins the shown button count is left unchanged.
        if (!nocoins)
            ButtonAmount.text = player.Buttons.ToString();
        if (player.ButtonIncome > 0)
            IncomeAmount.text = "+" + player.ButtonIncome;
        else
        {
            IncomeAmount.text = "0";
        }
        int Points = 0;
        if (Data.Bonus7x7 == player.Id)
        {
            Points = 7;
        }
        bonusScore.text = Points.ToString();
        int tally = 0;
        for (int x = 0; x < 9; x++)
        {
            for (int y = 0; y < 9; y++)
            {
                // tally counts the fields whose PieceID is 0 across the whole 9x9 board.
                if (player.Board.Fields[x, y].PieceID == 0)
                {
                    tally++;
                }
            }
        }
        fieldScore.text = tally.ToString();
        if (((PXWOptionsManager)OptionsManager.Instance).ClassicScoreSetting)
        {
            // Classic scoring subtracts two per counted field, and the other mode adds two per
            // remaining field. With bonus 7, 20 buttons and tally 10, classic gives 7 + 20 - 20 =
            // 7 and the other mode gives 7 + 20 + 142 = 169.
            totalScore.text = (Points + player.Buttons - tally * 2).ToString();
        }
        else
        {
            totalScore.text = (Points + player.Buttons + (81 - tally) * 2).ToString();
        }
    }

    public void SetColor(int index)
    {
        // mainColors and markerColors must be at least as long as extendableColors.
        for (int i = 0; i < extendableColors.Length; i++)
        {
            extendableColors[i].gameObject.SetActive(i == index);
            mainColors[i].gameObject.SetActive(i == index);
            markerColors[i].gameObject.SetActive(i == index);
        }
    }

    public void ChangeButtonCount(int amount)
    {
        // Works on the displayed number, so ButtonAmount must already hold an integer, or
        // int.Parse throws.
        int currency = int.Parse(ButtonAmount.text);
        currency += amount;
        ButtonAmount.text = currency.ToString();
    }
}
