/*
 * Gives card-style input handlers for moving about the active league map of a LeagueUIController.
 * Each MoveMap method finds the node one step away in its direction and hands it to the map's
 * Move, which makes the current node shake when that node is null. MapMid plays a press sound and
 * activates the selected node. ActivateNode passes to the node details' action.
 */
using UnityEngine;

public class LeagueMapCardController : MonoBehaviour {
    private enum MapDirection {
        Up,
        Down,
        Left,
        Right,

        UpLeft,
        UpRight,
        DownLeft,
        DownRight
    }

    public LeagueUIController leagueController;

    /// <summary>
    /// Looks for a target by grid position first. Up is row + 1 and Right is col + 1, so from col
    /// 2, row 3, UpLeft looks up col 1, row 4. If no node sits there, the four straight directions
    /// fall back to the connector on that side, while diagonals give null. When no node is
    /// selected, the method returns null at once.
    /// </summary>
    private NodeController GetRelativeNode(MapDirection direction) {
        if (leagueController.activeMap.currentNode == null) {
            return null;
        }

        int row = leagueController.activeMap.currentNode.row;
        int col = leagueController.activeMap.currentNode.col;
        NodeController curNode = leagueController.activeMap.currentNode;

        switch (direction) {
            case MapDirection.Up:
                row += 1;
                break;

            case MapDirection.Down:
                row -= 1;
                break;

            case MapDirection.Left:
                col -= 1;
                break;

            case MapDirection.Right:
                col += 1;
                break;

            case MapDirection.UpLeft:
                col -= 1;
                row += 1;
                break;

            case MapDirection.UpRight:
                col += 1;
                row += 1;
                break;

            case MapDirection.DownLeft:
                col -= 1;
                row -= 1;
                break;

            case MapDirection.DownRight:
                col += 1;
                row -= 1;
                break;
        }

        // GetNode returns the first node with these coordinates, or null.
        NodeController result = leagueController.activeMap.GetNode(col, row);

        if (result != null) {
            return result;
        }

        // The adjacent cell is empty at this point, so a connector on that side reaches a linked
        // node whose cell is not the next one.
        switch (direction) {
            case MapDirection.Up:
                if (curNode.connectorUp != null) {
                    result = curNode.connectorUp.Target(curNode);
                }

                break;

            case MapDirection.Down:
                if (curNode.connectorDown != null) {
                    result = curNode.connectorDown.Target(curNode);
                }

                break;

            case MapDirection.Left:
                if (curNode.connectorLeft != null) {
                    result = curNode.connectorLeft.Target(curNode);
                }

                break;

            case MapDirection.Right:
                if (curNode.connectorRight != null) {
                    result = curNode.connectorRight.Target(curNode);
                }

                break;

            default:
                break;
        }

        return result;
    }

    public void MapMid() {
        // Without a selected node, no sound plays and nothing is activated.
        if (leagueController.activeMap.currentNode != null) {
            AudioManager.Instance.PlaySoundGroup(AudioManager.SoundGroup.ui_press);
            leagueController.activeMap.currentNode.Activate();
        }
    }

    public void MoveMapUp() {
        NodeController nodeController = GetRelativeNode(MapDirection.Up);
        // Move treats null as not allowed and shakes the current node, so a direction with no node
        // still gives feedback.
        leagueController.activeMap.Move(nodeController);
    }

    public void MoveMapUpLeft() {
        NodeController nodeController = GetRelativeNode(MapDirection.UpLeft);
        leagueController.activeMap.Move(nodeController);
    }

    public void MoveMapUpRight() {
        NodeController nodeController = GetRelativeNode(MapDirection.UpRight);
        leagueController.activeMap.Move(nodeController);
    }

    public void MoveMapDown() {
        NodeController nodeController = GetRelativeNode(MapDirection.Down);
        leagueController.activeMap.Move(nodeController);
    }

    public void MoveMapDownLeft() {
        NodeController nodeController = GetRelativeNode(MapDirection.DownLeft);
        leagueController.activeMap.Move(nodeController);
    }

    public void MoveMapDownRight() {
        NodeController nodeController = GetRelativeNode(MapDirection.DownRight);
        leagueController.activeMap.Move(nodeController);
    }

    public void MoveMapLeft() {
        NodeController nodeController = GetRelativeNode(MapDirection.Left);
        leagueController.activeMap.Move(nodeController);
    }

    public void MoveMapRight() {
        NodeController nodeController = GetRelativeNode(MapDirection.Right);
        leagueController.activeMap.Move(nodeController);
    }

    public void ActivateNode() {
        leagueController.nodeDetails.OnAction();
    }

    private void Start() {
    }

    private void Update() {
    }
}
