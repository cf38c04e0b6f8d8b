using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial's panel: the text of each step, where on the screen it stands, and the highlights and hand animations of
/// the parts of the game screen it explains.
/// </summary>
public class TutorialScreenManager : zfMonoBehaviourSingleton<TutorialScreenManager>
{
    [SerializeField]
    private zfUGUITweener panel;
    [SerializeField]
    private Text stepText;
    [SerializeField]
    private Text progressText;
    [SerializeField]
    private GameObject continueButton;
    [SerializeField]
    private GameObject character;
    [SerializeField]
    private GameObject buyAnim;
    [SerializeField]
    private GameObject useAnim;
    [SerializeField]
    private GameObject pointsExplanation;
    [SerializeField]
    private GameObject buttonExplanation;
    [SerializeField]
    private GameObject holesExplanation;
    [SerializeField]
    private GameObject nextPiecesExplanation;
    [SerializeField]
    private GameObject incomeExplanation;
    [SerializeField]
    private GameObject bonusExplanation;
    [SerializeField]
    private GameObject menuExplanation;

    /// <summary>
    /// Shows the text of a step. With showContinue the player goes on with the panel's button, otherwise by playing;
    /// anchor names the corner the panel stands in (empty: the middle). The previous step's explanations and hand
    /// animations go: each step shows its own.
    /// </summary>
    public void Show(int step, int stepCount, bool showContinue, bool showCharacter, string anchor)
    {
        HideExplanations();
        DisableAnims();
        stepText.text = ScriptLocalization.Get("Tutorial" + step);
        progressText.text = (step + 1) + "/" + stepCount;
        continueButton.SetActive(showContinue);
        character.SetActive(showCharacter);
        panel.StartTransition("Enter" + anchor);
    }

    /// <summary>The panel's continue button.</summary>
    public void ContinueClicked()
    {
        Assets.Scripts.GameScreen.MainGameScreenManager.Instance.AdvanceTutorial();
    }

    public void Hide()
    {
        panel.StartTransition("Exit");
        HideExplanations();
    }

    private void HideExplanations()
    {
        foreach (var explanation in new[] { pointsExplanation, buttonExplanation, holesExplanation, nextPiecesExplanation, incomeExplanation, bonusExplanation, menuExplanation })
        {
            explanation.SetActive(false);
        }
    }

    public void DisableAnims()
    {
        buyAnim.SetActive(false);
        useAnim.SetActive(false);
    }

    public void ShowBuyAnim()
    {
        buyAnim.SetActive(true);
    }

    public void ShowUseAnim()
    {
        useAnim.SetActive(true);
    }

    public void ShowPointsExplenation()
    {
        pointsExplanation.SetActive(true);
    }

    public void ShowButtonExplenation()
    {
        buttonExplanation.SetActive(true);
    }

    public void ShowHolesExplenation()
    {
        holesExplanation.SetActive(true);
    }

    public void ShowNextPiecesExplenation()
    {
        nextPiecesExplanation.SetActive(true);
    }

    public void ShowIncomeExplenation()
    {
        incomeExplanation.SetActive(true);
    }

    public void ShowBonusExplenation()
    {
        bonusExplanation.SetActive(true);
    }

    public void ShowMenuExplenation()
    {
        menuExplanation.SetActive(true);
    }
}
