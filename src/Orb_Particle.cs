/*
 * Moves a transform each time its owner calls Update. The transform swings on a circle about
 * center, turned by startAngle about z. Its z is then reset to its starting depth, so on screen it
 * oscillates along the startAngle direction.
 */
using UnityEngine;


  
public class Orb_Particle {
	private float speed;
	private Vector3 center;
	private float radius;
	private Transform transform;
	private float angle;
	private Quaternion rotation;
	private float z;

	
	
	public Orb_Particle(Transform t, float speed, Vector3 center, float radius, float startAngle) {
		transform = t;
		this.speed = speed;
		this.center = center;
		this.radius = radius;
		angle = (startAngle*Mathf.Rad2Deg)/2;
		z = t.position.z;
		rotation = Quaternion.Euler(0,0,startAngle*Mathf.Rad2Deg);
		
	}

	public void Update() {
		// The phase advances by speed radians per second.
		angle += Time.deltaTime*speed;
		Vector3 p = center + rotation*(new Vector3(Mathf.Cos(angle),0,Mathf.Sin(angle))*radius);
		p.z = z;
		transform.position = p;
	}

}
