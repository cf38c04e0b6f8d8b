/*
 * Animates a single shared coin object with a numeric label between a player's coin slot and the
 * piggy bank. Each move opens the bank and flies the coin to this object's position while growing
 * it. It then pauses, flies the coin on to the target while shrinking it back, closes the bank and
 * calls followup. Start must have run first, since it creates the coin and finds its label.
 */
using System;
using Assets.Scripts.Shared;
using ddNet.Logic.PXW.Messages.Signals;
using ddNet.Logic.PXW.Model;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Vector3 = UnityEngine.Vector3;

public class ButtonMover : zfMonoBehaviourSingleton<ButtonMover>
{
    public GameObject ButtonPrefab;
    /// <summary>
    /// Created once in Start and reused by both moves. It is shown only while a move is in flight.
    /// </summary>
    private GameObject ButtonObject;
    public Transform[] PlayerCoinTransforms;
    private Text CoinText;
    /// <summary>
    /// ScaleFactor is the coin's scale at the midpoint, and StartScale is its scale at both ends of
    /// the trip.
    /// </summary>
    public float ScaleFactor = 1f;
    public float StartScale = 0.5f;

    private void Start()
    {
        ButtonObject = Object.Instantiate(ButtonPrefab);
        ButtonObject.transform.SetParent(MovementLayerManager.Instance.transform);
        ButtonObject.SetActive(false);
        CoinText = ButtonObject.transform.GetChild(0).GetComponent<Text>();
    }

    public void MoveButtonFromPlayerToBag(int playerindex, int amount, Action followup)
    {
        // A zero amount skips every animation and sound and calls followup at once.
        if (amount == 0)
        {
            followup();
            return;
        }
        PiggieBankManager.Instance.Piggie3D.StartTransition("Enter");
        // The coin starts moving only once the bank's UI Enter transition has finished. The 3D
        // bank's Enter runs alongside it.
        PiggieBankManager.Instance.GetComponent<zfUGUITweener>().StartTransition("Enter", () =>
        {
            SoundManager.Instance.Play("ButtonPay");
            ButtonObject.SetActive(true);
            ButtonObject.transform.position = PlayerCoinTransforms[playerindex].position;
            ButtonObject.transform.localScale = new Vector3(StartScale, StartScale, StartScale);
            CoinText.text = amount.ToString();
            // The trip takes three GUIMovementDuration spans: out to the midpoint, a wait, and on
            // to the bank. With a duration of 0.5 s the coin is in view for about 1.5 s.
            Go.to(ButtonObject.transform, ParameterHolder.Instance.GUIMovementDuration,
                new GoTweenConfig().position(transform.position)
                    .scale(new Vector3(ScaleFactor, ScaleFactor, ScaleFactor))
                    .onComplete(
                        (t) =>
                        {
                            Run.After(ParameterHolder.Instance.GUIMovementDuration, () =>
                            {

                                Go.to(ButtonObject.transform, ParameterHolder.Instance.GUIMovementDuration,
            new GoTweenConfig().position(PiggieBankManager.Instance.transform.position)
                .scale(new Vector3(StartScale, StartScale, StartScale))
                .onComplete(
                    (tween) =>
                    {
                        ButtonObject.SetActive(false);
                        PiggieBankManager.Instance.Piggie3D.StartTransition("Exit");
                        // In this direction followup waits for the UI tweener's Exit to finish.
                        PiggieBankManager.Instance.GetComponent<zfUGUITweener>().StartTransition("Exit", () =>
                        {
                            followup();
                        });
                    }));
                            });
                        }));
        });
    }

    public void MoveButtonFromBagToPlayer(int playerindex, int amount, Action followup)
    {
        if (amount == 0)
        {
            followup();
            return;
        }
        PiggieBankManager.Instance.Piggie3D.StartTransition("Enter");
        PiggieBankManager.Instance.GetComponent<zfUGUITweener>().StartTransition("Enter", () =>
        {
            // Mirrors MoveButtonFromPlayerToBag with the ends swapped and a different sound.
            SoundManager.Instance.Play("ButtonCount");
            ButtonObject.SetActive(true);
            ButtonObject.transform.position = PiggieBankManager.Instance.transform.position;
            ButtonObject.transform.localScale = new Vector3(StartScale, StartScale, StartScale);
            CoinText.text = amount.ToString();
            Go.to(ButtonObject.transform, ParameterHolder.Instance.GUIMovementDuration,
                    new GoTweenConfig().position(transform.position)
                        .scale(new Vector3(ScaleFactor, ScaleFactor, ScaleFactor))
                        .onComplete(
                            (t) =>
                            {
                                Run.After(ParameterHolder.Instance.GUIMovementDuration, () =>
                                {

                                    Go.to(ButtonObject.transform, ParameterHolder.Instance.GUIMovementDuration,
                new GoTweenConfig().position(PlayerCoinTransforms[playerindex].position)
                    .scale(new Vector3(StartScale, StartScale, StartScale))
                    .onComplete(
                        (tween) =>
                        {
                            ButtonObject.SetActive(false);
                            // Unlike the other direction, followup here is tied to the 3D bank's
                            // Exit, while the UI tweener's Exit runs without a callback.
                            PiggieBankManager.Instance.Piggie3D.StartTransition("Exit", () =>
                            {
                                followup();
                            });
                            PiggieBankManager.Instance.GetComponent<zfUGUITweener>().StartTransition("Exit");
                        }));
                                });
                            }));
        });
    }
}
