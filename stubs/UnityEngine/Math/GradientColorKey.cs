// Stand-in for UnityEngine.GradientColorKey (Unity 4 engine): real maths, only the members the game calls.
namespace UnityEngine
{
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }
}
