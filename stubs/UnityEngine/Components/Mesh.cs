// Stand-in for UnityEngine.Mesh (Unity 4 engine): stores its arrays (returned as copies); RecalculateBounds and RecalculateNormals are real.
namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		Vector3[] norms = new Vector3[0];
		Vector4[] tans = new Vector4[0];
		Vector2[] uvA = new Vector2[0];
		Vector2[] uvB = new Vector2[0];
		Color[] cols = new Color[0];
		int[] tris = new int[0];
		internal MeshFilter instanceOwner;
		public Bounds bounds;

		public Mesh() { name = ""; }

		static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

		public Vector3[] vertices { get { return Copy(verts); } set { verts = Copy(value); } }
		public Vector3[] normals { get { return Copy(norms); } set { norms = Copy(value); } }
		public Vector4[] tangents { get { return Copy(tans); } set { tans = Copy(value); } }
		public Vector2[] uv { get { return Copy(uvA); } set { uvA = Copy(value); } }
		public Vector2[] uv2 { get { return Copy(uvB); } set { uvB = Copy(value); } }
		public Vector2[] uv1 { get { return uv2; } set { uv2 = value; } }
		public Color[] colors { get { return Copy(cols); } set { cols = Copy(value); } }
		public int vertexCount { get { return verts.Length; } }

		public int[] triangles
		{
			get { return Copy(tris); }
			set
			{
				if (!Valid(value)) return;
				tris = Copy(value);
				RecalculateBounds();
			}
		}

		bool Valid(int[] t)
		{
			if (t == null) return true;
			if (t.Length % 3 != 0) { Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3."); return false; }
			foreach (int i in t)
				if (i < 0 || i >= verts.Length) { Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices."); return false; }
			return true;
		}

		public void Clear() { Clear(true); }
		public void Clear(bool keepVertexLayout)
		{
			verts = new Vector3[0]; norms = new Vector3[0]; tans = new Vector4[0];
			uvA = new Vector2[0]; uvB = new Vector2[0]; cols = new Color[0];
			tris = new int[0];
			bounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			if (verts.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(verts[0], Vector3.zero);
			foreach (Vector3 v in verts) b.Encapsulate(v);
			bounds = b;
		}

		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[verts.Length];
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				Vector3 a = verts[tris[i]], b = verts[tris[i + 1]], c = verts[tris[i + 2]];
				Vector3 face = Vector3.Cross(b - a, c - a);
				n[tris[i]] += face; n[tris[i + 1]] += face; n[tris[i + 2]] += face;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			norms = n;
		}

		/// <summary>
		/// Does nothing here; Unity reorders the mesh's vertices and triangles for rendering, which
		/// changes the order the arrays come back in.
		/// </summary>
		public void Optimize() { }

		internal Mesh Duplicate()
		{
			Mesh m = new Mesh();
			m.name = name + " Instance";
			m.verts = verts; m.norms = norms; m.tans = tans; m.uvA = uvA; m.uvB = uvB; m.cols = cols; m.tris = tris;
			m.bounds = bounds;
			return m;
		}
	}
}
