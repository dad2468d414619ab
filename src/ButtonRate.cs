/*
 * Makes its button pulse without end and opens a localized rate-us popup when clicked. rate is
 * static, so it needs no instance of this button.
 */
using UnityEngine;

public class ButtonRate : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GetComponent<tk2dUIItem>().OnClick += buttonClicked;
        // pingPong loops between the original scale and 1.1 on x and y, taking 1.4 seconds each
        // way.
        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1.1f, 1.1f, 1f), "time" ,1.4f, "easetype", iTween.EaseType.easeOutCubic, "looptype", iTween.LoopType.pingPong));
	}

    private void buttonClicked()
    {
        rate();
    }

    public static void rate()
    {
        string link = "market://details?id=com.ixrinex.skyjumper";
        // The title, message and button labels all come from LocalizationManager keys, so each
        // language supplies its own text.
        string yes = LocalizationManager.getInstance().getValue("rate_text_yes");
        string later = LocalizationManager.getInstance().getValue("rate_text_later");
        string no = LocalizationManager.getInstance().getValue("rate_text_no");
        AndroidRateUsPopUp.Create(
            LocalizationManager.getInstance().getValue(R.button_rate),
            LocalizationManager.getInstance().getValue("rate_text"),
            link,
            yes,
            later,
            no);
    }


    void OnDestroy()
    {
        try {
            GetComponent<tk2dUIItem>().OnClick -= buttonClicked;
        } catch (System.Exception e) { }
    }
    
}
