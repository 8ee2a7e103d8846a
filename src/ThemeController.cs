/*
 * Holds rim settings; MaterialRimSettings.Apply writes one rim colour and power into every listed
 * material.
 */
using System;
using UnityEngine;


public class ThemeController : MonoBehaviour
{
	[Serializable]
	public class MaterialRimSettings
	{
		public Color rimColor;
		public float rimPower;
		public Material[] materials;

		public void Apply()
		{
			foreach (Material material in materials)
			{
				material.SetColor("_RimColor", rimColor);
				material.SetFloat("_RimPower", rimPower);
			}
		}
	}
}
