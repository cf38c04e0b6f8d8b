/*
 * Holds one pair of pending actions. Init stores them and shows the panel, and each button hides
 * the panel and then runs its action if there is one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A question with two buttons; each closes the panel and runs its action.
/// </summary>
public class YesNoActionPanelManager : zfMonoBehaviourSingleton<YesNoActionPanelManager>
{
    public GameObject Panel;
    public Text QuestionText;
    public Button YesButton;
    public Text YesText;
    public Button NoButton;
    public Text NoText;

    /// <summary>
    /// Not cleared after a click, so each later click runs the same action until Init replaces it.
    /// </summary>
    private Action onYes;
    private Action onNo;

    private void Start()
    {
        YesButton.onClick.AddListener(YesClicked);
        NoButton.onClick.AddListener(NoClicked);
        // Stays open only if Init already stored an action; Init with both actions null before
        // Start ends up hidden.
        Panel.SetActive(onYes != null || onNo != null);
    }

    /// <summary>With yesOnly the No button is hidden.</summary>
    public void Init(string text, Action onYes, Action onNo, string yesLabel, string noLabel, bool yesOnly)
    {
        this.onYes = onYes;
        this.onNo = onNo;
        QuestionText.text = text;
        YesText.text = yesLabel;
        NoText.text = noLabel;
        NoButton.gameObject.SetActive(!yesOnly);
        Panel.SetActive(true);
    }

    public void YesClicked()
    {
        Close(onYes);
    }

    public void NoClicked()
    {
        Close(onNo);
    }

    private void Close(Action action)
    {
        // Hidden before the action runs, so an action that calls Init again keeps its new question
        // visible.
        Panel.SetActive(false);
        if (action != null)
        {
            action();
        }
    }
}
