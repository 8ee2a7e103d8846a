/*
 * A BaseHUD subclass that adds no behaviour of its own.
 */
using UnityEngine;

public class LeaderboardHUD : BaseHUD
{
}
