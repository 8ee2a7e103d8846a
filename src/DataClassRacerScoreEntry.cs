/*
 * Holds one racer's scoreboard entry and turns its live place and race time into label text. The
 * Update coroutine rewrites both labels every half second until the racer has finished.
 */
using UnityEngine;
using System.Collections;

public class DataClassRacerScoreEntry
{
	public string name;
	public Racer racer;
	public int rank;
	public float score;
	
	public DataClassRacerScoreEntry()
	{
	}
	
	public string GetPositionString()
	{
		string suffix = "th";
		
		// Only places 1, 2 and 3 get their own suffix; every other place keeps "th".
		switch(racer.PositionInRace){
		case 1:
			suffix = "st";
			break;
		case 2:
			suffix = "nd";
			break;
		case 3:
			suffix = "rd";
			break;
		}
		
		return string.Format("{0}[sup]{1}[/sup]", racer.PositionInRace, suffix);
	}
	
	public string GetTimeString()
	{
		System.TimeSpan t = System.TimeSpan.FromSeconds(racer.RaceTime);
		int minutes = t.Minutes;
		int seconds = t.Seconds;
		// Milliseconds 0 to 999 become hundredths 0 to 99. For example, 83.456 s formats as
		// "1:23:45".
		int msScaled = t.Milliseconds/10;
		if(msScaled >= 100){
			seconds ++;
			msScaled = 0;
		}
		
		return string.Format("{0}:{1:00}:{2:00}",minutes, seconds, msScaled);
	}
	
	internal IEnumerator Update (GameObject gameObject, ControlLabel timeLabel, ControlLabel posLabel)
	{
		// The do-while writes the labels at least once, even for a racer who has already finished.
		do {
			posLabel.text = GetPositionString();
			timeLabel.text = GetTimeString();
			
			yield return new WaitForSeconds(0.5f);
		} while (!racer.FinishedRace);
	}
}
