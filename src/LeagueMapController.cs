/*
 * Builds and runs a league map of nodes. NodeController draws one node and its four links. A
 * NodeBehaviour on the same object decides what the node is; RewardNode is one kind, a chest
 * claimed with stars. Connectors such as StraightNodeConnector join two nodes and show their lines
 * dashed or solid. LeagueMapController gathers the nodes at Start, fills in missing reverse links,
 * gives each linked pair one connector, pushes completion from complete nodes and then selects a
 * node. Later selection, completion and refresh go through NodeController, which passes work to
 * its behaviour and connectors and then redraws its sprites, arrows and colours.
 */
using System;
using System.Linq;
using UnityEngine;

public class NodeController : MonoBehaviour {
    /// <summary>
    /// Holds one node's sprites: a solid line, a dashed line and an arrow for each side, plus the
    /// circle, fill, selection ring and icon. The Get methods map a side to its sprite and give
    /// null for any other enum value.
    /// </summary>
    [Serializable]
    public class Graphics {
        public UISprite solidUp;
        public UISprite solidDown;
        public UISprite solidLeft;
        public UISprite solidRight;

        public UISprite dashedUp;
        public UISprite dashedDown;
        public UISprite dashedLeft;
        public UISprite dashedRight;

        public UISprite arrowUp;
        public UISprite arrowDown;
        public UISprite arrowLeft;
        public UISprite arrowRight;

        public UISprite circle;
        public UISprite fill;
        public UISprite circleSelected;
        public UISprite icon;

        public UISprite GetDash(NodeDirection direction) {
            switch (direction) {
                case NodeDirection.Up:
                    return dashedUp;
                case NodeDirection.Down:
                    return dashedDown;
                case NodeDirection.Left:
                    return dashedLeft;
                case NodeDirection.Right:
                    return dashedRight;
                default:
                    return null;
            }
        }

        public UISprite GetSolid(NodeDirection direction) {
            switch (direction) {
                case NodeDirection.Up:
                    return solidUp;
                case NodeDirection.Down:
                    return solidDown;
                case NodeDirection.Left:
                    return solidLeft;
                case NodeDirection.Right:
                    return solidRight;
                default:
                    return null;
            }
        }

