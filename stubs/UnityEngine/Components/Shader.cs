// Stand-in for UnityEngine.Shader (Unity 4 engine): inert; Find returns one Shader per name, LOD values are stored.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		public static int globalMaximumLOD = int.MaxValue;
		public int maximumLOD = int.MaxValue;
		public bool isSupported { get { return true; } }

		public static Shader Find(string name)
		{
			Shader s;
			if (!found.TryGetValue(name, out s)) found[name] = s = new Shader { name = name };
			return s;
		}
	}
}
