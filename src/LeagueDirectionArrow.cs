using UnityEngine;

/// <summary>
/// Keeps an arrow offset from its node along its direction by the node's bobbing arrowOffset.
/// </summary>
public class LeagueDirectionArrow : MonoBehaviour {
    public NodeController.NodeDirection direction;
    public NodeController controller;

    // Use this for initialization
    private void Start() {
    }

    // Update is called once per frame
    private void Update() {
        transform.localPosition = 
            (NodeController.getDirectionVector(direction) * controller.arrowOffset);
    }
}
