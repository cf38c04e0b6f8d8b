using System;
using System.Collections.Generic;
using ddNet.Logic.PXW.Model;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The new-game lobby: player cards wait in PlayerContainer and are seated in the two seats
/// (DropHandlers) by a click or a drag; with both seats taken the game can start.
/// </summary>
public abstract class NewGameManager : zfMonoBehaviourSingleton<NewGameManager>
{
    public enum GameManagerMode
    {
        Local,
        Custom
    }

    public GameManagerMode mode;
    public RectTransform PlayerInfo;
    public GameObject MenuPlayerPrefab;
    public PlayerDropHandler[] DropHandlers = new PlayerDropHandler[0];
    public Transform PlayerContainer;
    public Button StartButton;

    protected MenuPlayer[] seats = new MenuPlayer[0];

    public abstract void InitLocalGame();
    public abstract void InitCustomGame();

    /// <summary>Removes every card and empties the seats.</summary>
    public void Clear()
    {
        List<Transform> cards = new List<Transform>();
        foreach (Transform card in PlayerContainer)
        {
            cards.Add(card);
        }
        foreach (Transform card in cards)
        {
            Destroy(card.gameObject);
        }
        foreach (PlayerDropHandler seat in DropHandlers)
        {
            if (seat.Content != null)
            {
                Destroy(seat.Content);
            }
            seat.Content = null;
            seat.CheckContent();
        }
        seats = new MenuPlayer[DropHandlers.Length];
        UpdateStartButton();
    }

    public void SetPlayer(MenuPlayer player, int seat)
    {
        seats[seat] = player;
        UpdateStartButton();
    }

    /// <summary>A clicked card takes the first free seat; a seated one goes back to the list.</summary>
    public void PlayerClicked(GameObject player)
    {
        int seat = Array.IndexOf(seats, player.GetComponent<MenuPlayer>());
        if (seat >= 0)
        {
            Unseat(seat);
            return;
        }
        int free = Array.IndexOf(seats, null);
        if (free >= 0)
        {
            Seat(player, free);
        }
    }

    /// <summary>A dragged card goes to the seat it was dropped on (a card sitting there swaps places with it), or back.</summary>
    public void PlayerDropped(GameObject player, PlayerDropHandler drop)
    {
        int from = Array.IndexOf(seats, player.GetComponent<MenuPlayer>());
        int to = drop == null ? -1 : Array.IndexOf(DropHandlers, drop);
        if (to < 0 || to == from)
        {
            if (from >= 0)
            {
                Seat(player, from);
            }
            else
            {
                player.transform.SetParent(PlayerContainer);
            }
            return;
        }
        GameObject other = DropHandlers[to].Content;
        if (from >= 0)
        {
            Unseat(from);
        }
        if (other != null)
        {
            Unseat(to);
            if (from >= 0)
            {
                Seat(other, from);
            }
        }
        Seat(player, to);
    }

    /// <summary>Starts the game of the two seated players (seat 0 is player one): on this device, or as a custom game
    /// sent to the server.</summary>
    public void StartGameClicked()
    {
        if (Array.IndexOf(seats, null) >= 0)
        {
            return;
        }
        if (mode == GameManagerMode.Custom)
        {
            zfMonoBehaviourSingleton<MenuScreenManagerBase<PXWGame, PXWPlayer, PXWStatistics>>.Instance.StartCustomGame(seats);
            return;
        }
        zfMonoBehaviourSingleton<MenuScreenManagerBase<PXWGame, PXWPlayer, PXWStatistics>>.Instance.StartLocalGame(seats);
    }

    private void Seat(GameObject player, int seat)
    {
        player.transform.SetParent(DropHandlers[seat].transform);
        player.transform.localPosition = Vector3.zero;
        DropHandlers[seat].Content = player;
        DropHandlers[seat].CheckContent();
        SetPlayer(player.GetComponent<MenuPlayer>(), seat);
    }

    private void Unseat(int seat)
    {
        seats[seat].transform.SetParent(PlayerContainer);
        DropHandlers[seat].CheckContent();
        SetPlayer(null, seat);
    }

    private void UpdateStartButton()
    {
        StartButton.gameObject.SetActive(seats.Length > 0 && Array.IndexOf(seats, null) < 0);
    }
}
