/*
 * Lets a sprite be picked up, dragged and dropped using the global touch events from EventManager.
 * A touch beginning lifts the object slightly and records its position as the move-back point.
 * Touch movement shifts it by the scaled touch delta within the lock rules. A touch ending drops
 * it, reports the net displacement and, when moveBack is set, snaps it back in x and y. Touches
 * are not hit-tested here, so every enabled instance with canBeMovedAround reacts to any touch
 * while the static dragAndDropDisabled is false.
 */
using UnityEngine;

public class SimpleDragAndDrop : MonoBehaviour
{
    public delegate void DraggedEvent(SimpleDragAndDrop dragAndDropScript, Vector2 movementDelta);
    public event DraggedEvent onDraggedEvent;

    public delegate void DropEvent(Vector2 movementDelta);
    public event DropEvent onDropEvent;

    /// <summary>
    /// Static, so setting it freezes dragging on every instance at once.
    /// </summary>
    public static bool dragAndDropDisabled = false;

    public bool canBeMovedAround;
    /// <summary>
    /// Offset along the object's own y axis, applied on lift and undone on drop.
    /// </summary>
    public float onTouchLiftAmount = 0.04f;
    public float touchFactor = 0.005f;
    public bool moveBack = true;

    /// <summary>
    /// Subtracted from the sprite's alpha on lift and added back on drop; a value of 0 turns the
    /// effect off.
    /// </summary>
    public float onTouchOpacityAmountOffset;
    public bool lockHorizontalMovement;
    public bool lockVerticalMovement;
    public bool lockLeftMovement;
    public bool lockRightMovement;

    public SpriteRenderer opacitySpriteRenderer;

    /// <summary>
    /// While the object rests it is moved straight to the new point. While it is lifted with
    /// updatePosition set, the drag offset is kept: an old point of (1,0,0), a current position of
    /// (1.5,0.04,0) and a new point of (2,0,0) put it at (2.5,0.04,0). A stored point of exactly
    /// zero skips this shift.
    /// </summary>
    public void SetMoveBackPosition(Vector3 moveBackPosition, bool updatePosition = false)
    {
        if (isLifted == false)
        {
            transform.localPosition = moveBackPosition;
        }
        else if (updatePosition && this.moveBackPosition != Vector3.zero)
        {
            transform.localPosition = moveBackPosition + (transform.localPosition - this.moveBackPosition);
        }

        this.moveBackPosition = moveBackPosition;
    }

    public void SetMoveBackPosition()
    {
        moveBackPosition = transform.localPosition;
    }

    public Vector3 GetMoveBackPosition()
    {
        return moveBackPosition;
    }

    public float DragDistance()
    {
        return Vector3.Distance(moveBackPosition, transform.localPosition);
    }

    void Start()
    {
        moveBackPosition = transform.localPosition;

        if (opacitySpriteRenderer == null)
        {
            opacitySpriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();
        }
    }

