/*
 * Logs a message whenever its object is enabled or disabled.
 */
using UnityEngine;

public class MyTest : MonoBehaviour {

	void Start () {
	
	}
	
	void OnEnable() {
		Debug.Log("Screen Enabled");
	}

	void OnDisable() {
		Debug.Log("Screen Disabled");
	}


}