        public UISprite GetArrow(NodeDirection direction) {
            switch (direction) {
                case NodeDirection.Up:
                    return arrowUp;
                case NodeDirection.Down:
                    return arrowDown;
                case NodeDirection.Left:
                    return arrowLeft;
                case NodeDirection.Right:
                    return arrowRight;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Link runs this once per node before any connector is placed, so Place can then switch on
        /// just the dashed lines it needs. Fill and icon are left untouched.
        /// </summary>
        public void Reset() {
            solidDown.gameObject.SetActive(false);
            solidUp.gameObject.SetActive(false);
            solidLeft.gameObject.SetActive(false);
            solidRight.gameObject.SetActive(false);

            dashedDown.gameObject.SetActive(false);
            dashedUp.gameObject.SetActive(false);
            dashedLeft.gameObject.SetActive(false);
            dashedRight.gameObject.SetActive(false);

            arrowDown.gameObject.SetActive(false);
            arrowUp.gameObject.SetActive(false);
            arrowLeft.gameObject.SetActive(false);
            arrowRight.gameObject.SetActive(false);

            circle.gameObject.SetActive(true);
            circleSelected.gameObject.SetActive(false);
        }
    }

    public enum NodeDirection {
        Up,
        Down,
        Left,
        Right
    }

    /// <summary>
    /// Found in Awake on the same object, which also points the behaviour back at this controller.
    /// The object therefore needs a NodeBehaviour.
    /// </summary>
    private NodeBehaviour nodeBehaviour;
    public TweenToggle notAllowedTween;
    public GameObject newBreadcrumb;
    /// <summary>
    /// Set only by MarkAsNew and not cleared in this class. It drives the new-node breadcrumb and
    /// the fill pulse.
    /// </summary>
    private bool isNew;
    private bool _justUnlocked;
    public Color lockedColour;
    public Color unlockedColour;
    public Color iconLockedColour;
    public Color iconUnlockedColour;
    public UISprite selectCircle;
    [Range(0,1)]
    public float minSelectAlpha;
    [HideInInspector]
    public float arrowOffset;
    private float arrowFloatProgression;
    public float arrowFloatMaxDistance;
    public float arrowFloatStartDisance;
    public AnimationCurve arrowFloatCurve;
    public float arrowFloatSpeed;
    public GameObject crown;
    public GameObject loadingCrown;
    public LeagueNodeStars stars;
    public LeagueStarCost cost;

    /// <summary>
    /// Distance in local units from the node centre to where a connector attaches, used by
    /// getAnchorPosition.
    /// </summary>
    private static readonly float connectorRadius = 35f;
    private static readonly float newPulseScale   = 1.2f;

    /// <summary>
    /// Link fills in a missing reverse link from the other node, so setting one side of a pair is
    /// enough.
    /// </summary>
    public NodeController nodeUp;
    public NodeController nodeDown;
    public NodeController nodeLeft;
    public NodeController nodeRight;

    public NodeConnector connectorUp;
    public NodeConnector connectorDown;
    public NodeConnector connectorLeft;
    public NodeConnector connectorRight;

    public Graphics graphics;

    /// <summary>
    /// The card controller treats row + 1 as up and col + 1 as right.
    /// </summary>
    public int col;
    public int row;

    public bool justUnlocked {
        get { return _justUnlocked; }
    }

    public bool isSelected { get; private set; }

    public bool isSelectable {
        get { return nodeBehaviour == null ? false : nodeBehaviour.isSelectable; }
    }

    public UISprite ringSprite;

    private void Awake() {
        nodeBehaviour = GetComponent<NodeBehaviour>();
        nodeBehaviour.controller = this;
    }

    private void Start() {
    }

    public bool isDefaultNode;

    private void Update() {
        UpdateAnimation();
    }

    public string id {
        get { return nodeBehaviour.id; }
    }

    public void SetDetails(LeagueNodeDetailsController detailsController) {
        // The description is cleared first, so text from an earlier node stays gone unless the
        // behaviour sets its own.
        detailsController.SetTranslatedDescription(string.Empty);
        nodeBehaviour.SetDetails(detailsController);
    }

    /// <summary>
    /// The progression runs from 0 to 2 and wraps, and v folds it into a 0→1→0 wave with a period
    /// of 1/arrowFloatSpeed seconds. Example: at speed 0.5, after 0.6 s the progression is 0.6 and
    /// v is 0.6; after 1.4 s the progression is 1.4 and v is 0.6 again. The curve value sets the
    /// ring alpha and the arrow offset. For a new, unselected, selectable node it also scales the
    /// fill up to 1.2.
    /// </summary>
    private void UpdateAnimation() {
        arrowFloatProgression += Time.deltaTime * arrowFloatSpeed * 2;
        arrowFloatProgression %= 2;

        float v;
        if (arrowFloatProgression < 1f)
            v = arrowFloatProgression;
        else
            v = 1f - (arrowFloatProgression - 1f);

        float normal = arrowFloatCurve.Evaluate(v);

        selectCircle.alpha = Mathf.Lerp(minSelectAlpha, 1, normal);
        arrowOffset = arrowFloatStartDisance + arrowFloatMaxDistance * normal;

        if (graphics.fill != null) {
            if (isNew && !isSelected && isSelectable) {
                graphics.fill.transform.localScale =
                    Vector3.one *
                    Mathf.Lerp(1f, newPulseScale, normal);
            }
            else {
                graphics.fill.transform.localScale = Vector3.one;
            }
        }
    }


    /// <summary>
    /// Maps a side to a unit vector. An undefined enum value throws NotSupportedException.
    /// </summary>
    public static Vector3 getDirectionVector(NodeDirection direction) {
        switch (direction) {
            case NodeDirection.Up:
                return Vector3.up;
            case NodeDirection.Down:
                return Vector3.down;
            case NodeDirection.Left:
                return Vector3.left;
            case NodeDirection.Right:
                return Vector3.right;
        }

        throw new NotSupportedException();
    }

    /// <summary>
    /// Stores this node as the remembered selection even when selected is false, so the last call
    /// wins. A complete node also pushes completion to its connectors before the final redraw.
    /// </summary>
    public void SetSelected(bool selected, bool immediate = false) {
        ProfileManager.SetDefaultMapSelection(PlayState.current.activeLeague, this);
        isSelected = selected;

        if (selected) {
            nodeBehaviour.Select();
        }

        if (nodeBehaviour.isComplete) {
            NodeComplete();
        }

        Refresh();
    }

    private void RefreshMarkAsNew() {
        // The not-allowed tween is hidden first. The breadcrumb shows only for a new node that can
        // be selected.
        notAllowedTween.Hide(true);
        newBreadcrumb.gameObject.SetActive(isNew && isSelectable);
    }

    public void ShowLeaderboard() {
        nodeBehaviour.ShowLeaderboard();
    }

    public void ShowCrown(bool show) {
        // The crown shows only when asked for and when leaderboards are supported.
        crown.gameObject.SetActive(show && LeaderboardController.Instance.isSupported);
    }

    /// <summary>
    /// Returns the one side whose connector leads to a just-unlocked node. It returns null when no
    /// side does, or when two or more do. Example: if only the Right and Up targets were just
    /// unlocked, Right is stored, then Up finds a result already set, so null is returned.
    /// </summary>
    public NodeDirection? JustCompletedDirection() {
        NodeDirection? result = null;

        if (connectorLeft != null && connectorLeft.Target(this).justUnlocked) {
            if (result != null)
                return null;

            result = NodeDirection.Left;
        }

        if (connectorRight != null && connectorRight.Target(this).justUnlocked) {
            if (result != null)
                return null;

            result = NodeDirection.Right;
        }

        if (connectorUp != null && connectorUp.Target(this).justUnlocked) {
            if (result != null)
                return null;

            result = NodeDirection.Up;
        }

        if (connectorDown != null && connectorDown.Target(this).justUnlocked) {
            if (result != null)
                return null;

            result = NodeDirection.Down;
        }

        return result;
    }


    public void Refresh() {
        // Unused features are hidden before the behaviour refreshes, so the behaviour may still
        // show them. The checks after it run last, so a node that is not selectable ends with
        // stars, cost and crown hidden whatever the behaviour did.
        notAllowedTween.Hide(true);

        if (!nodeBehaviour.useStars) {
            stars.Show(false, true);
        }

        if (!nodeBehaviour.useStarCost) {
            cost.Show(false, true);
        }


        if (!nodeBehaviour.useLeaderboards) {
            ShowCrown(false);
        }


        nodeBehaviour.Refresh();

        if (!isSelectable) {
            stars.Show(false, true);
        }

        if (!isSelectable) {
            cost.Show(false, true);
        }

        if (!isSelectable) {
            ShowCrown(false);
        }

        // Arrows show only on the selected node, and only toward connectors that can be crossed.
        graphics.arrowDown.gameObject.SetActive (isSelected && connectorDown  != null && connectorDown.isTraversable);
        graphics.arrowUp.gameObject.SetActive   (isSelected && connectorUp    != null && connectorUp.isTraversable);
        graphics.arrowLeft.gameObject.SetActive (isSelected && connectorLeft  != null && connectorLeft.isTraversable);
        graphics.arrowRight.gameObject.SetActive(isSelected && connectorRight != null && connectorRight.isTraversable);
        graphics.circleSelected.gameObject.SetActive(isSelected);


        graphics.circle.color   = isSelectable ? unlockedColour     : lockedColour;
        graphics.icon.color     = isSelectable ? iconUnlockedColour : iconLockedColour;


        if (graphics.fill != null) {
            graphics.fill.color = isSelectable ? unlockedColour : lockedColour;
        }
        
        RefreshMarkAsNew();

        if (connectorUp != null) connectorUp.Refresh();
        if (connectorDown != null) connectorDown.Refresh();
        if (connectorLeft != null) connectorLeft.Refresh();
        if (connectorRight != null) connectorRight.Refresh();

        // (#17188) We want to show an overlay whilst we try and load the next map
        if (loadingCrown != null) {
            loadingCrown.gameObject.SetActive(nodeBehaviour.isLoading);
        }
    }

    public Vector3 getAnchorPosition(NodeDirection direction) {
        // Example: Right gives local (35, 0, 0), which this node's transform turns into a world
        // position.
        return transform.TransformPoint(getDirectionVector(direction) * connectorRadius);
    }

    public void AnimateNotAllowed() {
        // Hiding first means each call starts the tween from its hidden state.
        notAllowedTween.Hide(true);
        notAllowedTween.Show(false);
    }

    /// <summary>
    /// Gives the opposite side, used to find the matching link on the other node. Undefined values
    /// throw.
    /// </summary>
    public static NodeDirection GetInverse(NodeDirection direction) {
        switch (direction) {
            case NodeDirection.Up:
                return NodeDirection.Down;

            case NodeDirection.Down:
                return NodeDirection.Up;

            case NodeDirection.Left:
                return NodeDirection.Right;

            case NodeDirection.Right:
                return NodeDirection.Left;
        }

        throw new NotSupportedException();
    }

    /// <summary>
    /// Checks the neighbour links in the order Up, Down, Left, Right and reports the first match.
    /// Null means the node is not a direct neighbour.
    /// </summary>
    public NodeDirection? getNodeConnectionPoint(NodeController other) {
        if (other == nodeUp) {
            return NodeDirection.Up;
        }

        if (other == nodeDown) {
            return NodeDirection.Down;
        }

        if (other == nodeLeft) {
            return NodeDirection.Left;
        }

        if (other == nodeRight) {
            return NodeDirection.Right;
        }

        return null;
    }

    private LeagueMapController _leagueMap;

    /// <summary>
    /// Found among the parents on first use and then cached. If none is found, the search runs
    /// again on the next read.
    /// </summary>
    public LeagueMapController leagueMap {
        get {
            if (_leagueMap == null) {
                _leagueMap = NGUITools.FindInParents<LeagueMapController>(gameObject);
            }

            return _leagueMap;
        }
    }

    /// <summary>
    /// Returns null for a side with no connector.
    /// </summary>
    public NodeConnector GetConnector(NodeDirection direction) {
        switch (direction) {
            case NodeDirection.Up:
                return connectorUp;

            case NodeDirection.Down:
                return connectorDown;

            case NodeDirection.Left:
                return connectorLeft;

            case NodeDirection.Right:
                return connectorRight;
        }

        return null;
    }

    /// <summary>
    /// Also makes the icon visible again after HideIcon.
    /// </summary>
    public void setIcon(string icon, int width, int height) {
        graphics.icon.gameObject.SetActive(true);
        graphics.icon.spriteName = icon;
        graphics.icon.width = width;
        graphics.icon.height = height;

    }

    /// <summary>
    /// Tells each existing connector that this node is complete, then redraws. SetSelected and
    /// Activate both call it whenever the behaviour reports completion, so it can run more than
    /// once for one node.
    /// </summary>
    private void NodeComplete() {
        if (connectorLeft != null) connectorLeft.Complete(this);
        if (connectorRight != null) connectorRight.Complete(this);
        if (connectorUp != null) connectorUp.Complete(this);
        if (connectorDown != null) connectorDown.Complete(this);

        Refresh();
    }

    /// <summary>
    /// The behaviour acts first and completion is checked after. An action that completes the node,
    /// such as claiming a reward, therefore updates the lines at once.
    /// </summary>
    public void Activate() {
        nodeBehaviour.Activate();

        if (nodeBehaviour.isComplete) {
            NodeComplete();
        }
    }

    /// <summary>
    /// Null leaves justUnlocked as it was; true or false overwrites it.
    /// </summary>
    public void MarkAsNew(bool? wasUnlocked = null) {
        isNew = true;

        if (wasUnlocked != null) {
            _justUnlocked = (bool) wasUnlocked;
        }

        RefreshMarkAsNew();
    }

    /// <summary>
    /// Lets the behaviour react to a completed neighbour, then redraws this node.
    /// </summary>
    public void SiblingComplete() {
        nodeBehaviour.SiblingComplete();
        Refresh();
    }

    public void HideIcon() {
        graphics.icon.gameObject.SetActive(false);
    }
}

/// <summary>
/// Node behaviour for a league reward claimed with stars. It is selectable once unlocked and
/// complete once claimed, and it shows a chest icon and a star cost until claimed.
/// </summary>
public class RewardNode : NodeBehaviour {
    public Reward reward;
    public int claimCost;

