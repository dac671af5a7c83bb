using UnityEngine;

public static class VibrationManager {

	// Handheld.Vibrate has no length, so the device's own short pulse stands for any duration.
	public static void Vibrate(long milliseconds){
		Handheld.Vibrate ();
	}
}
