/*
 * Groups three UVData channels and reports which combination is enabled; CrossSectionVertices
 * switches on Channels to pick vertex constructors. The nested enumerator walks indices 0 to 2
 * through the indexer.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


[Serializable]
public class UVMap : GameData, IEnumerable
{
	public UVData uv0;
	public UVData uv1;
	public UVData uv2;

	/// <summary>
	/// Null arguments become disabled channels, so none of the three fields is null after
	/// construction.
	/// </summary>
	public UVMap(UVData uv0 = null, UVData uv1 = null, UVData uv2 = null)
	{
		this.uv0 = uv0 ?? new UVData(false);
		this.uv1 = uv1 ?? new UVData(false);
		this.uv2 = uv2 ?? new UVData(false);
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public UVChannels Channels
	{
		get
		{
			// Every combination with uv0 disabled falls through to None, even when uv1 or uv2 is
			// enabled.
			if (uv0.enabled && !uv1.enabled && !uv2.enabled)
				return UVChannels.First;

			if (uv0.enabled && uv1.enabled && !uv2.enabled)
				return UVChannels.FirstAndSecond;

			if (uv0.enabled && !uv1.enabled && uv2.enabled)
				return UVChannels.FirstAndLightmap;

			if (uv0.enabled && uv1.enabled && uv2.enabled)
				return UVChannels.All;

			return UVChannels.None;
		}
	}

	public UVData this[int listIndex]
	{
		get
		{
			switch (listIndex)
			{
				case 0: return uv0;
				case 1: return uv1;
				case 2: return uv2;
			}
			// Indices other than 0, 1 and 2 return null.
			return null;
		}
	}

	public void ClearUVs()
	{
		uv0.ClearUVs();
		uv1.ClearUVs();
		uv2.ClearUVs();
	}

	/// <summary>
	/// This gets the UVMappingEnumerator to read through.
	/// </summary>
	/// <returns>The UVMap enumerator.</returns>
	public UVMappingEnumerator GetEnumerator()
	{
		return new UVMappingEnumerator(this);
	}


	/// <summary>
	/// This is a helper class for enumerating through the uv
	/// </summary>
	public class UVMappingEnumerator : IEnumerator
	{
		int index;
		UVMap collection;


		public UVMappingEnumerator(UVMap map)
		{
			collection = map;
			index = -1;
		}

		object IEnumerator.Current { get { return Current; } }

		public void Reset()
		{
			index = -1;
		}

		/// <summary>
		/// index starts at -1, so three calls return true for uv0, uv1 and uv2, and the fourth
		/// returns false.
		/// </summary>
		public bool MoveNext()
		{
			index++;
			return index < 3;
		}

		public UVData Current
		{
			get { return collection[index]; }
		}
	}
}
