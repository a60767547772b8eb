/*
 * One pool entry: its lookup key, its shared mesh, and the objects using it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SSEPoolItem : ScriptableObject
{
	public SSEAtlas Atlas;
	public SpriteInfo info;
	public Vector2 Scale;
	public Color Color;
	public Mesh Mesh;
	
	public List<GameObject> Owners = new List<GameObject>();
}
