// Stand-in for tk2dTextMesh (2D Toolkit plug-in): text and colours; the screen shows the text as of
// the last Commit (Awake commits the text the object was built with).
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
    public Color color2 = Color.white;
    public bool useGradient;

    /// <summary>What the mesh shows: the text at the last Commit.</summary>
    public string CommittedText { get; private set; } = "";

    void Awake()
    {
        Commit();
    }

    public void Commit()
    {
        CommittedText = text ?? "";
    }
}
