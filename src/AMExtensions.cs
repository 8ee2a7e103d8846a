/*
 * Extension methods for Unity objects and plain values: searches of the transform hierarchy for
 * named transforms and components, bulk collider, renderer and layer changes built on those
 * searches, colour blending, list helpers that pick, wrap and shuffle with Unity's random
 * generator, and vector, quaternion and mesh arithmetic. In the child and component searches,
 * Shallow looks only at the starting object or its direct children, while Deep recurses depth
 * first through every descendant. No state is kept; each method returns a new value or changes the
 * objects passed in.
 */
using UnityEngine; 
using System.Collections; 
using System.Collections.Generic; 
using System;
using System.Linq;

public static class AMExtensions
{
	public enum SearchMode 
	{ 
		Shallow, 
		Deep 
	}










	/// <summary>
	/// Each direct child's name is compared before descending into it, so in Deep mode a match
	/// under the first child wins over a matching second child. The starting transform is never
	/// compared, and null means no match.
	/// </summary>
	public static Transform FindInChildren(this Transform transform, string name, SearchMode searchMode)
	{
		foreach(Transform t in transform)
		{
			if(t.name == name)
				return t;
			
			if(searchMode == SearchMode.Deep)
			{
				Transform found = FindInChildren(t, name, searchMode);
				if(found != null)
					return found;
			}
		}

		return null;
	}

	/// <summary>
	/// Compares only the immediate parent's name, in either mode; a root transform or a mismatch
	/// gives null.
	/// </summary>
	public static Transform FindInParent(this Transform transform, string name, SearchMode searchMode)
	{
		if(transform.parent != null && transform.parent.name == name)
			return transform.parent;

		return null;
	}

	public static Transform FindInChildren(this GameObject gameObject, string name, SearchMode searchMode)
	{
		return FindInChildren(gameObject.transform, name, searchMode);
	}

	/// <summary>
	/// Components on this object come first, then in Deep mode each child's results in child order,
	/// giving a depth-first pre-order list. No match gives an empty list, not null.
	/// </summary>
	public static List<T> FindComponents<T>(this Component component, SearchMode searchMode) where T : Component
	{
		List<T> components = new List<T>();
		components.AddRange(component.GetComponents<T>());

		if(searchMode == SearchMode.Deep)
			foreach (Transform t in component.transform)
				components.AddRange(FindComponents<T>(t, searchMode));

		return components;
	}

	/// <summary>
	/// The recursion passes each child Transform to the Component overload above.
	/// </summary>
	public static List<T> FindComponents<T>(this GameObject gameObject, SearchMode searchMode) where T : Component
	{
		List<T> components = new List<T>();
		components.AddRange(gameObject.GetComponents<T>());

		if(searchMode == SearchMode.Deep)
			foreach (Transform t in gameObject.transform)
				components.AddRange(FindComponents<T>(t, searchMode));

		return components;
	}


	
	/// <summary>
	/// This object's own T wins; only if it is missing does Deep mode search children depth first
	/// and return the first hit. Shallow never looks at children. `if(component)` uses Unity's bool
	/// conversion.
	/// </summary>
	public static T FindComponentInChildren<T>(this GameObject gameObject, SearchMode searchMode) where T : Component
	{
		T component = gameObject.GetComponent<T>();

		if(component == null && searchMode == SearchMode.Deep)
		{
			foreach (Transform t in gameObject.transform)
			{
				component = FindComponentInChildren<T>(t, searchMode);

				if(component)
					return component;
			}
		}
			
		return component;
	}

	public static T FindComponentInChildren<T>(this Component component, SearchMode searchMode) where T : Component
	{
		T value = component.GetComponent<T>();

		if(value == null && searchMode == SearchMode.Deep)
		{
			foreach (Transform t in component.transform)
			{
				value = FindComponentInChildren<T>(t, searchMode);

				if(value)
					return value;
			}
		}
			
		return value;
	}
	
