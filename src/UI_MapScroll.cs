/*
 * Turns slide gestures into camera movement over a level map, keeps the camera's view inside the
 * map's rectangle, and manages the level buttons shown on the map. Awake must run first: init
 * subscribes to the UI manager's slide event, then sizes the view rectangle and scales the
 * camera's depth to the map's width, and Awake then places the camera. During a drag, managerSlide
 * converts the finger's pixel movement into world units and calls scroll. After release, Update
 * keeps calling scroll with a shrinking speed until it is tiny. Every move re-centres
 * rectCameraLimit on the camera and pushes the camera back when that rectangle leaves the map.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using System.Linq;

using Assets.Script.LevelSaving;
using Assets.Script.Utils;

public class UI_MapScroll : MonoBehaviour
{
    /// <summary>
    /// Keyed by level id. It is filled only through saveLevelButton and read through
    /// getLevelButton.
    /// </summary>
    [HideInInspector]
    /// <summary>
    /// Dictionary downloaded from server.
    /// </summary>
    public IDictionary<int,UI_ButtonLevel> buttonsDictionary = new Dictionary<int, UI_ButtonLevel>();

    // the game object containing the links that connect level buttons
    public List<PathButtons> paths = new List<PathButtons>();
    
    // the root object of the map
    public GameObject map;

    /// <summary>
    /// init dereferences this during Awake, so it must be assigned before the component wakes.
    /// </summary>
    [HideInInspector]
    public UI_Manager managerScroll;
    // where all level buttons are located?
    public GameObject listButtonContainer;
    
    // the scroll speed
    public Vector2 scrollM = Vector2.zero;

    // the link between the world' type and the tip of the level
    public List<LinkAndTexture> linkAndTexture = new List<LinkAndTexture>();
    
    public AudioClip audioClipSoundMap;

    public WorldLevelManager worldAndLevelManager;
    /// <summary>
    /// Static, so all instances share it; scroll sets it to true only while the latest step is
    /// large enough to count as a real scroll.
    /// </summary>
    public static bool SCROLLING = false;
    /// <summary>
    /// Holds the last gesture state from managerSlide; Update applies inertia only while it is
    /// STOP.
    /// </summary>
    protected UI_Manager.TouchGestureState stateGesture;

    // the current camera's speed
    public Vector2 currentSpeed;
    public Camera myCamera;
    /// <summary>
    /// Its size comes from initCameraLimit, and its centre is moved onto the camera before every
    /// bounds check.
    /// </summary>
    public Rect rectCameraLimit;
    public Rect tempRectInside;
    public Rect tempRectboundaries;

    public GameObject path;

    /// <summary>
    /// Position de la première carte au début.
    /// </summary>
    public Vector2? positionBegin;
    
    /// <summary>
    /// Walks only the buttons listed under paths, not the dictionary or the container, and skips
    /// null buttons or items.
    /// </summary>
    public void enableButtons(bool enable) {

        foreach (PathButtons t in paths) {
            foreach (UI_ButtonLevel b in t.buttons) {
                if (b != null && b.ui_item != null) {
                    b.ui_item.enabled = enable;
                }
            }
        }
    }
    
    /// <summary>
    /// Saves the level button from the specified idLevel to dictionary for further instantiating.
    /// </summary>
    /// <param name="idLevel">The identifier level.</param>
    /// <param name="button">The button.</param>
    public void saveLevelButton(int idLevel, UI_ButtonLevel button) {
        // Dictionary.Add throws on a duplicate id, so a second save for the same level does not
        // replace the first.
        buttonsDictionary.Add(idLevel, button);
    }
    
    /// <summary>
    /// Gets the level button from dictionary (downloaded from server).
    /// </summary>
    /// <param name="idLevel">The identifier level.</param>
    /// <returns></returns>
    public UI_ButtonLevel getLevelButton(int idLevel) {
        // A missing id raises KeyNotFoundException, which is caught so the caller receives null.
        try {
            return buttonsDictionary[idLevel];
        } catch (Exception) {
            return null;
        }
    }
    
    /// <summary>
    /// Gets the buttons.
    /// </summary>
    /// <returns>list</returns>
    public List<UI_ButtonLevel> getButtons() {

        List<UI_ButtonLevel> sortedButtonList = new List<UI_ButtonLevel>();
        // GetComponentsInChildren without arguments returns only active components, so hidden
        // buttons are left out.
        sortedButtonList.AddRange(listButtonContainer.GetComponentsInChildren<UI_ButtonLevel>());
        
        // Ascending by ID; List.Sort is unstable, so buttons with equal IDs may come back in any
        // order.
        sortedButtonList.Sort(delegate(UI_ButtonLevel x, UI_ButtonLevel y)
        {
            return x.ID.CompareTo(y.ID);
        });
        return sortedButtonList;
    }


    /// <summary>
    /// With no stored start, the fallback (-5, -10) becomes (-5, -11.4) after setCameraPosition's
    /// vertical offset, before any bounds correction.
    /// </summary>
    void Awake() {
        init();
        if(positionBegin.HasValue)
        {
            setCameraPosition(this.positionBegin.Value, false);
        }
        else{
            // set camera position
            setCameraPosition(new Vector2(-5f, -10f),false);
        }
    }

    public void show() {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Serializable so Unity shows and saves these entries in the inspector.
    /// </summary>
    [System.Serializable]
    public class PathButtons {
        public int pathLevelID;
        public PathLevel path;
        public GameObject buttonsContainer;
        public iTweenPath pathTween;
        public List<UI_ButtonLevel> buttons ;
    }

    [Serializable]
    public class LinkAndTexture {
        public WorldType worldType;
        public GameObject root_open;
        public GameObject root_locked;
    }
    
    public void init() {

        // handle gestures event
       managerScroll.OnSlide -= new UI_Manager.OnSlideEvent(managerSlide);
       // The removal just above keeps this handler attached once, even if init runs more than
       // once.
       managerScroll.OnSlide += new UI_Manager.OnSlideEvent(managerSlide);
       Debug.Log("MAP SCROLL INIT !");
        // The second call measures the view again at the depth the first call set, so
        // rectCameraLimit matches the scaled camera.
        initCameraLimit();
        initCameraLimit();
                
    }

    public void Update() {

        if (stateGesture.Equals(UI_Manager.TouchGestureState.STOP)) {

            // Inertia stops once the speed's length falls to about 0.14 (squared 0.02).
            if (currentSpeed.SqrMagnitude() > 0.02f) {

                // At 60 fps the factor is 0.98 × 0.97 ≈ 0.95 per frame, and slower frame rates are
                // clamped to the same factor. At 120 fps it is 0.98 × 0.5 = 0.49, so decay per
                // frame depends on frame time.
                currentSpeed *= 0.98f * Mathf.Clamp(Time.deltaTime * 60, 0, 0.97f);

                scroll(currentSpeed);
            }

        }

        
    } 
    
    /// <summary>
    /// Manages the slide event from manager_ui.
    /// </summary>
    /// <param name="state">The state.</param>
    /// <param name="move">The moving distance.</param>
    void managerSlide(UI_Manager.TouchGestureState state, Vector2 move) {
        // The state is stored even when there is no movement, so a STOP starts the inertia in
        // Update.
        stateGesture = state;
        if(state.Equals(UI_Manager.TouchGestureState.UPDATE)) {
            
            // Pixels become world units. For example, with a view 10 units wide on a
            // 1000-pixel-wide screen, a 50-pixel drag moves 0.5 units.
            move.x = rectCameraLimit.width*move.x/Screen.width;
            move.y = rectCameraLimit.height*move.y/Screen.height;
            
            currentSpeed = move;
            scroll(move);
        }
    }

    /// <summary>
    /// Measures the visible world rectangle at the camera's current depth, stores it and returns
    /// it, without moving the camera.
    /// </summary>
    public Rect rectCameraAtZero() {

        myCamera = Camera.main;

        // z position of the camera 
        float distance;

        // Return he low-left corner, low-right corner, and upper-left corner of map
        Vector3 lowLeftM, lowRiM, highLeftM;

        // The camera sits at negative z, so this distance projects the viewport corners onto the
        // world plane z = 0.
        distance = -myCamera.transform.position.z;

        lowLeftM = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distance));
        lowRiM = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, distance));

        highLeftM = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, distance));

        return rectCameraLimit =  new Rect(lowLeftM.x, lowLeftM.y,Mathf.Abs(lowRiM.x - lowLeftM.x), Mathf.Abs(lowLeftM.y - highLeftM.y));
    }

    public void initCameraLimit() {

        myCamera = Camera.main;

        // z position of the camera 
        float distance;

        // Return he low-left corner, low-right corner, and upper-left corner of map
        Vector3 lowLeftM, lowRiM, highLeftM;

        distance = -myCamera.transform.position.z;

        lowLeftM = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distance));
        lowRiM = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, distance));

        highLeftM = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, distance));

        // create the rect limit area
        rectCameraLimit = new Rect(lowLeftM.x, lowLeftM.y, Mathf.Abs(lowRiM.x - lowLeftM.x), Mathf.Abs(lowLeftM.y - highLeftM.y));

        // get the size of the map
        Rect mapRect = map.GetComponent<RectCamera>().rectangle;

        // For example, a map 40 units wide seen through a view 10 units wide gives 4, so the
        // camera moves four times farther away and a perspective view widens to 40 units.
        float rapport = mapRect.width / rectCameraLimit.width;

        Vector3 cameraPosition = myCamera.transform.position;

        cameraPosition.z *= rapport;

        myCamera.transform.position = cameraPosition;
    }

    public Vector2 RectOutOfCamera(Rect rect, float zPosition) {
        rectCameraLimit.center = myCamera.transform.position;

        return Vector2.zero;
    }

    public Vector2 RectOutOfCamera(Rect rect) {
        rectCameraLimit.center = myCamera.transform.position;

        return Vector2.zero;
    }

    /// <summary>
    /// Debug draw the specified rect.
    /// </summary>
    public void debugDrawRect(Rect rect, float zPosition = 0, Color color = new Color()) {
        Vector3 bottomLeft = new Vector3(rect.xMin, rect.yMin, zPosition);
        Vector3 bottomRight = new Vector3(rect.xMax, rect.yMin, zPosition);
        Vector3 topRight = new Vector3(rect.xMax, rect.yMax, zPosition);
        Vector3 topLeft = new Vector3(rect.xMin, rect.yMax, zPosition);
        
        // Debug.DrawLine with no duration shows for one frame in the Scene view; the default
        // colour is transparent black.
        Debug.DrawLine(bottomLeft, bottomRight, color);
        Debug.DrawLine(topRight, topLeft, color);

        Debug.DrawLine(bottomLeft, topLeft, color);
        Debug.DrawLine(topRight, bottomRight, color);
    }
    
    public void debugCameraLimit() {
        rectCameraLimit.center = myCamera.transform.position;
        debugDrawRect(rectCameraLimit, 0.0f, Color.white);
    }

    public void scroll(Vector2 scroll) {
        
        this.scrollM = scroll;

        // At 60 fps (deltaTime ≈ 0.0167), a step counts as scrolling when its length is over about
        // 0.18.
        SCROLLING = scrollM.magnitude * Time.deltaTime * 1000 > 3f;
        
        currentSpeed = scroll;
        
        // Translate moves in the camera's local space by default, which matches world x and y only
        // while the camera is not rotated.
        myCamera.transform.Translate(scroll);
        // The bounds are enforced after every step, including each inertia step from Update.
        setCameraInBound();
    }

    // Set this camera is in bound (into the base rectangle)
    private void setCameraInBound() {
        
        rectCameraLimit.center = myCamera.transform.position.toVector2();
        Rect mapBound = map.GetComponent<RectCamera>().rectangle;
        
        debugDrawRect(mapBound, 0, Color.green);
        
        Vector2 offset;

        // When the view sticks out of the map, RectInside supplies the offset that the camera is
        // translated by.
        if (!RectExtend.RectInside(rectCameraLimit, mapBound,out offset)) {
            debugDrawRect(rectCameraLimit, 0, Color.red);
            myCamera.transform.Translate(offset);
        } else {
            debugDrawRect(rectCameraLimit, 0, Color.green);
        }
    }

    /// <summary>
    /// Keeps only the x and y extents of the Bounds and drops z.
    /// </summary>
    Rect boundsToRect(Bounds b) {
        return new Rect(b.min.x, b.min.y, b.size.x, b.size.y);
    }

    /// <summary>
    /// Sets the new position of the camera
    /// </summary>
    /// <param name="newPos">The new position.</param>
    internal void setCameraPosition(Vector3 newPos, bool tween=true) {
        Transform camT = myCamera.transform;
        Vector3 origin = camT.position ;
        // Depth is kept; the target is shifted 1.4 units down before the bounds check.
        Vector3 result = new Vector3(newPos.x, newPos.y, camT.position.z) + new Vector3(0f,-1.4f);
        // The camera is moved to the target first so the bounds check measures the view at the
        // destination.
        camT.position = result;
        rectCameraLimit.center = myCamera.transform.position.toVector2();
        Rect mapBound = map.GetComponent<RectCamera>().rectangle;
        debugDrawRect(mapBound, 0, Color.green);
        

        Vector2 offset;

        if (!RectExtend.RectInside(rectCameraLimit, mapBound,out offset)) {
            debugDrawRect(rectCameraLimit, 0, Color.red);
            result +=  offset.toVector3();
        } else {
            debugDrawRect(rectCameraLimit, 0, Color.green);
        }

        if (tween) {
            // The start point is restored so iTween animates from where the camera was to the
            // corrected target over 0.3 seconds.
            camT.position = origin;
            iTween.MoveTo(myCamera.gameObject, iTween.Hash("time", 0.3f, "position",result, "easeType", iTween.EaseType.easeInOutCubic));            
        } else {
            myCamera.transform.position = result ;
        }
    }

    /// <summary>
    /// Gets the links based on the specified world type.
    /// </summary>
    /// <returns></returns>
    public GameObject getLinks(WorldType world,bool isLocked) {
        try {
            // Find returns null when no entry matches, so reading its root throws, and the catch
            // below turns that into null.
            LinkAndTexture lat= this.linkAndTexture.Find(delegate(LinkAndTexture item) {
                                                            return item.worldType == world;
                                                        });
            if(isLocked==true)
                return lat.root_locked;
            else
                return lat.root_open;
        } catch(Exception) {
            return null;
        }
    }

    /// <summary>
    /// Sets the first map position. 
    /// With server, the target position is calculated from next level pending for user to play.
    /// </summary>
    /// <param name="vector2">The vector2.</param>
    internal void setPositionBegin(Vector2 vector2) {
        // Stored so that Awake uses it if this runs before Awake. The camera also jumps there at
        // once, without animation.
        this.positionBegin = vector2;
        setCameraPosition(vector2.toVector3(), false);
    }
}
