/*
 * Plays the title screen. On start it hides the start and exit buttons and tweens the camera to
 * its target. After set delays, it slides the start button up from a hidden height, then the exit
 * button, and plays the logo's first clip before switching it to the second. The start button
 * opens the story scene on the very first press and the map after that; the other buttons toggle
 * music or sound, or quit.
 */
using UnityEngine;
using System.Collections;

public class UI_Intro : MonoBehaviour {

    #region KEYS

    /// <summary>
    /// Stored flag that the first start press sets; while it is false, goMap opens the story scene.
    /// </summary>
    public static string keyShowStory = "story_shown";

    #endregion KEY

    public Camera camera;
    public Vector3 camera_positionToGo;
    public iTween.EaseType camera_easeTypeAnimation;
    public float camera_timeAnimation = 1f;

    public float logo_timeBeforeAnimation = 1.1f;

    public float buttonStart_timeBeforeAnimation = 1.1f;
    public float buttonStart_durationAnimation = 1f;

    public tk2dUIItem buttonStart;
    public tk2dUIItem buttonMusic;
    public tk2dUIItem buttonSound;
    public tk2dUIItem buttonExit;
    
    public GameObject logo;

    public RectCamera buttonRate;
    public RectCamera buttonFacebook;
    public RectCamera buttonGoogle;

    /// <summary>
    /// Visible world width that setCameraZ scales the camera depth toward.
    /// </summary>
    public float sizeWAtZero = 17.5f;
    protected Vector3 positionButtonStart;
    protected Vector3 positionButtonExit;

    /// <summary>
    /// World y at which both buttons start before they slide to their saved positions.
    /// </summary>
    public float yPositionButtonHidden;
    public float timeTweenFirstButton = 1f;
    public float timeTweenSecondButton = 1f;
    public iTween.EaseType easeTypeForButton;

    public void OnDestroy()
    {
        // Any exception during unsubscribing is swallowed, so a button that is already gone does
        // not break teardown.
        try
        {
            buttonStart.OnClick -= goMap;
            buttonSound.OnClick -= toggleSound;
            buttonMusic.OnClick -= toggleMusic;
            buttonExit.OnClick -= exit;
        } catch (System.Exception e) { }
    }

    private void toggleMusic()
    {
        MusicManager.getInstance().ToggleMusic();
        buttonMusic.GetComponent<tk2dSprite>().SetSprite(MusicManager.getInstance().getMusicIsOn() ? "UI_mapmusic_mute" : "UI_mapmusic");
    }

    private void toggleSound()
    {
        MusicManager.getInstance().ToggleSound();
        buttonSound.GetComponent<tk2dSprite>().SetSprite(MusicManager.getInstance().getSoundIsOn() ? "UI_map_soundbutton" : "UI_map_soundbuttonmute");
    }

	// Use this for initialization
	void Start () {
        // Must run before anything moves the buttons, because it saves their placed positions as
        // tween targets and then hides them.
        initButtonStartAndExit();
        buttonStart.OnClick += goMap;
        buttonExit.OnClick += exit;
        buttonSound.OnClick += toggleSound;
        buttonMusic.OnClick += toggleMusic;

        logo.SetActive(false);

        if (camera == null)
        {
            camera = Camera.main;
        }
        iTween.MoveTo(camera.gameObject, iTween.Hash("time", camera_timeAnimation, "position", camera_positionToGo, "easetype", camera_easeTypeAnimation));
        StartCoroutine(playAnimationButton());
        StartCoroutine(playAnimationLogo());
    }

    private void showButton()
    {
        buttonStart.gameObject.SetActive(true);
        buttonExit.gameObject.SetActive(true);
    }

    private void initButtonStartAndExit()
    {
        positionButtonStart = buttonStart.transform.position;        
        positionButtonExit = buttonExit.transform.position;        
        buttonStart.gameObject.SetActive(false);
        buttonExit.gameObject.SetActive(false);
    }

    private void exit()
    {
        Application.Quit();
    }


    private void setCameraZ()
    {
        Camera camera = Camera.main;
        // Get Camera distance to the point to keep aspect ratio
        float dist = Mathf.Abs(camera.transform.position.z);
        // Both points lie on the bottom edge at the camera's depth, so width holds the visible
        // width in world units.
        Vector3 bottomLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, dist));
        Vector3 bottomRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, dist));
        float width = Mathf.Abs(bottomRight.x - bottomLeft.x);

        // A visible width of 35 with sizeWAtZero 17.5 gives 0.5, so a camera at z -10 moves to -5
        // and the visible width shrinks to 17.5.
        float z = sizeWAtZero / width;


        Vector3 new_pos = camera.transform.position;
        new_pos.z *= z;
        camera.transform.position = new_pos;
    }

    private void goMap()
    {   
        // The flag is read before it is set, so only the first press ever, with its default of
        // false, opens the story scene; every later press opens the map.
        bool showStory = StoredInformation.GetBool(keyShowStory, false, false);
        StoredInformation.SetBool(keyShowStory, true);
        if (!showStory)
        {
            Game.instance.switchScene(Game.ID_SCENE_STORY);
        }
        else
        {
            Game.instance.goMap(Game.getInstance().idLevelToShowOnMAp);
        }
    }

    private IEnumerator playAnimationButton()
    {
        yield return new WaitForSeconds(buttonStart_timeBeforeAnimation);
        // Both buttons start at the start button's x and z with y at yPositionButtonHidden, then
        // each tweens to its own saved position.
        Vector3 positionHide = positionButtonStart;
        positionHide.y = yPositionButtonHidden;
        buttonStart.transform.position = positionHide;
        buttonExit.transform.position = positionHide;
        showButton();
        iTween.MoveTo(buttonStart.gameObject, iTween.Hash("position", positionButtonStart, "time", timeTweenFirstButton, "easetype", easeTypeForButton));
        // Waiting for the first tween's duration makes the exit button move only after the start
        // button has arrived.
        yield return new WaitForSeconds(timeTweenFirstButton);
        iTween.MoveTo(buttonExit.gameObject, iTween.Hash("position", positionButtonExit, "time", timeTweenSecondButton, "easetype", easeTypeForButton));        
    }

    private IEnumerator playAnimationLogo()
    {
        yield return new WaitForSeconds(logo_timeBeforeAnimation);
        logo.SetActive(true);
        SmoothMoves.BoneAnimation animation = logo.GetComponent<SmoothMoves.BoneAnimation>();
        animation.Play(0);
        // The logo stays on clip 0 for this computed time before switching to clip 1.
        float timeAnimation = animation.animation.clip.length/ animation.mAnimationClips[0].fps;
        yield return new WaitForSeconds(timeAnimation);
        animation.Play(1);
    }

    public void showWorldMap()
    {
        Destroy(gameObject);
    }
}
