/*
 * Projects a decal by building a mesh from the surrounding scene geometry that falls inside this
 * object's local unit box, in edit mode as well as at play time. Start triggers UpdateDecalMesh,
 * which finds masked colliders nearby and, for each usable mesh, moves its vertices slightly off
 * the surface into decal space, keeps triangles by their facing, clips them against six planes and
 * passes the survivors to BufferMeshData. That method fills shared vertex, UV, normal and triangle
 * buffers, which become a fresh mesh whose tangents CalculateMeshTangents derives.
 */
using UnityEngine;
using QuateTix;
using System;
using System.Linq;
using System.Collections.Generic;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[ExecuteInEditMode]
public class StaticDecal : MonoBehaviour {
	public LayerMask mask;

	[Range(0.001f, 1)]
	public float surfaceOffset = 0.001f;

	[Range(0, 1)]
	public float slopeBias = 100;
	
	//	Transform component of this object
	private Transform tform;
	//	MeshFilter component of this object
	private MeshFilter meshFilter;
	private MeshRenderer meshRenderer;
	
	private Bounds bounds;

	//	Scale of the projector
	private Vector3 scale;

	//	HashSet of all transforms directly or indirectly hit by the projector
	private HashSet<Transform> colliderTransforms = new HashSet<Transform>();

	//	List used to buffer all vertices before assigning them to the decal mesh
	private List<Vector3> vertexBuffer = new List<Vector3>();
	//	List used to buffer all triangles before assigning them to the decal mesh
	private List<int> triangleBuffer = new List<int>();
	//  List used to buffer all UVs before assigning them to the decal mesh
	private List<Vector2> uvBuffer = new List<Vector2>();
	//	List used to buffer all normals before assigning them to the decal mesh
	private List<Vector3> normalBuffer = new List<Vector3>();
	//	Dictionary mapping vertices to indices
	private Dictionary<VertexData, int> vertexMap = new Dictionary<VertexData, int>();

	private float time;
	//	Six clipping planes, set up when the mesh is rebuilt
	static protected Vector4[] clipPlanes = new Vector4[6];
	
	/// <summary>
	/// Caches the components, keeps them visible in the inspector and turns off shadows for the
	/// decal renderer.
	/// </summary>
	void Awake() {
		tform = transform;
		meshFilter = GetComponent<MeshFilter>();
		meshRenderer = GetComponent<MeshRenderer>();
		
		meshFilter.hideFlags = HideFlags.None;
		meshRenderer.hideFlags = HideFlags.None;
		
		meshRenderer.castShadows = false;
		meshRenderer.receiveShadows = false;

		bounds = new Bounds(Vector3.zero, tform.localScale);
	}
	void Start() { UpdateDecalMesh(); }
 
