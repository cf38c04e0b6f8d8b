using System;
using System.Collections.Generic;
using Assets.Scripts.GameScreen;
using ddNet.Logic.PXW.Controller;
using ddNet.Logic.PXW.Model;
using Promises;
using UnityEngine;

/// <summary>
/// The circle of pieces for sale. Spot 0 of the ring holds the marker; spots 1, 2, ... hold PiecesLeft in order, so
/// the three pieces right after the marker are the ones that can be bought. Every piece of the game, leather pieces
/// included, is made here and kept in PuzzlePieces by its id.
/// </summary>
public class PuzzleCircleManager : zfMonoBehaviourSingleton<PuzzleCircleManager>
{
    public Circleplacer Circle;
    /// <summary>The ring's spots in ring order: one more than there are pieces.</summary>
    public CircleSpot[] Spots;
    /// <summary>Piece prefabs by id - 1 (ids 1 to 33); each has a PieceHandler, a BoxCollider and a PuzzlePieceDragHandler.</summary>
    public GameObject[] PiecePrefabs;
    public GameObject LeatherPiecePrefab;
    public GameObject Blocker;
    public Animator AdvanceAndEarnAnimator;
    public Dictionary<int, GameObject> PuzzlePieces = new Dictionary<int, GameObject>();

    /// <summary>The board cell a bought piece was dropped on; it is used once, when the piece is to be placed.</summary>
    public Transform DraggedParent { get; set; }

    /// <summary>The pieces in the circle, in the order of their spots after the marker.</summary>
    private readonly List<int> order = new List<int>();

    private static GameData<PXWGame, PXWPlayer, PXWStatistics> CurrentGame
    {
        get { return GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData(); }
    }

    /// <summary>
    /// Makes the pieces of the current game: those of piecesLeft go into the circle with their price tags, leather pieces
    /// not yet earned onto the time track; pieces on the boards are put there by the game screen.
    /// </summary>
    public void Init(List<int> piecesLeft)
    {
        Clear();
        var game = CurrentGame.Data;
        foreach (var spot in Spots)
        {
            spot.Clear();
        }
        foreach (var piece in game.AllPieces.Values)
        {
            bool leather = piece.ID >= PieceController.FirstBonusPieceId;
            var pieceObject = (GameObject)Instantiate(leather ? LeatherPiecePrefab : PiecePrefabs[piece.ID - 1]);
            pieceObject.name = "Piece" + piece.ID;
            pieceObject.SetActive(true);
            pieceObject.transform.SetParent(Circle.transform, false);
            pieceObject.transform.localPosition = new Vector3();
            pieceObject.GetComponent<PieceHandler>().PieceIndex = piece.ID;
            pieceObject.GetComponent<PuzzlePieceDragHandler>().PieceId = piece.ID;
            PuzzlePieces[piece.ID] = pieceObject;
            if (leather)
            {
                PlaceLeatherPiece(game, piece.ID, pieceObject);
            }
        }
        order.AddRange(piecesLeft);
        foreach (int id in order)
        {
            AddPriceTag(game.AllPieces[id]);
        }
        Layout(false);
    }

    private void AddPriceTag(Piece piece)
    {
        PriceTagsManager._.Add(piece.ID, PuzzlePieces[piece.ID].transform, PuzzlePieces[piece.ID].GetComponent<PieceHandler>().PriceTagXPlace, piece.ButtonCost, piece.TimeCost);
    }

    /// <summary>A leather piece lies on its track space until earned; the pending one waits beside its board.</summary>
    private void PlaceLeatherPiece(PXWGame game, int id, GameObject pieceObject)
    {
        var spaces = CenterTimelineManager.Instance.PieceSpaces;
        int index = id - PieceController.FirstBonusPieceId;
        if (id == game.PieceToPlace)
        {
            var board = MainGameScreenManager.Instance.PlayerBoardManagers[game.CurrentPlayer == game.PlayerTwoID ? 1 : 0];
            pieceObject.transform.SetParent(board.bonusPiecePlace, false);
        }
        else if ((game.BonusPiecesLeft.Contains(id) || game.BonusPiecesToPlace.Contains(id)) && index < spaces.Length)
        {
            pieceObject.transform.SetParent(spaces[index], false);
        }
        else
        {
            // Placed leather pieces are moved onto their board by the game screen; discarded ones are gone.
            bool onBoard = false;
            foreach (var player in game.Players.Values)
            {
                onBoard |= player.Board.PieceTuples.Exists(tuple => tuple.PieceId == id);
            }
            pieceObject.SetActive(onBoard);
        }
    }

    /// <summary>Removes every piece and price tag of the last game.</summary>
    public void Clear()
    {
        foreach (var pieceObject in PuzzlePieces.Values)
        {
            Destroy(pieceObject);
        }
        PuzzlePieces.Clear();
        order.Clear();
        PriceTagsManager._.Clear();
        DraggedParent = null;
        PuzzlePieceDragHandler.draggedObject = null;
    }

    private CircleSpot SpotAt(int index)
    {
        return Spots[(index + 1) % Spots.Length];
    }

