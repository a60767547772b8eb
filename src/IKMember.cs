using UnityEngine;

/// <summary>
/// Two members whose joint angle is limited; angles are entered in degrees and turned into radians
/// in Start.
/// </summary>
[System.Serializable]
public class FixedAngledPair
{
	public IKMember Member0;
	public IKMember Member1;
	public float StartAngle;
	public float AngleOfFreedom;
}

/// <summary>
/// One link of a chain; moving one member pulls its neighbours in nnb along, keeping each at Lenght
/// from the member that moved it.
/// </summary>
public class IKMember : MonoBehaviour {
		
	public float Lenght = 20f;
	public bool LockRelativeOffset = false;
	
	private float _xmouse, _ymouse;
	
	public IKMember[] nnb;
	
	public bool UseFixedAngledPair;
	public FixedAngledPair fpr;
	
	private Transform _localTransform;
	private Vector3 _relativeOffset;

	// Use this for initialization
	void Start ()
	{
		_localTransform = transform;
		
		if (UseFixedAngledPair)
		{
			// Converted once, so Start must run only once per member or the angles shrink again.
			fpr.StartAngle = fpr.StartAngle * Mathf.Deg2Rad;
			fpr.AngleOfFreedom  = fpr.AngleOfFreedom * Mathf.Deg2Rad;
		}
		
		// The offset to the first neighbour is stored at start and then reapplied after every
		// move.
		if ( LockRelativeOffset  && nnb[0] != null)
		{
			_relativeOffset = _localTransform.position - nnb[0].transform.position;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}


	
	public void Move( Vector2 to )
	{
		// The target is stored so the parentless Move can use it as this member's position.
		_xmouse = to.x; _ymouse = to.y;
		Move(null);
	}
	
	public void Move( IKMember parent ) 
	{
				
		// A null parent marks the dragged root, which jumps straight to the mouse; others follow
		// their parent.
		if (parent == null)
		{
			X = _xmouse; Y = _ymouse;
		} else
		{
			MakeMove(parent);
		}
		
		SetAngles(parent);
		
		if (LockRelativeOffset && nnb[0] != null)
		{
			_localTransform.position = nnb[0].transform.position + _relativeOffset;
		}
		
		// Recursively call the movement with this as the parent
		for (int i = 0; i < nnb.Length; i++) {
			// Skipping the caller stops the walk from going back up; a chain with a loop would
			// still recurse without end.
			if (nnb[i] != parent) { 
				nnb[i].Move(this); 
			}
		} 
	}
	
	void SetAngles(IKMember parent)
	{			
		if ( UseFixedAngledPair && fpr != null)
		{
			IKMember A;
			IKMember B;
			IKMember C;
			
			float startAngle;
			
			// A is the pinnned middle bone
			float fixedOffset = 0;
			
			var pair = fpr;
			if (pair.Member1 == parent)
			{
				A = pair.Member1; B = pair.Member0; C = this;
				// Approached from Member1 the allowed range is mirrored: the range starting at
				// StartAngle becomes the range ending at 2π minus StartAngle.
				startAngle = Mathf.PI*2 - pair.StartAngle - pair.AngleOfFreedom;
			} else if (pair.Member0 == parent)
			{
				A = pair.Member0; B = pair.Member1; C = this;
				startAngle = pair.StartAngle;
			} else
			{
				A = pair.Member0; B = pair.Member1; C = this;
				startAngle = pair.StartAngle;
			}
			
			// Angle between A and this
			float aX = A.X-X;
			float aY = A.Y-Y;
			float A1 = Mathf.Atan2( aY, aX );
			
			// Angle between B
			float bX = B.X-X;
			float bY = B.Y-Y;
			float A2 = Mathf.Atan2( bY,bX );
	
			float freedom = pair.AngleOfFreedom;
			
			// Zero freedom fixes B at exactly startAngle from the line toward A.
			if (Mathf.Approximately(freedom, 0))
			{
				// Point B and C in a straight line
				B.X = X + Mathf.Cos(A1+startAngle) * Lenght;
				B.Y = Y + Mathf.Sin(A1+startAngle) * Lenght;
			} else
			{
				// is the angle outside of allowed
			    if ( A2 < A1 ) 
				{
			        A2 = A2 + Mathf.PI*2;
				}
							
				// fixedOffset is set to the edge of the range that was passed; it stays 0 while A2
				// is inside the range.
				if (A2 < A1+startAngle)
				{
					fixedOffset = startAngle;
				}
				
				if (A2 > A1+startAngle+freedom)
				{
					fixedOffset = startAngle+freedom;
				}
				
				// A range edge at exactly 0 radians is treated the same as being inside the range.
				if (!Mathf.Approximately(fixedOffset,0))
				{
					// stop B
					float abX = B.X-A.X;
					float abY = B.Y-A.Y;
					float abA = Mathf.Atan2(abY,abX);

					// this does not compose for an isosceled triangle
					float finalP1X = Lenght - Mathf.Cos( fixedOffset ) * Lenght;
					float finalP1Y = Mathf.Sin( fixedOffset ) * Lenght;
					
					float c = Mathf.Sqrt( finalP1X * finalP1X + finalP1Y * finalP1Y);
					float angleB = Mathf.Atan2(finalP1Y, finalP1X);
					float angleC = Mathf.PI - fixedOffset - angleB;
					
					
					// C is this member, the joint, in every case of the branch above.
					B.X = A.X + Mathf.Cos(abA) * c;
					B.Y = A.Y + Mathf.Sin(abA) * c;
					
					float newAbA = abA + angleC;

					C.X = A.X + Mathf.Cos(newAbA) * Lenght;
					C.Y = A.Y + Mathf.Sin(newAbA) * Lenght;
				}
			}
		}
	}
	
	/// <summary>
	/// Keeps the direction from the parent but fixes the distance to Lenght; this member is also
	/// turned to face the parent.
	/// </summary>
	void MakeMove(IKMember parent)
	{
		// where are we when  coming togheter straigt (but keep lenght)
		float parentToThis_X = X - parent.X;
		float parentToThis_Y = Y - parent.Y;
		float angle = Mathf.Atan2(parentToThis_Y, parentToThis_X);
	
		// Example: parent at (0,0), this at (30,40), Lenght 20 gives (12,16).
		X = parent.X + Mathf.Cos(angle) * Lenght;
		Y = parent.Y + Mathf.Sin(angle) * Lenght;
		// Adding 180 degrees turns the sprite to face back toward the parent.
		transform.rotation = Quaternion.AngleAxis( angle*Mathf.Rad2Deg + 180, Vector3.forward );
	}

	
	#region Reimplementation
	public float X {
		get {
			return _localTransform.position.x;
		}
		// Only z is kept from the old position, so members stay on their own plane.
		private set {
			Vector3 pos = _localTransform.position;
			pos.x = value;
			_localTransform.position = pos;
		}
	}
	
	public float Y {
		get {
			return _localTransform.position.y;
		}
		private set {
			Vector3 pos = _localTransform.position;
			pos.y = value;
			_localTransform.position = pos;
		}
	}
	#endregion
	
	/// <summary>
	/// init of test draw
	/// </summary>
	Material lineMaterial;
	
	///
	/// <summary>
	/// creates lineMaterial if it doesnt exist
	/// </summary>
	///
	void CreateLineMaterial()
	{
	    if (!lineMaterial)
	    {
	        lineMaterial = new Material(Shader.Find("Rejected/Colored Sprite"));
	    }
	}
	
	/// <summary>
	/// Draws magenta debug lines from this member to each neighbour, so every link is drawn from
	/// both ends.
	/// </summary>
	void OnRenderObject ()
	{
		CreateLineMaterial();
		// set the current material
		lineMaterial.SetPass( 0 );
		
		GL.PushMatrix();
		// Draw lines
		GL.Begin( GL.LINES );
		GL.Color( Color.magenta );
		for (int i = 0; i < nnb.Length; i++) {
			GL.Vertex( transform.position );
			GL.Vertex( nnb[i].transform.position );
		}
		GL.End();
		GL.PopMatrix();
	}
}