    private static readonly string nodeClaimedIcon = "none";
    private static readonly int nodeClaimedIconWidth = 20;
    private static readonly int nodeClaimedIconHeight = 20;

    private static readonly string nodeUnclaimedIcon = "chestIcon";
    private static readonly int nodeUnclaimedIconWidth = 70;
    private static readonly int nodeUnclaimedIconHeight = 80;

    /// <summary>
    /// Unlock and claim state live in the profile, keyed by the active league and this reward, and
    /// are read again on each access.
    /// </summary>
    private bool isUnlocked {
        get { return ProfileManager.isLeagueRewardUnlocked(
                PlayState.current.activeLeague,
                reward);
        }
    }

    private bool isClaimed {
        get { return ProfileManager.isLeagueRewardClaimed(
                PlayState.current.activeLeague,
                reward);
        }
    }

    // Use this for initialization
    private void Start() {
    }

    public override bool useLeaderboards {
        get { return false; }
    }

    public override void Regenerate(NodeController controller) {
    }

    /// <summary>
    /// The icon and the cost value are set on every refresh, whichever state the reward is in.
    /// </summary>
    public override void Refresh() {
        if (isClaimed) {
            controller.setIcon(nodeClaimedIcon, nodeClaimedIconWidth, nodeClaimedIconHeight);
        }
        else {
            controller.setIcon(nodeUnclaimedIcon, nodeUnclaimedIconWidth, nodeUnclaimedIconHeight);
        }

        controller.cost.SetCost(claimCost);

        // (#16070) Make sure we hide cost labels once claimed or if we're selecting the node.
        bool shouldHide = controller.isSelected || isClaimed;
        controller.cost.Show(!shouldHide);
    }

