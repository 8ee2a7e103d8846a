/*
 * Turns arrow-key presses into moves on the assigned league map. The else-if chain takes at most
 * one direction per frame, checking Left, then Right, Up and Down.
 */
using UnityEngine;

public class DevLeagueHelper : MonoBehaviour {
    public LeagueMapController controller;
    
	void Start () {
	
	}
	
	void Update () {
        if(Input.GetKeyDown(KeyCode.LeftArrow)) {
            controller.Move(NodeController.NodeDirection.Left);
        } else if(Input.GetKeyDown(KeyCode.RightArrow)) {
            controller.Move(NodeController.NodeDirection.Right);
        } else if(Input.GetKeyDown(KeyCode.UpArrow)) {
            controller.Move(NodeController.NodeDirection.Up);
        } else if(Input.GetKeyDown(KeyCode.DownArrow)) {
            controller.Move(NodeController.NodeDirection.Down);
        }
	}
}
