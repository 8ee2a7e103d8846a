/*
 * Maps a result value to one of resultTiers, where each tier has a threshold, a result type and a
 * coin reward from remote config.
 */
using UnityEngine;
using System.Collections.Generic;

public class VictoryCondition : ScriptableObject
{
	[System.Serializable]
	public class ResultTier
	{
		public string thumbText;
		public float value;
		public EventResultType result;
        
        public int defaultCoins;
        public int defaultAndroidCoins;

        public string id;

        public int coins
        {
            get
            {
                // Coins come from the remote key "RESULT_" plus id, with defaultAndroidCoins as
                // the default.
                return RemoteConfigController.Get("RESULT_" + id, defaultAndroidCoins);
            }
        }
	}
	public List<ResultTier> resultTiers = new List<ResultTier>();
    
    

	/// <summary>
	/// Scans from the last tier down and returns the first tier whose threshold the value reaches,
	/// so tiers must be sorted by ascending threshold. For example, thresholds 0, 0.5 and 0.8 with
	/// value 0.6 give the middle tier. A value below every threshold gives null.
	/// </summary>
	public ResultTier GetTier(float value)
	{
		if (resultTiers.Count > 0)
		{
			for (var i = resultTiers.Count - 1; i >= 0; i--)
			{
				if (value >= resultTiers[i].value)
				{
					return resultTiers[i];
				}
			}
		}
		return null;
	}

	public ResultTier GetTier(EventResultType eventResultType)
	{
		// Returns the first tier with that result type in list order, or null if none has it.
		foreach (var tier in resultTiers)
		{
			if (tier.result == eventResultType)
			{
				return tier;
			}
		}
		return null;
	}

    
}
