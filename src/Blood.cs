/*
 * Hides its object 0.4 seconds after every time it is enabled.
 */
using UnityEngine;

public class Blood : MonoBehaviour {

	void OnEnable () {
        Invoke("HideBlood", 0.4f);
	}

    void HideBlood()
    {
        gameObject.SetActive(false);
    }
}
