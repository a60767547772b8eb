/*
 * Positions a chain of 2D joints linked through Parent and Child. Move places one joint, then
 * UpdateIKChain walks outward away from it. Each joint snaps to a fixed distance from the joint
 * that moved it, optionally clamps the bend between its neighbours, and then turns its up axis
 * toward the parent side. Recursion runs before each joint's own rotation, so rotations settle
 * from the far end back. OnRenderObject draws the links and angle limits with GL lines.
 */
using UnityEngine;

public class LIK : MonoBehaviour {

	public LIK Parent;
	public LIK Child;
	public float LenghtToParent = 100.0f;
	public float AngleLimit = 130;
	public bool ShouldAngleBeLimited = false;
	public float StartAngle = 0.0f;

	public bool LockToParent = false;

	void Start () {	
	}
	
	// Update is called every frame, if the MonoBehaviour is enabled.
	void Update () {
	}

	/// <summary>
	/// When both neighbours exist, only the child side is walked; the parent side is not updated by
	/// this call.
	/// </summary>
	public void Move (Vector2 to) {
		var position = transform.position;
		position.x = to.x;
		position.y = to.y;
		transform.position = position;

		if (Child != null) {
			Child.UpdateIKChain(this);
		} else if (Parent != null){
			Parent.UpdateIKChain(this);
		}
	}

	public void UpdateIKChain (LIK previousParentOrChild) {

		// A locked joint reached from its parent sits LenghtToParent along the parent's down axis
		// and copies its rotation instead of following freely.
		if (LockToParent && previousParentOrChild == Parent) {
			transform.position = Parent.transform.position + Parent.transform.up * -1.0f * LenghtToParent;
			transform.up = Parent.transform.up;
		}
		// Mirror case: a locked child places this joint LenghtToParent along the child's up axis.
		if (previousParentOrChild == Child && Child.LockToParent) {
			transform.position = Child.transform.position + Child.transform.up * LenghtToParent;
			transform.up = Child.transform.up;
		}

		// Length comes before angle because LimitAngle reads this joint's settled position when it
		// moves a neighbour.
		ConstrainLenght(previousParentOrChild);
		LimitAngle(previousParentOrChild);

		// Propagation continues only away from the caller, so each joint is visited once per Move
		// and the walk never loops back.
		if (Child == previousParentOrChild && Parent != null) {
			Parent.UpdateIKChain (this);
		} else if (Parent == previousParentOrChild && Child != null) {
			Child.UpdateIKChain (this);
		}

		RotateTowards (previousParentOrChild);
	}

	/// <summary>
	/// Pulls this joint along the line from the caller until the gap equals the link length. That
	/// is this joint's LenghtToParent when measuring to its parent, or the child's LenghtToParent
	/// when measuring to its child. Example: caller at (0,0), joint at (3,4) and goal 10 give
	/// (6,8). A joint sitting exactly on the caller normalizes to zero and lands on it.
	/// </summary>
	public void ConstrainLenght(LIK previousParentOrChild) {
		Vector3 vecToParent = transform.position - previousParentOrChild.transform.position;
		float lenght = vecToParent.magnitude;
		float goal = (previousParentOrChild == Parent ? LenghtToParent : Child.LenghtToParent);

		if (Mathf.Approximately(lenght, goal) == false) {
			transform.position = previousParentOrChild.transform.position + vecToParent.normalized * goal;
		}
	}

	void RotateTowards(LIK previousParentOrChild) {
		// In both branches up ends up pointing from the child side toward the parent side.
		if (previousParentOrChild == Parent) {
			transform.up = (previousParentOrChild.transform.position - transform.position).normalized;
		} else if (previousParentOrChild == Child) {
			transform.up = (transform.position - previousParentOrChild.transform.position).normalized;
		}
	}

