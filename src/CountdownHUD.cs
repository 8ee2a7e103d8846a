using System.Collections;
using UnityEngine;

/// <summary>
/// The pre-race count: shows each number for one interval with a beep, then the go text with a
/// second beep. The coroutine ends as the go text appears, which lets the race start; the panel
/// hides itself a moment later.
/// </summary>
public class CountdownHUD : BaseHUD
{
	public UILabel label;
	public int count = 3;
	public float interval = 1f;
	public string goText = "GO!";
	public float goDuration = 1f;

	public override void Show()
	{
		label.text = string.Empty;
		base.Show();
	}

	public IEnumerator StartCountdown()
	{
		for(int i = count; i > 0; i--)
		{
			label.text = i.ToString();
			AudioManager.Instance.PlaySoundGroup(AudioManager.SoundGroup.fx_race_beep_a);
			yield return new WaitForSeconds(interval);
		}

		label.text = goText;
		AudioManager.Instance.PlaySoundGroup(AudioManager.SoundGroup.fx_race_beep_b);
		StartCoroutine(HideAfterGo());
	}

	IEnumerator HideAfterGo()
	{
		yield return new WaitForSeconds(goDuration);
		Hide();
	}
}