	protected void UpdateDecalMesh() {
		ClearMeshBuffers();

		// The six planes are the axis directions each paired with 0.5, handed to GeoClipper one at
		// a time; they match the faces of the unit cube DrawGizmos shows.
		scale = tform.localScale;
		bounds.size = scale;

		/* Define clip planes */
		clipPlanes[0] = new Vector4 (0.0f,	0.0f,	1.0f,	0.5f);
		clipPlanes[1] = new Vector4 (0.0f,	1.0f,	0.0f,	0.5f);
		clipPlanes[2] = new Vector4 (0.0f,	-1.0f,	0.0f,	0.5f);
		clipPlanes[3] = new Vector4 (1.0f,	0.0f,	0.0f,	0.5f);
		clipPlanes[4] = new Vector4 (-1.0f,	0.0f,	0.0f,	0.5f);
		clipPlanes[5] = new Vector4 (0.0f,	0.0f,	-1.0f,	0.5f);

		/* Get colliders and find attached transforms */
		Collider[] colliders = Physics.OverlapSphere(
			tform.position, 
			Mathf.Max(scale.x, scale.y, scale.z) * 2, 
			mask
		);
		// The search radius is twice the largest local scale component, e.g. scale (1, 2, 0.5)
		// gives 4. Whether a MeshFilter is found below the collider or in its parents, the
		// collider's own transform is what gets recorded, once per transform.
		foreach (Collider collider in colliders) {
			List<MeshFilter> meshFilters = collider.FindComponents<MeshFilter>(AMExtensions.SearchMode.Deep);
			foreach (MeshFilter meshComponent in meshFilters) {
				if (meshComponent != null) {
					colliderTransforms.Add( collider.transform );
				}
			}
			meshFilters = collider.FindComponentsInParents<MeshFilter>();
			foreach (MeshFilter meshComponent in meshFilters) {
				if (meshComponent != null) {
					colliderTransforms.Add( collider.transform );
				}
			}
		}
		// A transform without a MeshFilter of its own is skipped here.
		foreach (Transform colliderTransform in colliderTransforms) {
			MeshFilter meshComponent = colliderTransform.GetComponent<MeshFilter>();
			if (meshComponent == null)
				continue;

			Mesh meshData = meshComponent.sharedMesh;
			Vector3 decalForwardVector = tform.forward;

			Vector3 worldVertex = Vector3.zero;
			Vector3[] meshVertices = meshData.vertices;
			Vector3[] meshNormals = meshData.normals;
			Vector4[] meshTangents = meshData.tangents;
			int[] meshTriangles = meshData.triangles;
			
			// This local list hides the triangleBuffer field inside the loop; the field is filled
			// by BufferMeshData and read when the mesh is built.
			List<int> triangleBuffer = new List<int>(meshTriangles);
			List<int> filteredAndClippedTriangleBuffer = new List<int>();
			
			List<VertexData> vertices = new List<VertexData>();
			List<VertexData> cvs = new List<VertexData>();
			int vi, vj, vk;
			int meshVertexTotal = meshVertices.Length;
			int meshTriangleTotal = meshTriangles.Length;
			
			//	Offset all mesh vertices along their normals and transform
			//	them from model space into the local space of the decal
			for (var v = 0; v < meshVertexTotal; v ++) {
				// The push is divided by the collider's scale so that after TransformPoint it is
				// about surfaceOffset × scale.z: offset 0.001, depth 2 and collider scale 4 give
				// 0.0005 in model space and 0.002 once scaled.
				Vector3 n = meshNormals[v] * surfaceOffset * scale.z;
				n.x /= colliderTransform.localScale.x;
				n.y /= colliderTransform.localScale.y;
				n.z /= colliderTransform.localScale.z;

				worldVertex = colliderTransform.TransformPoint( meshVertices[v] + n );
				worldVertex = tform.InverseTransformPoint( worldVertex );

				// The source index v is kept so BufferMeshData can fetch this vertex's normal.
				vertices.Add ( new VertexData( worldVertex.x, worldVertex.y, worldVertex.z, v) );
			}

			// Filter
			for (var triangleStep = 0; triangleStep < meshTriangleTotal; triangleStep += 3) {
				vi = meshTriangles[triangleStep];
				vj = meshTriangles[triangleStep+1];
				vk = meshTriangles[triangleStep+2];
				
				// The face normal is the normalised sum of the vertex normals in world space; a
				// triangle stays when its dot with the decal's forward axis is below slopeBias × 2
				// − 1, so 0.5 keeps only faces with a negative dot and 1 keeps all but faces
				// pointing exactly along forward.
				Vector3 n = Vector3.Normalize( meshNormals[vi] + meshNormals[vj] + meshNormals[vk] );
				
				float f = Vector3.Dot( decalForwardVector, colliderTransform.TransformDirection(n) );
				if ( f < (slopeBias * 2 - 1)) {
					filteredAndClippedTriangleBuffer.Add( vi );
					filteredAndClippedTriangleBuffer.Add( vj );
					filteredAndClippedTriangleBuffer.Add( vk );
				}
			}
			//  Triangles that made it through are now our primary list
			triangleBuffer = filteredAndClippedTriangleBuffer;
			// Reset clipped triangle buffer
			filteredAndClippedTriangleBuffer = new List<int>();
			
			// Clip
			for (var i = 0; i < clipPlanes.Length; i++) {
				//  Assign the current clip plane values to the static class
				GeoClipper.clipPlane = new Vector3(clipPlanes[i].x, clipPlanes[i].y, clipPlanes[i].z);
				// GeoClipper works through static fields, so the plane must be set before each
				// ClipTrianglePlane call and triangleClipData read out before the next call
				// replaces it.
				GeoClipper.planeDelta = clipPlanes[i].w;
				
				meshTriangleTotal = triangleBuffer.Count;
				
				for (var triangleStep = 0; triangleStep < meshTriangleTotal; triangleStep += 3) {
					vi = triangleBuffer[triangleStep];
					vj = triangleBuffer[triangleStep+1];
					vk = triangleBuffer[triangleStep+2];
					
					VertexData v1 = vertices[vi];
					VertexData v2 = vertices[vj];
					VertexData v3 = vertices[vk];
					
					//  Clip this triangle with the plane. Returns New triangle, quad
					//  single triangle, or Error. The results are in static vars.
					switch(GeoClipper.ClipTrianglePlane(v1, v2, v3)) {
						// Each output triangle gets its own list entries with indices counting up
						// from cvs.Count; a quad arrives as six vertices forming two triangles,
						// and any other result adds nothing, dropping the triangle.
						case TriangleClipResult.Triangle:
							vk = cvs.Count;
							cvs.Add( GeoClipper.triangleClipData[0] );
							cvs.Add( GeoClipper.triangleClipData[1] );
							cvs.Add( GeoClipper.triangleClipData[2] );
							filteredAndClippedTriangleBuffer.Add(vk++);
							filteredAndClippedTriangleBuffer.Add(vk++);
							filteredAndClippedTriangleBuffer.Add(vk++);
							break;
						case TriangleClipResult.ConvexQuad:
							vk = cvs.Count;
							cvs.Add( GeoClipper.triangleClipData[0] );
							cvs.Add( GeoClipper.triangleClipData[1] );
							cvs.Add( GeoClipper.triangleClipData[2] );
							cvs.Add( GeoClipper.triangleClipData[3] );
							cvs.Add( GeoClipper.triangleClipData[4] );
							cvs.Add( GeoClipper.triangleClipData[5] );

							filteredAndClippedTriangleBuffer.Add(vk++);
							filteredAndClippedTriangleBuffer.Add(vk++);
							filteredAndClippedTriangleBuffer.Add(vk++);
							filteredAndClippedTriangleBuffer.Add(vk++);
							filteredAndClippedTriangleBuffer.Add(vk++);
							filteredAndClippedTriangleBuffer.Add(vk++);
					
							break;
						case TriangleClipResult.Error:
							Debug.Log("Error X");
							break;
					}
				}
	
				//  Cross over
				vertices = cvs;
				// The output becomes the input for the next plane, so after all six passes only
				// geometry inside every plane remains and indices refer to the last list.
				cvs = new List <VertexData>();
				triangleBuffer = filteredAndClippedTriangleBuffer;
				filteredAndClippedTriangleBuffer = new List<int>();
			}
			
			BufferMeshData(vertices, triangleBuffer, meshNormals, meshTangents, colliderTransform);
		}

		
		// The old decal mesh is destroyed before a new one is assigned, so rebuilds don't pile up
		// meshes.
		Mesh decalMesh = meshFilter.sharedMesh;
		if (decalMesh != null) {
			GameObject.DestroyImmediate(decalMesh);
		}
		
		decalMesh = new Mesh();
		// Vertices go in before triangles because Unity rejects triangle indices beyond the
		// current vertex count.
		decalMesh.vertices = vertexBuffer.ToArray();
		decalMesh.triangles = triangleBuffer.ToArray();
		decalMesh.normals = normalBuffer.ToArray();
		decalMesh.uv = uvBuffer.ToArray();
		
		// Must follow the normal and UV assignment, since the tangent pass reads both back from
		// the mesh.
		CalculateMeshTangents(decalMesh);
		
		decalMesh.bounds = new Bounds(Vector3.zero, tform.lossyScale);
		
		meshFilter.sharedMesh = decalMesh;
	}
	
