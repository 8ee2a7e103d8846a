/*
 * Asset data for a purchasable item: title, description, cost and unlock key.
 */
using UnityEngine;

public class GameProduct : ScriptableObject {

    public string title;
    public string description;
    public int cost;
    public string unlockKey;
}