    public override void Activate() {
        int starTotal = ProfileManager.GetStarTotal();

        // Example: a star total of 12 against a cost of 10 claims the reward and applies it. A
        // total of 9, or a reward already claimed, makes the node shake.
        if (starTotal >= claimCost && !isClaimed) {
            ProfileManager.ClaimLeagueReward(PlayState.current.activeLeague, reward);
            ServiceManager.Apply(reward);
        }
        else {
            controller.AnimateNotAllowed();
        }
    }

    /// <summary>
    /// Only the first call while the reward is locked unlocks it and marks it new with justUnlocked
    /// true. Later calls find it unlocked and do nothing.
    /// </summary>
    public override void SiblingComplete() {
        if (!isUnlocked) {
            ProfileManager.UnlockLeagueReward(
                PlayState.current.activeLeague,
                reward);

            controller.MarkAsNew(true);
        }
    }

    /// <summary>
    /// A claimed reward shows a paid state and a Collected action. An unclaimed one shows its star
    /// cost and a Collect action. Both format the reward's soft currency into the localised
    /// description.
    /// </summary>
    public override void SetDetails(LeagueNodeDetailsController detailsController) {
        if (isClaimed) {
            detailsController.SetTitle(LanguageKeys.BonusClaimed);
            detailsController.SetStarPaid();
            detailsController.SetActionText(LanguageKeys.Collected);
            detailsController.SetTranslatedDescription(string.Format(
                    ServiceManager.Localise(LanguageKeys.RewardClaimedDescription), 
                    ServiceManager.Settings.formatSoftCurrency(reward.softCurrency)
            ));
        }
        else {
            detailsController.SetTitle(LanguageKeys.BonusUnclaimed);
            detailsController.SetStarCost(claimCost);
            detailsController.SetTranslatedDescription(string.Format(
                    ServiceManager.Localise(LanguageKeys.RewardDescription), 
                    ServiceManager.Settings.formatSoftCurrency(reward.softCurrency)
            ));
            detailsController.SetActionText(LanguageKeys.Collect, true);
        }
    }

