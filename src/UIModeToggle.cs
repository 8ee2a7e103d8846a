using UnityEngine;

/// <summary>
/// A mode button's selected look: its selected and unselected objects follow setSelected.
/// </summary>
public class UIModeToggle : MonoBehaviour
{
	public GameObject selectedObject;
	public GameObject unselectedObject;

	public void setSelected(bool selected)
	{
		if (selectedObject) selectedObject.SetActive(selected);
		if (unselectedObject) unselectedObject.SetActive(!selected);
	}
}
