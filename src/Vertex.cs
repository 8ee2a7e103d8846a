/*
 * Collects one mesh vertex's attributes. Every field but position is nullable, so an attribute
 * left unset stays null and can be told apart from a zero value.
 */
using UnityEngine;

public class Vertex
{
	public Vector3 position;
	public Vector3? normal;

	public Vector4? tangent;

	public Color? color;

	public Vector2? uv0;
	public Vector2? uv1;
	public Vector2? uv2;

	public Vertex(Vector3 position)
	{
		this.position = position;
	}

	public Vertex(Vector3 position, Vector3 normal)
	{
		this.position = position;
		this.normal = normal;
	}

	public Vertex(Vector3 position, Color color)
	{
		this.position = position;
		this.color = color;
	}

	public Vertex(Vector3 position, Vector3 normal, Vector4 tangent)
	{
		this.position = position;
		this.normal = normal;
		this.tangent = tangent;
	}

	public Vertex(Vector3 position, Vector3 normal, Vector2 uv0)
	{
		this.position = position;
		this.normal = normal;
		this.uv0 = uv0;
	}

	/// <summary>
	/// With isLightmapUV true, the second UV goes to uv2 instead of uv1. CrossSectionVertices
	/// passes true for FirstAndLightmap, pairing channel 0 with channel 2.
	/// </summary>
	public Vertex(Vector3 position, Vector3 normal, Vector2 uv0, Vector2 uv1, bool isLightmapUV)
	{
		this.position = position;
		this.normal = normal;
		this.uv0 = uv0;

		if (isLightmapUV)
			this.uv2 = uv1;
		else
			this.uv1 = uv1;
	}

	public Vertex(Vector3 position, Vector3 normal, Vector4 tangent, Vector2 uv0, Vector2 uv1, bool isLightmapUV)
	{
		this.position = position;
		this.normal = normal;
		this.tangent = tangent;
		this.uv0 = uv0;

		if (isLightmapUV)
			this.uv2 = uv1;
		else
			this.uv1 = uv1;
	}

	/// <summary>
	/// Sets all three UV channels directly, as CrossSectionVertices does for UVChannels.All.
	/// </summary>
	public Vertex(Vector3 position, Vector3 normal, Vector2 uv0, Vector2 uv1, Vector2 uv2)
	{
		this.position = position;
		this.normal = normal;
		this.uv0 = uv0;
		this.uv1 = uv1;
		this.uv2 = uv2;
	}

	public Vertex(Vector3 position, Vector3 normal, Vector4 tangent, Vector2 uv0, Vector2 uv1, Vector2 uv2)
	{
		this.position = position;
		this.normal = normal;
		this.tangent = tangent;
		this.uv0 = uv0;
		this.uv1 = uv1;
		this.uv2 = uv2;
	}
}