	/// <summary>
	/// Walks from this transform up to the root, so the object's own component wins over any
	/// ancestor's; null when none is found.
	/// </summary>
	public static T FindComponentInParents<T>(this Component component) where T : Component
	{
		for (Transform t = component.transform; t != null; t = t.parent){
			T value = t.GetComponent<T>();
			
			if(value != null)
				return value;
		}
		
		return null;
	}
	
	/// <summary>
	/// The extended object is not read; only objectPrefab is cloned.
	/// </summary>
	public static T Instantiate<T>(this UnityEngine.Object component, T objectPrefab) where T : UnityEngine.Object
	{
		return UnityEngine.Object.Instantiate(objectPrefab) as T;
	}

	/// <summary>
	/// Keeps one component per level, ordered from this object toward the root.
	/// </summary>
	public static List<T> FindComponentsInParents<T>(this Component component) where T : Component
	{
		List<T> components = new List<T>();
		for (Transform t = component.transform; t != null; t = t.parent)
		{ 
			T value = t.GetComponent<T>();
			
			if(value != null)
				components.Add(value);
		}
		return components;
	}









	
	/// <summary>
	/// With the default Shallow mode only this object's own colliders change, not its children's.
	/// </summary>
	public static void ToggleAllCollisions(this GameObject gameObject, bool enabled, SearchMode searchMode = SearchMode.Shallow)
	{	
		List<Collider> colliders = gameObject.transform.FindComponents<Collider>(searchMode);

		foreach (Collider c in colliders)
			c.enabled = enabled;
	}




	public static void ToggleAllRenderers(this GameObject gameObject, bool enabled, SearchMode searchMode = SearchMode.Shallow)
	{
		List<Renderer> renderers = gameObject.transform.FindComponents<Renderer>(searchMode);
		
		foreach (Renderer g in renderers)
			g.enabled = enabled;
	}








	public static void SetLayerRecursively(this GameObject gameObject, int layer)
	{	
		gameObject.layer = layer;
		
		foreach (Transform obj in gameObject.transform)
			SetLayerRecursively(obj.gameObject, layer);
	}
	
	/// <summary>
	/// Bit i is set when collisions between layer and layer i are not ignored; -1 means the
	/// object's own layer. If layer 8 ignores only layer 2, every bit but bit 2 is set, giving -5.
	/// </summary>
	public static int GetCollisionMask(this GameObject gameObject, int layer = -1)
	{
		if(layer == -1)
			layer = gameObject.layer;
		
		int mask = 0;

		for (int i = 0; i < 32; i++) 
			mask |= (Physics.GetIgnoreLayerCollision(layer, i) ? 0 : 1) << (i & 0xFFFF);

		return mask;
	}












	public static Color WithAlpha(this Color color, float alpha)
	{
		return new Color(color.r, color.g, color.b, alpha);
	}

	/// <summary>
	/// Color.Lerp clamps weight to 0..1. Mixing (1,0,0,1) with (0,0,1,0) at 0.5 gives
	/// (0.5,0,0.5,0.5), or alpha 1 when mixAlpha is false.
	/// </summary>
	public static Color Blend(this Color a, Color b, float weight = 0.5f, bool mixAlpha = true)
	{
		float alpha = a.a;
		a = Color.Lerp(a, b, weight);

		if(!mixAlpha)
			a.a = alpha;

		return a;
	}





	
	// Does the enumerated value have the passed flag?
	public static bool HasFlag(this Enum variable, Enum value)
	{
		// check if variable or value is null
		if(variable == null) 
			return false;
		// value must be a named member of variable's enum type, so a combination with no name of
		// its own is rejected as well.
		if(value == null) 			
			throw new ArgumentNullException("value"); 

		// check if the value is a flag
		if (!Enum.IsDefined(variable.GetType(), value))			
			throw new ArgumentException(string.Format(
				"Enumeration type mismatch.  The flag is of type '{0}', was expecting '{1}'.", value.GetType(), variable.GetType()));
		
		// Widening to ulong lets any underlying enum type compare; true only when every bit of the
		// flag is set, so a zero flag always passes.
		ulong num = Convert.ToUInt64(value);
		return ((Convert.ToUInt64(variable) & num) == num);
	}






	








	
	/// <summary>
	/// Position i swaps with a random index from i to Count-1, since the int upper bound of Range
	/// is exclusive; for three items, i=0 picks from 0..2, i=1 from 1..2 and i=2 only itself.
	/// </summary>
	public static void Shuffle<T>(this IList<T> list) 
	{
		for (int i = 0; i < list.Count; ++i)
		{
			// Save the value
			T old_value = list[i];
			
			// Swap the new and old values
			int rand_index = UnityEngine.Random.Range(i, list.Count);
			list[i] = list[rand_index];
			list[rand_index] = old_value;
		}
	}
	
