/*
 * Draws one atlas sprite: UpdateMesh fetches the shared mesh for its id, color and scale from
 * SSEPool into the MeshFilter, then sets z from the atlas base depth plus its own depth. Setting
 * Color, Scale or Depth reruns UpdateMesh, which relies on the components cached in Awake.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
[ExecuteInEditMode]
[AddComponentMenu("Super Sprite Engine/Sprite")]
public class SSESprite : MonoBehaviour
{
    public SSEAtlas Atlas;
    public string Id = "NULL";

    [SerializeField]
    public Color _color = Color.white;
    [SerializeField]
    public Vector2 _scale = Vector2.one;
    [SerializeField]
    public int _depth;

    private Transform _localTransform;
    private MeshFilter _localMeshFilter;
    private MeshRenderer _localRenderer;

    void Awake()
    {
        _localTransform = transform;
        _localRenderer = GetComponent<MeshRenderer>();
        _localMeshFilter = GetComponent<MeshFilter>();
    }

    void Start()
    {
        UpdateMesh();
    }

    public void SetId(string id)
    {
        Id = id;
        // Unlike UpdateMesh, this also sets the renderer material from the atlas, so Atlas must
        // not be null.
        _localRenderer.material = Atlas.Material;
        UpdateMesh();
    }
    
    public void UpdateMesh()
    {
        // Does nothing until both the pool and an atlas exist; an id missing from the atlas only
        // logs an error and leaves the old mesh in place.
        if(SSESingletonMonobehaviour<SSEPool>.Instance != null && Atlas != null)
        {
            SpriteInfo spriteInfo = Atlas.GetSpriteInfo(Id);

			if(spriteInfo != null)
			{
				_localMeshFilter.sharedMesh = SSESingletonMonobehaviour<SSEPool>.Instance.GetMesh(Atlas, spriteInfo, Color, Scale, gameObject);                
				
				SetDepth();
			}
			else
			{
				Debug.LogError("Sprite cannot be found anymore in atlas!", this);
			}
        }
    }

    private void SetDepth()
    {
		if(Atlas != null)
		{
	        Vector3 pos = _localTransform.position;
			
			// Higher depth moves toward negative z: base depth 10 plus depth 3 gives z = -13.
			pos.z = -(Atlas.BaseDepth + Depth);
			
	        _localTransform.position = pos;
		}
    }

    public Color Color
    {
        get { return _color; }
        set
        {
            // Assigning the current value skips the mesh rebuild.
            if (value != _color)
            {
                _color = value;
                UpdateMesh();
            }
        }
    }

    public int Depth
    {
        get { return _depth; }
        set
        {
            if (value != _depth)
            {
                _depth = value;
                UpdateMesh();
            }
        }
    }

    public Vector2 Scale
    {
        get { return _scale; }
        set
        {
            if (value != _scale)
            {
                _scale = value;
                UpdateMesh();
            }
        }
    }

    public Mesh Mesh
    {
        // This is the pooled mesh, shared with every sprite of the same atlas, entry, color and
        // scale.
        get { return _localMeshFilter.sharedMesh; }
    }

    public bool IsVisible
    {
        get
        {
            return _localRenderer.enabled;
        }
        set
        {
            _localRenderer.enabled = value;
        }
    }
}
