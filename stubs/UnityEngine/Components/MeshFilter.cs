// Stand-in for UnityEngine.MeshFilter (Unity 4 engine): holds a mesh; `mesh` gives this filter its own copy (an empty Mesh if none), as Unity does.
namespace UnityEngine
{
	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		public Mesh mesh
		{
			get
			{
				if (sharedMesh == null) sharedMesh = new Mesh { instanceOwner = this };
				else if (!ReferenceEquals(sharedMesh.instanceOwner, this))
				{
					sharedMesh = sharedMesh.Duplicate();
					sharedMesh.instanceOwner = this;
				}
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}
	}
}
