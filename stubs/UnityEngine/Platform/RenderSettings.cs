// Stand-in for UnityEngine.RenderSettings (Unity 4 engine): scene render settings, stored only.
namespace UnityEngine
{
	public static class RenderSettings
	{
		public static Light sun;
	}
}