	/// <summary>
	/// Every triangle index becomes an entry in the triangleBuffer field, reusing an output vertex
	/// when the same VertexData object already appeared in this mesh, and otherwise appending a new
	/// vertex with its UV and normal.
	/// </summary>
	private void BufferMeshData(List<VertexData> vertices, List<int> triangles, Vector3[] normals, Vector4[] tangents, Transform meshTransform) {
		vertexMap.Clear();
		
		int vi;
		bool alreadyMapped;
		VertexData vertex;

		int triangleTotal = triangles.Count;
		for (var triangleStep = 0; triangleStep < triangleTotal; triangleStep ++) {
			alreadyMapped = false;
			vi = triangles[triangleStep];
			vertex = vertices[vi];
			
			
			// Matching is by reference, so distinct VertexData objects with equal coordinates
			// still become separate vertices.
			foreach (VertexData vd in vertexMap.Keys) {
				if ((object)vertex == (object)vd) {
					vi = vertexMap[vd];
					alreadyMapped = true;
					break;
				}
			}

			if (!alreadyMapped) {
				// Indices count across the whole vertexBuffer, so earlier meshes keep their
				// numbers.
				vi = vertexBuffer.Count;
				vertexBuffer.Add( vertex.xyz);

				// Local x and y span -0.5..0.5 inside the clip box, so this maps onto 0..1: (-0.5,
				// 0.25) gives UV (0, 0.75).
				Vector2 uv = new Vector2(vertex.x + 0.5f, vertex.y + 0.5f);
				uvBuffer.Add(uv);
				
				// Taken from the source mesh, then through world space into decal space to match
				// the vertices.
				Vector3 normal = normals[vertex.index];
				normal = meshTransform.TransformDirection(normal);
				normal = tform.InverseTransformDirection(normal);
				normalBuffer.Add(normal);

				vertexMap.Add(vertex, vi);
			}
			triangleBuffer.Add(vi);
		}
	}

