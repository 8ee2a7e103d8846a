/*
 * Drives the league map menu. On open it makes sure an active league exists, falling back to
 * defaultLeague, shows its title, and either loads that league's map scene additively or
 * reactivates the map it already holds. SetActiveMap takes a map, places its start node at
 * mapSpawn, wires node selection events and destroys the previous map. Node selection feeds
 * nodeDetails and the star count, while direction and action presses move on the map or act on the
 * selected node. A one-time unlock step moves the map in the direction in which the current node
 * was just completed.
 */
using UnityEngine;

[RequireComponent(typeof(UIMenuController))]
public class LeagueUIController : MonoBehaviour {

    public League defaultLeague;
	public ControlLabel leagueTitle;
	public Transform mapSpawn;
	public LeagueMapController activeMap;
	public LeagueNodeDetailsController nodeDetails;
    public StarCount starCount;

    /// <summary>
    /// Set on the first successful unlock step and never cleared in this class, so the move happens
    /// at most once per component.
    /// </summary>
    bool hasAnimatedUnlock = false;

	[HideInInspector]
	public UIMenuController controller;

    /// <summary>
    /// Read from PlayState on every access, so code after the fallback in OnMenuOpen reads the
    /// league again.
    /// </summary>
    League activeLeague
    {
        get { return PlayState.current.activeLeague; }
    }

    public void Next()
    {
        activeMap.Move(NodeController.NodeDirection.Right);
    }

    public void Previous()
    {
        activeMap.Move(NodeController.NodeDirection.Left);
    }

	void Start()
	{		
		controller = GetComponent<UIMenuController>();
	}

	void OnMenuOpen()
	{
        // A league with no scene is treated the same as a missing one, because LoadLeagueMap needs
        // the scene name.
        if (activeLeague == null || string.IsNullOrEmpty(activeLeague.scene))
        {
            Debug.LogWarning("No valid active league found - defaulting to " + defaultLeague.id);
            PlayState.current.SetActiveLeague(defaultLeague);
        }

        League league = activeLeague;

		this.leagueTitle.text = league.title;
        this.LoadLeagueMap();
    }

    void OnMenuClose()
	{
	}

    void OnEnable()
    {
        LeaderboardController.onSyncAllComplete += Leaderboard_onSyncAllComplete;
        GameSocialController.onPlayerDataLoaded += GameSocialController_onPlayerDataLoaded;
    }

    void GameSocialController_onPlayerDataLoaded()
    {
        this.nodeDetails.Refresh(immediate: true);
        this.activeMap.Refresh();
    }

    void Leaderboard_onSyncAllComplete()
    {
    }

    /// <summary>
    /// Map handlers are removed and the map deactivated here. LoadLeagueMap adds the handlers again
    /// if the same league's map is reopened.
    /// </summary>
    void OnDisable()
    {        
        if (this.activeMap != null)
        {
            this.activeMap.onNodeDeselect -= map_onNodeDeselect;
            this.activeMap.onNodeSelect -= map_onNodeSelect;
            this.activeMap.gameObject.SetActive(false);
        }

        GameSocialController.onPlayerDataLoaded -= GameSocialController_onPlayerDataLoaded;
        LeaderboardController.onSyncAllComplete -= Leaderboard_onSyncAllComplete;
    }

    void LoadLeagueMap()
    {
        // A missing map, or one belonging to another league, starts an additive load of the league
        // scene. Otherwise the held map is reused: it is reconnected, shown, refreshed and given
        // its unlock step.
        if (this.activeMap == null || this.activeMap.league.id != activeLeague.id) 
        {
            Application.LoadLevelAdditiveAsync(activeLeague.scene);
        }
        else if (this.activeMap != null)
        {
            this.activeMap.onNodeDeselect += map_onNodeDeselect; 
            this.activeMap.onNodeSelect += map_onNodeSelect;    
            this.activeMap.gameObject.SetActive(true);
            this.Refresh();
            this.AnimateNodeUnlockIfRequired();
        }
    }

