/*
 * Places this spider on a circle of the given radius around the pumpkin, at a random angle offset
 * from the hand's current direction. InitialPosition picks one of two sides at random, and
 * ReverseRandomPosition moves it to the other side with a freshly drawn angle. The static instance
 * is set in Awake, so other scripts can use it during their own Start.
 */
using UnityEngine;


public class Spider : MonoBehaviour {

	public static Spider instance;

	public Transform pumpkinTransform;
	public Transform handTransform;
	public HingeJoint2D handJoint;
	private float handAngle;
	public float initialRandAngleDegrees;
	public float leftRandAngle;
	public float rightRandAngle;
	public float selectedAngle;
	public float radius = 2.3f;

	void Awake(){
		instance = this;
	}


	void Start () {
		InitialPosition ();
	}

	public void InitialPosition(){
		// Atan2 gives the hand's direction from the pumpkin centre in radians; a hand directly to
		// the right gives 0.
		handAngle = Mathf.Atan2(handTransform.position.y - pumpkinTransform.position.y, handTransform.position.x - pumpkinTransform.position.x );

		// The integer overload excludes the upper bound, giving 45 to 134 degrees.
		leftRandAngle = Random.Range (45, 135);
		rightRandAngle = Random.Range (-45, -135);
		float[] angles = {leftRandAngle, rightRandAngle};
		// The index is 0 or 1, so either side is equally likely.
		selectedAngle = angles[Random.Range(0, 2)];
		// With handAngle 0 and selectedAngle 90 degrees, theta is π/2, placing the spider 2.3
		// units by default directly above the pumpkin.
		float theta = handAngle + (selectedAngle * Mathf.Deg2Rad);
		float x = radius * Mathf.Cos(theta) + pumpkinTransform.position.x;
		float y = radius * Mathf.Sin(theta) + pumpkinTransform.position.y;
		transform.position = new Vector2(x, y);
	}

	public void ReverseRandomPosition(){
		// Comparing with the stored left angle tells which side the spider is on now; the hand
		// direction is read again before the new angle is applied.
		if(selectedAngle == leftRandAngle){
			handAngle = Mathf.Atan2(handTransform.position.y - pumpkinTransform.position.y, handTransform.position.x - pumpkinTransform.position.x );
			rightRandAngle = Random.Range (-45, -135);
			selectedAngle = rightRandAngle;
			float theta = handAngle + (rightRandAngle * Mathf.Deg2Rad);
			float x = radius * Mathf.Cos(theta) + pumpkinTransform.position.x;
			float y = radius * Mathf.Sin(theta) + pumpkinTransform.position.y;
			transform.position = new Vector2(x, y);
		}else{
			handAngle = Mathf.Atan2(handTransform.position.y - pumpkinTransform.position.y, handTransform.position.x - pumpkinTransform.position.x );
			leftRandAngle = Random.Range (45, 135);
			selectedAngle = leftRandAngle;
			float theta = handAngle + (leftRandAngle * Mathf.Deg2Rad);
			float x = radius * Mathf.Cos(theta) + pumpkinTransform.position.x;
			float y = radius * Mathf.Sin(theta) + pumpkinTransform.position.y;
			transform.position = new Vector2(x, y);
		}
	}

}
