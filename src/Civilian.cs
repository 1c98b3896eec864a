/*
 * Gives a trigger-driven actor two roles, chosen by its tag when contact happens. A "civilian"
 * pauses its spline movement and plays a jump animation when the player touches it, then resumes
 * two seconds later. A "passenger" is picked up once: the player's body briefly freezes, an
 * objective message is shown, the destination appears, and this object deactivates. The objective
 * text comes from shared static progress flags in GameConstants, which each pickup moves forward
 * one step.
 */
using UnityEngine;

public class Civilian : MonoBehaviour
{
	public GamePlayManager gpm;
	public GameObject passengerDest;
	public int passengerNum;
	/// <summary>
	/// The last object that entered the trigger as the player. resumeMove checks it, so movement
	/// resumes only after a player contact has paused it.
	/// </summary>
	GameObject otherObj;

	/// <summary>
	/// Keeps a passenger from being picked up twice if the trigger fires again before deactivation
	/// takes effect.
	/// </summary>
	bool oneTimeCheck;
	// Use this for initialization
	void Start ()
	{
		// The manager is looked up at runtime, so any reference set in the inspector is replaced.
		gpm = FindObjectOfType<GamePlayManager> ();
	}

	public void OnTriggerEnter (Collider other)
	{
		if (gameObject.tag  == "civilian") {
			if (other.gameObject.tag == "Player") {
				gameObject.GetComponent<SWS.splineMove> ().Pause ();
				otherObj = other.gameObject;
				gameObject.GetComponent<Animator> ().SetBool("jump",true);
				// Resume is scheduled on entry as well as on exit, so a contact that lasts over
				// two seconds still restarts movement.
				Invoke("resumeMove",2f);
			}
		} else {
			if (gameObject.tag  == "passenger") {
				if (other.gameObject.tag == "Player") {
					if (oneTimeCheck == false) {
						otherObj = other.gameObject;
						// Making the player's Rigidbody kinematic stops physics on it until
						// startMove clears the flag half a second later.
						gpm.player.GetComponentInParent<Rigidbody> ().isKinematic = true;
						Invoke ("startMove", 0.5f);
						showDialog ();
						passengerDest.SetActive (true);
						other.gameObject.GetComponentInParent<Player> ().showPassenger (passengerNum);
						// Runs after the dialog and destination are set up, so the deactivation
						// doesn't interrupt those steps.
						gameObject.SetActive (false);
						oneTimeCheck = true;
					}
				}
			}
		}
	}

	public void startMove(){
		gpm.player.GetComponentInParent<Rigidbody> ().isKinematic = false;
	}

