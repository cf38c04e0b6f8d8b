/*
 * Lays its children out on an ellipse whose angle is offset by Rotation, measured in whole turns,
 * and spins extra objects to match. Drag input or inertia changes Rotation. Update lays out the
 * children again, drives the swipe sound and refreshes spot visibility, but only on frames where
 * Rotation actually changed.
 */
using System
    ;
using System.Collections.Generic
    ;
using System.Linq
    ;
using UnityEngine
    ;

public class Circleplacer : MonoBehaviour
{
    public bool vertical = true;
    public int numPoints;
    public float radiusX;
    public float radiusY;
    public bool isCircular;

    private Vector3 pointPos;
    public float rotation;

    public GameObject[] AdditionalRotations;
    public float AdditionalRotationMultiplicator = 500;
    public GameObject[] CounterClockRotations;
    public float CounterClockRotationsMultiplicator = 250;
    private float lastRotation;
    [HideInInspector]
    public bool Inertia;
    [HideInInspector]
    public float InertiaSpeed;
    public float Dampening;
    public float RotationMultiplicator;

    private CircleSpot[] circleSpots;

    public float Rotation
    {
        get { return rotation; }
        set { rotation = value; }
    }

    void Start()
    {
        // Dampening is clamped to the range 0 to 1 because it is the share of inertia speed kept
        // each frame.
        if (Dampening > 1)
        {
            Dampening = 1;
        }
        if (Dampening < 0)
        {
            Dampening = 0;
        }
        circleSpots = GetComponentsInChildren<CircleSpot>();
        lastRotation = Rotation;
        Recalculate();
    }
    void Update()
    {

        if (Inertia)
        {
            Rotation += InertiaSpeed * RotationMultiplicator;
            // This leaves InertiaSpeed multiplied by Dampening. At 0.9 a speed of 5 becomes 4.5,
            // then 4.05, and inertia ends once the speed drops below 0.1. A Dampening of 1 keeps
            // the speed unchanged.
            float Slowdown = InertiaSpeed - InertiaSpeed * Dampening;
            InertiaSpeed -= Slowdown;
            if (Mathf.Abs(0 + InertiaSpeed) < 0.1)
            {
                Inertia = false;
            }
        }
        if (System.Math.Abs(Rotation - lastRotation) > 0.00001f)
        {
            Recalculate();
            SoundManager.Instance.PlayIfDone("SwipeTiles");
            foreach (CircleSpot spot in circleSpots)
            {
                spot.CheckVisibility();
            }
        }
        else
        {
            SoundManager.Instance.Stop("SwipeTiles");
        }
        lastRotation = Rotation;
    }

    [ContextMenu("Recalculate")]
    public void Recalculate()
    {
        // Only the first numPoints children are placed, and any extra children keep their
        // positions.
        for (int i = 0; i < numPoints && i < transform.childCount; i++)
        {
            // theta spreads the points evenly as fractions of a turn. With 4 points and Rotation
            // 0, child 1 gets beta = pi/2, so x = radiusX and y = 0.
            float theta = i * 1.0f / numPoints;
            float beta = (theta + Rotation) * Mathf.PI * 2;
            var x = Mathf.Sin(beta) * radiusX;
            var y = Mathf.Cos(beta) * radiusY;


            if (vertical == true)
            {
                pointPos = new Vector3(x, -y) + transform.position;
            }

            else if (vertical == false)
            {
                pointPos = new Vector3(x, 0, -y) + transform.position;
            }

            transform.GetChild(i).position = (pointPos);
        }
        foreach (GameObject go in AdditionalRotations)
        {
            go.transform.eulerAngles = new Vector3(0, 0, -Rotation * AdditionalRotationMultiplicator);
        }
        foreach(GameObject go in CounterClockRotations)
        {
            go.transform.eulerAngles = new Vector3(0, 0, Rotation * CounterClockRotationsMultiplicator);
        }
        // radiusY is copied after the layout, so the circular shape shows only on the next
        // Recalculate.
        if (isCircular)
        {
            radiusY = radiusX;
        }
    }

}
