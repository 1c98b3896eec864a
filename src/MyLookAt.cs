using UnityEngine;

public class MyLookAt : MonoBehaviour {

	public Transform target;
	
	// Update is called once per frame
	void Update () {
		// Turns toward the target every frame so it follows a moving target.
		transform.LookAt(target);
	}
}
