/*
 * Tags a transform with an ID naming the effect slot it provides.
 */
using UnityEngine;

public class FXHardpoint : MonoBehaviour
{
    public enum ID
    {
        Contrail = 0,
        ContrailSpecial = 1,
        /// <summary>
        /// No member has value 2, and the numbers are explicit, so serialized fields keep the same
        /// member if entries are reordered.
        /// </summary>
        AbilityTurbo = 3,
        AbilityShock = 4,
        AbilityStun = 5,
        EffectDebuff = 6,
        AbilitySpecial = 7,
        AbilityMagnet = 8,
        AbilityFastStart = 9,
    }

    public FXHardpoint.ID id;
}
