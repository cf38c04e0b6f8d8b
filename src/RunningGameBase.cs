using System;
using ddNet.BaseLogic.BaseModel;
using ddNet.BaseLogic.ddNetMessaging.Signals;
using I2.Loc;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One row of the running-games list. While updatetime is set it counts down the turn's time each
/// second; when the opponent's time has run out, the victory button claims the win. A click on the
/// row opens its game.
/// </summary>
public abstract class RunningGameBase<TGame, TPlayer, TStatistics> : MonoBehaviour, IPointerClickHandler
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

    /// <summary>The row's buttons call their handlers.</summary>
    protected virtual void Awake()
    {
        VictoryButton.onClick.AddListener(VictoryClicked);
        SurrenderButton.onClick.AddListener(SurrenderClicked);
    }

    /// <summary>Opens the row's game: a local AI game from the held copy, an online one as the server has it.</summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (game.MetaGameInfos.GameType == GameType.AI)
        {
            MenuScreenManagerBase<TGame, TPlayer, TStatistics>.Instance.ReloadGame(game);
        }
        else
        {
            MessageManager.Instance.RequestChangeGame(game.Id);
        }
    }

    /// <summary>The own player gives the game up, as on the game screen; the game leaves the list.</summary>
    public void SurrenderClicked()
    {
        MessageManager.GameHub.SurrenderGame(new GuidSignal(game.Id)).Done(delegate
        {
            GameHolder<TGame, TPlayer, TStatistics>.Instance.Games.Remove(game.Id);
            MessageManager.GameHub.ArchiveGame(new GuidSignal(game.Id));
            TrashMan.despawn(gameObject);
        });
    }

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
