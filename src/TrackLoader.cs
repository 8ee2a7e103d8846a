/*
 * Loading-screen coroutine that waits for the global fade-in and then loads the current event's
 * track scene. Without a Pro licence, it starts an async load and fades out. With one, it holds
 * scene activation, tweens the progress bar toward the load progress every quarter second, and
 * then fades out and loads the scene.
 */
using UnityEngine;
using System.Collections;

public class TrackLoader : MonoBehaviour
{
	private UISlider progressBar;
	
	// Use this for initialization
	System.Collections.IEnumerator Start ()
	{
		// The fade callbacks clear block, and the while loops poll it once per frame.
		bool block = true;
		GlobalUI.FadeIn(()=> {block = false;});
		while(block) yield return null;
		progressBar = GetComponent<UISlider>();
		if(PlayState.current == null)
		{
			Debug.Log ("Null playstate");
		}
		if(PlayState.current.activeEvent ==null)
		{
			Debug.Log ("Null active event");
		}
		
		
		if(!Application.HasProLicense())
		{
			Application.LoadLevelAsync(PlayState.current.activeEvent.track.sceneName);
			block = true;
			GlobalUI.FadeOut(()=> {block = false;});
			while(block) yield return null;
			yield return null;
		}
		else {
			AsyncOperation loader = Application.LoadLevelAsync(PlayState.current.activeEvent.track.sceneName);
			loader.allowSceneActivation = false;
			AbstractGoTween loadTween = null;
			// While activation is held, the progress stops at 0.9, so this loop ends once loading
			// is nearly done.
			while(loader.progress<0.8f)
			{
				if(loadTween!=null&&loadTween.isValid())
				{
					loadTween.destroy();
				}
				// The bar shows at least 0.2; for example, progress 0.05 tweens the bar to 0.2.
				loadTween = Go.to(progressBar,0.25f,new GoTweenConfig().floatProp("value",Mathf.Max(loader.progress,0.2f)));
				Debug.Log ("Loader Progress = "+loader.progress);
				yield return new WaitForSeconds(0.25f);
			}
			loadTween = Go.to(progressBar,0.25f,new GoTweenConfig().floatProp("value",1f));
			yield return new WaitForSeconds(0.25f);
			loader.allowSceneActivation = true;
			
			
			block = true;
			GlobalUI.FadeOut(()=> {block = false;});
			while(block) yield return null;
			
			yield return null;
			Application.LoadLevel(PlayState.current.activeEvent.track.sceneName);
		}	
	}
}
