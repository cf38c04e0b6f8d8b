using UnityEngine.UI;

/// <summary>
/// The panel above every screen: back, matchmaking, the turn timer and the victory button. Its
/// State follows the screens, and the game refreshes its data every frame.
/// </summary>
public abstract class TopPanelManager : zfMonoBehaviourSingleton<TopPanelManager>
{
    public enum GameState
    {
        InMenu,
        InGame,
        GameEnded,
        Calculation,
        Skip
    }

    public Text timer;
    public Button VictoryButton;

    public GameState State { get; private set; }

    protected abstract void BackPressed();
    protected abstract void UpdateData();
    protected abstract void DoVictory();
    public abstract void MatchMakerClicked();

    public void ChangeState(GameState state)
    {
        State = state;
        if (state == GameState.InMenu)
        {
            SetVictoryState(false);
        }
        UpdateData();
    }

    protected void SetVictoryState(bool canClaimVictory)
    {
        VictoryButton.gameObject.SetActive(canClaimVictory);
    }

    public void BackClicked()
    {
        BackPressed();
    }

    public void VictoryClicked()
    {
        SetVictoryState(false);
        DoVictory();
    }

    protected virtual void Update()
    {
        UpdateData();
    }
}
