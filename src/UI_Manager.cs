/*
 * Turns raw touches into taps and a slide gesture. Update stores each new touch by finger ID with
 * the object a raycast hit, refreshes moving touches and, on release, calls IClick on that object
 * when end reports a click. It then averages the remaining touches' deltas and steps a
 * NONE/START/UPDATE/STOP state, reporting each step through OnSlide.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Script.LevelSaving;

public class UI_Manager : MonoBehaviour
{
    public IDictionary<int, MyTouch> touches = new Dictionary<int, MyTouch>();
    public TouchGestureState currentSlideState = TouchGestureState.NONE;
    public delegate void OnSlideEvent(TouchGestureState state, Vector2 move);
    public event OnSlideEvent OnSlide;
    public float temp;
    private bool mouseCurrentState = false;

    // Update is called once per frame
    void Update()
    {

        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch currentTouch = Input.GetTouch(i);
            TouchPhase m_Phase = currentTouch.phase;
            // Add throws on a duplicate finger ID, and later phases index by it, so each ID needs
            // a Began entry before it moves or ends.
            if (m_Phase.Equals(TouchPhase.Began))
            {
                RaycastHit hit = new RaycastHit();
                if (Physics.Raycast(Camera.main.ScreenPointToRay(currentTouch.position), out hit, 9999))
                {
                    touches.Add(currentTouch.fingerId, new MyTouch(currentTouch, hit.collider.gameObject));
                }
                else
                {
                    touches.Add(currentTouch.fingerId, new MyTouch(currentTouch));
                }
            }
            else if (m_Phase.Equals(TouchPhase.Moved) || m_Phase.Equals(TouchPhase.Stationary))
            {
                touches[currentTouch.fingerId].update(currentTouch);
            }
            else
            {
                // Ended and Canceled both land here. end is false when nothing was hit at the
                // start, so touching is non-null below.
                bool isClick = touches[currentTouch.fingerId].end(currentTouch);
                if (isClick)
                {
                    IClick click = touches[currentTouch.fingerId].touching.GetComponent(typeof(IClick)) as IClick;
                    if (click != null)
                    {
                        click.clicked(currentTouch.position);
                    }
                }
                // The touch is dropped before averaging, so a finger lifted this frame adds
                // nothing to the slide.
                touches.Remove(currentTouch.fingerId);
            }
        }

        Vector2 move = Vector2.zero;
        int countMove = 0;
        foreach (MyTouch currentMyTouch in touches.Values)
        {
            move += currentMyTouch.getDeltaPosition();
            countMove++;
        }
        // For example, deltas (-10, 0) and (-4, 2) average to (-7, 1). The first frame with
        // touches sends START, and later frames send UPDATE.
        if (countMove > 0)
        {
            move /= countMove;
            if (currentSlideState.Equals(TouchGestureState.STOP) || currentSlideState.Equals(TouchGestureState.NONE))
            {
                setStateSlide(TouchGestureState.START, move);
            }
            else if (currentSlideState.Equals(TouchGestureState.START) || currentSlideState.Equals(TouchGestureState.UPDATE))
            {
                setStateSlide(TouchGestureState.UPDATE, move);
            }
        }
        else if ((currentSlideState.Equals(TouchGestureState.START) || currentSlideState.Equals(TouchGestureState.UPDATE)))
        {
            setStateSlide(TouchGestureState.STOP, Vector2.zero);
        }
    }

    private void setStateSlide(TouchGestureState touchGestureState, Vector2 vector)
    {
        currentSlideState = touchGestureState;
        if (OnSlide != null)
        {
            OnSlide(touchGestureState, vector);
        }
    }

    public Vector2 lastMousePosition
    {
        set;
        get;
    }


    public enum TouchGestureState
    {
        NONE, START, UPDATE, STOP
    }

    /// <summary>
    /// Holds one finger's state between frames, including the object it began on and its latest
    /// movement.
    /// </summary>
    public class MyTouch
    {
        public Touch touch;
        public Vector2 startPosition;
        public GameObject touching;
        public float time;
        public Vector2 deltaPosition;

        public MyTouch(Touch touch, GameObject touching = null)
        {
            this.time = Time.time;
            this.touch = touch;
            this.startPosition = touch.position;
            this.touching = touching;
        }

        internal bool end(Touch t)
        {
            this.touch = t;
            
            if (this.touching != null)
            {
                RaycastHit hit = new RaycastHit();
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 9999))
                {
                    // It is a click only when the release raycast hits the same object as the one
                    // hit at the start.
                    return hit.collider.gameObject == touching;
                }
            }
            return false;
        }

        internal void update(Touch t)
        {
            // The delta is old minus new, so it points against the finger's motion: moving from
            // (100, 50) to (110, 50) gives (-10, 0), and a Stationary frame sets it to zero.
            deltaPosition = this.touch.position - t.position;
            this.touch = t;
        }

        internal Vector2 getDeltaPosition()
        {
            return deltaPosition;
        }

        internal Vector2 fromStart()
        {
            return this.touch.position - startPosition;
        }
    }


}