	/// <summary>
	/// Returns the list for chaining; a count of zero or less adds nothing.
	/// </summary>
	public static IList<T> Fill<T>(this IList<T> list, T item, int count) 
	{
		for (int i = 0; i < count; ++i)
			list.Add(item);
		return list;
	}






	
	public static T GetLast<T>(this IList<T> list)
	{
		return list[list.Count-1];
	}



	public static T GetFirst<T>(this IList<T> list)
	{
		return list[0];
	}


	
	/// <summary>
	/// Every valid index can be picked; an empty list fails on access.
	/// </summary>
	public static T GetRandom<T>(this IList<T> list)
	{
		int index = UnityEngine.Random.Range(0, list.Count);
		return list[index];
	}


	/// <summary>
	/// Only the last index wraps; with Count 4, index 3 gives element 0 and index 1 gives element
	/// 2.
	/// </summary>
	public static T NextWrapped<T>(this IList<T> list, int index)
	{
		int nextIndex = index == (list.Count-1) ? 0 : index+1;
		return list[nextIndex];
	}
	
	public static T NextWrapped<T>(this IList<T> list, int index, out int nextIndex)
	{
		nextIndex = index == (list.Count-1) ? 0 : index+1;
		return list[nextIndex];
	}
	
	/// <summary>
	/// With Count 4, index 0 gives element 3.
	/// </summary>
	public static T PrevWrapped<T>(this IList<T> list, int index)
	{
		int prevIndex = index == 0 ? (list.Count-1) : index-1;
		return list[prevIndex];
	}
	
	public static T PrevWrapped<T>(this IList<T> list, int index, out int prevIndex)
	{
		prevIndex = index == 0 ? (list.Count-1) : index-1;
		return list[prevIndex];
	}






	/// <summary>
	/// A fraction, not times 100: 25.PercentageOf(200) is 0.125. Casting first avoids integer
	/// division, which would give 0.
	/// </summary>
	public static float PercentageOf(this int number, int value)
	{
		return (float)number / value;
	}

	public static float PercentageOf(this int number, float value)
	{
		return number / value;
	}

	public static float PercentageOf(this float number, float value)
	{
		return number / value;
	}








	public static Vector3 MirrorX(this Vector3 vector)
	{
		return new Vector3(-vector.x, vector.y, vector.z);
	}



	public static Vector3 MirrorY(this Vector3 vector)
	{
		return new Vector3(vector.x, -vector.y, vector.z);
	}



	public static Vector3 MirrorZ(this Vector3 vector)
	{
		return new Vector3(vector.x, vector.y, -vector.z);
	}



	
	/// <summary>
	/// Acos of the dot product is the angle in radians only for unit vectors.
	/// </summary>
	public static float AngleTo(this Vector3 a, Vector3 b)
	{
		if (a == b)
			return 0;

		return Mathf.Acos(Vector3.Dot(a, b));
	}

	
	/// <summary>
	/// With a=right, b=forward and normal=up, Unity's Cross gives down, so the result is -π/2.
	/// </summary>
	public static float SignedAngleTo(this Vector3 a, Vector3 b, Vector3 normal)
	{
		float angle = AngleTo(a, b);

		Vector3 cross = Vector3.Cross(a, b);
		return Vector3.Dot(cross, normal) < 0 ? -angle : angle;
	}





	
	public static Vector3 Rotate(this Vector3 vector, float angle, Vector3 axis)
	{
		return Quaternion.AngleAxis(angle, axis) * vector;
	}

