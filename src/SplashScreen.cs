/*
 * Waits two seconds after start, then loads scene index 1.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour {

	void Start () {
		Invoke ("LoadLevel", 2f);
	}

	void LoadLevel(){
		Application.LoadLevel (1);
	}

}
