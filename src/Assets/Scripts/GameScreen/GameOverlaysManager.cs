/*
 * Shows the turn overlay and the game-start overlay, and returns a promise that resolves once the
 * overlay is done. Both methods fill in their texts and images, then call Play. Play resolves at
 * once when the game screen skips animations; otherwise it runs Enter, waits, runs Exit and then
 * resolves. Callers can chain on the promise so that their next step waits for the overlay.
 */
using Promises;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.GameScreen
{
    /// <summary>
    /// Overlays over the game screen: whose turn it is, and the two players at the start of a game.
    /// </summary>
    public class GameOverlaysManager : zfMonoBehaviourSingleton<GameOverlaysManager>
    {
        [SerializeField]
        private zfUGUITweener turnOverlay;
        [SerializeField]
        private Text turnName;
        [SerializeField]
        private RawImage turnImage;
        [SerializeField]
        private zfUGUITweener startOverlay;
        [SerializeField]
        private Text startName1;
        [SerializeField]
        private Text startName2;
        [SerializeField]
        private RawImage startImage1;
        [SerializeField]
        private RawImage startImage2;
        /// <summary>Seconds an overlay stays, at normal speed.</summary>
        public float ShowTime = 1f;

        public Promise DoTurnAnimation(string playerName, Texture image)
        {
            var def = new Deferred();
            turnName.text = playerName;
            turnImage.texture = image;
            Play(turnOverlay, def);
            return def.Promise();
        }

        public Promise DoStartAnimation(string name1, string name2, string imageUrl1, string imageUrl2)
        {
            var def = new Deferred();
            startName1.text = name1;
            startName2.text = name2;
            // Each picture is set whenever its load completes, and the overlay does not wait for
            // it. A picture can therefore appear after the overlay has already entered. The second
            // tuple item is the texture.
            ProfilePicsRepo.Instance.GetProfilePic(imageUrl1).Done(picture => startImage1.texture = picture.Item2);
            ProfilePicsRepo.Instance.GetProfilePic(imageUrl2).Done(picture => startImage2.texture = picture.Item2);
            Play(startOverlay, def);
            return def.Promise();
        }

        /// <summary>The overlay enters, stays for ShowTime and exits; skipped animations resolve at once.</summary>
        private void Play(zfUGUITweener overlay, Deferred def)
        {
            if (MainGameScreenManager.Instance.SkipAnimations)
            {
                def.Resolve();
                return;
            }
            // The stay is divided by the animation speed multiplier: with ShowTime 1 and a
            // multiplier of 2, the overlay stays 0.5 seconds. def resolves only in Exit's
            // callback, so the promise covers the whole enter, stay and exit sequence.
            overlay.StartTransition("Enter", () =>
                Run.After(ShowTime / OptionsManager.Instance.CurrentAnimationSpeedMultiplier, () => overlay.StartTransition("Exit", def.Resolve)));
        }
    }
}
