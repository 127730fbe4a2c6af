/*
 * Quits the application whenever Unity reports it paused.
 */
using UnityEngine;

public class ExitGameScript : MonoBehaviour {

	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {
			Debug.Log ("mopub game suspend");
			Application.Quit();
		}
	}
		

}
