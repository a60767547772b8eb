using UnityEngine;

public static class SSEUtilities
{
	/// <summary>
	/// A quad centred on the origin, the sprite's original size times scale, with the sprite's UV
	/// rectangle and the colour on its four vertices.
	/// </summary>
	public static Mesh CreateMesh(SpriteInfo spriteInfo, Vector2 scale, Color color)
	{
		float halfWidth = spriteInfo.OriginalWidth * scale.x * 0.5f;
		float halfHeight = spriteInfo.OriginalHeight * scale.y * 0.5f;
		Rect uv = spriteInfo.UV;

		Mesh mesh = new Mesh();
		mesh.name = spriteInfo.Name;
		mesh.vertices = new Vector3[]
		{
			new Vector3(-halfWidth, -halfHeight, 0f),
			new Vector3(-halfWidth, halfHeight, 0f),
			new Vector3(halfWidth, halfHeight, 0f),
			new Vector3(halfWidth, -halfHeight, 0f)
		};
		mesh.uv = new Vector2[]
		{
			new Vector2(uv.xMin, uv.yMin),
			new Vector2(uv.xMin, uv.yMax),
			new Vector2(uv.xMax, uv.yMax),
			new Vector2(uv.xMax, uv.yMin)
		};
		mesh.colors = new Color[] { color, color, color, color };
		mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
		mesh.RecalculateBounds();

		return mesh;
	}
}