    /// <summary>Puts each circle piece into its spot (tweened when animate is set) and the marker onto spot 0.</summary>
    private Promise Layout(bool animate)
    {
        var def = new Deferred();
        int pending = 1;
        Action done = () =>
        {
            if (--pending == 0)
            {
                def.Resolve();
            }
        };
        if (Spots[0].ButtonMarker != null)
        {
            Spots[0].ButtonMarker.SetActive(true);
        }
        for (int i = 0; i < order.Count; i++)
        {
            var piece = PuzzlePieces[order[i]].transform;
            var target = new Vector3(0, 0, piece.GetComponent<PieceHandler>().CircleZDisplacement);
            piece.SetParent(SpotAt(i).transform, true);
            piece.localRotation = Quaternion.identity;
            if (animate)
            {
                pending++;
                Go.to(piece, ParameterHolder.Instance.GUIMovementDuration, new GoTweenConfig().localPosition(target).onComplete(tween => done()));
            }
            else
            {
                piece.localPosition = target;
            }
        }
        done();
        return def.Promise();
    }

    /// <summary>Turns the circle so that the marker faces the player.</summary>
    public Promise RotateToMarker()
    {
        var def = new Deferred();
        Circle.Inertia = false;
        float target = (float)Math.Round(Circle.Rotation);
        Go.to(Circle, ParameterHolder.Instance.GUIMovementDuration, new GoTweenConfig().floatProp("Rotation", target, false).onComplete(tween => def.Resolve()));
        return def.Promise();
    }

    /// <summary>A piece passed over by a purchase goes to the end of the circle, just before the marker.</summary>
    public Promise MoveToBack(int pieceId)
    {
        order.Remove(pieceId);
        order.Add(pieceId);
        return Layout(true);
    }

    /// <summary>Takes the circle in the order of piecesLeft and marks the price tags the current player can buy.</summary>
    public void CheckAllPriceTags(List<int> piecesLeft)
    {
        var game = CurrentGame.Data;
        var player = game.Players[game.CurrentPlayer];
        order.Clear();
        order.AddRange(piecesLeft);
        for (int i = 0; i < order.Count; i++)
        {
            var piece = game.AllPieces[order[i]];
            if (!PriceTagsManager._.Has(piece.ID))
            {
                AddPriceTag(piece);
            }
            PriceTagsManager._.SetAvailable(piece.ID, i < 3 && GameLogicController.CanBuy(player, piece));
        }
        Layout(true);
    }

    /// <summary>Lets the current player drag those of the next three pieces that they can buy, and lights their spots.</summary>
    public void EnablePurchaseDragging()
    {
        var game = CurrentGame.Data;
        var player = game.Players[game.CurrentPlayer];
        ClearEffects(true);
        for (int i = 0; i < 3 && i < game.PiecesLeft.Count; i++)
        {
            int id = game.PiecesLeft[i];
            bool canBuy = GameLogicController.CanBuy(player, game.AllPieces[id]);
            PuzzlePieces[id].GetComponent<PuzzlePieceDragHandler>().PurchaseEnabled = canBuy;
            int index = order.IndexOf(id);
            if (index >= 0 && SpotAt(index).PieceSpotEffect != null)
            {
                SpotAt(index).PieceSpotEffect.SetActive(canBuy);
            }
        }
    }

    /// <summary>Only the piece being placed can be dragged, from cell to cell.</summary>
    public void EnablePlaceDragging(int pieceIndex)
    {
        ClearDragging();
        var handler = PuzzlePieces[pieceIndex].GetComponent<PuzzlePieceDragHandler>();
        handler.PlaceEnabled = true;
        PuzzlePieceDragHandler.draggedObject = handler;
        DraggedParent = null;
    }

    public void ClearDragging()
    {
        foreach (var pieceObject in PuzzlePieces.Values)
        {
            var handler = pieceObject.GetComponent<PuzzlePieceDragHandler>();
            handler.PurchaseEnabled = false;
            handler.PlaceEnabled = false;
            handler.DragState = DragState.Waiting;
        }
        PuzzlePieceDragHandler.draggedObject = null;
    }

    /// <summary>Turns off the lit spots; with stopPurchase no circle piece can be dragged to buy it any more.</summary>
    public void ClearEffects(bool stopPurchase = false)
    {
        foreach (var spot in Spots)
        {
            if (spot.PieceSpotEffect != null)
            {
                spot.PieceSpotEffect.SetActive(false);
            }
        }
        if (stopPurchase)
        {
            foreach (var pieceObject in PuzzlePieces.Values)
            {
                pieceObject.GetComponent<PuzzlePieceDragHandler>().PurchaseEnabled = false;
            }
        }
    }

    /// <summary>The piece has left the circle: its price tag goes, and the circle closes up at the next layout.</summary>
    public void RemovePriceTag(int pieceIndex)
    {
        PriceTagsManager._.Remove(pieceIndex);
        order.Remove(pieceIndex);
    }

    public void ShowPriceTags()
    {
        PriceTagsManager._.SetShown(true);
    }

    public void HidePriceTags()
    {
        PriceTagsManager._.SetShown(false);
    }

    public void ShowBlocker()
    {
        Blocker.SetActive(true);
    }

    public void HideBlocker()
    {
        Blocker.SetActive(false);
    }

    /// <summary>Lifts the circle's pieces, so that AnimatePatches can lay them down.</summary>
    public void PreparePatchesToAnimate()
    {
        foreach (int id in order)
        {
            var piece = PuzzlePieces[id].transform;
            piece.localPosition = new Vector3(0, 10, piece.GetComponent<PieceHandler>().CircleZDisplacement);
        }
    }

    /// <summary>Lays the circle's pieces down into their spots; resolves when all have landed.</summary>
    public Promise AnimatePatches()
    {
        SoundManager.Instance.Play("TilePutDown");
        return Layout(true);
    }
}
