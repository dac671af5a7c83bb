/*
 * In the editor, while the object is selected, draws a white circle of the Radius field around the
 * object's position in the XY plane.
 */
using UnityEngine;

public class OrbitGizmo : MonoBehaviour {

	public float radius;
	public float Radius = 4;

	
	void OnDrawGizmosSelected(){
		
		Gizmos.color = Color.white;
		
		
		float theta = 0;
		
		float x = Radius * Mathf.Cos(theta);
		float y = Radius * Mathf.Sin(theta);
		Vector3 pos = transform.position  + new Vector3(x, y, 0);
		Vector3 newPos = pos;
		Vector3 lastPos = pos;
		// Each segment steps 0.1 radians; the loop stops short of 2π, so the final line back to
		// lastPos closes the circle.
		for ( theta = 0.1f; theta < Mathf.PI * 2; theta += 0.1f )
		{
			x = Radius * Mathf.Cos(theta);
			y = Radius * Mathf.Sin(theta);
			newPos = transform.position +  new Vector3(x, y, 0);
			Gizmos.DrawLine(pos, newPos);
			pos = newPos;
		}
		Gizmos.DrawLine(pos, lastPos);

	}

}