    /// <summary>
    /// Points the details panel at the map's current node, which runs that panel's hide-then-fill
    /// pass.
    /// </summary>
    void Refresh()
    {
        this.nodeDetails.SetNode(this.activeMap.currentNode);
        this.starCount.Refresh();
    }

	public void SetActiveMap(LeagueMapController map)
	{
		NodeController startNode = map.defaultNode;

		// Move the map to in front of the camera
		map.transform.parent = this.mapSpawn.transform;		
		map.transform.localPosition = UnityEngine.Vector3.zero;
		map.transform.localRotation = UnityEngine.Quaternion.identity;
		map.transform.localScale = UnityEngine.Vector3.one;
		// After localPosition is zeroed, the map root sits at mapSpawn. Shifting it by the root's
		// offset from startNode moves the start node onto mapSpawn: if the node sits at root + d,
		// the root moves by -d and the node ends at the old root position.
		map.transform.position += (map.transform.position  - startNode.transform.position);

        map.onNodeDeselect += map_onNodeDeselect;
        map.onNodeSelect += map_onNodeSelect;

        // The camera follower is optional. Without one the map is still set up.
        if (LeagueCameraFollower.Instance != null)
        {
            LeagueCameraFollower.Instance.map = map;
        }
		
		// now that we are done with the current map, we can remove it.
		if (this.activeMap != null)
		{            
            // The old map's handlers are removed before it is destroyed, so events from it no
            // longer reach this controller.
            this.activeMap.onNodeDeselect -= map_onNodeDeselect;
            this.activeMap.onNodeSelect -= map_onNodeSelect;
			Destroy(this.activeMap.gameObject);
		}

		// Puts the map's objects on this menu's layer.
		NGUITools.SetChildLayer(map.transform, gameObject.layer);

		this.activeMap = map;
		this.Refresh();
        this.AnimateNodeUnlockIfRequired();
	}

    void map_onNodeSelect(NodeController node)
    {
        this.nodeDetails.SetNode(node);
        this.activeMap.Refresh();
        starCount.Refresh();
    }

    void map_onNodeDeselect(NodeController node)
    {
        
    }

    void OnPressUp()
    {
        this.activeMap.Move(NodeController.NodeDirection.Up);
    }

    void OnPressDown()
    {
        this.activeMap.Move(NodeController.NodeDirection.Down);
    }
    void OnPressLeft()
    {
        this.activeMap.Move(NodeController.NodeDirection.Left);
    }
    void OnPressRight()
    {
        this.activeMap.Move(NodeController.NodeDirection.Right);
    }
    void OnPressAction()
    {
        this.nodeDetails.OnAction();
    }

    /// <summary>
    /// The secondary action returns through TitleUI.Back, and Start behaves like the primary
    /// action.
    /// </summary>
    void OnPressAction2()
    {
        TitleUI.Back();
    }

    void OnPressStart()
    {
        OnPressAction();
    }

    /// <summary>
    /// Input being enabled is a further trigger for the unlock step. The hasAnimatedUnlock flag
    /// still limits the move to one.
    /// </summary>
    void OnInputEnable()
    {
        AnimateNodeUnlockIfRequired();
    }

    private void AnimateNodeUnlockIfRequired()
    {
        // The flag is set only once a map and a current node exist, so calls made before the map
        // loads do not use up the single move.
        if (!hasAnimatedUnlock && this.activeMap != null && this.activeMap.currentNode != null)
        {
            Debug.Log("Animating unlock");
            hasAnimatedUnlock = true;

            var dir = this.activeMap.currentNode.JustCompletedDirection();

            // A null direction means nothing was just completed, and the map stays where it is.
            if (dir != null)
            {
                this.activeMap.Move(dir.Value);
            }
        }
    }
}
