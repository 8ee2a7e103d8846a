/*
 * Holds an achievement's iOS and Android ids; achievementId always returns the Android one.
 */
using UnityEngine;

public class Achievement : ScriptableObject
{
    public string iosId;
    public string androidId;

    public string achievementId
    {
        get
        {
            return androidId;
        }
    }
}
