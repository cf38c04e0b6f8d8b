/*
 * Animates a 3D puzzle piece as it turns and flips, and keeps its own orientation (0 to 3) and
 * flipped state. TurnClockwise, TurnCounterClockwise and Flip each update that state and take a
 * target rotation from one of two four-entry tables. Each then runs three chained Go tweens: lift
 * by 2 units, rotate, and drop back to local zero. The BoxCollider is disabled for the whole
 * sequence and re-enabled just before the returned promise resolves, so callers can wait on it.
 * ResetOrientation returns the state to unflipped orientation 0, and MoveUV moves the mesh UVs to
 * a random tile.
 */
using UnityEngine;
using ddNet.Logic.PXW.Model;
using System;

public class PieceHandler : MonoBehaviour
{
    /// <summary>
    /// Wrapped into 0 to 3 by the turn methods and used as the index into both rotation tables.
    /// </summary>
    public int orientation;
    public bool flipped;

    [SerializeField]
    private GameObject[] buttons;

    public int CircleZDisplacement;
    public int PriceTagXPlace;
    public GameObject[] EffectTransforms;
    public int PieceIndex;
    private Vector2 currentOffset = new Vector2();

    /// <summary>
    /// Local Euler rotations for orientations 0 to 3 when unflipped, in 90 degree steps around Y.
    /// </summary>
    Vector3[] unflippedrotations = new Vector3[]
    {
        new Vector3(0, 0, 0),
        new Vector3(0, 90, 0),
        new Vector3(0, 180, 0),
        new Vector3(0, 270, 0)

    };

    /// <summary>
    /// Flipped rotations add 180 degrees around Z and step the opposite way around Y, which is why
    /// the turn methods move orientation in reverse while flipped.
    /// </summary>
    Vector3[] flippedrotations = new Vector3[]
    {
        new Vector3(0, 0, 180),
        new Vector3(0, -90, 180),
        new Vector3(0, -180, 180),
        new Vector3(0, -270, 180)

    };

    /// <summary>
    /// Resets the stored state, the button rotations and the effect positions; the piece's own
    /// transform rotation is not touched. Taking the absolute value of each effect's Y undoes the
    /// sign change Flip applies.
    /// </summary>
    public void ResetOrientation()
    {
        orientation = 0;
        flipped = false;
        foreach (var effectTransform in EffectTransforms)
        {
            effectTransform.transform.localPosition = new Vector3(effectTransform.transform.localPosition.x, Mathf.Abs(effectTransform.transform.localPosition.y), effectTransform.transform.localPosition.z);                
        }
        foreach (var button in buttons)
        {
            button.transform.localRotation = Quaternion.identity;

        }
    }

    public Promises.Promise TurnClockwise()
    {
        var def = new Promises.Deferred();
        Vector3 rot;
        // When unflipped, a clockwise turn raises orientation (3 wraps to 0); when flipped, it
        // lowers it (0 wraps to 3) to match the reversed flipped table.
        if (!flipped)
        {
            orientation += 1;
            if (orientation > 3)
                orientation = 0;

            rot = unflippedrotations[orientation];
        }
        else
        {            
            orientation -= 1;
            if (orientation < 0)
                orientation = 3;                
            rot = flippedrotations[orientation];
        }
        GetComponent<BoxCollider>().enabled = false;
        // No sound is played while the game screen is reloading.
        if (!zfMonoBehaviourSingleton<Assets.Scripts.GameScreen.MainGameScreenManager>.Instance.Reloading)
        {
            zfMonoBehaviourSingleton<SoundManager>.Instance.Play("TilePutDown");
        }
        // Each of the three tweens takes a third of GUIMovementDuration, so a whole turn lasts one
        // full duration.
        Go.to(transform, zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration / 3f, new GoTweenConfig().localPosition(new Vector3(transform.localPosition.x, transform.localPosition.y + 2f, transform.localPosition.z)).onComplete(tween =>
        {
            Go.to(transform, zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration / 3f, new GoTweenConfig().localRotation(Quaternion.Euler(rot)).onComplete(t2 =>
            {
                // The piece drops to its local origin, not its starting position, so it always
                // ends centred on its parent.
                Go.to(transform, zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration / 3f, new GoTweenConfig().localPosition(new Vector3()).onComplete(t3 =>
                {
                    GetComponent<BoxCollider>().enabled = true;
                    def.Resolve();
                }));
            }));
        }));
        return def.Promise();
    }

