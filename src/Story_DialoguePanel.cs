/*
 * The story scenes' dialogue panel: Read shows it with the line's text.
 */
using UnityEngine;

public class Story_DialoguePanel : MonoBehaviour
{
    public tk2dTextMesh text;

    public void Read(string line)
    {
        gameObject.SetActive(true);
        text.text = line;
        text.Commit();
    }
}