	public static Vector3 Pitch(this Vector3 vector, float angle)
	{
		return Rotate(vector, angle, Vector3.right);
	}

	public static Vector3 Roll(this Vector3 vector, float angle)
	{
		return Rotate(vector, angle, Vector3.forward);
	}

	public static Vector3 Yaw(this Vector3 vector, float angle)
	{
		return Rotate(vector, angle, Vector3.up);
	}



	
	// Convert a vector from right orientation up (normal in XY plane)
	// to up right (floor in XZ plane)
	
	public static Vector3 PitchUp90(this Vector3 vector)
	{
		// Swizzling turns exactly 90 degrees without trigonometric rounding; PitchUp90 maps
		// (0,1,0) to (0,0,-1).
		return new Vector3(vector.x, vector.z, -vector.y);
	}

	public static Vector3 PitchDown90(this Vector3 vector)
	{
		return new Vector3(vector.x, -vector.z, vector.y);
	}

	public static Vector3 RollLeft90(this Vector3 vector)
	{
		return new Vector3(-vector.y, vector.x, vector.z);
	}

	public static Vector3 RollRight90(this Vector3 vector)
	{
		return new Vector3(vector.y, -vector.x, vector.z);
	}

	public static Vector3 YawLeft90(this Vector3 vector)
	{
		return new Vector3(-vector.z, vector.y, vector.x);
	}

	public static Vector3 YawRight90(this Vector3 vector)
	{
		return new Vector3(vector.z, vector.y, -vector.x);
	}



	
	/// <summary>
	/// (2,0,0) rotated 90 degrees about up around pivot (1,0,0) gives (1,0,-1).
	/// </summary>
	public static Vector3 RotateAroundPoint(this Vector3 vector, Vector3 pivot, Quaternion angle) 
	{
		return angle * (vector - pivot) + pivot;
	}
	
	public static Vector3 RotateAroundPoint(this Vector3 vector, Vector3 pivot, float angle, Vector3 axis) 
	{
		// axis*angle is read as Euler angles in degrees; axis up with angle 90 is a 90 degree yaw.
		return (Quaternion.Euler(axis*angle) * (vector - pivot)) + pivot;
	}









	public static Vector2 Swap(this Vector2 vector)
	{
		return new Vector2(vector.y, vector.x);
	}
	
	public static Vector2 MirrorX(this Vector2 vector)
	{
		return new Vector2(-vector.x, vector.y);
	}
	
	public static Vector2 MirrorY(this Vector2 vector)
	{
		return new Vector2(vector.x, -vector.y);
	}
	
	
	
	public static Vector2 Clamp01(this Vector2 vector)
	{
		vector.x = Mathf.Clamp01(vector.x);
		vector.y = Mathf.Clamp01(vector.y);
		
		return vector;
	}
	
	public static Vector2 Clamp(this Vector2 vector, Vector2 min, Vector2 max)
	{
		vector.x = Mathf.Clamp(vector.x, min.x, max.x);
		vector.y = Mathf.Clamp(vector.y, min.y, max.y);
		
		return vector;
	}






	public static float Length(this Quaternion q)
	{
		return Mathf.Sqrt( q.w * q.w + q.x * q.x + q.y * q.y + q.z * q.z );
	}
	
	public static Quaternion Normalize(this Quaternion q)
	{
		float mag = q.Length();
		// The divisions act on the copy q, so the caller's quaternion is unchanged.
		return new Quaternion (q.x /= mag, q.y /= mag, q.z /= mag, q.w /= mag);
	}



	


	/// <summary>
	/// Vertices are assigned before triangles because triangle indices must refer to existing
	/// vertices; bounds are then recomputed from them.
	/// </summary>
	public static Mesh Copy(this Mesh source)
	{
		Mesh mesh = new Mesh();
		mesh.vertices = source.vertices;
		mesh.colors = source.colors;
		mesh.uv = source.uv;
		mesh.uv1 = source.uv1;
		mesh.uv2 = source.uv2;
		mesh.normals = source.normals;
		mesh.tangents = source.tangents;
		mesh.triangles = source.triangles;
		mesh.RecalculateBounds();
		return mesh;
	}
}