    public override bool isSelectable { get { return isUnlocked; } }

    public override bool useStars { get { return false; } }

    public override bool useStarCost { get { return true; } }

    public override string id { get { return reward.rewardId; } }

    public override bool isComplete { get { return isClaimed; } }

    public override bool isLoading { get { return false; } }
}

/// <summary>
/// Connector drawn with the two nodes' own half-line sprites on their facing sides. Place turns the
/// dashed ones on, and UpdateAvailability switches dashed and solid by isTraversable.
/// </summary>
public class StraightNodeConnector : NodeConnector {
    public UISprite solidLineA;
    public UISprite solidLineB;
    public UISprite dashedLineA;
    public UISprite dashedLineB;

    public override void Place(
        NodeController a,
        NodeController.NodeDirection aDirection,
        NodeController b) {
        nodeA = a;
        nodeB = b;

        // If b lies Right of a, b's Left-side sprites are used.
        NodeController.NodeDirection bDirection =
            NodeController.GetInverse(aDirection);

        dashedLineA = nodeA.graphics.GetDash(aDirection);
        dashedLineB = nodeB.graphics.GetDash(bDirection);

        solidLineA = nodeA.graphics.GetSolid(aDirection);
        solidLineB = nodeB.graphics.GetSolid(bDirection);

        dashedLineA.gameObject.SetActive(true);
        dashedLineB.gameObject.SetActive(true);
    }

