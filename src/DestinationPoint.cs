/*
 * Each trigger acts according to its own tag. "end" freezes the player and completes the level
 * after a delay. "start" briefly freezes the bike, shows the next pickup message, enables the next
 * destination and disables itself. "enter" and "exit" move the follow camera in or out, "over"
 * freezes the player and fails the level, and "bomb" sets off a detached explosion. Later steps
 * are chained with Invoke by method name, so renaming startMove, Complete, Fail, startFade or
 * returnToGame breaks those calls. Completion goes through GamePlayManager.LevelComplete.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DestinationPoint : MonoBehaviour {
	public GamePlayManager gpm;
	public GameObject nextDestination;
	public GameObject objHide;
	public GameObject explosion;
	bool updateCheck;
	bool oneTimeCheck;
	bool firstObjDone;
	bool secondObjDone;
	// Use this for initialization
	void Start () {
	
	}
	/// <summary>
	/// Only the tags below react to a "Player" collider; any other combination does nothing beyond
	/// the log line.
	/// </summary>
	public void OnTriggerEnter(Collider other){
		Debug.Log ("DestinationPoint:OnTriggerEnter:other is: " + other.gameObject.tag + " this is: " + gameObject.tag);

		if (gameObject.tag == "end") {
				if(other.gameObject.tag =="Player"){
					// This freezes the first Rigidbody under the entering collider and switches to
					// the final camera. Completion follows 3 s later.
					other.GetComponentInChildren<Rigidbody> ().isKinematic = true;
					gpm.player.GetComponent<Motorcycle_Controller> ().finalCam.SetActive (true);
					Invoke ("Complete", 3f);
				}
		} else if (gameObject.tag == "start" && other.gameObject.tag == "Player") {
				// The bike is frozen for 0.5 s until startMove releases it. Deactivating this
				// object at the end stops the pickup from firing twice.
				gpm.player.GetComponentInParent<Rigidbody> ().isKinematic = true;
			Invoke ("startMove", 0.5f);
			showDialog();
				nextDestination.SetActive (true);
			other.gameObject.GetComponentInParent<Player>().hidePassenger();
			gameObject.SetActive (false);
		} else if (gameObject.tag == "enter" && other.gameObject.tag == "Player") {
			// Distance 4 and height 1 pull the camera in close, and the "exit" tag restores 7 and
			// 2.
			gpm.mainCam.GetComponent<SmoothFollow>().distance = 4;
			gpm.mainCam.GetComponent<SmoothFollow>().height = 1;
		} else if (gameObject.tag == "exit" && other.gameObject.tag == "Player") {
			gpm.mainCam.GetComponent<SmoothFollow>().distance = 7;
			gpm.mainCam.GetComponent<SmoothFollow>().height = 2;
		} else if (gameObject.tag == "over" && other.gameObject.tag == "Player") {
			other.GetComponentInChildren<Rigidbody> ().isKinematic = true;
			Invoke ("Fail", 1f);
		} else if (gameObject.tag == "bomb" && other.gameObject.tag == "Player") {
			// Unparenting first keeps the explosion active and in place even if this object later
			// moves or is disabled.
			explosion.transform.parent = null;
			explosion.SetActive (true);
		}



	}

	public void startMove(){
			gpm.player.GetComponentInParent<Rigidbody> ().isKinematic = false;
	}



	/// <summary>
	/// The message depends on activeLevel, and for levels 3, 4, 6 and 8 also on the objective
	/// flags. The latest flag is checked first, so level 8 with thirdObjectiveCleared shows that
	/// message whatever the second flag says. Any level outside 1–8 shows nothing.
	/// </summary>
	public void showDialog(){
		switch (GameConstants.activeLevel) {
		case 1:
			gpm.dialogScript.scaleUp ("Now Pick up Another Passenger from Southern Slums");
			break;
		case 2:
			gpm.dialogScript.scaleUp ("Now Pick up Another Passenger from Shanti Town!");
			break;
		case 3:
			if (GameConstants.secondObjectiveCleared) {
				gpm.dialogScript.scaleUp ("Now Pick up Another Passenger from North City Interchange");
			} else {
				gpm.dialogScript.scaleUp ("Now Pick up Another Passenger from Super Market!");
			}
			break;
		case 4:
			if (GameConstants.secondObjectiveCleared) {
				gpm.dialogScript.scaleUp ("Now Pick up Another Passenger from Northern Slums");
			} else {
				gpm.dialogScript.scaleUp ("Now Pick up Another Passenger from Sears Tower");
			}
			break;
		case 5:
			gpm.dialogScript.scaleUp ("Now Pick up Another Passenger from Downtown Area!");
			break;	
		case 6:
			if (GameConstants.secondObjectiveCleared) {
				gpm.dialogScript.scaleUp ("Now Pick up Another Passenger from Slum Area");
			} else {
				gpm.dialogScript.scaleUp ("Now Pick up Another Passenger from Airport");
			}
			break;
		case 7:
			gpm.dialogScript.scaleUp ("Now Pick up Another Passenger from BasketBall Court!");
			break;
		case 8:
			if (GameConstants.thirdObjectiveCleared) {
				gpm.dialogScript.scaleUp ("Now Pick up Another Passenger from Shanti Town");
			}else if (GameConstants.secondObjectiveCleared) {
				gpm.dialogScript.scaleUp ("Now Pick up Another Passenger from Diamond Tower");
			} else {
				gpm.dialogScript.scaleUp ("Now Pick up Another Passenger from South City Interchange");
			}
			break;

		default:
			break;
		}
	}

	public void OnTriggerExit(Collider other){
		
	}

	public void OnCollisionEnter(Collision other){
		Debug.Log ("OnCollisionEnter: "+other.gameObject.name);

	}

	/// <summary>
	/// returnToGame runs at 1 s, before the 1.5 s fade-in finishes, so the HUD and the next
	/// destination come back while the screen is still dimming.
	/// </summary>
	public void startFade(){
		gpm.fadeIn (1.5f);
		Invoke ("returnToGame", 1f);
	}

	public void startGutterScene(){
		gpm.mainCanvas.SetActive (false);
		gpm.mainCam.SetActive (false);
		Invoke ("Complete", 6f);
	}

	public void startGateScene(){
		gpm.mainCanvas.SetActive (false);
		gpm.mainCam.SetActive (false);
		Invoke ("Complete", 6f);
	}

	public void startStretcherScene(){
		gpm.mainCanvas.SetActive (false);
		Invoke ("startFade", 5.5f);
	}

	public void returnToGame(){
		Debug.Log ("returnToGame");
		gpm.mainCanvas.SetActive (true);
		nextDestination.SetActive (true);
		gpm.dialogScript.scaleUp ("Now Drive to The City Central Hospital");
	}

	public void Complete2(){
		gpm.player.GetComponent<Player> ().activeDriver.GetComponent<Animator> ().SetBool ("complete", true);
		Invoke ("Complete", 3f);
	}

	/// <summary>
	/// oneTimeCheck turns every call after the first into a no-op, for example when several delayed
	/// Complete calls overlap. It is never reset here, so each instance completes the level at most
	/// once.
	/// </summary>
	public void Complete(){
		if (!oneTimeCheck) {
			gpm.mainCanvas.SetActive (true);
			gpm.LevelComplete ();
			oneTimeCheck = true;
		}
	}

	public void Fail(){
		gpm.GameOver ();
	}


}
