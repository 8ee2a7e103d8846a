/*
 * Physics and boost tuning for a vehicle, with three boost levels that Upgrade can stack.
 */
using UnityEngine;

public class VehicleStats : ScriptableObject
{
	[System.Serializable]
	public struct BoostLevel
	{
		public float speed;
		public float duration;
		public float hoverForceFactor;
		public Color fxColor;

		/// <summary>
		/// Adds the upgrade's speed, duration and hover factor but keeps this level's colour. For
		/// example, speed 10 upgraded by 3 gives 13.
		/// </summary>
		public BoostLevel Upgrade(BoostLevel upgradeBoost)
		{
			return new BoostLevel
			{
				speed = this.speed + upgradeBoost.speed,
				duration = this.duration + upgradeBoost.duration,
				hoverForceFactor = this.hoverForceFactor + upgradeBoost.hoverForceFactor,
				fxColor = this.fxColor
			};
		}
	}

	public float linearDrag;
	public float lateralDrag;
	public float gravityStrength;
	public float enginePower;
	public float accelerationPower;
	public float decelerationPower;
	public float hoverStrength;
	public float turnSpeed;
	public BoostLevel boostLevel1;
	public BoostLevel boostLevel2;
	public BoostLevel boostLevel3;
}
