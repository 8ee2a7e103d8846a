using UnityEngine;

/// <summary>
/// Works out how tall the screen is against the wide layout the UI was made for: ratio is 0 on a
/// 16:9 screen and 1 on a 4:3 one, and menus use it to take up the extra height.
/// </summary>
public class UIScaler : MonoBehaviour {
	public static float ratio { get; private set; }

	public float wideAspect = 16f / 9f;
	public float tallAspect = 4f / 3f;

	void Awake() {
		Refresh();
	}

	void Update() {
		Refresh();
	}

	void Refresh() {
		float aspect = (float)Screen.width / Screen.height;
		ratio = Mathf.Clamp01((wideAspect - aspect) / (wideAspect - tallAspect));
	}
}
