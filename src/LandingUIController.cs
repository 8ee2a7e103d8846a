using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UIMenuController))]
public class LandingUIController : MonoBehaviour {
	UIMenuController controller;
	
	void Start () {
		controller = GetComponent<UIMenuController>();
	}

	void OnPressBack() {
		Dialogs.ConfirmQuit(()=>{
			#if UNITY_EDITOR
			StartCoroutine(QuitHack());
			#else
			Application.Quit();
			#endif
		});
	}

	IEnumerator QuitHack() {
		yield return null;
		Application.Quit();
		yield return null;
		Application.Quit ();
	}

    void OnMenuOpen()
    {
        if (!StoreController.Instance.isFetching && !StoreController.Instance.hasProductData)
        {
            StoreController.Instance.Fetch();
        }
    }

	public void OnLeague() {
		TitleUI.LeagueSelect();
	}

	public void OnOptions() {
		GlobalUI.Options();
	}

	public void OnCredits() {
		GlobalUI.Credits ();
	}

	public void OnMoreGames() {
        AdController.Instance.ShowMoreGames();
	}

	public void OnAchievements() {
        GameSocialController.Instance.CheckAuthentication(ok=>{
            if (ok) {
                AchievementController.Instance.ShowAchievements(); 
            }
        });
	}

	public void OnQuit() {
        OnPressBack();
	}
}
