/*
 * Turns touch 0 into at most one directional press per touch, held for a single frame, and keeps a
 * normalised drag direction in currentPoint while the touch lasts. Update sets this state each
 * frame, and the onPress methods and getCurrentTouch only read it. When there is no touch,
 * resetValues drops tracking, so a touch first seen past its Began phase is ignored.
 */
using UnityEngine;
using System;

/// <summary>
/// Reads swipes from touch 0: once it is dragged swipeLength pixels from where it began, the
/// longer axis gives one press for one frame. currentPoint follows the drag direction.
/// </summary>
[Serializable]
public class gameInput : MonoBehaviour
{
    public Vector2 currentPoint;

    public float swipeLength;

    private Vector2 beganPosition;

    private bool tracking;

    private bool swiped;

    private Vector2 pressed;

    public gameInput()
    {
        swipeLength = 50;
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        // Cleared every frame, so a press is seen in one frame only.
        pressed = Vector2.zero;
        if (Input.touchCount == 0)
        {
            resetValues();
            return;
        }
        Touch touch = Input.GetTouch(0);
        if (touch.phase == TouchPhase.Began)
        {
            beganPosition = touch.position;
            tracking = true;
            // swiped is cleared only when a touch begins, so one touch gives at most one press.
            swiped = false;
        }
        if (!tracking)
        {
            return;
        }
        Vector2 drag = touch.position - beganPosition;
        currentPoint = (drag == Vector2.zero || touch.phase == TouchPhase.Ended) ? Vector2.zero : drag.normalized;
        if (!swiped && Vector2.Distance(touch.position, beganPosition) >= swipeLength)
        {
            swiped = true;
            // Ties go horizontal: a drag of (40, 40), 56.6 pixels long, presses right.
            if (Mathf.Abs(drag.x) >= Mathf.Abs(drag.y))
            {
                pressed = drag.x > 0 ? Vector2.right : -Vector2.right;
            }
            else
            {
                pressed = drag.y > 0 ? Vector2.up : -Vector2.up;
            }
        }
    }

    public virtual bool onPressUp()
    {
        return pressed == Vector2.up;
    }

    public virtual bool onPressDown()
    {
        return pressed == -Vector2.up;
    }

    public virtual bool onPressLeft()
    {
        return pressed == -Vector2.right;
    }

    public virtual bool onPressRight()
    {
        return pressed == Vector2.right;
    }

    public virtual bool onPressAnyInput()
    {
        return pressed != Vector2.zero;
    }

    public virtual Vector2 getCurrentTouch()
    {
        return currentPoint;
    }

    public virtual void resetValues()
    {
        tracking = false;
        pressed = Vector2.zero;
        currentPoint = Vector2.zero;
    }

    public virtual void Main()
    {
    }
}
