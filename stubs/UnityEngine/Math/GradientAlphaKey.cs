// Stand-in for UnityEngine.GradientAlphaKey (Unity 4 engine): real maths, only the members the game calls.
namespace UnityEngine
{
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }
}