	private void ClearMeshBuffers() {
		colliderTransforms.Clear();

		vertexBuffer.Clear();
		normalBuffer.Clear();
		uvBuffer.Clear();
		triangleBuffer.Clear();
	}
	
	/// <summary>
	/// Draws the unit cube in local space, filled at a fifth of alpha and outlined at full alpha.
	/// </summary>
	private void DrawGizmos(float alpha) {
		var color = new Color(0f, 0.5f, 1f, 1f);
		var tform = this.transform;
		
		var prevMat = Gizmos.matrix;
		Gizmos.matrix = tform.localToWorldMatrix;
		
		Gizmos.color = color.WithAlpha (alpha * 0.2f);
		Gizmos.DrawCube(Vector3.zero, Vector3.one);

		Gizmos.color = color.WithAlpha(alpha);
		Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
		
		Gizmos.matrix = prevMat;
	}
	
	/// <summary>
	/// Per triangle, solves for the directions in which u (sdir) and v (tdir) increase and adds
	/// them to its three vertices; each vertex's summed u direction is then made perpendicular to
	/// its normal, and w records whether the v sum agrees with normal × tangent.
	/// </summary>
	public void CalculateMeshTangents(Mesh mesh)  
	{  
	    //speed up math by copying the mesh arrays  
	    int[] triangles = mesh.triangles;  
	    Vector3[] vertices = mesh.vertices;  
	    Vector2[] uv = mesh.uv; 
	    Vector3[] normals = mesh.normals;  
	   
	    //variable definitions  
	    int triangleCount = triangles.Length;  
	    int vertexCount = vertices.Length;  
	   
	    Vector3[] tan1 = new Vector3[vertexCount];  
	    Vector3[] tan2 = new Vector3[vertexCount];  
	   
	    Vector4[] tangents = new Vector4[vertexCount]; 
	   
	    for (long a = 0; a < triangleCount; a += 3)  
	    {  
	        long i1 = triangles[a + 0];  
	        long i2 = triangles[a + 1];  
	        long i3 = triangles[a + 2];  
	   
	        Vector3 v1 = vertices[i1];  
	        Vector3 v2 = vertices[i2];  
	        Vector3 v3 = vertices[i3];  
	   
	        Vector2 w1 = uv[i1];  
	        Vector2 w2 = uv[i2];  
	        Vector2 w3 = uv[i3];  
	   
	        float x1 = v2.x - v1.x;  
	        float x2 = v3.x - v1.x;  
	        float y1 = v2.y - v1.y;  
	        float y2 = v3.y - v1.y;  
	        float z1 = v2.z - v1.z;  
	        float z2 = v3.z - v1.z;  
	   
	        float s1 = w2.x - w1.x;  
	        float s2 = w3.x - w1.x;  
	        float t1 = w2.y - w1.y;  
	        float t2 = w3.y - w1.y;  
	   
	        // A triangle with degenerate UVs (e.g. a face parallel to the projection) adds no tangent.
	        float uvArea = s1 * t2 - s2 * t1;
	        float r = uvArea == 0 ? 0 : 1.0f / uvArea;  
	   
	        Vector3 sdir = new Vector3((t2 * x1 - t1 * x2) * r, (t2 * y1 - t1 * y2) * r, (t2 * z1 - t1 * z2) * r);  
	        Vector3 tdir = new Vector3((s1 * x2 - s2 * x1) * r, (s1 * y2 - s2 * y1) * r, (s1 * z2 - s2 * z1) * r);  
	        
            tan1[i1] += sdir;
            tan1[i2] += sdir;
            tan1[i3] += sdir;

            tan2[i1] += tdir;
            tan2[i2] += tdir;
            tan2[i3] += tdir;
	    }  
	   
	   
	    for (long a = 0; a < vertexCount; a++)  
	    {  
	        Vector3 n = normals[a];  
	        Vector3 t = tan1[a];  
	   
	        Vector3.OrthoNormalize(ref n, ref t);

            tangents[a].x = t.x;
            tangents[a].y = t.y;
            tangents[a].z = t.z;

            // Calculate handedness
            tangents[a].w = (Vector3.Dot(Vector3.Cross(n, t), tan2[a]) < 0.0f) ? -1.0f : 1.0f;
	    }  
	   
	    mesh.tangents = tangents;  
	}    
	
}