	/// <summary>
	/// Acts only on joints with both neighbours. The bend is the difference of the two directions'
	/// atan2 angles, turned into degrees and wrapped by adding 360 and taking the remainder.
	/// Outside the open range StartAngle to StartAngle+AngleLimit it is clamped, and the neighbour
	/// on the far side from the caller is moved.
	/// </summary>
	public void LimitAngle (LIK previousParentOrChild) {
		if (ShouldAngleBeLimited == false) {
			return;
		}

		if (Parent != null && Child != null) {
			Vector3 point = transform.position;
			Vector3 parentVec = Parent.transform.position - point;
			Vector3 childVec = Child.transform.position - point;

			parentVec.Normalize();
			childVec.Normalize();

			// 0 < * <= 360
			float angleBetweenInDegrees = AngleBetween(childVec, parentVec);
			angleBetweenInDegrees = (angleBetweenInDegrees*Mathf.Rad2Deg + 360.0f) % 360.0f;

			bool inValidAngle = angleBetweenInDegrees > StartAngle 
						     && angleBetweenInDegrees < StartAngle + AngleLimit;

			if (inValidAngle == false) {
				// With StartAngle 0 and AngleLimit 130, a measured 200 clamps to 130. A value
				// exactly on a bound counts as invalid, but clamping leaves it unchanged.
				angleBetweenInDegrees = Mathf.Clamp(angleBetweenInDegrees, StartAngle, (StartAngle + AngleLimit));

				if (previousParentOrChild == Parent) {
					// The clamped angle becomes a unit vector, and GetAngle turns it relative to
					// the parent direction, so the child is placed at that bend at its own link
					// length.
					Vector2 newPos = new Vector2(Mathf.Cos(DegreesToMathfSpace(angleBetweenInDegrees)* Mathf.Deg2Rad), 
								     			 Mathf.Sin(DegreesToMathfSpace(angleBetweenInDegrees)* Mathf.Deg2Rad)); 
					float angle = GetAngle(parentVec, newPos);

					var cos = Mathf.Cos(angle);
					var sin = Mathf.Sin(angle);
					Child.transform.position = point + new Vector3(cos, sin, 0.0f) * Child.LenghtToParent;

				} else if (previousParentOrChild == Child) {
					// Coming from the child, the parent is set at the child direction's angle plus
					// the clamped bend, at this joint's LenghtToParent.
					float angleBetween = Mathf.Atan2(childVec.y, childVec.x);
					angleBetween = angleBetween + angleBetweenInDegrees * Mathf.Deg2Rad;

					var cos = Mathf.Cos(angleBetween);
					var sin = Mathf.Sin(angleBetween);
					Parent.transform.position =  point + new Vector3(cos, sin, 0.0f) * LenghtToParent;
				}
			}
		}
	}

	//Creates a private material used to the line
	Material lineMaterial;
	/// <summary>
	/// Builds the material on first use and reuses it on later frames.
	/// </summary>
	void CreateLineMaterial() {
		if( !lineMaterial ) {
			lineMaterial = new Material(Shader.Find("Rejected/Colored Sprite"));
		}
	}

