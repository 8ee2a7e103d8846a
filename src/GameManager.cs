/*
 * Draws a full-screen immediate-mode GUI row with a single Options button, which calls
 * GlobalUI.Options.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
	}

	bool GameButton(string label)
	{
		// Each button is a fifth of the screen wide and half of its height.
		return GUILayout.Button(label, GUILayout.Width(Screen.width * 0.2f), GUILayout.Height(Screen.height * 0.5f));
	}

	void OnGUI()
	{		
		GUILayout.BeginArea(new Rect(0f,0f, Screen.width, Screen.height));
		GUILayout.BeginHorizontal();
		

		if ( GameButton("Options") )
		{
			GlobalUI.Options();
		}

		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
}
