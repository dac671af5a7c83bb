using UnityEngine;

public class TestScript : MonoBehaviour {

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Turns 100 degrees per second about the world origin on the Z axis. Scaling by deltaTime
		// makes the speed independent of frame rate.
		transform.RotateAround (Vector3.zero, Vector3.forward, 100 * Time.deltaTime);
	}
}
