/*
 * Moves the two players' tokens along a row of timeline spots and plays button effects. Init
 * stacks both tokens on the first spot, and SetPiece jumps a token straight to a spot.
 * AdvancePiece finds the token by name among the spots' children and hops it forward one spot at a
 * time, resolving a promise at the end. Tokens are parented to the spot they stand on, which is
 * how these calls find and stack them.
 */
using System;
using ddNet.Logic.PXW.Messages.Signals;
using ddNet.Logic.PXW.Model;
using UnityEngine;

public class CenterTimelineManager : zfMonoBehaviourSingleton<CenterTimelineManager>
{
    public Transform[] PieceSpaces;
    [SerializeField] private Transform[] timelineSpots;
    [SerializeField] private GameObject player1Token;
    [SerializeField] private GameObject player2Token;
    [SerializeField]
    private GameObject[] buttons;
    public Transform Piece7X7Space;
    public GameObject Piece7X7;

    public void Init(PXWGame game)
    {
        Piece7X7.transform.position = Piece7X7Space.position;
        Piece7X7.transform.SetParent(Piece7X7Space);
        player2Token.transform.position = timelineSpots[0].position;
        player2Token.transform.SetParent(timelineSpots[0], true);
        player1Token.transform.SetParent(timelineSpots[0], true);
        player1Token.transform.position = timelineSpots[0].position;
        player1Token.transform.position = new Vector3(player1Token.transform.position.x, player1Token.transform.position.y + 0.5f, player1Token.transform.position.z);
    }

    public void SetPiece(Guid playerId, int destination, bool forcebottom)
    {
        PXWGame Data = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData().Data;
        GameObject token = player1Token;
        if (playerId == Data.PlayerTwoID)
        {
            token = player2Token;
        }
        Transform dest = timelineSpots[destination];
        token.transform.SetParent(dest);
        token.transform.position = dest.position;
        // The token is already a child of dest here, so a count above 1 means the other token is
        // there too. forcebottom keeps the token unlifted anyway.
        if (dest.childCount > 1 && !forcebottom)
        {
            token.transform.position = new Vector3(token.transform.position.x, token.transform.position.y + 0.5f, token.transform.position.z);
        }
    }

    public Promises.Promise AdvancePiece(Guid playerId, int destination)
    {
        var def = new Promises.Deferred();
        if (GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData() == null)
        {
            def.Resolve();
            return def.Promise();
        }
        PXWGame Data = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData().Data;
        GameObject token = player1Token;
        if (playerId == Data.PlayerTwoID)
        {
            token = player2Token;
        }
        bool found = false;
        int i = -1;
        for (int index = 0; index < timelineSpots.Length; index++)
        {
            foreach (var thing in timelineSpots[index])
            {
                if (((Transform)thing).name == token.name)
                {
                    found = true;
                }
            }
            if (found)
            {
                i = index;
                break;
            }
        }
        // The step count is the divisor, so the whole trip lasts about one GUIMovementDuration.
        // Going from spot 2 to spot 6 makes four hops of a quarter duration each. A destination
        // equal to the current spot resolves at once.
        AdvanceOne(i, destination, token, destination - i, () =>
        {
            def.Resolve();
        });
        return def.Promise();
    }

    private void AdvanceOne(int index, int endindex, GameObject token, int divisor, Action onDone)
    {
        if (index == endindex)
        {
            onDone();
            return;
        }
        SoundManager.Instance.Play("Move");
        index++;
        Transform dest = timelineSpots[index];
        Vector3 moveThrue = new Vector3();
        // Checked before reparenting, so it counts only the other token. The 0.5 lift stacks the
        // mover above it.
        if (dest.childCount > 0)
        {
            moveThrue.y += 0.5f;
        }
        token.transform.SetParent(dest);
        // The tween targets a local position because the token now belongs to dest. Each finished
        // hop recurses for the next one.
        Go.to(token.transform, ParameterHolder.Instance.GUIMovementDuration / divisor,
            new GoTweenConfig().localPosition(moveThrue)
                .onComplete(
                    (t) =>
                    {
                        AdvanceOne(index, endindex, token, divisor, onDone);
                    }));

    }

    public Promises.Promise AnimateButton(int index)
    {
        var def = new Promises.Deferred();
        buttons[index].GetComponent<Animator>().speed = OptionsManager.Instance.CurrentAnimationSpeedMultiplier;
        buttons[index].GetComponent<Animator>().SetTrigger("Effect");
        // Resolves after 1 / multiplier seconds, so at speed 2 it resolves after 0.5 s, without
        // reading the animator's state.
        Run.After(1 / OptionsManager.Instance.CurrentAnimationSpeedMultiplier, () =>
        {
            def.Resolve();
        });
        
        return def.Promise();
    }
}