    public Promises.Promise TurnCounterClockwise()
    {
        var def = new Promises.Deferred();
        Vector3 rot;
        // Mirror of TurnClockwise: unflipped lowers orientation and flipped raises it, with the
        // same wrap-around.
        if (!flipped)
        {
            orientation -= 1;
            if (orientation < 0)
                orientation = 3;

            rot = unflippedrotations[orientation];

        }
        else
        {
            orientation += 1;
            if (orientation > 3)
                orientation = 0;

            rot = flippedrotations[orientation];
        }
        GetComponent<BoxCollider>().enabled = false;
        if (!zfMonoBehaviourSingleton<Assets.Scripts.GameScreen.MainGameScreenManager>.Instance.Reloading)
        {
            zfMonoBehaviourSingleton<SoundManager>.Instance.Play("TilePutDown");
        }
        Go.to(transform, zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration / 3f, new GoTweenConfig().localPosition(new Vector3(transform.localPosition.x, transform.localPosition.y + 2f, transform.localPosition.z)).onComplete(tween =>
        {
            Go.to(transform, zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration / 3f, new GoTweenConfig().localRotation(Quaternion.Euler(rot)).onComplete(t2 =>
            {
                Go.to(transform, zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration / 3f, new GoTweenConfig().localPosition(new Vector3()).onComplete(t3 =>
                {
                    GetComponent<BoxCollider>().enabled = true;
                    def.Resolve();
                }));
            }));
        }));
        return def.Promise();
    }

    public Promises.Promise Flip(bool xAxis)
    {
        Promises.Deferred def = new Promises.Deferred();
        Vector3 rot;
        // Orientation is kept and only the table changes, e.g. orientation 2 goes from (0,180,0)
        // to (0,-180,180).
        flipped = !flipped;
        if (flipped)
        {
            rot = flippedrotations[orientation];


        }
        else
        {
            rot = unflippedrotations[orientation];
        }
        GetComponent<BoxCollider>().enabled = false;
        if (!zfMonoBehaviourSingleton<Assets.Scripts.GameScreen.MainGameScreenManager>.Instance.Reloading)
        {
            zfMonoBehaviourSingleton<SoundManager>.Instance.Play("TilePutDown");
        }
        Go.to(transform, zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration / 3f, new GoTweenConfig().localPosition(new Vector3(transform.localPosition.x, transform.localPosition.y + 2f, transform.localPosition.z)).onComplete(tween =>
        {
            Go.to(transform, zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration / 3f, new GoTweenConfig().localRotation(Quaternion.Euler(rot)).onComplete(t2 =>
            {
                // Applied after the rotate tween, while the piece is still raised. Buttons turn
                // 180 degrees around Z when flipped and back to identity when not, and each
                // effect's Y is negated, so every flip undoes the previous one.
                foreach (var button in buttons)
                {
                    if(flipped)
                    button.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
                    else
                        button.transform.localRotation = Quaternion.identity;

                }
                foreach (var effect in EffectTransforms)
                {
                    effect.transform.localPosition = new Vector3(effect.transform.localPosition.x, -effect.transform.localPosition.y, effect.transform.localPosition.z);
                }
                Go.to(transform, zfMonoBehaviourSingleton<ParameterHolder>.Instance.GUIMovementDuration / 3f, new GoTweenConfig().localPosition(new Vector3()).onComplete(t3 =>
                {
                    GetComponent<BoxCollider>().enabled = true;
                    def.Resolve();
                }));
            }));
        }));
        return def.Promise();
    }


	/// <summary>
	/// Picks one of 4 horizontal and 8 vertical UV tiles, in steps of 0.25 and 0.125. The previous
	/// offset is subtracted first so offsets never add up; e.g. going from (0.25, 0.5) to (0.5,
	/// 0.125) moves each UV by (0.25, -0.375).
	/// </summary>
	[ContextMenu("MoveUV")]
    public void MoveUV(System.Random rand)
    {
        Vector2 newOffset = new Vector2(rand.Next(0,4) * 0.25f, rand.Next(0,8) * 0.125f);
        var piece = transform.GetChild(0);
        // MeshFilter.mesh gives this object its own mesh instance, so the UV change does not reach
        // other objects sharing the mesh asset.
        var mesh = piece.GetComponent<MeshFilter>().mesh;
        var uvs = mesh.uv;
        for (int i = 0; i < uvs.Length; i++)
        {
            uvs[i] -= currentOffset;
            uvs[i] += newOffset;
        }
        currentOffset = newOffset;
        mesh.uv = uvs;
    }

    /// <summary>
    /// Sets every button's animator to the current animation speed option and fires its Effect
    /// trigger.
    /// </summary>
    public void AnimateButtons()
    {
        foreach (var button in buttons)
        {
            button.GetComponent<Animator>().speed = zfMonoBehaviourSingleton<OptionsManager>.Instance.CurrentAnimationSpeedMultiplier;
            button.GetComponent<Animator>().SetTrigger("Effect");
        }
    }
}
