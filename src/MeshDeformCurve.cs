using UnityEngine;

/// <summary>
/// A mesh bent along a curve; TrackPad holds its base and light pieces. Nothing in the game reads
/// more of it than the reference.
/// </summary>
public class MeshDeformCurve : MonoBehaviour
{
}
