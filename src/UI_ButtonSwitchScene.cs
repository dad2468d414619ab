/*
 * Clicking the attached tk2dUIItem switches to scene SCENE_ID through Game. The handler is added
 * at Start and removed on destroy.
 */
using UnityEngine;

public class UI_ButtonSwitchScene : MonoBehaviour
{
    public int SCENE_ID = 1;
    private void Start()
    {
        GetComponent<tk2dUIItem>().OnClick += GoStory;
    }
    public void GoStory()
    {
        Game.getInstance().switchScene(SCENE_ID);
    }
    public void OnDestroy()
    {
        GetComponent<tk2dUIItem>().OnClick -= GoStory;
    }
}
