/*
 * Checks once at startup whether this build is still supported. Start downloads the version JSON
 * and WaitForRequest parses it; all three minimum-version keys must parse as integers. The value
 * for the running platform (iOS or Android, otherwise 0) is compared with APP_VERSION_NUMBER, so a
 * minimum of 3 against 2 sets isLoginBlocked and loads UpdateAppScreen. The object is destroyed
 * only after a download without error.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;


public class AppUpdateScript : MonoBehaviour {

	public static AppUpdateScript instance;

	void Awake() {
		if (instance == null) {
			DontDestroyOnLoad(gameObject);
			instance = this;
		} else {
			Destroy(gameObject);
		}
	}

	void Start() {
		string s = AccountDataScript.APP_VERSION_CONTROL_URL;
		WWW www = new WWW(s);
		StartCoroutine(WaitForRequest(www));
	}

	IEnumerator WaitForRequest(WWW www) {
		yield return www;
		if (www.error == null) {
			try {
				var jsonNode = JSON.Parse (www.text);
				int iOsMinVersion = 0;
				int AndroidMinVersion = 0;
				int WindowsPhoneMinVersion = 0;
				if (int.TryParse (jsonNode ["iOSMinVersion"], out iOsMinVersion) &&
					int.TryParse (jsonNode ["AndroidMinVersion"], out AndroidMinVersion) &&
					int.TryParse (jsonNode ["WindowsPhoneMinVersion"], out WindowsPhoneMinVersion)) {
					int checkMinVersion = 0;
					if (Application.platform == RuntimePlatform.IPhonePlayer) {
						checkMinVersion = iOsMinVersion;
					} else if (Application.platform == RuntimePlatform.Android) {
						checkMinVersion = AndroidMinVersion;
					}
					if (checkMinVersion != 0 && checkMinVersion > AccountDataScript.APP_VERSION_NUMBER) { //oynanan artık desteklenmiyor, kitlenecek
						AccountDataScript.isLoginBlocked = true;
						Application.LoadLevel ("UpdateAppScreen");
					}
				}

			} catch {
				Debug.Log("File error!");
			}
			Destroy(gameObject);
		}
	}

}
