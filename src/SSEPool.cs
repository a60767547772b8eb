/*
 * Shares one mesh among all requests with the same atlas, sprite entry, color and scale, and
 * tracks which objects use it. GetMesh builds a mesh on the first request and records the caller;
 * Cleanup drops owners that are gone or no longer show that mesh, then destroys entries left
 * without owners, along with their meshes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class SSEPool : SSESingletonMonobehaviour<SSEPool>
{
	public List<SSEPoolItem> Pool = new List<SSEPoolItem>();
	
	void Start()
	{
		// Start discards any entries kept from before, without destroying their meshes.
		Pool.Clear();
	}

	public Mesh GetMesh(SSEAtlas atlas, SpriteInfo spriteInfo, Color color, Vector2 scale, GameObject owner)
	{
		Mesh mesh = null;

		if(atlas != null && spriteInfo != null)
		{			
			// HasItem and GetItem share one test, so after this step GetItem finds an entry.
			if(!HasItem(atlas, spriteInfo, color, scale))
			{
				SSEPoolItem item = ScriptableObject.CreateInstance<SSEPoolItem>();
				
				item.Atlas = atlas;
				item.info = spriteInfo;
				item.Color = color;
				item.Scale = scale;
				item.Mesh = SSEUtilities.CreateMesh(spriteInfo, scale, color);
				
				Pool.Add(item);
			}
			
			SSEPoolItem poolItem = GetItem(atlas, spriteInfo, color, scale);
			
			// An owner is listed once per entry, even across repeated calls.
			if(!poolItem.Owners.Contains(owner))
			{
				poolItem.Owners.Add(owner);
			}
			
			mesh = poolItem.Mesh;
		}

		return mesh;
	}
	
	public void Cleanup()
	{
		// Both lists are walked backwards so RemoveAt does not skip the next element.
		for(int i = Pool.Count - 1; i > -1; i--)
		{
			for(int j = Pool[i].Owners.Count - 1; j > -1; j--)
			{
				if(Pool[i].Owners[j] == null)
				{
					Pool[i].Owners.RemoveAt(j);
				}
				else
				{
					SSEPoolItem target = Pool[i];
					SSESprite sprite = target.Owners[j].GetComponent<SSESprite>();
					SSESpriteAnimation spriteAnimation = target.Owners[j].GetComponent<SSESpriteAnimation>();
					
					if(sprite)
					{
						// A sprite keeps ownership only while its filter still shows this mesh.
						if(target.Mesh != sprite.Mesh)
						{
							Pool[i].Owners.RemoveAt(j);
						}
					}
					else if(spriteAnimation)
					{
						// An animation keeps ownership if any of its frames uses this mesh.
						bool found = false;
						
						for(int k = 0; k < spriteAnimation.Frames.Count; k++)
						{
							if(target.Mesh == spriteAnimation.Frames[k].Mesh)
							{
								found = true;
								break;
							}
						}
						
						if(!found)
						{
							Pool[i].Owners.RemoveAt(j);
						}
					}
				}
			}
			
			// An entry left without owners takes its mesh and itself along.
			if(Pool[i].Owners.Count == 0)
			{
				Destroy(Pool[i].Mesh);
				Destroy(Pool[i]);
			}
		}
		
		Pool.RemoveAll(pool => pool.Owners.Count == 0);
	}
	
	private bool HasItem(SSEAtlas atlas, SpriteInfo info, Color color, Vector2 scale)
	{
		for(int i = 0; i < Pool.Count; i ++)
		{
			if(Pool[i].Atlas == atlas && Pool[i].info.IsEqualTo(info) && Pool[i].Color == color && Pool[i].Scale == scale)
				return true;
		}
		
		return false;
	}
	
	private SSEPoolItem GetItem(SSEAtlas atlas, SpriteInfo info, Color color, Vector2 scale)
	{
		for(int i = 0; i < Pool.Count; i ++)
		{
			if(Pool[i].Atlas == atlas && Pool[i].info.IsEqualTo(info) && Pool[i].Color == color && Pool[i].Scale == scale)
				return Pool[i];
		}
		
		return null;
	}	
}