	/// <summary>
	/// Chooses the message from the active level and the objective flags that are set, then sets
	/// the next flag so the following pickup shows the next objective. Example for level 3: with no
	/// flags set, the Town Market text sets the first flag; the next pickup shows Hospital and sets
	/// the second; any later pickup shows Airport. Levels outside 1 to 8 show nothing.
	/// </summary>
	public void showDialog(){
		switch (GameConstants.activeLevel) {
		case 1:	
				if (GameConstants.firstObjectiveCleared == true) {
					gpm.dialogScript.scaleUp ("Drop the Passenger at the Messi Square Within Time!");
				} else {
					gpm.dialogScript.scaleUp ("Drop the Passenger at the Airport Within Time!");
					GameConstants.firstObjectiveCleared = true;
				}
			break;
		case 2:	
				if (GameConstants.firstObjectiveCleared == true) {
					gpm.dialogScript.scaleUp ("Drop the Passenger at the Central Plaza Within Time!");
				} else {
					gpm.dialogScript.scaleUp ("Drop the Passenger at the Beach Within Time!");
					GameConstants.firstObjectiveCleared = true;
				}
			break;
		case 3:
				if (GameConstants.secondObjectiveCleared == true) {
					gpm.dialogScript.scaleUp ("Drop the Passenger at the Airport!");
				} else {
					if (GameConstants.firstObjectiveCleared == true) {
						gpm.dialogScript.scaleUp ("Drop the Passenger at the Hospital Within Time!");
						GameConstants.secondObjectiveCleared = true;
					} else {
						gpm.dialogScript.scaleUp ("Drop the Passenger at the Town Market");
						GameConstants.firstObjectiveCleared = true;
					}
				}
			break;	
		case 4:
				if (GameConstants.secondObjectiveCleared == true) {
					gpm.dialogScript.scaleUp ("Drop the Passenger at the Basket Ball Court!");
				} else {
					if (GameConstants.firstObjectiveCleared == true) {
						gpm.dialogScript.scaleUp ("Drop the Passenger at the Parliament House Within Time!");
						GameConstants.secondObjectiveCleared = true;
					} else {
						gpm.dialogScript.scaleUp ("Drop the Passenger at the Hill Flats");
						GameConstants.firstObjectiveCleared = true;
					}
				}
			break;	
		case 5:
				if (GameConstants.firstObjectiveCleared == true) {
					gpm.dialogScript.scaleUp ("Drop the Passenger at the Parliament Square");
				} else {
					gpm.dialogScript.scaleUp ("Drop the Passenger at the Museum!");
					GameConstants.firstObjectiveCleared = true;
				}
			break;
		case 6:
				if (GameConstants.secondObjectiveCleared == true) {
					gpm.dialogScript.scaleUp ("Drop the Passenger at the Urban Area!");
				} else {
					if (GameConstants.firstObjectiveCleared == true) {
						gpm.dialogScript.scaleUp ("Drop the Passenger at the City Center Within Time!");
						GameConstants.secondObjectiveCleared = true;
					} else {
						gpm.dialogScript.scaleUp ("Drop the Passenger at the South Town Bridge Within Time");
						GameConstants.firstObjectiveCleared = true;
					}
				}
			break;
		case 7:
				if (GameConstants.firstObjectiveCleared == true) {
					gpm.dialogScript.scaleUp ("Drop the Passenger at the Twin Towers!");
				} else {
					gpm.dialogScript.scaleUp ("Drop the Passenger at the Country Flats!");
					GameConstants.firstObjectiveCleared = true;
				}
			break;
		case 8:
				// Level 8 has four steps: the flags are checked from the third back to the first,
				// so the furthest one reached decides the message.
				if (GameConstants.thirdObjectiveCleared == true) {
					gpm.dialogScript.scaleUp ("Drop the Passenger at City Center!");
				} else {
					if (GameConstants.secondObjectiveCleared == true) {
						gpm.dialogScript.scaleUp ("Drop the Passenger at The Beach Within Time!");
						GameConstants.thirdObjectiveCleared = true;
					} else {
						if (GameConstants.firstObjectiveCleared == true) {
							gpm.dialogScript.scaleUp ("Drop the Passenger at Twin Towers Within Time!");
							GameConstants.secondObjectiveCleared = true;
						} else {
							gpm.dialogScript.scaleUp ("Drop the Passenger at The Airport Within Time");
							GameConstants.firstObjectiveCleared = true;
						}
					}
				}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Schedules a second resume as the player leaves; resumeMove still acts only when otherObj is
	/// a player.
	/// </summary>
	public void OnTriggerExit (Collider other)
	{
		if (gameObject.tag  == "civilian") {
			Invoke("resumeMove",2f);
		}
	}

	public void resumeMove(){
		// Passengers don't move on a spline here, so the tag is checked again before touching
		// splineMove or the animator.
		if (gameObject.tag  == "civilian") {
			if (otherObj != null) {
				if (otherObj.tag == "Player") {
					gameObject.GetComponent<SWS.splineMove> ().Resume ();
					gameObject.GetComponent<Animator> ().SetBool("jump",false);
				}
			}
		}
	}
}