    void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable keeps disabled or destroyed
        // objects out of the static event lists.
        EventManager.onTouchMovedEvent += TouchMoved;
        EventManager.onTouchBeganEvent += TouchBegan;
        EventManager.onTouchEndedEvent += TouchEnded;
        EventManager.onTouchCanceledEvent += CancelTouch;
    }

    void OnDisable()
    {
        EventManager.onTouchMovedEvent -= TouchMoved;
        EventManager.onTouchBeganEvent -= TouchBegan;
        EventManager.onTouchEndedEvent -= TouchEnded;
        EventManager.onTouchCanceledEvent -= CancelTouch;
    }

    void SetToTouchOpacity()
    {
        if (onTouchOpacityAmountOffset != 0 && opacitySpriteRenderer != null)
        {
            opacitySpriteRenderer.color = new Color(opacitySpriteRenderer.color.r, opacitySpriteRenderer.color.g,
                                                    opacitySpriteRenderer.color.b, opacitySpriteRenderer.color.a - onTouchOpacityAmountOffset);
        }
    }

    void RemoveTouchOpacity()
    {
        if (onTouchOpacityAmountOffset != 0 && opacitySpriteRenderer != null)
        {
            opacitySpriteRenderer.color = new Color(opacitySpriteRenderer.color.r, opacitySpriteRenderer.color.g,
                                                    opacitySpriteRenderer.color.b, opacitySpriteRenderer.color.a + onTouchOpacityAmountOffset);
        }
    }

    void Lift()
    {
        if (isLifted == false)
        {
            isLifted = true;
            // The move-back point is captured again on every lift, replacing any point set by
            // SetMoveBackPosition while the object rested.
            moveBackPosition = transform.localPosition;
            // Kept separately so the drop delta is measured from where this drag began, even if
            // SetMoveBackPosition moves the target during the drag.
            previousMoveBackPosition = moveBackPosition;
            transform.Translate(new Vector3(0, onTouchLiftAmount, 0));

            SetToTouchOpacity();
        }
    }
    
    void Drop(bool sendEvent = true)
    {
        if(isLifted)
        {
            isLifted = false;
            // The lift is undone before the event fires, so the reported delta is measured at
            // resting height.
            transform.Translate(new Vector3(0, -onTouchLiftAmount, 0));

            RemoveTouchOpacity();

            if (sendEvent)
            {
                SendDropEvent(transform.localPosition - previousMoveBackPosition);
            }

            if (moveBack)
            {
                // Only x and y snap back; z keeps its current value.
                transform.localPosition = new Vector3(moveBackPosition.x, moveBackPosition.y, transform.localPosition.z);                
            }
        }
    }

    /// <summary>
    /// Cancels the x part of the offset from the move-back point in a locked direction: with the
    /// point at x=1 and lockLeftMovement set, x=0.8 comes back as x=1. y is never clamped here.
    /// </summary>
    Vector3 GetClampedPositionInAllowedZone(Vector3 position)
    {
        Vector3 diff = position - moveBackPosition;

        if (lockLeftMovement && diff.x < 0)
        {
            position -= new Vector3(diff.x, 0, 0);
        }
        
        if (lockRightMovement && diff.x > 0)
        {
            position -= new Vector3(diff.x, 0, 0);
        }

        return position;
    }

    void ClampPositionInAllowedZone()
    {
        transform.localPosition = GetClampedPositionInAllowedZone(transform.localPosition);
    }

    bool CanBeMovedAround()
    {
        return canBeMovedAround && !dragAndDropDisabled;
    }

    void TouchBegan(Vector2 position)
    {
        if (CanBeMovedAround())
        {
            Lift();
        }
    }

    void TouchEnded(Vector2 position)
    {
        if (CanBeMovedAround())
        {
            Drop();
        }
    }

    void CancelTouch()
    {
        if (CanBeMovedAround())
        {
            // A cancelled touch drops without firing onDropEvent, though moveBack still applies.
            Drop(false);
        }
    }

    void TouchMoved(Vector2 position, Vector2 movementDelta)
    {
        if (CanBeMovedAround() && isLifted)
        {
            // The delta is inverted and scaled: a delta of (100, 0) with touchFactor 0.005 moves
            // the object by -0.5 in x.
            Vector3 newPos = transform.localPosition
                             + new Vector3(!lockHorizontalMovement ? -movementDelta.x * touchFactor : 0,
                                          !lockVerticalMovement ? -movementDelta.y * touchFactor : 0,
                                          0);
            newPos = GetClampedPositionInAllowedZone(newPos);
            // The dragged event carries the movement after clamping, so a step that is fully
            // locked reports zero.
            Vector3 movement = newPos - transform.localPosition;
            transform.localPosition = newPos;

            SendDraggedEvent(movement);
        }
    }


    void SendDropEvent(Vector2 movementDelta)
    {
        if (onDropEvent != null)
        {
            onDropEvent(movementDelta);
        }
    }

    void SendDraggedEvent(Vector2 movementDelta)
    {
        if (onDraggedEvent != null)
        {
            onDraggedEvent(this, movementDelta);
        }
    }

    /// <summary>
    /// Public so other code can tell whether a drag is in progress; only Lift and Drop change it in
    /// this class.
    /// </summary>
    public bool isLifted;
    private Vector3 moveBackPosition;
    private Vector3 previousMoveBackPosition;
}
