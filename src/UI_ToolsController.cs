/*
 * Wires three tk2d buttons to editor actions while the component is enabled. The tools window is
 * toggled open and closed, with toolsBoxClosed tracking its state. The play button switches the
 * editor between playing and editing and turns dragging off during play. Awake hides the window,
 * so it starts closed.
 */
using UnityEngine;

public class UI_ToolsController : MonoBehaviour {

    //Components prefabs created into unity editor
    public tk2dUIItem buttonCreatePrefabDefault;
    public GameObject window;

    public tk2dUIItem buttonToolsBox;
    public tk2dUIItem buttonToolsPlayLevel;
    GameObject currWindow;

  
    public EditorManager editorManager;
    public DragManager dragManager;


    public bool toolsBoxClosed = false;


    private void Awake()
    {
        HideWindow(window);
    }
    /// <summary>
    /// Handlers are added here and removed in OnDisable, so disabling and enabling again does not
    /// attach them twice.
    /// </summary>
    void OnEnable()
    {
        buttonCreatePrefabDefault.OnClick += createPrefab;
        buttonToolsBox.OnClick += OpenToolsBox;

        buttonToolsPlayLevel.OnClick += PlayLevel;


    }

    void PlayLevel()
    {
        // Dragging is turned off while the level plays and back on when it stops.
        if (editorManager.levelIsPlaying)
        {
            dragManager.dragIsActive = true;
            editorManager.stopLevel();
        }
        else
        {
            dragManager.dragIsActive = false;
            editorManager.playLevel();
        }
    }
    void OnDisable()
    {
        buttonCreatePrefabDefault.OnClick -= createPrefab;
        buttonToolsBox.OnClick -= OpenToolsBox;
        buttonToolsPlayLevel.OnClick -= PlayLevel;
    }

    void OpenToolsBox()
    {
        // The flag decides the direction, so each click flips the window between shown and hidden.
        if (toolsBoxClosed)
        {
            Debug.Log("show window");
            ShowWindow(window);
        }
        else
        {
            HideWindow(window);
        }
      
    }
    void createPrefab()
    {
        // Creates the default prefab, then closes the window.
        editorManager.createPrefab(editorManager.getDefaultPrefab());
        HideWindow(window);
    }


    void ShowWindow(GameObject window)
    {
        // The flag is kept in step with the window's active state so the next toggle goes the
        // right way.
        toolsBoxClosed = false;
        this.window.SetActive(true);
    }

    void HideWindow(GameObject window)
    {
        toolsBoxClosed = true;
        this.window.SetActive(false);

    }
}
