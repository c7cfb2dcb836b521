/*
 * Tweens the object's local position between two points along an AnimationCurve over duration
 * seconds. MoveIn activates the object and plays from start to end, while MoveOut plays from end
 * to start. Both first refresh the points from the optional start and end transforms. Update
 * advances the tween each frame while isMoving is set. A move that ends at startPosition
 * deactivates the object before the callback runs.
 */
using System;
using UnityEngine;

public class SimpleMovement : MonoBehaviour
{
    public float duration = 0.5f;
    public AnimationCurve movementCurve;

    public Transform start;
    public Transform end;

    [HideInInspector]
    public Vector3 startPosition;
    [HideInInspector]
    public Vector3 endPosition;
    private Vector3 currentStartPosition;
    private Vector3 currentEndPosition;

    public bool isMoving = false;
    public bool lockXAxis;
    public bool lockYAxis;

    public float elapsedTime = 0;
    private Action callback;

    /// <summary>
    /// Reads the world positions of the transforms; when a transform is unassigned, the hidden
    /// field keeps its last value.
    /// </summary>
    public void UpdatePositions()
    {
        if (start != null && start.position != startPosition)
        {
            startPosition = start.position;
        }
        if (end != null && end.position != endPosition)
        {
            endPosition = end.position;
        }
    }

    public void MoveIn()
    {
        gameObject.SetActive(true);

        UpdatePositions();
        Move(startPosition, endPosition, duration, null);
    }

    public void MoveIn(Action callback)
    {
        gameObject.SetActive(true);

        UpdatePositions();
        Move(startPosition, endPosition, duration, callback);
    }

    public void MoveOut()
    {
        UpdatePositions();
        Move(endPosition, startPosition, duration, null);
    }

    public void MoveOut(Action callback)
    {
        UpdatePositions();
        Move(endPosition, startPosition, duration, callback);
    }

    /// <summary>
    /// Overwrites the shared duration and callback, so starting a new move drops the previous
    /// move's callback. The first step is applied at once rather than waiting for Update.
    /// </summary>
    public void Move(Vector3 startPosition, Vector3 endPosition, float duration, Action callback)
    {
        this.currentStartPosition = startPosition;
        this.currentEndPosition = endPosition;
        this.callback = callback;

        this.duration = duration;
        isMoving = true;
        transform.localPosition = startPosition;
        elapsedTime = 0;

        UpdateMovement();
    }

    void Awake()
    {
        isMoving = false;
    }

    void OnEnable()
    {
        // Every enable places the object at startPosition.
        transform.localPosition = startPosition;
    }

    void EndMovement()
    {
        isMoving = false;

        // Compares against the startPosition field, so only a move that ends there, as MoveOut's
        // does, hides the object.
        if (currentEndPosition == startPosition)
        {
            gameObject.SetActive(false);
        }

        if (callback != null)
        {
            callback();
        }
    }

    void UpdateMovement()
    {
        elapsedTime += Time.deltaTime;
        // After 0.25 s of a 0.5 s move the curve is sampled at 0.5; the tween ends only when the
        // curve value is exactly 1.
        float timeNormalized = elapsedTime / duration;
        float curveValue = movementCurve.Evaluate(timeNormalized);

        Vector3 newPos = Vector3.Lerp(currentStartPosition, currentEndPosition, curveValue);
        transform.localPosition = newPos;

        if (curveValue == 1)
        {
            EndMovement();
        }
    }

    void Update()
    {
        if (isMoving)
        {
            UpdateMovement();
        }
    }
}
