/*
 * Component with no data or behaviour that also runs in edit mode.
 */
using UnityEngine;


[ExecuteInEditMode]
public class TrackSupport : MonoBehaviour
{
	public TrackSupport()
	{
	}
}
