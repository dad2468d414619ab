/*
 * Sets the attached text mesh to the localized text for idText once, then removes this component.
 */
using UnityEngine;

public class StaticLocalization : MonoBehaviour
{
	public string idText;

	public void Start()
	{
		gameObject.GetComponent<tk2dTextMesh>().text = LocalizationManager.getInstance().getValue(idText);
		gameObject.GetComponent<tk2dTextMesh>().Commit();
		Destroy(this);

	}
}
