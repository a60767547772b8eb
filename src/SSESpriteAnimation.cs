/*
 * Plays a sprite animation by swapping the MeshFilter's shared mesh. UpdateMeshes looks each
 * frame's Id up in the atlas, takes a mesh from the SSEPool in the current colour and scale, sets
 * z from the depth and re-shows the current frame. Play restarts at frame 0, and Update derives
 * the frame from elapsed time, looping or stopping on the last one. Changing Color or Depth
 * rebuilds the meshes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An animated sprite: steps through its frames, each showing its own pooled mesh.
/// </summary>
[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
[AddComponentMenu("Super Sprite Engine/Sprite Animation")]
public class SSESpriteAnimation : MonoBehaviour
{
	[System.Serializable]
	public class Frame
	{
		public string Id = "NULL";
		public Mesh Mesh;
	}

	public SSEAtlas Atlas;
	public List<Frame> Frames = new List<Frame>();
	public float FramesPerSecond = 15f;

	[SerializeField]
	public Color _color = Color.white;
	[SerializeField]
	public Vector2 _scale = Vector2.one;
	[SerializeField]
	public int _depth;

	private Transform _localTransform;
	private MeshFilter _localMeshFilter;
	private WrapMode _wrapMode = WrapMode.Once;
	private bool _isPlaying;
	private float _time;
	private int _currentFrame;

	void Awake()
	{
		_localTransform = transform;
		_localMeshFilter = GetComponent<MeshFilter>();
	}

	void Start()
	{
		UpdateMeshes();
	}

	void Update()
	{
		if (!_isPlaying || Frames.Count == 0)
			return;

		_time += Time.deltaTime;
		// The index comes from total elapsed time, so a slow frame skips frames instead of
		// lagging: at 15 fps, 0.5 s gives frame 7.
		int frame = (int)(_time * FramesPerSecond);

		// Once stops on the last frame, Loop starts over.
		if (_wrapMode == WrapMode.Loop)
		{
			// With 4 frames, frame 9 wraps to 1.
			frame %= Frames.Count;
		}
		else if (frame >= Frames.Count)
		{
			frame = Frames.Count - 1;
			_isPlaying = false;
		}

		ShowFrame(frame);
	}

	public void Play(WrapMode wrapMode)
	{
		_wrapMode = wrapMode;
		_time = 0f;
		_isPlaying = true;
		ShowFrame(0);
	}

	public void Stop()
	{
		_isPlaying = false;
		_time = 0f;
	}

	private void ShowFrame(int frame)
	{
		_currentFrame = frame;
		// An out-of-range index only records _currentFrame; the shown mesh stays as it was.
		if (frame < Frames.Count && _localMeshFilter != null)
		{
			_localMeshFilter.sharedMesh = Frames[frame].Mesh;
		}
	}

	public void UpdateMeshes()
	{
		if (SSESingletonMonobehaviour<SSEPool>.Instance != null && Atlas != null)
		{
			for (int i = 0; i < Frames.Count; i++)
			{
				SpriteInfo spriteInfo = Atlas.GetSpriteInfo(Frames[i].Id);

				if (spriteInfo != null)
				{
					Frames[i].Mesh = SSESingletonMonobehaviour<SSEPool>.Instance.GetMesh(Atlas, spriteInfo, Color, _scale, gameObject);
				}
				else
				{
					Debug.LogError("Sprite cannot be found anymore in atlas!", this);
				}
			}

			SetDepth();
			ShowFrame(_currentFrame);
		}
	}

	private void SetDepth()
	{
		Vector3 pos = _localTransform.position;
		// Depth adds to the atlas base and is negated: base 10 and Depth 2 give z = -12.
		pos.z = -(Atlas.BaseDepth + Depth);
		_localTransform.position = pos;
	}

	public Color Color
	{
		get { return _color; }
		set
		{
			if (value != _color)
			{
				_color = value;
				UpdateMeshes();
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
				UpdateMeshes();
			}
		}
	}
}
