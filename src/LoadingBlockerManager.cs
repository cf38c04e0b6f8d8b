using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A panel that blocks the screen with a message and one button; a new block replaces the shown one.
/// The button appears once the block's timeout has passed (at once for 0).
/// </summary>
public class LoadingBlockerManager : zfMonoBehaviourSingleton<LoadingBlockerManager>
{
    public GameObject Panel;
    public Text MessageText;
    public Button Button;
    public Text ButtonText;
    public GameObject LoadingIcon;

    /// <summary>Every message shown, in order.</summary>
    public List<string> ShownMessages = new List<string>();

    private Action onButton;
    private float timeout;
    private float shown;

    private void Start()
    {
        Button.onClick.AddListener(ButtonClicked);
        if (onButton == null)
        {
            Panel.SetActive(false);
        }
    }

    public void ShowBlock(string message, string buttonText, Action onButton, float timeout = 0f, bool showLoadingIcon = true)
    {
        this.onButton = onButton;
        this.timeout = timeout;
        shown = 0f;
        ShownMessages.Add(message);
        Debug.Log("Block: " + message + " [" + buttonText + "]");
        MessageText.text = message;
        ButtonText.text = buttonText;
        LoadingIcon.SetActive(showLoadingIcon);
        Button.gameObject.SetActive(timeout <= 0f);
        Panel.SetActive(true);
    }

    public void HideBlock()
    {
        onButton = null;
        Panel.SetActive(false);
    }

    public void ButtonClicked()
    {
        if (onButton != null)
        {
            onButton();
        }
    }

    private void Update()
    {
        if (Panel.activeSelf && !Button.gameObject.activeSelf)
        {
            shown += Time.deltaTime;
            Button.gameObject.SetActive(shown >= timeout);
        }
    }
}