    private void Start() {
    }

    protected override void UpdateAvailability() {
        dashedLineA.gameObject.SetActive(!isTraversable);
        dashedLineB.gameObject.SetActive(!isTraversable);

        solidLineA.gameObject.SetActive(isTraversable);
        solidLineB.gameObject.SetActive(isTraversable);
    }

    /// <summary>
    /// Follows a straight world-space line: 0 is the source, 1 the target and 0.5 the midpoint.
    /// </summary>
    protected override Vector3 EvaluatePosition(float normal) {
        return Vector3.Lerp(traversialSource.transform.position, traversialTarget.transform.position, normal);
    }
}

/// <summary>
/// Root of a league's map scene, loaded beside the title. On Start it links its nodes through
/// connectors, selects the remembered node (or the default one) and hands itself to the League
/// menu. Moves go from the selected node across a traversable connector, or straight to any
/// selectable node.
/// </summary>
public class LeagueMapController : MonoBehaviour {
    public League league;
    public float moveDuration = 0.3f;

    public event Action<NodeController> onNodeSelect;
    public event Action<NodeController> onNodeDeselect;

    /// <summary>
    /// All NodeController children, inactive ones included, gathered at Start.
    /// </summary>
    private NodeController[] nodes;
    /// <summary>
    /// The connector being crossed while a move animates, or null when still. traversalTime counts
    /// the seconds since the move began.
    /// </summary>
    private NodeConnector traversal;
    private float traversalTime;

