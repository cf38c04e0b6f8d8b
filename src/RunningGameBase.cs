using System;
using ddNet.BaseLogic.BaseModel;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the running-games list. While updatetime is set it counts down the turn's time each
/// second; when the opponent's time has run out, the victory button claims the win.
/// </summary>
public abstract class RunningGameBase<TGame, TPlayer, TStatistics> : MonoBehaviour
    where TGame : IBaseGame<TGame, TPlayer, TStatistics>
{
    public Button SurrenderButton;
    public Button VictoryButton;
    public Text TimeLeft;

    public TGame game;
    protected TPlayer opponent;
    protected bool updatetime;

    private float sinceUpdate;

    public abstract void Init(TGame g, bool infocus);
    protected abstract void EndGameBecauseOfDueTimeAPICall();

    public void UpdateTime()
    {
        DateTime due = game.MetaGameInfos.NextTurnDueTime;
        if (game.MetaGameInfos.GameEnded || due == DateTime.MaxValue)
        {
            TimeLeft.text = string.Empty;
            return;
        }
        TimeSpan left = due.ToUniversalTime() - zfMonoBehaviourSingleton<ServerTimeHolder>.Instance.Time;
        if (left.TotalMilliseconds < 0.0)
        {
            TimeLeft.text = ScriptLocalization.Get("Out of Time", false);
            bool opponentsTurn = game.CurrentPlayer != zfMonoBehaviourSingleton<AccountInformationHolder>.Instance.Id;
            VictoryButton.gameObject.SetActive(opponentsTurn);
            SurrenderButton.gameObject.SetActive(!opponentsTurn);
        }
        else
        {
            TimeLeft.text = ((int)left.TotalHours).ToString("00") + ":" + left.Minutes.ToString("00") + ":" + left.Seconds.ToString("00");
        }
    }

    public void VictoryClicked()
    {
        updatetime = false;
        VictoryButton.gameObject.SetActive(false);
        EndGameBecauseOfDueTimeAPICall();
    }

    protected virtual void Update()
    {
        if (!updatetime || game == null)
        {
            return;
        }
        sinceUpdate += Time.deltaTime;
        if (sinceUpdate >= 1f)
        {
            sinceUpdate = 0f;
            UpdateTime();
        }
    }
}
