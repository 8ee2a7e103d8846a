using System;

// What MeshData.BuildMesh does after writing the arrays.
[Flags]
public enum BuildMeshOptions
{
	None = 0,
	Optimize = 0x1,
	CalculateBounds = 0x2
}
