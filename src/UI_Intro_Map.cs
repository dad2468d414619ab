/*
 * Shows a two-page intro over the map only the first time the scene starts. The stored flag is set
 * before the intro is built, and on later starts this component is removed. Each click on the
 * intro moves it on: the first click swaps child intro_1 for intro_2, and the second unsubscribes
 * and destroys the intro.
 */
using UnityEngine;

public class UI_Intro_Map : MonoBehaviour {

    public GameObject prefabIntroMap;
    protected GameObject mapIntro;
    public GameObject parent;
    public Vector3 position;
    public Vector3 scale;
    public bool start = true;
    public string keyMapIntro = "key_map_intro";
    public void Start()
    {
        bool introShown = StoredInformation.GetBool(keyMapIntro, false, false);
        StoredInformation.SetBool(keyMapIntro, true);
        if (!introShown)
        {
            mapIntro = Instantiate(prefabIntroMap) as GameObject;
            mapIntro.GetComponent<tk2dUIItem>().OnClick += PassIntro;
            if(parent != null)
            {
                mapIntro.transform.parent = parent.transform;                
            }
            mapIntro.transform.eulerAngles = new Vector3(0, 0, 0);
            mapIntro.transform.localPosition = position;
            mapIntro.transform.localScale = scale;
        }
        else
        {
            // Removes only this component; its game object stays.
            Destroy(this);
        }
    }

    public void PassIntro()
    {
        if (start)
        {
            mapIntro.transform.FindChild("intro_1").gameObject.SetActive(false);
            mapIntro.transform.FindChild("intro_2").gameObject.SetActive(true);
            start = false;
        }
        else
        {
            mapIntro.GetComponent<tk2dUIItem>().OnClick -= PassIntro;
            Destroy(mapIntro.gameObject);
        }
        
    }
}
