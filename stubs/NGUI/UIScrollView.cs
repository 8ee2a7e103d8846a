// Stand-in for NGUI's UIScrollView: inert, nothing is clipped or scrolled here.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public void Scroll(float delta) { }
}