    public NodeController currentNode { get; private set; }

    /// <summary>
    /// The node marked as the map's default; the menu places the map by it.
    /// </summary>
    public NodeController defaultNode {
        // Falls back to the first node when none is flagged.
        get { return nodes.FirstOrDefault(n => n.isDefaultNode) ?? nodes[0]; }
    }

    public bool isMoving {
        get { return traversal != null; }
    }

    /// <summary>
    /// Where the map's view should be: along the connector during a move, else on the selected
    /// node.
    /// </summary>
    public Vector3 focusPosition {
        get {
            if (traversal != null) {
                // The fraction of the move done is passed on; 0.15 s into a 0.3 s move gives 0.5.
                return traversal.GetTraversalPosition(traversalTime / moveDuration);
            }
            return currentNode.transform.position;
        }
    }

    private void Start() {
        nodes = GetComponentsInChildren<NodeController>(true);
        Link();

        // Completion is pushed once for every complete node, so the lines and the unlocks of
        // their neighbours are right before anything is selected.
        foreach (var node in nodes) {
            if (node.GetComponent<NodeBehaviour>().isComplete) {
                // Enum.GetValues walks all four sides.
                foreach (NodeController.NodeDirection dir in Enum.GetValues(typeof(NodeController.NodeDirection))) {
                    var connector = node.GetConnector(dir);
                    if (connector != null) {
                        connector.Complete(node);
                    }
                }
            }
        }

        string remembered = ProfileManager.GetDefaultMapSelection(league);
        // The remembered id is used only if that node can still be selected; otherwise the default
        // node is used.
        var start = nodes.FirstOrDefault(n => n.id == remembered && n.isSelectable) ?? defaultNode;
        currentNode = start;
        // The start node is selected directly, not through Select, so no deselect or select event
        // fires for it.
        start.SetSelected(true, true);
        Refresh();

        TitleUI.AssignLeagueMap(this);
    }

    /// <summary>
    /// Fills in the reverse neighbour links, then gives every linked pair one connector (the one
    /// set in the scene, or a new straight one) and lets each behaviour set itself up.
    /// </summary>
    private void Link() {
        foreach (var node in nodes) {
            // Sprites are reset before any connector switches its lines on.
            node.graphics.Reset();
        }

        foreach (var node in nodes) {
            foreach (NodeController.NodeDirection dir in Enum.GetValues(typeof(NodeController.NodeDirection))) {
                var other = GetNeighbour(node, dir);
                // Example: A names B as its Right but B's Left is empty, so B's Left becomes A. A
                // link already set on the other side is kept, even if it names a different node.
                if (other != null && GetNeighbour(other, NodeController.GetInverse(dir)) == null) {
                    SetNeighbour(other, NodeController.GetInverse(dir), node, null);
                }
            }
        }

        // Holds connectors already placed, so the second node of a pair does not place the shared
        // one again.
        var placed = new System.Collections.Generic.HashSet<NodeConnector>();
        foreach (var node in nodes) {
            foreach (NodeController.NodeDirection dir in Enum.GetValues(typeof(NodeController.NodeDirection))) {
                var other = GetNeighbour(node, dir);
                var inverse = NodeController.GetInverse(dir);
                // Once a pair is placed, both sides hold the same connector, so seeing it from the
                // other node skips the pair.
                if (other == null || placed.Contains(other.GetConnector(inverse))) {
                    continue;
                }
                // A connector set in the scene on either side is reused. Only when both sides are
                // empty is a new StraightNodeConnector made under the map, named from the node id
                // and side.
                var connector = node.GetConnector(dir) ?? other.GetConnector(inverse);
                if (connector == null) {
                    var go = new GameObject("Connector " + node.id + " " + dir);
                    go.transform.parent = transform;
                    connector = go.AddComponent<StraightNodeConnector>();
                }
                connector.Place(node, dir, other);
                placed.Add(connector);
                SetNeighbour(node, dir, other, connector);
                SetNeighbour(other, inverse, node, connector);
            }
        }

        foreach (var node in nodes) {
            // Behaviours regenerate only after every connector exists.
            node.GetComponent<NodeBehaviour>().Regenerate(node);
        }
    }

