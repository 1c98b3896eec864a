using UnityEngine;

/// <summary>
/// Drives the player's car from the held buttons; a kinematic Rigidbody (pickup, crash) holds it.
/// </summary>
public class Motorcycle_Controller : MonoBehaviour {
	public GameObject finalCam;
	public float speed = 10f;
	public float turnSpeed = 60f;
	GamePlayManager gpm;
	Vector3 checkPointPosition;
	float checkPointHeading;

	void Start () {
		gpm = FindObjectOfType<GamePlayManager> ();
		// The last checkpoint is where the car stands when the level starts.
		checkPointPosition = transform.position;
		checkPointHeading = transform.eulerAngles.y;
	}

	void Update () {
		if (GetComponent<Rigidbody> ().isKinematic) {
			return;
		}
		if (GameConstants.isRace) {
			transform.position += transform.forward * speed * Time.deltaTime;
		}
		if (GameConstants.isBrake) {
			transform.position -= transform.forward * speed * Time.deltaTime;
		}
		if (GameConstants.isLeft) {
			transform.rotation = Quaternion.Euler (0, transform.eulerAngles.y - turnSpeed * Time.deltaTime, 0);
		}
		if (GameConstants.isRight) {
			transform.rotation = Quaternion.Euler (0, transform.eulerAngles.y + turnSpeed * Time.deltaTime, 0);
		}
	}

	public void toggleRace (bool val) {
		GameConstants.isRace = val;
	}

	public void toggleBrake (bool val) {
		GameConstants.isBrake = val;
	}

	public void toggleLeft (bool val) {
		GameConstants.isLeft = val;
	}

	public void toggleRight (bool val) {
		GameConstants.isRight = val;
	}

	/// <summary>
	/// After a finished rewarded ad: back to the checkpoint, level on its wheels, and what
	/// GamePlayManager.GameOver did is undone so play goes on.
	/// </summary>
	public void resumeFromLastCheckPoint () {
		transform.position = checkPointPosition;
		transform.rotation = Quaternion.Euler (0, checkPointHeading, 0);
		GetComponent<Rigidbody> ().isKinematic = false;
		gpm.levelFailPanel.SetActive (false);
		Time.timeScale = 1;
		gpm.listener.enabled = true;
		GameConstants.isLevelFail = false;
		gpm.oneTimeCheck = false;
	}
}
