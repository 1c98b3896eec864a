/*
 * Plays a garbage-pickup cutscene as a chain of Invoke calls. pickUpGarbage hooks the trash can
 * and starts the pick animation, dropGarbage follows 7 s later, and the fade comes 7 s after that.
 * returnToGame then brings back the main camera, the HUD and the bike's physics. Each enemy
 * collision takes 3 s off the timer.
 */
using UnityEngine;

public class GarbageTruck : MonoBehaviour {

	public GamePlayManager gpm;
	public GameObject civilian;
	public GameObject trashCan;
	public GameObject hooks;
	public GameObject truckBody;
	public GameObject garbage;
	public GameObject nextDestination;

	// Use this for initialization
	void Start () {
	}


	public void hidetimeImg(){
		
	}
	public void OnCollisionEnter(Collision other){
		Debug.Log ("test");
		if(other.gameObject.tag == "Enemy"){
			gpm.time.timeLeft = gpm.time.timeLeft-3f;
			Invoke ("hidetimeImg", 1f);
		}
	}

	public void returnToGame(){
		// Parenting the can back to the truck undoes the hook attachment made in pickUpGarbage.
		trashCan.transform.parent = gameObject.transform;
		trashCan.SetActive (false);
		garbage.SetActive (false);
		gpm.mainCam.SetActive (true);
		gpm.mainCanvas.SetActive (true);
		gpm.player.GetComponent<Rigidbody> ().isKinematic = false;
		// Level 1 completes after a single run. On levels 4 and up, the first run only enables the
		// next destination and sets the flag; the second run completes the level.
		if (GameConstants.activeLevel == 1) {
			Invoke ("Complete", 1.5f);
		}
		if (GameConstants.activeLevel >= 4) {
			// GamePlayManager.Start resets this flag, so the count starts fresh in each level.
			if (GameConstants.firstObjectiveCleared) {
				Invoke ("Complete", 1.5f);
			} else {
				nextDestination.SetActive (true);
				GameConstants.firstObjectiveCleared = true;
			}
		}
	}

	public void startFade(){
		gpm.fadeIn (1.5f);
		Invoke ("returnToGame", 1.3f);
	}

	public void pickUpGarbage(){
		trashCan.transform.parent = hooks.transform;
		GetComponent<Animator> ().SetBool ("isPick", true);
		Invoke ("dropGarbage", 7f);

	}

	public void dropGarbage(){
		GetComponent<Animator> ().SetBool ("isDrop", true);
		Invoke ("startFade", 7f);
	}
	
	/// <summary>
	/// Sends the civilian back along its waypoints. reverse is set here, go 0.5 s later, and the
	/// civilian is hidden 4.5 s after that.
	/// </summary>
	public void CivilianReturn(){
		
		
		civilian.GetComponent<Animator>().SetBool("isIdle", true);
		civilian.GetComponent<Animator>().SetBool("isWalking", true);
		civilian.GetComponent<MyWayPoint>().reverse = true;
		Invoke ("CivilianReturn2", 0.5f);
	}
	
	public void CivilianReturn2(){
		civilian.GetComponent<MyWayPoint> ().go = true;
		Invoke ("CivilianReturn3", 4.5f);
		
	}
	public void CivilianReturn3(){
		civilian.SetActive (false);
	}
	public void Complete(){
		gpm.LevelComplete ();
	}

	public void Fail(){
		gpm.GameOver ();
	}

}
