/*
 * Drives the main game screen of a two-player board game in Unity. It sets up the boards, HUDs,
 * chat and menu for the current game, then plays one animation chain per game event. Most Display
 * methods and InteractionPlacePiece return a Promise from a Deferred that resolves when their
 * chain ends. They resolve at once when SkipAnimations is set or, in several of them, when
 * GameHolder has no current game, so callers can run events in sequence. While those chains run,
 * blockInterface and InteractionState hold back minimap clicks. A local game is written to disk on
 * moves, placement, focus loss and quit, and TutorialStep drives the tutorial screens at fixed
 * points of the chains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _DDNetLibs;
using Assets._DDNetLibs.Net;
using Assets.Scripts.AIBehaveRuntime;
using ddNet.BaseLogic.BaseModel;
using ddNet.BaseLogic.ddNetMessaging.Signals;
using ddNet.BaseLogic.ddNetMessaging.Signals.Chat;
using ddNet.BaseLogic.JSONAbstraction;
using ddNet.BaseLogic.Profile;
using ddNet.Logic.PXW.AI;
using ddNet.Logic.PXW.Controller;
using ddNet.Logic.PXW.Model;
using I2.Loc;
using Promises;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Plane = UnityEngine.Plane;
using Quaternion = UnityEngine.Quaternion;
using Random = UnityEngine.Random;
using Vector3 = UnityEngine.Vector3;
using GameState = TopPanelManager.GameState;

namespace Assets.Scripts.GameScreen
{
    /// <summary>
    /// Holds the state that all event animations share: the interaction state, the tutorial step,
    /// blockInterface and the placed-piece effects. PlayerBoardManagers, Bonus7x7Transforms and
    /// playerHuds are each used at index 0 and 1 for the two sides, and (n + 1) % 2 always picks
    /// the other side, so 0 gives 1 and 1 gives 0.
    /// </summary>
    class MainGameScreenManager : zfMonoBehaviourSingleton<MainGameScreenManager>
	{
	    /// <summary>
	    /// Set from InitGameScreen's reload argument. While true, DisplayPlayerTurn shows no
	    /// advance controls, SaveLocalGame writes nothing, DisplayEndGame unlocks no achievements
	    /// and surrender only leaves to the main menu.
	    /// </summary>
	    public bool Reloading { get; set; }

	    /// <summary>
	    /// Sum of the rotation recognizer's deltaRotation since the last turn or gesture end. A
	    /// piece turn fires once it passes 22.5 in either direction, and the sum then goes back to
	    /// 0.
	    /// </summary>
	    float acumgesturerotation = 0;

		public PlayerBoardManager[] PlayerBoardManagers;
	    /// <summary>
	    /// One tweener per seat; during play only the current player's one is in "Enter" and the
	    /// other is sent to "Exit".
	    /// </summary>
	    public zfTransformTweener[] Bonus7x7Transforms;
	    public zfTransformTweener Bonus7x7CenterTransform;
	    [SerializeField]
		HUDPlayer[] playerHuds;
		/// <summary>
		/// Set to PlayerTurn when a turn is shown and to PiecePlacing during placement.
		/// PlayerMapClicked refuses to switch boards while it is PiecePlacing.
		/// </summary>
		public InteractionState InteractionState;
		public Plane GroundPlane;
	    /// <summary>
	    /// The current game's data object, assigned only when the game is local; SaveLocalGame
	    /// serializes it. This class assigns it but never clears it.
	    /// </summary>
	    private PXWGame gameToSave; 
	    [SerializeField]
	    private zfUGUITweener Menu;
	    /// <summary>
	    /// Whether the menu is in its "Enter" state. ToggleMenu and ToggleChat keep this and
	    /// chatShown so that opening one closes the other.
	    /// </summary>
	    bool menuShown;
        [SerializeField]
        private zfUGUITweener Chat;
        bool chatShown;
	    [HideInInspector]
        public bool InTutorial;
        [HideInInspector]
	    public int TutorialStep;
        [SerializeField]
        private GameObject ChatButton;
        [SerializeField]
        private GameObject AvailableChatMessageImage;
		
	    [SerializeField]
	    private GameObject PlaceEffect;
	    /// <summary>
	    /// Particle effects made for placed pieces; InitGameScreen destroys each of them when a
	    /// screen is set up again.
	    /// </summary>
	    private List<GameObject> placedEffects = new List<GameObject>();

        /// <summary>
        /// Overlay object; it is turned off when setup finishes, after a board zooms in for
        /// placement, on BlockerClicked and on EndGame.
        /// </summary>
        public GameObject Blocker;

	    /// <summary>
	    /// When true, each Display method and InteractionPlacePiece resolves at once without
	    /// animating. Only the steps before that check still run: ClearEffects in
	    /// DisplayPlacedPiece and SaveLocalGame in DisplayPlayerMoved and InteractionPlacePiece.
	    /// </summary>
	    public bool SkipAnimations;

		public void Start()
		{
			// All three points lie at y = 0, so this is the horizontal plane through the origin.
			// The object is made inactive right after Start, and nothing in this class turns it on
			// again.
			GroundPlane = new Plane(new Vector3(-5, 0, 0), new Vector3(0, 0, 5), new Vector3(5, 0, 0));
            gameObject.SetActive(false);
        }

		/// <summary>
		/// Prepares the screen for the current game. The promise resolves only when both boards
		/// hold their placed pieces and the final board and timeline transitions have started.
		/// reload and tutorial become Reloading and InTutorial; gameid is used only to request the
		/// chat history.
		/// </summary>
		public Promise InitGameScreen(bool reload, bool tutorial, Guid gameid)
		{
            var def = new Deferred();
		    ReplayManager.Instance.ToggleControls(false);
            // Speed 99 is set first and replaced below by 0 in the tutorial or -1 otherwise. The
            // final setup step sets -1 again in both cases.
            OptionsManager.Instance.SetSpeed(99);
		    foreach (var effect in placedEffects)
		    {
		        Destroy(effect);
		    }
		    Reloading = reload;
			PriceTagsManager._.Clear();
		    InTutorial = tutorial;
		    TutorialStep = 0;
			NextPiecesManager.Instance.Hide();
		    if (InTutorial)
		    {
		        OptionsManager.Instance.SetSpeed(0);
		    }
		    else
		    {
                OptionsManager.Instance.SetSpeed(-1);
		    }
			// Read without a null check, so a current game must exist when this runs.
			GameData<PXWGame, PXWPlayer, PXWStatistics> game = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData();
		    if (game.IsLocal)
		    {
		        gameToSave = game.Data;
		    }
		    // The new-message marker is cleared and the chat marked as hidden, which matches the
		    // closed chat state set further down.
		    GameChatManager.Instance.AvailableCharMessageImage.gameObject.SetActive(false);
		    GameChatManager.Instance.Shown = false;
			AdvanceInteractionManager.Instance.Hide();
			PlayerBoardManagers[0].ExitAllButtons();
			PlayerBoardManagers[1].ExitAllButtons();
            // Chat exists only for online games. The panel is set up for the first local player,
            // if there is one, and is then filled from the server's thread for this game.
            if (!game.IsLocal)
            {
                if (game.LocalPlayers.Count > 0)
                {
                    // Seat of the first local player: 0 when it is PlayerOne, 1 otherwise. A lone
                    // local PlayerTwo therefore gives localid 1.
                    var localid = 0;
                    if (game.Data.PlayerOneID != game.LocalPlayers[0])
                    {
                        localid = 1;
                    }
                    GameChatManager.Instance.Setup(game.Data.Players[game.LocalPlayers[0]].Name, game.Data.Id, localid, true, game.LocalPlayers[0]);
                }
                GameChatManager.Instance.Clear();
                // The thread arrives asynchronously and the returned promise does not wait for it.
                // Each message is added with id 1 when its sender is PlayerTwo and 0 otherwise,
                // using the sender's name from the game's players.
                MessageManager.GameHub.RequestChatThreadForGame(new GuidSignal(gameid)).Done(signal =>
				{
					foreach (var msg in signal.ChatThread.ChatMessages)
					{
						var sender = game.Data.Players[msg.Sender];
					    var id = 0;
					    if (game.Data.PlayerTwoID == sender.Id)
					    {
					        id = 1;
					    }
					    GameChatManager.Instance.AddChat(msg.Message, id, sender.Name, false);
					}
				});
            }
            // The piece circle is rebuilt from the pieces still left in the game.
            PuzzleCircleManager.Instance.Init(GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData().Data.PiecesLeft);


            // HUD 0 holds the local player when exactly one seat is local; otherwise PlayerOne is
            // on HUD 0. Colour 0 always goes with PlayerOne and colour 1 with PlayerTwo. With both
            // seats local, this block and the PlayerOne branch below both run and set the same
            // values. Example: only PlayerTwo local, so HUD 0 shows PlayerTwo in colour 1.
            if (game.LocalPlayers.Contains(game.Data.PlayerOneID) && game.LocalPlayers.Contains(game.Data.PlayerTwoID))
            {
                playerHuds[0].SetupValues(game.Data.Players[game.Data.PlayerOneID],false);
                playerHuds[0].SetColor(0);
                playerHuds[1].SetupValues(game.Data.Players[game.Data.PlayerTwoID],false);
                playerHuds[1].SetColor(1);
            }
            if (game.LocalPlayers.Contains(game.Data.PlayerOneID))
            {
                playerHuds[0].SetupValues(game.Data.Players[game.Data.PlayerOneID],false);
                playerHuds[0].SetColor(0);
                playerHuds[1].SetupValues(game.Data.Players[game.Data.PlayerTwoID],false);
                playerHuds[1].SetColor(1);
            }
            else if(game.LocalPlayers.Contains(game.Data.PlayerTwoID))
            {
                playerHuds[0].SetupValues(game.Data.Players[game.Data.PlayerTwoID],false);
                playerHuds[0].SetColor(1);
                playerHuds[1].SetupValues(game.Data.Players[game.Data.PlayerOneID],false);
                playerHuds[1].SetColor(0);
            }
            else
            {
                playerHuds[0].SetupValues(game.Data.Players[game.Data.PlayerOneID],false);
                playerHuds[0].SetColor(0);
                playerHuds[1].SetupValues(game.Data.Players[game.Data.PlayerTwoID],false);
                playerHuds[1].SetColor(1);
            }
			// Menu and chat start closed. For online games the chat goes to "EnterOut", the same
			// state ToggleChat uses for a closed chat; local games send it to "Exit".
			Menu.StartTransition("EnterOut");
		    if (!game.IsLocal)
		    {
		        Chat.StartTransition("EnterOut");
		    }
		    else
		    {
                Chat.StartTransition("Exit");
            }
		    menuShown = false;
			// The timeline is built from the full game data before any board pieces are laid out.
			CenterTimelineManager.Instance.Init(game.Data);
			// Setup runs as a nested chain: board 0 enters and its pieces are placed, then board 1
			// enters and its pieces are placed. Only after that does the final step run and
			// resolve the promise.
			PlayerBoardManagers[0].GetComponent<zfTransformTweener>().StartTransition("Enter", () => {
			    var playerOne = game.Data.Players[game.Data.PlayerOneID];
			    playerHuds[0].Minimap.UpdateMap(playerOne.Board);
			    // Places PlayerOne's time marker; the last argument is true when PlayerOne is not
			    // the current player.
			    CenterTimelineManager.Instance.SetPiece(playerOne.Id, playerOne.TimeIndex, game.Data.CurrentPlayer != playerOne.Id);
			    var tuplescount = playerOne.Board.PieceTuples.Count;
			    // Runs once every tuple on board 0 has finished its orientation animation, which
			    // tuplesdone counts below.
			    Action afterarrangement = () => {
			        PlayerBoardManagers[1].GetComponent<zfTransformTweener>().StartTransition("Enter", () => {
			            var playerTwo = game.Data.Players[game.Data.PlayerTwoID];
			            playerHuds[1].Minimap.UpdateMap(playerTwo.Board);
			            CenterTimelineManager.Instance.SetPiece(playerTwo.Id, playerTwo.TimeIndex, game.Data.CurrentPlayer != playerTwo.Id);
			            var tuplescount2 = playerTwo.Board.PieceTuples.Count;
			            // Final setup step. It unblocks input, sets the top panel to InGame and
			            // shows the replay controls only for reloaded games. It then brings the
			            // current player's board and bonus space in and sends the other ones out.
			            Action afterarrangement2 = () => {
			                Blocker.SetActive(false);
			                PuzzleCircleManager.Instance.HideBlocker();
			                // In the tutorial, the circle turns to the marker, the first tutorial
			                // screen opens and the interaction state becomes PlayerTurn right
			                // here.
			                if (InTutorial)
			                {
			                    PuzzleCircleManager.Instance.RotateToMarker();
			                    AdvanceTutorial();
			                    TopPanelManager.Instance.ChangeState(GameState.InGame);
			                    InteractionState = InteractionState.PlayerTurn;
			                }
			                else
			                {
			                    TopPanelManager.Instance.ChangeState(GameState.InGame);
			                }
			                ReplayManager.Instance.gameObject.SetActive(game.Data.MetaGameInfos.GameType == GameType.Reloaded);
			                PuzzleCircleManager.Instance.PreparePatchesToAnimate();
			                CenterTimelineManager.Instance.GetComponent<zfTransformTweener>().StartTransition("Enter");
			                Bonus7x7CenterTransform.StartTransition("Enter");
			                // Seat of the current player: 0 for PlayerOne, 1 otherwise. With
			                // boardnumber 1, (1 + 1) % 2 = 0 selects the other board for "Exit".
			                var boardnumber = 0;
			                if (game.Data.CurrentPlayer != game.Data.PlayerOneID)
			                {
			                    boardnumber = 1;
			                }
			                PlayerBoardManagers[boardnumber].GetComponent<zfTransformTweener>().StartTransition("Enter");
			                PlayerBoardManagers[(boardnumber + 1) % 2].GetComponent<zfTransformTweener>().StartTransition("Exit");
			                Bonus7x7Transforms[boardnumber].StartTransition("Enter");
			                Bonus7x7Transforms[(boardnumber + 1) % 2].StartTransition("Exit");
			                PuzzleCircleManager.Instance.ClearDragging();
			                PuzzleCircleManager.Instance.ClearEffects();
			                // Speed goes back to -1 after setup, which also covers the tutorial
			                // run that used 0.
			                OptionsManager.Instance.SetSpeed(-1);
			                blockInterface = false;
			                // The 7x7 piece toggler starts disabled, as DisplayEarned7x7Bonus also
			                // leaves it.
			                CenterTimelineManager.Instance.Piece7X7.GetComponent<InOutToggler>().enabled = false;
			                GoToNextGameManager.Instance.UpdateData();
			                def.Resolve();
			            };
			            // With no placed pieces, the completion counter would never be reached, so
			            // the next step is called directly.
			            if (tuplescount2 == 0)
			            {
			                afterarrangement2();
			            }
			            else
			            {
			                // Each piece is snapped unrotated onto its stored cell of board 1 and
			                // parented to it, then turned into its stored orientation. The
			                // callback counts finished pieces and moves on when the count equals
			                // the number of tuples, so one tuple whose animation never completes
			                // stalls the whole setup.
			                var tuplesdone2 = 0;
			                foreach (var tuple in playerTwo.Board.PieceTuples)
			                {
			                    var piecego = PuzzleCircleManager.Instance.PuzzlePieces[tuple.PieceId];
			                    piecego.transform.rotation = Quaternion.identity;
			                    var coordinate = PlayerBoardManagers[1].Coordinates[tuple.Coordinate.X, tuple.Coordinate.Y];
			                    piecego.transform.position = coordinate.transform.position;
			                    piecego.transform.SetParent(coordinate.transform);
			                    // The fourth argument, flipxaxis, is true for odd orientations (1
			                    // and 3) and selects the axis used by Flip.
			                    DoOrientation(piecego.GetComponent<PieceHandler>(), tuple.Orientation, tuple.Flipped, tuple.Orientation % 2 == 1, () => {
			                        var effect = (GameObject)Instantiate(PlaceEffect, piecego.transform.position, piecego.transform.rotation);
			                        effect.transform.SetParent(piecego.transform);
			                        var tmpp = effect.GetComponent<ParticlePlayground.PlaygroundParticlesC>();
			                        // The effect's lifetime shrinks as the speed multiplier grows:
			                        // at a multiplier of 2 it is 1.2 / 2 = 0.6.
			                        tmpp.lifetime = 1.2f / OptionsManager.Instance.CurrentAnimationSpeedMultiplier;
			                        placedEffects.Add(effect);
			                        tmpp.sourceTransforms.Clear();
			                        foreach (var t in piecego.GetComponent<PieceHandler>().EffectTransforms)
			                        {
			                            tmpp.sourceTransforms.Add(new ParticlePlayground.PlaygroundTransformC { transform = t.transform });
			                        }
			                        // Five particles per effect transform, so a piece with 4
			                        // effect transforms gets 20.
			                        tmpp.particleCount = piecego.GetComponent<PieceHandler>().EffectTransforms.Length * 5;
			                        piecego.GetComponent<BoxCollider>().enabled = false;
			                        tuplesdone2++;
			                        if (tuplesdone2 == tuplescount2)
			                        {
			                            afterarrangement2();
			                        }
			                    });
			                }
			            }
			        }, false);
			    };
			    // The same counting scheme as for board 1, here for board 0 with tuplesdone and
			    // afterarrangement.
			    if (tuplescount == 0)
			    {
			        afterarrangement();
			    }
			    else
			    {
			        var tuplesdone = 0;
			        foreach (var tuple in playerOne.Board.PieceTuples)
			        {
			            var piecego = PuzzleCircleManager.Instance.PuzzlePieces[tuple.PieceId];
			            piecego.transform.rotation = Quaternion.identity;
			            var coordinate = PlayerBoardManagers[0].Coordinates[tuple.Coordinate.X, tuple.Coordinate.Y];
			            piecego.transform.position = coordinate.transform.position;
			            piecego.transform.SetParent(coordinate.transform);
			            DoOrientation(piecego.GetComponent<PieceHandler>(), tuple.Orientation, tuple.Flipped, tuple.Orientation % 2 == 1, () => {
			                var effect = (GameObject)Instantiate(PlaceEffect, piecego.transform.position, piecego.transform.rotation);
			                effect.transform.SetParent(piecego.transform);
			                var tmpp = effect.GetComponent<ParticlePlayground.PlaygroundParticlesC>();
			                tmpp.lifetime = 1.2f / OptionsManager.Instance.CurrentAnimationSpeedMultiplier;
			                placedEffects.Add(effect);
			                tmpp.sourceTransforms.Clear();
			                foreach (var t in piecego.GetComponent<PieceHandler>().EffectTransforms)
			                {
			                    tmpp.sourceTransforms.Add(new ParticlePlayground.PlaygroundTransformC { transform = t.transform });
			                }
			                tmpp.particleCount = piecego.GetComponent<PieceHandler>().EffectTransforms.Length * 5;
			                piecego.GetComponent<BoxCollider>().enabled = false;
			                tuplesdone++;
			                if (tuplesdone == tuplescount)
			                {
			                    afterarrangement();
			                }
			            });
			        }
			    }
			}, false);
		    // Returned before any animation has finished; callers wait on it for the end of setup.
		    return def.Promise();
		}

	    
		/// <summary>
		/// Registers a rotation gesture recognizer that turns the piece to place by one
		/// TurnClockwise or TurnCounterClockwise step each time the summed rotation passes 22.5.
		/// The piece is always game.Data.AllPieces[PieceToPlace] at the moment of the turn, and
		/// playernumber is only passed on to CheckAndUpdateUI. Each call adds another recognizer;
		/// DisableGestures removes all of them.
		/// </summary>
		public void ActivateGestures(int playernumber)
		{
			var recognizer = new TKRotationRecognizer();
			
			recognizer.gestureRecognizedEvent += r => {
			    // The gesture is ignored while a turn is still animating;
			    // ManipulationButton.Manipulating is the flag shared with the manipulation buttons
			    // for this.
			    if (ManipulationButton.Manipulating)
			    {
			        return;
			    }
				acumgesturerotation += recognizer.deltaRotation;
				// A positive sum turns clockwise and a negative one counter-clockwise. Example:
				// deltas of 10, 8 and 6 sum to 24, which passes 22.5, so the piece makes one
				// clockwise turn and the sum drops to 0.
				if (acumgesturerotation > 22.5)
				{
				    // No turn happens while a piece is being dragged. The sum is then neither used
				    // nor reset, so the next delta after dragging stops can trigger the turn.
				    if (PuzzlePieceDragHandler.draggedObject == null || PuzzlePieceDragHandler.draggedObject.DragState != DragState.Dragging)
				    {
				        acumgesturerotation = 0;
				        ManipulationButton.Manipulating = true;
				        var game = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData();
				        var pieceGO = PuzzleCircleManager.Instance.PuzzlePieces[game.Data.AllPieces[game.Data.PieceToPlace].ID];
				        // The model piece is turned first and the piece object animates
				        // afterwards. The UI check runs only when that animation is done, and it
				        // is followed by clearing Manipulating.
				        PieceController.TurnClockwise(game.Data.AllPieces[game.Data.PieceToPlace]);
                        pieceGO.GetComponent<PieceHandler>().TurnClockwise().Done(() => {
                            ManipulationButton.CheckAndUpdateUI(pieceGO, playernumber, game.Data.AllPieces[game.Data.PieceToPlace]);
                            ManipulationButton.Manipulating = false;
                        });
				    }
				}
                if (acumgesturerotation < -22.5)
				{
                    if (PuzzlePieceDragHandler.draggedObject == null || PuzzlePieceDragHandler.draggedObject.DragState != DragState.Dragging)
                    {
                        acumgesturerotation = 0;
                        ManipulationButton.Manipulating = true;
                        var game = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData();
                        var pieceGO = PuzzleCircleManager.Instance.PuzzlePieces[game.Data.AllPieces[game.Data.PieceToPlace].ID];
                        PieceController.TurnCounterClockwise(game.Data.AllPieces[game.Data.PieceToPlace]);
                        pieceGO.GetComponent<PieceHandler>().TurnCounterClockwise().Done(() => {
                            ManipulationButton.CheckAndUpdateUI(pieceGO, playernumber, game.Data.AllPieces[game.Data.PieceToPlace]);
                            ManipulationButton.Manipulating = false;
                        });
                    }
                }
			};
			
			// Ending a gesture drops any partial rotation, so every new gesture starts from 0.
			recognizer.gestureCompleteEvent += r => {
				acumgesturerotation = 0;
			};
			
			TouchKit.addGestureRecognizer(recognizer);
		}

		/// <summary>
		/// Removes every TouchKit recognizer, not only the one added by ActivateGestures.
		/// </summary>
		public void DisableGestures()
		{
			TouchKit.removeAllGestureRecognizers();
		}

		/// <summary>
		/// Animates the start of playerId's turn. It refreshes both HUDs, plays the marker on that
		/// player's HUD, brings their board in and the other out, and turns the piece circle to the
		/// marker. When the turn is local it also enables buying by drag. The promise resolves
		/// after the circle rotation.
		/// </summary>
		public Promise DisplayPlayerTurn(Guid playerId)
		{
            var def = new Deferred();
            if (SkipAnimations)
            {
                def.Resolve();
                return def.Promise();
            }
			InteractionState = InteractionState.PlayerTurn;
            CurrentPriceTagManager.Instance.Exit();
		    // Clears any drag parent left from an earlier placement, since InteractionPlacePiece
		    // passes DraggedParent to PieceAnimation.
		    PuzzleCircleManager.Instance.DraggedParent = null;
			AdvanceInteractionManager.Instance.Hide();
			var game = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData();
		    if (game == null)
		    {
		        def.Resolve();
                return def.Promise();
		    }
			// Price tags are checked against the pieces left before the circle starts to turn.
			PuzzleCircleManager.Instance.CheckAllPriceTags(game.Data.PiecesLeft);
			// Stays true until the circle rotation finishes, so PlayerMapClicked ignores clicks
			// meanwhile.
			blockInterface = true;
			Action a = () => {
                // Advance controls appear only when this turn's player is local, the game is not
                // Reloading and AlwaysAI is false.
                if (game.LocalPlayers.Contains(playerId) && !Reloading && !AIHolder<IAIObject<IpxwAI>, IpxwAI>.Instance.AlwaysAI)
                {
                    AdvanceInteractionManager.Instance.Show();
                }
                UpdatePlayerHUD(game.Data.PlayerOneID, false, true);
				UpdatePlayerHUD(game.Data.PlayerTwoID, false, true);
			    var hudnumber = 0;
                // With one local player, HUD 0 is the local side, so the other player uses
                // HUD 1. With none or two local players, the HUD follows the seat.
                if (game.LocalPlayers.Count == 1)
                {
                    if (!game.LocalPlayers.Contains(playerId))
                    {
                        hudnumber = 1;
                    }
                }
                else 
                if (game.Data.PlayerTwoID == playerId)
                {
                    hudnumber = 1;
                }
                // The board follows the seat, unlike the HUD: boardnumber is 1 for anyone who is
                // not PlayerOne. With only PlayerTwo local and playerId PlayerTwo, hudnumber is 0
                // but boardnumber is 1.
                var boardnumber = 0;
                if (game.Data.PlayerOneID != playerId)
                {
                    boardnumber = 1;
                }
				PuzzleCircleManager.Instance.HideBlocker();
                Bonus7x7CenterTransform.StartTransition("Enter");
                CenterTimelineManager.Instance.GetComponent<zfTransformTweener>().StartTransition("Enter",()=>
				{
					// Only the HUD of the player whose turn it is plays its marker; the other
					// HUD's marker is switched off.
					playerHuds[hudnumber].MarkerAnimator.SetBool("Play", true);
					playerHuds[(hudnumber + 1)%2].MarkerAnimator.SetBool("Play", false);
				    Bonus7x7Transforms[boardnumber].StartTransition("Enter");
                    PlayerBoardManagers[boardnumber].GetComponent<zfTransformTweener>().StartTransition("Enter",()=>
					                                                               {
                                                                                       Blocker.SetActive(false);
                                                                                       PuzzleCircleManager.Instance.HideBlocker();
					});
				    Bonus7x7Transforms[(boardnumber + 1) % 2].StartTransition("Exit");
				    PlayerBoardManagers[(boardnumber + 1) % 2].GetComponent<zfTransformTweener>().StartTransition("Exit");
					PuzzleCircleManager.Instance.RotateToMarker()
						.Done(() => {
						                                               // A local player may drag pieces to buy them; for a
						                                               // turn that is not local, drag state and effects are
						                                               // cleared instead.
						                                               if (game.LocalPlayers.Contains(playerId))
						                                               {
                                                                           PuzzleCircleManager.Instance.EnablePurchaseDragging();
						                                               }
						                                               else
						                                               {
						                                                   PuzzleCircleManager.Instance.ClearEffects();
                                                                           PuzzleCircleManager.Instance.ClearDragging();
						                                               }
						                                               PuzzleCircleManager._.ShowPriceTags();
                                                                       if (InTutorial)
                                                                       {
                                                                           // The tutorial moves on at fixed steps of a turn.
                                                                           // Step 15 only advances when the current player is
                                                                           // local.
                                                                           if (TutorialStep == 8 || TutorialStep == 9 || TutorialStep == 11 || TutorialStep == 16 || (TutorialStep == 15 && game.LocalPlayers.Contains(game.Data.CurrentPlayer)))
                                                                           {
                                                                               AdvanceTutorial();
                                                                           }
                                                                       }
                                                                       blockInterface = false;
                                                                       def.Resolve();

                                                                   });
				}, false);
			};
			a();
            return def.Promise();
		}

		/// <summary>
		/// Moves amount buttons from the bag to a player's HUD counter. When buttonincomeindex is
		/// not -1, the timeline first animates that income field and the player's board buttons,
		/// and the move starts 1 second later, divided by the speed multiplier. With -1 the move
		/// starts at once.
		/// </summary>
		public Promise DisplayButtonIncome(Guid playerId, int amount, int buttonincomeindex)
		{
            var def = new Deferred();
            if (SkipAnimations)
            {
                def.Resolve();
                return def.Promise();
            }
		    var game = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData();
            blockInterface = true;
			// The counter is raised only after the buttons arrive, and the promise resolves in the
			// same callback.
			Action afteraction = () => {
                blockInterface = false;
                // The coin HUD is chosen like the turn HUD. With one local player, 0 is local
                // and 1 is the other player. With none or two local players, the index follows
                // the seat.
                if (game.LocalPlayers.Contains(playerId) && game.LocalPlayers.Count < 2)
                {
                    ButtonMover.Instance.MoveButtonFromBagToPlayer(0,amount,()=>{
                        playerHuds[0].ChangeButtonCount(amount);
                        def.Resolve();
                    });
                } 
                else if (!game.LocalPlayers.Contains(playerId) && game.LocalPlayers.Count == 1)
                {
                     ButtonMover.Instance.MoveButtonFromBagToPlayer(1,amount,()=>{
                        playerHuds[1].ChangeButtonCount(amount);
                        def.Resolve();   
                     });
                } else
                {
                    var playerindex = 0;
                    if (game.Data.PlayerOneID != playerId)
                    {
                        playerindex = 1;
                    }
                    ButtonMover.Instance.MoveButtonFromBagToPlayer(playerindex, amount, () => {
                        playerHuds[playerindex].ChangeButtonCount(amount);
                        def.Resolve();
                    });
                }
            };

			// playerindex here is the board seat: 1 for PlayerTwo, 0 otherwise.
			if (buttonincomeindex != -1)
			{
                var playerindex = 0;
                if (game.Data.PlayerTwoID == playerId)
			    {
			        playerindex = 1;
			    }
				PuzzleCircleManager.Instance.HideBlocker();
				CenterTimelineManager.Instance.GetComponent<zfTransformTweener>().StartTransition("Enter", () => {
                    SoundManager.Instance.Play("ButtonCount");
					CenterTimelineManager.Instance.AnimateButton(buttonincomeindex)
						.Done(() => {
                            SoundManager.Instance.Play("ButtonCount");
							PlayerBoardManagers[playerindex].AnimateButtons();
							// The wait is 1 divided by the speed multiplier, so at a multiplier of
							// 2 the move starts after 0.5.
							Run.After(1f/OptionsManager.Instance.CurrentAnimationSpeedMultiplier, afteraction);
						});
				}, false);
			}
			else
			{
				afteraction();
			}
            return def.Promise();
		}

	    /// <summary>
	    /// Takes amount buttons from a player's HUD and animates them into the bag, using the same
	    /// HUD choice as DisplayButtonIncome. The price tag animation runs from the start until the
	    /// move ends.
	    /// </summary>
	    public Promise DisplayButtonExpense(Guid playerId, int amount)
	    {
            var def = new Deferred();
            if (SkipAnimations)
            {
                def.Resolve();
                return def.Promise();
            }
	        var game = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData();
	        if (game == null)
	        {
	            def.Resolve();
                return def.Promise();
	        }
	        CurrentPriceTagManager.Instance.AnimateButtons();
	        if (game.LocalPlayers.Contains(playerId) && game.LocalPlayers.Count < 2)
	        {
	            // The counter drops before the move starts, whereas income raises it only after
	            // the move.
	            playerHuds[0].ChangeButtonCount(-amount);
                ButtonMover.Instance.MoveButtonFromPlayerToBag(0, amount, () => { CurrentPriceTagManager.Instance.StopAnimations(); def.Resolve(); });
	        }
	        else if (!game.LocalPlayers.Contains(playerId) && game.LocalPlayers.Count == 1)
	        {
	            playerHuds[1].ChangeButtonCount(-amount);
                ButtonMover.Instance.MoveButtonFromPlayerToBag(1, amount, () => { CurrentPriceTagManager.Instance.StopAnimations(); def.Resolve(); });
	        }
	        else
	        {
	            var playernumber = 0;
	            if (game.Data.PlayerOneID != playerId)
	            {
	                playernumber = 1;
	            }
	            playerHuds[playernumber].ChangeButtonCount(-amount);
                ButtonMover.Instance.MoveButtonFromPlayerToBag(playernumber, amount, () => { CurrentPriceTagManager.Instance.StopAnimations(); def.Resolve(); });
	        }
	        return def.Promise();
	    }

		/// <summary>
		/// Refreshes the HUD that shows playerId. With exactly one local seat, the local player is
		/// on HUD 0 and the other on HUD 1; otherwise PlayerOne is on HUD 0 and PlayerTwo on HUD 1.
		/// onlymap restricts the update to the minimap, and nocoins is passed to SetupValues. Any
		/// id other than PlayerOne is handled as the other seat in each branch.
		/// </summary>
		public void UpdatePlayerHUD(Guid playerId, bool onlymap, bool nocoins = false)
		{
			var game = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData();
		    if (game == null)
		    {
		        return;
		    }
			if (game.LocalPlayers.Contains(game.Data.PlayerOneID) && !game.LocalPlayers.Contains(game.Data.PlayerTwoID))
			{
				if (playerId == game.Data.PlayerOneID)
				{
				    playerHuds[0].Minimap.UpdateMap(game.Data.Players[playerId].Board);
				    if (!onlymap)
				    {
                        playerHuds[0].SetupValues(game.Data.Players[playerId], nocoins);
				    }
				}
				else
				{
					playerHuds[1].Minimap.UpdateMap(game.Data.Players[playerId].Board);
                    if (!onlymap)
                    {
                        playerHuds[1].SetupValues(game.Data.Players[playerId], nocoins);
                    }
                }
            } 
			else
			if (game.LocalPlayers.Contains(game.Data.PlayerTwoID) && !game.LocalPlayers.Contains(game.Data.PlayerOneID))
			{
				if (playerId == game.Data.PlayerOneID)
				{
                    playerHuds[1].Minimap.UpdateMap(game.Data.Players[playerId].Board);
                    if (!onlymap)
                    {
                        playerHuds[1].SetupValues(game.Data.Players[playerId], nocoins);
                    }
                }
				else
				{
                    playerHuds[0].Minimap.UpdateMap(game.Data.Players[playerId].Board);
                    if (!onlymap)
                    {
                        playerHuds[0].SetupValues(game.Data.Players[playerId], nocoins);
                    }
                }
			}
			else
			{
				if (playerId == game.Data.PlayerOneID)
				{
                    playerHuds[0].Minimap.UpdateMap(game.Data.Players[playerId].Board);
                    if (!onlymap)
                    {
                        playerHuds[0].SetupValues(game.Data.Players[playerId], nocoins);
                    }
                }
				else
				{
                    playerHuds[1].Minimap.UpdateMap(game.Data.Players[playerId].Board);
                    if (!onlymap)
                    {
                        playerHuds[1].SetupValues(game.Data.Players[playerId], nocoins);
                    }
                }
			}
		}

		/// <summary>
		/// Animates a bought piece landing on a board cell. The piece is detached from its parent,
		/// and in some cases arcs to its start cell first. It is then parented to the cell and
		/// turned into the wanted orientation and flip if they differ. After that it gets a place
		/// effect, and after a pause the board returns to "Enter" before the promise resolves.
		/// </summary>
		public Promise DisplayPlacedPiece(Guid playerId, int pieceId, int orientation, bool flipped, Coordinate startCoordinate)
		{
			var def = new Deferred();
		    PuzzleCircleManager.Instance.ClearEffects();
            if (SkipAnimations)
            {
                def.Resolve();
                return def.Promise();
            }
			var game = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData();
		    if (game == null)
		    {
		        def.Resolve();
                return def.Promise();
		    }
			foreach (var playerboard in PlayerBoardManagers)
			{
				playerboard.ExitAllButtons();
			}
			// All gestures are removed before the animation, so no rotation gesture can still turn
			// the piece.
			DisableGestures();
			blockInterface = true;
			UpdatePlayerHUD(game.Data.PlayerOneID, false, true);
			UpdatePlayerHUD(game.Data.PlayerTwoID, false, true);
			NextPiecesManager.Instance.Hide();
			var playernumber = 0;
			// Seat of the placing player, 1 for PlayerTwo and 0 otherwise; it picks the board
			// whose cell receives the piece.
			if (playerId == game.Data.PlayerTwoID)
			{
				playernumber = 1;
			}
			var piece = PuzzleCircleManager._.PuzzlePieces[pieceId];
            // Parent before detaching; it is compared below with the board's bonus piece place.
            var oldtransform = piece.transform.parent;
			// SetParent(null, true) keeps the world position, so any arc starts where the piece
			// currently is.
			piece.transform.SetParent(null, true);
			Action afteraction = () => {
				piece.GetComponent<BoxCollider>().enabled = false;
				PuzzleCircleManager._.ShowPriceTags();
                blockInterface = false;
				def.Resolve();
			};
			Action aftermovement = () => {
				// worldPositionStays true keeps the piece where it is while it becomes a child of
				// the cell.
				piece.transform.SetParent(PlayerBoardManagers[playernumber].Coordinates[startCoordinate.X, startCoordinate.Y].transform, true);
				var piecehandler = piece.GetComponent<PieceHandler>();
				// If the piece already shows the wanted orientation and flip, the effect starts at
				// once; otherwise DoOrientation turns it first. Both paths then wait three GUI
				// movement durations before the zoom-out sound and the board's "Enter" transition.
				if (piecehandler.orientation == orientation && piecehandler.flipped == flipped)
				{
                    UpdatePlayerHUD(playerId, true, true);
				    var effect = (GameObject)Instantiate(PlaceEffect, piece.transform.position, piece.transform.rotation);
				    effect.transform.SetParent(piece.transform);
				    var tmpp = effect.GetComponent<ParticlePlayground.PlaygroundParticlesC>();
				    tmpp.lifetime = 1.2f / OptionsManager.Instance.CurrentAnimationSpeedMultiplier;
                    placedEffects.Add(effect);
                    tmpp.sourceTransforms.Clear();
				    foreach (var t in piecehandler.EffectTransforms)
				    {
				        tmpp.sourceTransforms.Add(new ParticlePlayground.PlaygroundTransformC{transform = t.transform});
				    }
				    tmpp.particleCount = piecehandler.EffectTransforms.Length*5;
					SoundManager.Instance.Play("Sewing");
					// Three GUI movement durations pass between the sewing sound and the zoom-out.
					Run.After(ParameterHolder.Instance.GUIMovementDuration*3, ()=>{
						SoundManager.Instance.Play("ZoomOut");
						PuzzleCircleManager.Instance.HideBlocker();
						PlayerBoardManagers[playernumber].GetComponent<zfTransformTweener>().StartTransition("Enter", () => {
							afteraction();
						});
					});
				}
				else
				{
					DoOrientation(piecehandler, orientation, flipped, (orientation % 2) == 1, () => {
                        UpdatePlayerHUD(playerId, true, true);
						SoundManager.Instance.Play("Sewing");
					    var effect = (GameObject) Instantiate(PlaceEffect, piece.transform.position, piece.transform.rotation);
					    effect.transform.SetParent(piece.transform);
                        var tmpp = effect.GetComponent<ParticlePlayground.PlaygroundParticlesC>();
                        tmpp.lifetime = 1.2f / OptionsManager.Instance.CurrentAnimationSpeedMultiplier;
                        placedEffects.Add(effect);
                        tmpp.sourceTransforms.Clear();
                        foreach (var t in piecehandler.EffectTransforms)
                        {
                            tmpp.sourceTransforms.Add(new ParticlePlayground.PlaygroundTransformC { transform = t.transform });
                        }
                        tmpp.particleCount = piecehandler.EffectTransforms.Length * 5;
						Run.After(ParameterHolder.Instance.GUIMovementDuration*3, ()=>{
							SoundManager.Instance.Play("ZoomOut");
							PuzzleCircleManager.Instance.HideBlocker();
                            PlayerBoardManagers[playernumber].GetComponent<zfTransformTweener>().StartTransition("Enter", () =>
                            {
                                afteraction();
                            });
						});
					});
				}
			};
		    // The arc is skipped when the player is local, AlwaysAI is false and the piece did not
		    // come from the bonus piece place; the piece then stays where it is when parented to
		    // the cell. Every other case flies it there.
		    if (game.LocalPlayers.Contains(playerId) && !AIHolder<IAIObject<IpxwAI>, IpxwAI>.Instance.AlwaysAI && oldtransform != PlayerBoardManagers[playernumber].bonusPiecePlace)
			{
				aftermovement();
			}
			else
			{
			    // Arc midpoint: halfway between the piece and the cell, raised by 1 on y. From
			    // (0,0,0) to (4,0,2) it is (2,1,1). Each of the two legs takes half of
			    // GUIMovementDuration with SineOut easing.
			    var middleVector = piece.transform.position + (PlayerBoardManagers[playernumber].Coordinates[
			                                                       startCoordinate.X, startCoordinate.Y].transform.
                                             position-piece.transform.position)/2;
                middleVector = new Vector3(middleVector.x, middleVector.y+1, middleVector.z);
			    Go.to(piece.transform, ParameterHolder.Instance.GUIMovementDuration/2, new GoTweenConfig().position(middleVector)
			            .setEaseType(GoEaseType.SineOut).onComplete(t2 => {
			                Go.to(piece.transform, ParameterHolder.Instance.GUIMovementDuration / 2, new GoTweenConfig().position(
                            PlayerBoardManagers[playernumber].Coordinates[
                                startCoordinate.X, startCoordinate.Y].transform.
                       position)
                    .setEaseType(GoEaseType.SineOut).onComplete(t3 => {
                        aftermovement();
                    }));
			            }));
			    
			}
		    return def.Promise();
		}

	    /// <summary>
	    /// Animates a piece step by step to the given orientation and flip, each step waiting for
	    /// the previous one, and calls onDone at the end. Orientation 3 takes one counter-clockwise
	    /// turn, other positive values that many clockwise turns, and the flip comes last. Example:
	    /// orientation 2 and flipped give clockwise, clockwise, Flip, then onDone.
	    /// </summary>
	    void DoOrientation(PieceHandler piece, int orientation, bool flipped, bool flipxaxis, Action onDone)
	    {
	        // Base case: nothing is left to animate, so onDone runs right away.
	        if (!flipped && orientation == 0)
	        {
	            onDone();
	            return;
	        }
	        if (orientation == 3)
	        {
                // One counter-clockwise turn is taken in place of three clockwise ones, and the
                // recursion continues at orientation 0.
                piece.TurnCounterClockwise().Done(() => DoOrientation(piece, 0, flipped, flipxaxis, onDone));
	        }
	        else if (orientation > 0)
	        {
                piece.TurnClockwise().Done(() => DoOrientation(piece, orientation - 1, flipped, flipxaxis, onDone));
	        } else if (flipped)
	        {
	            // flipped is cleared before Flip, so the recursive call reaches the base case.
	            flipped = false;
                piece.Flip(flipxaxis).Done(() => DoOrientation(piece, orientation, flipped, flipxaxis, onDone));
            }
	    }

		/// <summary>
		/// Saves a local game first, even when animations are skipped. It then zooms the timeline
		/// to "EnterIn", shows the circle blocker and advances playerId's time marker to
		/// destination. The promise resolves after the advance.
		/// </summary>
		public Promise DisplayPlayerMoved(Guid playerId, int destination)
		{
            var def = new Deferred();
            SaveLocalGame();
            if (SkipAnimations)
            {
                def.Resolve();
                return def.Promise();
            }
			blockInterface = true;
            PuzzleCircleManager.Instance.ClearEffects();
            PuzzleCircleManager.Instance.HidePriceTags();
            CurrentPriceTagManager.Instance.AnimateTime();
			
			CenterTimelineManager.Instance.GetComponent<zfTransformTweener>().StartTransition("EnterIn",() => {
			                                                   PuzzleCircleManager.Instance.ShowBlocker();
			                                                   
			                                                   CenterTimelineManager.Instance.AdvancePiece(playerId, destination).Done(() => {
                                                               // Tutorial step 14 advances once the marker has
                                                               // moved.
                                                               if (InTutorial && TutorialStep == 14)
                                                               {
                                                                   AdvanceTutorial();
                                                               }
                                                               blockInterface = false;
                                                               def.Resolve();
                                                                   // Price tag animations stop right after the promise
                                                                   // resolves, inside the same callback.
                                                                   CurrentPriceTagManager.Instance.StopAnimations();
                                                               });
			                                               }, false);
            return def.Promise();
		}

        /// <summary>
        /// Brings the earning player's board in and the other out, then animates bonus piece
        /// pieceIndex onto the earner's board. After that the piece's local rotation is reset and
        /// the promise resolves.
        /// </summary>
        public Promise DisplayEarnedBonusPiece(Guid playerId, int pieceIndex)
        {
            var def = new Deferred();
            if (SkipAnimations)
            {
                def.Resolve();
                return def.Promise();
            }
            blockInterface = true;
            var playernumber = 0;
            if (playerId == GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData().Data.PlayerTwoID)
            {
                playernumber = 1;
            }
            SoundManager.Instance.Play("ZoomOut");
            PuzzleCircleManager.Instance.HideBlocker();
            // A second zoom sound plays when the timeline is not in "Enter". In that case the
            // sound plays twice.
            if (CenterTimelineManager.Instance.GetComponent<zfTransformTweener>().CurrentTransition != "Enter")
            {
                SoundManager.Instance.Play("ZoomOut");
            }
            CenterTimelineManager.Instance.GetComponent<zfTransformTweener>().StartTransition("Enter", () => {
                PuzzleCircleManager._.ShowPriceTags();
                PlayerBoardManagers[playernumber].GetComponent<zfTransformTweener>().StartTransition("Enter");
                PlayerBoardManagers[(playernumber + 1) % 2].GetComponent<zfTransformTweener>().StartTransition("Exit", () => {
                    SoundManager.Instance.Play("LeatherPatch");
                    PlayerBoardManagers[playernumber].PieceAnimation(pieceIndex, false, true, null).Done(() => {
                        var puzzlePiece = PuzzleCircleManager.Instance.PuzzlePieces[pieceIndex];
                        // The local rotation is reset after the board animation, so the piece ends
                        // unrotated under its new parent.
                        puzzlePiece.transform.localRotation = Quaternion.identity;
                        blockInterface = false;
                        def.Resolve();
                    });
                });
            });
            return def.Promise();
        }

        /// <summary>
        /// Flies piece pieceID along a two-leg arc to the fixed point (0, 0, 12) and detaches it
        /// there. No player board is involved.
        /// </summary>
        public Promise DisplayDiscardBonusPiece(int pieceID)
        {
            var def = new Deferred();
            if (SkipAnimations)
            {
                def.Resolve();
                return def.Promise();
            }
            SoundManager.Instance.Play("ZoomOut");
            PuzzleCircleManager.Instance.HideBlocker();
            if (CenterTimelineManager.Instance.GetComponent<zfTransformTweener>().CurrentTransition != "Enter")
            {
                SoundManager.Instance.Play("ZoomOut");
            }
            CenterTimelineManager.Instance.GetComponent<zfTransformTweener>().StartTransition("Enter", () => {
                PuzzleCircleManager._.ShowPriceTags();
                SoundManager.Instance.Play("LeatherPatch");
                var piece = PuzzleCircleManager.Instance.PuzzlePieces[pieceID];
                var endposition = new Vector3(0, 0, 12);
                // Midpoint halfway to the end, raised by 2 on y, so from (0,0,0) it is (0,2,6).
                // The first leg takes one GUIMovementDuration and also resets rotation; the second
                // takes half of one.
                var middleVector = piece.transform.position + (endposition - piece.transform.position) / 2;
                middleVector = new Vector3(middleVector.x, middleVector.y+2, middleVector.z);
                Go.to(piece.transform, ParameterHolder.Instance.GUIMovementDuration, new GoTweenConfig()
                    .position(middleVector).rotation(Quaternion.identity)
                    .setEaseType(GoEaseType.SineOut).onComplete(tween => {
                        Go.to(piece.transform, ParameterHolder.Instance.GUIMovementDuration/2, new GoTweenConfig().position(endposition).setEaseType(GoEaseType.SineIn)
                    .onComplete(goTween => {
                        // The piece is detached only after it has reached the end point.
                        piece.transform.SetParent(null);
                        def.Resolve();
                    }));
                    
                }));
            });
            return def.Promise();
        }

		/// <summary>
		/// Starts placement after a purchase. It removes the price tag, sets InteractionState to
		/// PiecePlacing, switches to the buyer's board, animates the piece onto it and zooms that
		/// board to "EnterIn". For a local buyer it also enables gestures, the next-pieces panel,
		/// the manipulation buttons and dragging of the piece. The promise resolves after the zoom.
		/// </summary>
		public Promise InteractionPlacePiece(Guid playerId, int pieceIndex, bool moveTimepiece)
		{
		    var def = new Deferred();
            SaveLocalGame();
            if (SkipAnimations)
            {
                def.Resolve();
                return def.Promise();
            }
			var game = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData();
		    if (game == null)
		    {
		        def.Resolve();
                return def.Promise();
		    }
			blockInterface = true;
			AdvanceInteractionManager.Instance.Hide();
			PuzzleCircleManager._.RemovePriceTag(pieceIndex);
		    InteractionState = InteractionState.PiecePlacing;
			var playernumber = 0;
			// Seat of the buyer: 1 for PlayerTwo, 0 otherwise.
			if (playerId == GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData().Data.PlayerTwoID)
			{
				playernumber = 1;
			}
		    // canplace is passed to EnterManipulationButtons; it is the negation of movepiece as
		    // it stands after the piece animation.
		    Action<bool> afteranim = (canplace) => {
                PuzzleCircleManager._.PuzzlePieces[pieceIndex].transform.rotation = Quaternion.identity;
                PuzzleCircleManager._.HidePriceTags();
                SoundManager.Instance.Play("ZoomIn");
                PlayerBoardManagers[playernumber].GetComponent<zfTransformTweener>().StartTransition("EnterIn", () => {
                    PuzzleCircleManager.Instance.ShowBlocker();
                    if (game.LocalPlayers.Contains(playerId))
                    {
                        ActivateGestures(playernumber);
                        NextPiecesManager.Instance.Show();
                        PlayerBoardManagers[playernumber].EnterManipulationButtons(canplace);
                        PuzzleCircleManager.Instance.EnablePlaceDragging(pieceIndex);
                        PuzzleCircleManager.Instance.PuzzlePieces[pieceIndex].GetComponent<BoxCollider>().enabled = true;
                    }
                    // SetPlane runs for every buyer, local or not.
                    PlayerBoardManagers[playernumber].SetPlane();
                    if (InTutorial)
                    {
                        if (TutorialStep == 7)
                        {
                            AdvanceTutorial();
                        }
                    }
					Blocker.SetActive(false);
                    blockInterface = false;
                    def.Resolve();
                }, false);
            };
		    // A zoom-out sound plays for the timeline and again for the board, each only when it
		    // is not already in "Enter".
		    if (CenterTimelineManager.Instance.GetComponent<zfTransformTweener>().CurrentTransition != "Enter")
		    {
		        SoundManager.Instance.Play("ZoomOut");
		    }
            CenterTimelineManager.Instance.GetComponent<zfTransformTweener>().StartTransition("Enter", () => {
                if (PlayerBoardManagers[playernumber].GetComponent<zfTransformTweener>().CurrentTransition != "Enter")
                {
                    SoundManager.Instance.Play("ZoomOut");
                }
                PlayerBoardManagers[playernumber].GetComponent<zfTransformTweener>().StartTransition("Enter");
                PlayerBoardManagers[(playernumber + 1)%2].GetComponent<zfTransformTweener>().StartTransition("Exit", () => {
                    // Indexes of 1000 or more never move the time piece.
                    if (pieceIndex >= 1000)
                    {
                        moveTimepiece = false;
                    }
                    SoundManager.Instance.Play("TilePutDown");
				    // movepiece is true when the piece has no parent or its parent is not on the
				    // "Board" layer. It is forced to false for pieces whose PieceHandler index is
				    // 1000 or more.
				    var movepiece = PuzzleCircleManager._.PuzzlePieces[pieceIndex].transform.parent == null || PuzzleCircleManager._.PuzzlePieces[pieceIndex].transform.parent.gameObject.layer != LayerMask.NameToLayer("Board");
                    if (PuzzleCircleManager._.PuzzlePieces[pieceIndex].GetComponent<PieceHandler>().PieceIndex >= 1000)
                    {
                        movepiece = false;
                    }
                    PlayerBoardManagers[playernumber].PieceAnimation(pieceIndex, moveTimepiece, movepiece, PuzzleCircleManager._.DraggedParent).Done(() =>
                                                                                                                                              {
                                                                                                                                                  // For those pieces, movepiece is set back to true
                                                                                                                                                  // after the animation, so canplace is false. For
                                                                                                                                                  // other pieces, canplace is true only when the piece
                                                                                                                                                  // already sat on a board.
                                                                                                                                                  if (PuzzleCircleManager._.PuzzlePieces[pieceIndex].GetComponent<PieceHandler>().PieceIndex >= 1000)
                                                                                                                                                  {
                                                                                                                                                      movepiece = true;
                                                                                                                                                  }
                                                                                                                                                  afteranim(!movepiece);
                                                                                                                                              });
				});
			}, false);
		    return def.Promise();
		}
	    
	    

	    /// <summary>
	    /// Sends piece pieceId to the back of the circle with a move sound and resolves when
	    /// MoveToBack is done.
	    /// </summary>
	    public Promise DisplayMovedPieceToBack(int pieceId)
	    {
			var def = new Deferred();
	        if (SkipAnimations)
	        {
	            def.Resolve();
	            return def.Promise();
	        }
            blockInterface = true;
            PuzzleCircleManager.Instance.ClearEffects(true);
            SoundManager.Instance.Play("Move");
	        PuzzleCircleManager.Instance.MoveToBack(pieceId).Done(() =>
	        {
                blockInterface = false;
                def.Resolve();
            });
            return def.Promise();
		}

        /// <summary>
        /// Disables the 7x7 piece toggler, brings the earner's board in and sends the other out.
        /// Once the other board has exited, it runs Piece7X7Animation on the earner's board and
        /// resolves after it. Price tags come back in a separate callback when the earner's board
        /// has entered.
        /// </summary>
        public Promise DisplayEarned7x7Bonus(Guid playerId)
        {
            var def = new Deferred();
            if (SkipAnimations)
            {
                def.Resolve();
                return def.Promise();
            }
            CenterTimelineManager.Instance.Piece7X7.GetComponent<InOutToggler>().enabled = false;
            blockInterface = true;
            var playernumber = 0;
            if (playerId == GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData().Data.PlayerTwoID)
            {
                playernumber = 1;
            }
		    if (PlayerBoardManagers[playernumber].GetComponent<zfTransformTweener>().CurrentTransition != "Enter")
		    {
		        SoundManager.Instance.Play("ZoomOut");
		    }
            PlayerBoardManagers[playernumber].GetComponent<zfTransformTweener>().StartTransition("Enter", () => {
                PuzzleCircleManager._.ShowPriceTags();
            });
            PlayerBoardManagers[(playernumber + 1) % 2].GetComponent<zfTransformTweener>().StartTransition("Exit", () => {
                PlayerBoardManagers[playernumber].Piece7X7Animation().Done(() => {
                    blockInterface = false;
                    def.Resolve();
                });
            });
            return def.Promise();
        }

		/// <summary>
		/// Starts the end screen and resolves right away; the board transitions it starts are not
		/// awaited. Queued achievements are unlocked only when the game is not Reloading and is
		/// neither a tutorial nor a reloaded game.
		/// </summary>
		public Promise DisplayEndGame(Guid winnerid, bool regularwin, bool surrender)
		{
			var def = new Deferred();
            if (SkipAnimations)
            {
                def.Resolve();
                return def.Promise();
            }
			var game = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData();
		    if (game == null)
		    {
		        def.Resolve();
                return def.Promise();
		    }
            if (!Reloading && game.Data.MetaGameInfos.GameType != GameType.TutorialGame && game.Data.MetaGameInfos.GameType != GameType.Reloaded)
            {
                PXWAchievementsManager.Instance.UnlockQueuedAchievements();
            }
			// A full HUD update including coins (nocoins false), unlike the per-turn refreshes.
			UpdatePlayerHUD(game.Data.PlayerOneID, false);
			UpdatePlayerHUD(game.Data.PlayerTwoID, false);
			PuzzleCircleManager._.HidePriceTags();
			// When PlayerOne is local, board 0 goes to the left; in every other case board 1 does.
			if (game.LocalPlayers.Contains(game.Data.PlayerOneID))
			{
				PlayerBoardManagers[0].GetComponent<zfTransformTweener>().StartTransition("EnterLeft");
				PlayerBoardManagers[1].GetComponent<zfTransformTweener>().StartTransition("EnterRight");
			}
			else
			{
				PlayerBoardManagers[1].GetComponent<zfTransformTweener>().StartTransition("EnterLeft");
				PlayerBoardManagers[0].GetComponent<zfTransformTweener>().StartTransition("EnterRight");
			}
			CurrentPriceTagManager.Instance.Exit();
			NextPiecesManager.Instance.Hide();
			// A piece still held in a drag is hidden.
			if (PuzzlePieceDragHandler.draggedObject != null)
			{
				PuzzlePieceDragHandler.draggedObject.gameObject.SetActive(false);
			}
            PuzzleCircleManager.Instance.ClearEffects();
			PlayerBoardManagers[0].ExitAllButtons();
			PlayerBoardManagers[1].ExitAllButtons();
			// The end screen gets the raw arguments, and the promise resolves right after.
			EndGameScreenManager._.Init(winnerid, regularwin, surrender);
			def.Resolve();
			return def.Promise();
		}

		/// <summary>
		/// Opening the menu closes the chat and sends the next-game panel out. Closing it collapses
		/// the menu, returns the chat to its closed state in online games and refreshes the
		/// next-game data.
		/// </summary>
		public void ToggleMenu()
		{
		    if (menuShown)
		    {
		        Menu.StartTransition("EnterOut");
		        menuShown = false;
		        // GetCurrentGameData can be null here, for example after EndGame cleared the
		        // current id; the chat is then left as it is.
		        if (GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData() != null && !GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData().IsLocal)
		        {
                    Chat.StartTransition("EnterOut");
                    chatShown = false;
		        }
		        GoToNextGameManager.Instance.UpdateData();
		    }
		    else
		    {
		        Menu.StartTransition("Enter");
                menuShown = true;
                Chat.StartTransition("Exit");
                chatShown = false;
                GoToNextGameManager.Instance.GetComponent<zfUGUITweener>().StartTransition("Exit");
		    }
		}

        /// <summary>
        /// Opening the chat stops the chat button animation, hides the new-message marker and marks
        /// the chat as shown for GameChatManager. Closing it also resets the menu to its collapsed
        /// state and refreshes the next-game data.
        /// </summary>
        public void ToggleChat()
		{
			if (chatShown)
			{
				Chat.StartTransition("EnterOut");
				GameChatManager.Instance.Shown = false;
				chatShown = false;
                Menu.StartTransition("EnterOut");
                menuShown = false;
                GoToNextGameManager.Instance.UpdateData();
			} else {
				Chat.StartTransition("Enter");
				GameChatManager.Instance.ChatButton.GetComponent<Animator>().SetBool("Running", false);
				GameChatManager.Instance.AvailableCharMessageImage.gameObject.SetActive(false);
				GameChatManager.Instance.Shown = true;
				chatShown = true;
                Menu.StartTransition("Exit");
                menuShown = false;
                GoToNextGameManager.Instance.GetComponent<zfUGUITweener>().StartTransition("Exit");
            }
		}

	    /// <summary>
	    /// True while an event animation runs; PlayerMapClicked returns early while it is set. Each
	    /// method that sets it clears it at the end of its chain, and InitGameScreen clears it when
	    /// setup finishes.
	    /// </summary>
	    bool blockInterface;

	    /// <summary>
	    /// Switches the shown board when a HUD minimap is clicked. index is a HUD slot mapped to a
	    /// board: with a local PlayerOne or no local player, HUD 0 is board 0; with a local
	    /// PlayerTwo, HUD 0 is board 1. The chosen board keeps the zoom: if either board was in
	    /// "EnterIn", it goes to "EnterIn", otherwise to "Enter", and the other board exits.
	    /// </summary>
	    public void PlayerMapClicked(int index)
	    {
            if (InteractionState == InteractionState.PiecePlacing || blockInterface || MinimapController.Moving)
            {
                return;
            }
            // MinimapController.Moving blocks further clicks until done has run twice, once for
            // the entering board and once for the exiting one.
            MinimapController.Moving = true;
            var counter = 0;
            var game = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData();
            SoundManager.Instance.Play("ZoomIn");
            Action done = () => {
                counter++;
                if (counter == 2)
                {
                    MinimapController.Moving = false;
                }
            };
            if (game.LocalPlayers.Contains(game.Data.PlayerOneID) || game.LocalPlayers.Count == 0)
            {
                if (index == 0)
                {
                    if (PlayerBoardManagers[0].GetComponent<zfTransformTweener>().CurrentTransition == "EnterIn" || PlayerBoardManagers[1].GetComponent<zfTransformTweener>().CurrentTransition == "EnterIn")
                    {
                        PlayerBoardManagers[0].GetComponent<zfTransformTweener>().StartTransition("EnterIn", done);
                    }
                    else
                    {
                        PlayerBoardManagers[0].GetComponent<zfTransformTweener>().StartTransition("Enter", done);
                    }
                    PlayerBoardManagers[1].GetComponent<zfTransformTweener>().StartTransition("Exit", done);
                }
                else
                {
                    if (PlayerBoardManagers[0].GetComponent<zfTransformTweener>().CurrentTransition == "EnterIn" || PlayerBoardManagers[1].GetComponent<zfTransformTweener>().CurrentTransition == "EnterIn")
                    {
                        PlayerBoardManagers[1].GetComponent<zfTransformTweener>().StartTransition("EnterIn", done);
                    }
                    else
                    {
                        PlayerBoardManagers[1].GetComponent<zfTransformTweener>().StartTransition("Enter", done);
                    }

                    PlayerBoardManagers[0].GetComponent<zfTransformTweener>().StartTransition("Exit", done);
                }
            }
            else if (game.LocalPlayers.Contains(game.Data.PlayerTwoID))
            {
                if (index == 0)
                {
                    if (PlayerBoardManagers[0].GetComponent<zfTransformTweener>().CurrentTransition == "EnterIn" || PlayerBoardManagers[1].GetComponent<zfTransformTweener>().CurrentTransition == "EnterIn")
                    {
                        PlayerBoardManagers[1].GetComponent<zfTransformTweener>().StartTransition("EnterIn", done);
                    }
                    else
                    {
                        PlayerBoardManagers[1].GetComponent<zfTransformTweener>().StartTransition("Enter", done);
                    }
                    PlayerBoardManagers[0].GetComponent<zfTransformTweener>().StartTransition("Exit", done);
                }
                else
                {
                    if (PlayerBoardManagers[0].GetComponent<zfTransformTweener>().CurrentTransition == "EnterIn" || PlayerBoardManagers[1].GetComponent<zfTransformTweener>().CurrentTransition == "EnterIn")
                    {
                        PlayerBoardManagers[0].GetComponent<zfTransformTweener>().StartTransition("EnterIn", done);
                    }
                    else
                    {
                        PlayerBoardManagers[0].GetComponent<zfTransformTweener>().StartTransition("Enter", done);
                    }

                    PlayerBoardManagers[1].GetComponent<zfTransformTweener>().StartTransition("Exit", done);
                }
            }
	    }

		/// <summary>
		/// The two menu buttons differ only in the flag passed to RequestBackToMenu: true here,
		/// false in ToMainMenuClicked. Both pause the replay first.
		/// </summary>
		public void ToRunningGamesClicked()
		{
            ReplayManager.Instance.Pause();
            MessageManager.Instance.RequestBackToMenu(true);
		}

		public void ToMainMenuClicked()
		{
            ReplayManager.Instance.Pause();
            MessageManager.Instance.RequestBackToMenu(false);
		}

		/// <summary>
		/// In a Reloading game, surrender just leaves to the main menu. Otherwise a yes/no popup
		/// asks first. On yes, the surrendering player is chosen and sent with the current game id;
		/// on no, nothing happens.
		/// </summary>
		public void SurrenderClicked()
		{
            if (Reloading)
            {
                ToMainMenuClicked();
                return;
            }
			YesNoActionPanelManager.Instance.Init(ScriptLocalization.Get("Surrender Popup"), () => {
                // Guid.Empty survives only on the path that logs and returns without sending
                // anything.
                Guid whoIsSurrendering = Guid.Empty;
                var game =
                    GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData();
			    if (game.IsLocal)
			    {
			        //surrendering is only alowed by the current user. so if there are AIPlayers, the AI cant be the one in Data.CurrentPlayer
			        if (game.AiPlayers.Count == 0)
			        {
			            // With no AI, the surrendering player is whoever's turn it is, which
			            // covers two local players sharing a device.
			            whoIsSurrendering = game.Data.CurrentPlayer;
			        }
			        else
			        {
			            whoIsSurrendering = game.LocalPlayers[0];
			        }
			    } else
                //if its not local, the only local player is always the current user, so you can only surrender for yourself.
                if (game.LocalPlayers.Count > 0)
			    {
			        whoIsSurrendering = game.LocalPlayers[0];
			    }
			    else
			    {
			        global::_DDNetLibs.Db.Log("Dont know who is surrendering");
			        return;
			    }
				// The game id is read from CurrentGameGuid when the popup is confirmed, not when
				// it opened.
				MessageManager.Instance.RequestSurrenderAction(whoIsSurrendering, GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.CurrentGameGuid);
			}, () => { }, ScriptLocalization.Get("Yes"), ScriptLocalization.Get("No"), false);
		}

	    /// <summary>
	    /// Writes gameToSave as JSON through UnifiedIO to a file named after the game id with
	    /// ".gam" in "/games". Nothing is written without a local current game, in the tutorial or
	    /// while Reloading.
	    /// </summary>
	    public void SaveLocalGame()
	    {
            if (gameToSave == null || GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData() == null || !GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData().IsLocal || InTutorial || Reloading)
	        {
	            return;
	        }
            var game = JsonHelper.Serialize(gameToSave);
            var path = "/games";
            // The directory is created before each write.
            UnifiedIO.Directory.Create(path);
            UnifiedIO.File.WriteText(path + "/" + gameToSave.Id + ".gam", game);
	    }

		/// <summary>
		/// Leaves the game screen. It saves a local non-tutorial game, hides the tutorial, drops
		/// gestures and queued messages, then plays "ToLoadingScreen" and tears the scene down in
		/// its callback. toRunning only changes the last step: FullyLoaded(false) followed by
		/// RunningClicked instead of FullyLoaded(true).
		/// </summary>
		public void EndGame(bool toRunning)
		{
		    // Games is indexed by gameToSave.Id, so that game must still be listed in GameHolder.
		    // This runs before the current id is cleared below, while SaveLocalGame's own
		    // current-game checks still see the game.
		    if (gameToSave != null && GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.Games[gameToSave.Id].IsLocal && !InTutorial)
		    {
		        SaveLocalGame();
		    }
            Blocker.SetActive(false); 
            TutorialScreenManager._.Hide();
            TutorialScreenManager._.DisableAnims();
            DisableGestures();
            // The current game id is cleared before the exit transitions. Any later
            // GetCurrentGameData call during the exit does not see this game, and what is still
            // queued for it is dropped.
            GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.CurrentGameGuid = Guid.Empty;
            MessageManager.Instance.EmptyQueues();
            Menu.StartTransition("Exit");
		    if (!toRunning)
		    {
                SoundManager.Instance.StopPlayingGameMusic();
                zfTransitionQueueManager.Instance.Play("ToLoadingScreen", () =>
                {
                    PuzzleCircleManager.Instance.Clear();
                    CenterTimelineManager.Instance.GetComponent<zfTransformTweener>().StartTransition("Exit", () =>
                    {
                        zfTransitionQueueManager.Instance.Play("ExitSideBars", () =>
                        {
                            MenuScreenManagerBase<PXWGame, PXWPlayer, PXWStatistics>.Instance.FullyLoaded(true);
                        });
                    }, false);
                    PlayerBoardManagers[0].GetComponent<zfTransformTweener>().StartTransition("Exit");
                    PlayerBoardManagers[1].GetComponent<zfTransformTweener>().StartTransition("Exit");
                    PlayerBoardManagers[0].ExitAllButtons();
                    PlayerBoardManagers[1].ExitAllButtons();
                    PuzzleCircleManager.Instance.HideBlocker();
                    Bonus7x7Transforms[0].StartTransition("Exit");
                    Bonus7x7Transforms[1].StartTransition("Exit");
                    CenterTimelineManager.Instance.Piece7X7Space.GetComponent<zfTransformTweener>().StartTransition("Exit");
                    // The object deactivates itself last, inside the transition callback, after
                    // starting all its exit transitions.
                    gameObject.SetActive(false);
                });
            }
            else
            {
                SoundManager.Instance.StopPlayingGameMusic();
                zfTransitionQueueManager.Instance.Play("ToLoadingScreen", () =>
                {
                    PuzzleCircleManager.Instance.Clear();
                    CenterTimelineManager.Instance.GetComponent<zfTransformTweener>().StartTransition("Exit", () =>
                    {
                        zfTransitionQueueManager.Instance.Play("ExitSideBars", () =>
                        {
                            MenuScreenManagerBase<PXWGame, PXWPlayer, PXWStatistics>.Instance.FullyLoaded(false);
                            MenuScreenManagerBase<PXWGame, PXWPlayer, PXWStatistics>.Instance.RunningClicked();
                        });
                    }, false);
                    PlayerBoardManagers[0].GetComponent<zfTransformTweener>().StartTransition("Exit");
                    PlayerBoardManagers[1].GetComponent<zfTransformTweener>().StartTransition("Exit");
                    PlayerBoardManagers[0].ExitAllButtons();
                    PlayerBoardManagers[1].ExitAllButtons();
                    PuzzleCircleManager.Instance.HideBlocker();
                    Bonus7x7Transforms[0].StartTransition("Exit");
                    Bonus7x7Transforms[1].StartTransition("Exit");
                    CenterTimelineManager.Instance.Piece7X7Space.GetComponent<zfTransformTweener>().StartTransition("Exit");
                    gameObject.SetActive(false);
                });
            }
            
		}

	    /// <summary>
	    /// Unity calls this on quit; the save still goes through SaveLocalGame's conditions.
	    /// </summary>
	    void OnApplicationQuit()
	    {
            if (gameToSave != null)
            {
                SaveLocalGame();
            }
	    }

	    /// <summary>
	    /// Unity calls this when focus changes. On losing focus while a game id is set, the local
	    /// game is saved under SaveLocalGame's conditions.
	    /// </summary>
	    void OnApplicationFocus(bool focusStatus)
	    {
            global::_DDNetLibs.Db.Log("Focus changed. Focusstatus: " + focusStatus);
	        if (!focusStatus && GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.CurrentGameGuid != Guid.Empty)
	        {
                SaveLocalGame();
            }
	    }

	    /// <summary>
	    /// Shows tutorial screen TutorialStep and counts it up, so each call moves one step. Steps
	    /// 0 to 19 show a screen, 20 only hides and does not count up, and any other value does
	    /// nothing. Every Show call passes 20 as its second argument, and the string is a position
	    /// name or empty.
	    /// </summary>
	    public void AdvanceTutorial()
        {
            switch (TutorialStep)
            {
                case 0:
                    // TutorialStep++ passes the current value and then increments it: at step 0,
                    // screen 0 is shown and the step becomes 1.
                    TutorialScreenManager.Instance.Show(TutorialStep++, 20, true, true, string.Empty);
                    break;
                case 1:
                    TutorialScreenManager.Instance.Show(TutorialStep++, 20, true, false, string.Empty);
                    break;
                case 2:
                    TutorialScreenManager.Instance.Show(TutorialStep++, 20, true, true, string.Empty);
                    TutorialScreenManager.Instance.ShowPointsExplenation();
                    TutorialScreenManager.Instance.ShowButtonExplenation();
                    break;
                case 3:
                    TutorialScreenManager.Instance.Show(TutorialStep++, 20, true, false, string.Empty);
                    TutorialScreenManager.Instance.ShowPointsExplenation();
                    TutorialScreenManager.Instance.ShowButtonExplenation();
                    TutorialScreenManager.Instance.ShowHolesExplenation();
                    break;
                case 4:
                    // Step 4 hides the previous screen before showing the next one.
                    TutorialScreenManager.Instance.Hide();
                    TutorialScreenManager.Instance.Show(TutorialStep++, 20, true, true, string.Empty);
                    break;
                case 5:
                    // Buying by drag is enabled here, before the screen for step 5 appears.
                    PuzzleCircleManager.Instance.EnablePurchaseDragging();
                    TutorialScreenManager.Instance.Show(TutorialStep++, 20, true, true, "TopRight");
                    break;
                case 6:
                    TutorialScreenManager.Instance.Show(TutorialStep++, 20, false, false, "TopLeft");
                    TutorialScreenManager.Instance.ShowBuyAnim();
                    break;
                case 7:
                    TutorialScreenManager.Instance.Show(TutorialStep++, 20, false, false, "BottomLeft");
                    TutorialScreenManager.Instance.ShowNextPiecesExplenation();
                    break;
                case 8:
                    TutorialScreenManager.Instance.Show(TutorialStep++, 20, false, true, "BottomRight");
                    break;
                case 9:
                    TutorialScreenManager.Instance.Show(TutorialStep++, 20, true, false, string.Empty);
                    break;
                case 10:
                    TutorialScreenManager.Instance.Show(TutorialStep++, 20, false, false, "TopLeft");
                    break;
                case 11:
                    TutorialScreenManager.Instance.Show(TutorialStep++, 20, true, true, string.Empty);
                    break;
                case 12:
                    TutorialScreenManager.Instance.Show(TutorialStep++, 20, true, false, string.Empty);
                    break;
                case 13:
                    TutorialScreenManager.Instance.Show(TutorialStep++, 20, false, false, "TopLeft");
                    TutorialScreenManager._.ShowUseAnim();
                    break;
                case 14:
                    TutorialScreenManager.Instance.Show(TutorialStep++, 20, false, true, "BottomRight");
                    TutorialScreenManager._.ShowIncomeExplenation();
                    break;
                case 15:
                    TutorialScreenManager.Instance.Show(TutorialStep++, 20, false, false, "TopLeft");
                    break;
                case 16:
                    TutorialScreenManager.Instance.Show(TutorialStep++, 20, true, false, string.Empty);
                    TutorialScreenManager._.ShowBonusExplenation();
                    break;
                case 17:
                    TutorialScreenManager.Instance.Show(TutorialStep++, 20, true, false, string.Empty);
                    break;
                case 18:
                    TutorialScreenManager.Instance.Show(TutorialStep++, 20, true, false, string.Empty);
                    break;
                case 19:
                    TutorialScreenManager.Instance.Show(TutorialStep++, 20, true, true, string.Empty);
                    TutorialScreenManager._.ShowMenuExplenation();
                    // The last step reached: the tutorial menu shows it as played from now on.
                    PlayerPrefs.SetInt("Tutorial", 1);
                    break;
                case 20:
                    TutorialScreenManager.Instance.Hide();
                    break;
            }
        }

	    /// <summary>
	    /// Opens the small profile of the player behind HUD slot index. Outside the tutorial, the
	    /// signed-in account's friends list decides between an add-friend button and accept/reject
	    /// buttons. In the tutorial a fixed set of flags is used, and the profile is marked as AI
	    /// when the player is among AiPlayers.
	    /// </summary>
	    public void SmallProfileClicked(int index)
	    {
	        var game = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData();
	        var playerid = Guid.Empty;
            if (game.LocalPlayers.Contains(game.Data.PlayerOneID) || game.LocalPlayers.Count == 0)
            {
                //left is unknown, local or ai: default
                //right is unknown, local or ai: non-default
                if (index == 0)
                {
                    playerid = game.Data.PlayerOneID;
                } 
                else
                {
                    playerid = game.Data.PlayerTwoID;
                }
            } else
            //left is remote: default
            //right is remote: non-default
            if (index == 0)
            {
                playerid = game.Data.PlayerTwoID;
            } else
            {
                playerid = game.Data.PlayerOneID;
            }
			var player = game.Data.Players[playerid];
            var isai = game.IsLocal;
            // isown is true for a local player and is passed on to the profile outside the
            // tutorial.
            var isown = game.LocalPlayers.Contains(playerid);
	        if (game.Data.MetaGameInfos.GameType != GameType.TutorialGame)
            {
                var id = AccountInformationHolder.Instance.Id;
                ProfileRepo.Instance.Friends(id).Done(infos => {
                    ddNet.BaseLogic.Profile.FriendInfo info;
                    infos.TryGetValue(player.Id, out info);
                    // Add-friend shows for anyone not in the list except oneself; accept/reject
                    // shows for a listed player whose AcceptedSelf is false.
                    var showfriendbutton = info == null && player.Id != ProfileManagerBase.Instance.myID;
                    var showAcceptRejectFriend = !showfriendbutton && info != null && !info.AcceptedSelf;
                    zfTransitionQueueManager.Instance.Play("EnterSmallProfile", () => {
                        SmallProfileManager.Instance.Init(false, false, player.Id, player.Name, player.ImageUrl, isown, showfriendbutton, showAcceptRejectFriend);
                    });
                });
	        } else
            {
                zfTransitionQueueManager.Instance.Play("EnterSmallProfile", () => {
                    SmallProfileManager.Instance.Init(game.AiPlayers.Contains(playerid), true, player.Id, player.Name, player.ImageUrl, true, false, false);
                });
            }
        }

        /// <summary>
        /// Zooms everything back to the overview. The 7x7 space and the timeline enter, any board
        /// in "EnterIn" goes back to "Enter", and price tags return after one GUIMovementDuration.
        /// InOutToggler.moving blocks repeated clicks for that time.
        /// </summary>
        public void BlockerClicked()
        {
            if (InOutToggler.moving)
            {
                return;
            }
            InOutToggler.moving = true;
	        CenterTimelineManager.Instance.Piece7X7Space.GetComponent<zfTransformTweener>().StartTransition("Enter");
            CenterTimelineManager.Instance.GetComponent<zfTransformTweener>().StartTransition("Enter");
            foreach (var board in PlayerBoardManagers)
            {
                var tran = board.GetComponent<zfTransformTweener>();
                if (tran.CurrentTransition == "EnterIn")
                {
                    tran.StartTransition("Enter");
                }
            }
		    Run.After(ParameterHolder.Instance.GUIMovementDuration, () => {
		        InOutToggler.moving = false;
                PuzzleCircleManager.Instance.ShowPriceTags();
            });
            Blocker.SetActive(false);
            PuzzleCircleManager.Instance.HideBlocker();
        }

	    /// <summary>
	    /// Wraps AnimatePatches in a new promise; SkipAnimations is not checked here.
	    /// </summary>
	    public Promise DoPatchAnimation()
	    {
	        var def = new Deferred();
	        PuzzleCircleManager.Instance.AnimatePatches().Done(() => def.Resolve());
            return def.Promise();
        }

	    /// <summary>
	    /// Shows the button and time cost of pieceId in the current price tag and resolves when its
	    /// entry finishes. No tag is shown for ids of 1000 or more or when there is no current
	    /// game.
	    /// </summary>
	    public Promise ShowPrice(int pieceId)
	    {
	        var def = new Deferred();
	        var game = GameHolder<PXWGame, PXWPlayer, PXWStatistics>.Instance.GetCurrentGameData();
	        if (game == null || pieceId >= 1000)
	        {
	            def.Resolve();
	            return def.Promise();
	        }
	        Debug.Log("Game: " + game);
	        Debug.Log("Game.data: " + game.Data);
	        Debug.Log("Game.data.Allpieces" + game.Data.AllPieces);
	        var piece = game.Data.AllPieces[pieceId];
	        CurrentPriceTagManager.Instance.Enter(piece.ButtonCost, piece.TimeCost).Done(() => def.Resolve());
	        return def.Promise();
	    }
	}
}
