using System;
using System.Collections.Generic;

public static class Utility
{
	public static string FormatTimeString(float time)
	{
		return FormatTimeString(time, "{0}:{1:00}.{2:00}");
	}

	// The format gets minutes, seconds and hundredths.
	public static string FormatTimeString(float time, string format)
	{
		int hundredths = (int)Math.Round(Math.Max(time, 0f) * 100f);
		return string.Format(format, hundredths / 6000, hundredths / 100 % 60, hundredths % 100);
	}

	public static string FormatDistanceString(float distance)
	{
		return string.Format("{0:n0}m", distance);
	}

	// Stable insertion sort in place: items the comparer ranks equal keep their order.
	public static void Sort<T>(List<T> list, IComparer<T> comparer)
	{
		for (int i = 1; i < list.Count; i++)
		{
			T item = list[i];
			int j = i - 1;
			while (j >= 0 && comparer.Compare(list[j], item) > 0)
			{
				list[j + 1] = list[j];
				j--;
			}
			list[j + 1] = item;
		}
	}

	public static void SwapValues<T>(ref T a, ref T b)
	{
		T t = a;
		a = b;
		b = t;
	}
}