    private static NodeController GetNeighbour(NodeController node, NodeController.NodeDirection dir) {
        switch (dir) {
            case NodeController.NodeDirection.Up: return node.nodeUp;
            case NodeController.NodeDirection.Down: return node.nodeDown;
            case NodeController.NodeDirection.Left: return node.nodeLeft;
            // Right, and any other value, falls to the default.
            default: return node.nodeRight;
        }
    }

    private static void SetNeighbour(NodeController node, NodeController.NodeDirection dir, NodeController other, NodeConnector connector) {
        switch (dir) {
            // A null connector only sets the neighbour and keeps any connector already on that
            // side. Link's first pass depends on this.
            case NodeController.NodeDirection.Up: node.nodeUp = other; if (connector != null) node.connectorUp = connector; break;
            case NodeController.NodeDirection.Down: node.nodeDown = other; if (connector != null) node.connectorDown = connector; break;
            case NodeController.NodeDirection.Left: node.nodeLeft = other; if (connector != null) node.connectorLeft = connector; break;
            default: node.nodeRight = other; if (connector != null) node.connectorRight = connector; break;
        }
    }

    /// <summary>
    /// The move ends once moveDuration seconds have passed. Until then isMoving is true and
    /// focusPosition follows the connector.
    /// </summary>
    private void Update() {
        if (traversal != null) {
            traversalTime += Time.deltaTime;
            if (traversalTime >= moveDuration) {
                traversal = null;
            }
        }
    }

    public NodeController GetNode(int col, int row) {
        // Linear search that returns the first match or null.
        return nodes.FirstOrDefault(n => n.col == col && n.row == row);
    }

    /// <summary>
    /// Moves across the selected node's connector in that direction, if it can be traversed and
    /// leads to a selectable node; otherwise the node shakes.
    /// </summary>
    public void Move(NodeController.NodeDirection direction) {
        var connector = currentNode.GetConnector(direction);
        if (connector == null || !connector.isTraversable || !connector.Target(currentNode).isSelectable) {
            currentNode.AnimateNotAllowed();
            return;
        }
        var from = currentNode;
        // Selection switches before the traversal starts. currentNode is already the target while
        // focusPosition still moves along the connector.
        Select(connector.Target(from));
        connector.BeginTraversal(from);
        traversal = connector;
        // Reset so that a new move restarts the timer even while one is running.
        traversalTime = 0;
    }

    /// <summary>
    /// A neighbour is reached through its connector; any other selectable node is jumped to.
    /// Null, the selected node or a locked node makes the selected node shake.
    /// </summary>
    public void Move(NodeController node) {
        if (node != null) {
            var direction = currentNode.getNodeConnectionPoint(node);
            if (direction != null) {
                Move(direction.Value);
                return;
            }
            if (node != currentNode && node.isSelectable) {
                // A jump cancels any running traversal, so focus goes straight to the new node.
                traversal = null;
                Select(node);
                return;
            }
        }
        currentNode.AnimateNotAllowed();
    }

    /// <summary>
    /// The old node is deselected before the new one is selected, as each selection is stored as
    /// the league's remembered node.
    /// </summary>
    private void Select(NodeController node) {
        var old = currentNode;
        old.SetSelected(false);
        if (onNodeDeselect != null) {
            // Events fire deselect first, then select, each after that node's own state has
            // changed.
            onNodeDeselect(old);
        }

        currentNode = node;
        node.SetSelected(true);
        if (onNodeSelect != null) {
            onNodeSelect(node);
        }
    }

    public void Refresh() {
        foreach (var node in nodes) {
            node.Refresh();
        }
    }
}