	/// <summary>
	/// Draws nothing without a Child. With limits on and both neighbours, magenta lines mark the
	/// two bounds relative to the parent direction and black joins the child. A further line along
	/// the child direction is green inside the limits and red outside. With limits off, a cyan line
	/// joins the child.
	/// </summary>
	void OnRenderObject() {
		if (Child != null) {

			// to make it show above everything, we need to specify a z-index in the color change.
			Vector3 z = new Vector3 (0.0f, 0.0f, -350.0f);
			// Apply the line material
			CreateLineMaterial();
			lineMaterial.SetPass(0);
			GL.PushMatrix();
			GL.Begin(GL.LINES);

			if (ShouldAngleBeLimited && Parent != null && Child != null) {
				Vector3 point = transform.position;
				Vector3 parentVec = Parent.transform.position - point;
				Vector3 childVec = Child.transform.position - point;

				parentVec.Normalize();
				childVec.Normalize();

				Vector2 newPos = new Vector2(Mathf.Cos(DegreesToMathfSpace(StartAngle)* Mathf.Deg2Rad), 
											 Mathf.Sin(DegreesToMathfSpace(StartAngle)* Mathf.Deg2Rad)); 
				float angle = GetAngle(parentVec, newPos);

				var cos = Mathf.Cos(angle);
				var sin = Mathf.Sin(angle);

				GL.Color(Color.magenta); // Color to draw in
				GL.Vertex(point + z);
				GL.Vertex(point + new Vector3(cos, sin, 0.0f) * LenghtToParent + z);

				newPos = new Vector2(Mathf.Cos(DegreesToMathfSpace(StartAngle + AngleLimit)* Mathf.Deg2Rad), 
											 Mathf.Sin(DegreesToMathfSpace(StartAngle + AngleLimit)* Mathf.Deg2Rad)); 
				angle = GetAngle(parentVec, newPos);
				cos = Mathf.Cos(angle);
				sin = Mathf.Sin(angle);
				GL.Vertex(point + z);
				GL.Vertex(point + new Vector3(cos, sin, 0.0f) * LenghtToParent + z);

				GL.Color(Color.black); // Color to draw in
				GL.Vertex(point + z);
				GL.Vertex(Child.transform.position + z);

				bool inValidAngle = false;
				// 0 < * <= 360
				float angleBetweenInDegrees = AngleBetween(childVec, parentVec);
				angleBetweenInDegrees = (angleBetweenInDegrees*Mathf.Rad2Deg + 360.0f) % 360.0f;
				inValidAngle = angleBetweenInDegrees > StartAngle && 
						 	   angleBetweenInDegrees < StartAngle + AngleLimit;

				// With Vector2.up as reference, GetAngle returns childVec's own atan2 angle, so
				// this line lies along the child direction.
				float oneAngle = GetAngle(Vector2.up, childVec);
				cos = Mathf.Cos(oneAngle);
				sin = Mathf.Sin(oneAngle);

				GL.Color(inValidAngle ? Color.green : Color.red); // Color to draw in
				GL.Vertex(point + z);
				GL.Vertex(point + new Vector3(cos, sin, 0.0f) * LenghtToParent+ z);
			}
			if (ShouldAngleBeLimited == false) {
				GL.Color(Color.cyan); // Color to draw in
				GL.Vertex(transform.position + z);
				GL.Vertex(Child.transform.position + z);
			}

			GL.End();
			GL.PopMatrix();
		}
	}
	
	/// <summary>
	/// Turns direction's angle by the rotation that carries +y onto up. Example: up (1,0) gives
	/// -π/2 and direction (0,1) gives π/2, so the result is 0, the +x axis.
	/// </summary>
	float GetAngle(Vector2 up, Vector2 direction) {
		float angleBetween = Mathf.Atan2 ((up.y), (up.x) )- (Mathf.PI / 2.0f);

		float angle = angleBetween + Mathf.Atan2(direction.y, direction.x);
		return angle;
	}

	/// <summary>
	/// Converts an angle measured clockwise from +y into the counter-clockwise-from-+x angle Mathf
	/// uses: 0 becomes 90 and 90 becomes 0.
	/// </summary>
	float DegreesToMathfSpace(float angle) {
		return -(angle - 90.0f);
	}

	/// <summary>
	/// Inverse of DegreesToMathfSpace, wrapped into 0..360; 0 gives 90 and 180 gives 270.
	/// </summary>
	float MathfSpaceToDegrees(float angle) {
		return (-angle + 90.0f + 360.0f) % 360.0f;
	}

	/// <summary>
	/// Returns v2's angle minus v1's in radians, between -2π and 2π, not wrapped.
	/// </summary>
	float AngleBetween(Vector2 v1, Vector2 v2) {
		float angle2 = Mathf.Atan2(v2.y, v2.x);
		float angle1 = Mathf.Atan2(v1.y, v1.x);

		float ang = angle2 - angle1;
		return ang;
	}
	/// <summary>
	/// Rotates vector counter-clockwise by radians about aroundPoint using the 2D rotation matrix.
	/// </summary>
	Vector2 Rotate(Vector2 vector, Vector2 aroundPoint, float radians) {
		return new Vector2
		(
			(vector.x - aroundPoint.x) * Mathf.Cos(radians) - (vector.y - aroundPoint.y) * Mathf.Sin(radians) + aroundPoint.x,
			(vector.y - aroundPoint.y) * Mathf.Cos(radians) + (vector.x - aroundPoint.x) * Mathf.Sin(radians) + aroundPoint.y
		);
	} 
}
