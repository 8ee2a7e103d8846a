/*
 * Builds the results-screen leaderboard from LeaderboardController data and reuses row objects
 * through a pool. Show takes one row per entry, from the pool or as a new prefab copy, fills it
 * in, sorts the grid and fades the panel in. Clear deactivates the shown rows and moves them back
 * into the pool. Awake registers Instance and creates the grid, so it must run before other code
 * reads Instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(UIPanel), typeof(TweenAlpha))]
public class UILeaderboardController : MonoBehaviour {
	
	public UILeaderboardEntry leaderboardEntryPrefab;	
	
	private TweenAlpha tweenAlpha;
	
	/// <summary>
	/// Rows waiting to be reused; existingEntries holds the rows shown now, and Clear moves them
	/// back here.
	/// </summary>
	private List<UILeaderboardEntry> entryPool = new List<UILeaderboardEntry>();
	private List<UILeaderboardEntry> existingEntries;
	
	public static UILeaderboardController Instance {
		get;
		private set;
	}
	
	public UIPanel panel {
		get;
		private set;	
	}
	
	public UIGrid grid {
		get;
		private set;
	}
	
	/// <summary>
	/// False when no LeaderboardController instance exists.
	/// </summary>
	public bool isSupported {
		get {
			return LeaderboardController.Instance != null ? LeaderboardController.Instance.isSupported : false;
		}
	}
	
	public void Awake () {
		Instance = this;
		
		panel = GetComponent<UIPanel>();
		tweenAlpha = GetComponent<TweenAlpha>();
		
		SetupGrid();
		
		// The panel stays disabled until Show has filled and positioned the rows.
		panel.enabled = false;
	}
	
	private void SetupGrid () {
		grid = NGUITools.AddChild<UIGrid>(gameObject);
		grid.arrangement = UIGrid.Arrangement.Horizontal;
		grid.sorting = UIGrid.Sorting.Alphabetic;
		grid.pivot = UIWidget.Pivot.Top;
		// One item per line in a horizontal arrangement stacks the rows in a single column, 105
		// units apart.
		grid.maxPerLine = 1;
		grid.cellWidth = 800;
		grid.cellHeight = 105;
	}
	
	public void Clear () {
		if(existingEntries == null) return;
		foreach (UILeaderboardEntry entry in existingEntries) {
			entryPool.Add(entry);
			entry.gameObject.SetActive(false);
			// Pooled rows are moved out of the grid so that later repositioning skips them.
			entry.transform.parent = grid.transform.parent;
		}
		existingEntries = new List<UILeaderboardEntry>();
	}
	
	public IEnumerator Show (EventResult result)
	{
        Leaderboard leaderboard = LeaderboardController.Instance.GetLeaderboard(PlayState.current.activeLeague, PlayState.current.activeEvent);
		
		// With no leaderboard for this league and event, the panel stays hidden and the coroutine
		// ends at once.
		if (leaderboard == null) yield break;
		
        if(existingEntries == null)
        {
            existingEntries = new List<UILeaderboardEntry>();
        }

		foreach (KeyValuePair<string, LeaderboardEntry> entry in leaderboard.entries) {
			GameObject entryGameObject = null;

			if(entryPool.Count > 0){
				entryGameObject = entryPool[0].gameObject;
				entryPool.Remove(entryPool[0]);
				entryGameObject.SetActive(true);
				entryGameObject.transform.parent = grid.transform;
			}
			
            if(entryGameObject == null)
            {
                entryGameObject = NGUITools.AddChild(grid.gameObject, leaderboardEntryPrefab.gameObject);
            }

			// The grid sorts alphabetically by name, so the rank is padded with zeros to sort as a
			// number: 0000000002 comes before 0000000010.
			entryGameObject.name = entry.Value.rank.ToString("D10");
			
			var playerData = GameSocialController.Instance.GetPlayerData(entry.Value.playerId);
			
			UILeaderboardEntry leaderboardEntry = entryGameObject.GetComponent<UILeaderboardEntry>();
			// Rows without player data show the localised generic player name.
			string playerName = (playerData==null)?ServiceManager.Localise(LanguageKeys.Player):playerData.displayName;
            leaderboardEntry.SetData(entry.Value.playerId, playerName, entry.Value.rank, entry.Value.value);

            existingEntries.Add(leaderboardEntry);
		}

		grid.Reposition();
		
		UIScrollView scrollView = panel.GetComponent<UIScrollView>();
		
		scrollView.Scroll(-1000f);
		
		NGUITools.UpdateWidgetCollider(panel.gameObject);
		
		// The panel is enabled only after the rows are placed, so it doesn't appear half built.
		panel.enabled = true;
		
		tweenAlpha.ResetToBeginning();
		tweenAlpha.PlayForward();
		// Waiting for the tween's duration makes a caller's yield end when the fade-in finishes.
		yield return new WaitForSeconds(tweenAlpha.duration);
	}
}
