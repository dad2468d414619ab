/*
 * Scales a toolbar to a share of the visible screen width, pins it to the right edge, fills four
 * counters from saved player data and slides it in or out on each tap. Start does the layout once,
 * stores both local positions, subscribes the click handler and loads the counters. After that,
 * hide and show only tween between those stored positions, and isHidden tells the click handler
 * which way to go.
 */
using UnityEngine;

public class UI_InfoBar : MonoBehaviour
{
    public tk2dTextMesh text_blueGem;
    public tk2dTextMesh text_redGem;
    public tk2dTextMesh text_timeMedal;
    public tk2dTextMesh text_gemTrophy;
    public GameObject toolbar;
    public bool isHidden;
    protected Vector3 positionHide;
    protected Vector3 positionShow;

    public iTween.EaseType animation_easeType;
    public float animation_time;
    public float ratioScreenBarForSize = 0.8f;

    public void initData()
    {
        text_blueGem.text = string.Empty + Assets.Script.LevelSaving.PlayerInformation.Instance().getNumberGems();
        text_redGem.text = string.Empty + Assets.Script.LevelSaving.PlayerInformation.Instance().getNumberRedGemsLeft();
        text_timeMedal.text = string.Empty + Assets.Script.LevelSaving.PlayerInformation.Instance().getNumberMedalTime();
        text_gemTrophy.text = string.Empty + Assets.Script.LevelSaving.PlayerInformation.Instance().getNumberGemTrophy();

        // Commit makes tk2d rebuild each mesh with the text just set.
        text_blueGem.Commit();
        text_redGem.Commit();
        text_timeMedal.Commit();
        text_gemTrophy.Commit();
    }

    public void hide()
    {
        isHidden = true;
        // Stopping the running tween first keeps a half-finished move from fighting the new one on
        // quick taps.
        iTween.Stop(toolbar.gameObject);
        iTween.MoveTo(toolbar.gameObject, iTween.Hash("time", animation_time, "position", positionHide, "easetype", animation_easeType, "islocal", true));
    }

    public void show()
    {
        isHidden = false;
        iTween.Stop(toolbar.gameObject);
        iTween.MoveTo(toolbar.gameObject, iTween.Hash("time", animation_time, "position", positionShow, "easetype", animation_easeType, "islocal", true));
    }

    void Start()
    {
        float dist = Mathf.Abs(this.transform.position.z - Camera.main.transform.position.z);

        Vector3 bottomLeft = Camera.main.ViewportToWorldPoint(new Vector3(0.0f, 0.0f, dist));
        Vector3 topRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, dist));
        float width = Mathf.Abs(bottomLeft.x - topRight.x);

        RectCamera rectCam = toolbar.GetComponent<RectCamera>();
        float widthOld = rectCam.rectangle.width;

        // For example, a 20-unit-wide view and a 10-unit rectangle give 20 × 0.8 / 10 = 1.6, so
        // the scale and the rectangle both grow to match.
        float ratioNewBar = width * ratioScreenBarForSize / widthOld;

        Vector3 scaleTemp = toolbar.transform.localScale;
        scaleTemp *= ratioNewBar;
        toolbar.transform.localScale = scaleTemp;

        rectCam.rectangle.width *= ratioNewBar;
        rectCam.rectangle.height *= ratioNewBar;

        Vector3 positionTemp = toolbar.transform.position;
        // Centres the bar so its right side meets the screen edge.
        positionTemp.x = topRight.x - (rectCam.rectangle.width * 0.5f);
        toolbar.transform.position = positionTemp;

        positionShow = toolbar.transform.localPosition;
        positionHide = positionShow;
        // Hiding shifts the bar right by 90% of its width, so a tenth stays on screen to be tapped
        // again.
        positionHide.x += (rectCam.rectangle.width *0.9f);
        

        toolbar.GetComponent<tk2dUIItem>().OnClick += infoBarClicked;
        initData();
    }
    public void OnDestroy()
    {
        try
        {
            toolbar.GetComponent<tk2dUIItem>().OnClick -= infoBarClicked;
        }
        catch (System.Exception e) { }
    }
    private void infoBarClicked()
    {
        if (!isHidden)
        {
            hide();
        }
        else
        {
            show();
        }
    }
}
