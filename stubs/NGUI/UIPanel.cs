// Stand-in for NGUI's UIPanel: stores the alpha it would apply to its widgets and its depth.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public int depth;
}
