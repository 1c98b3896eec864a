/*
 * Manages the mission message banner. Start hides the HUD and shows the level's opening objective,
 * and scaleUp replaces the text for later messages. Each message closes through scaleDown, which
 * starts the close animation and then calls hideDialog 1.2 s later to bring the HUD back.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogScript : MonoBehaviour {
	public Text dialogText;
	public GamePlayManager gpm;
	// Use this for initialization
	void Start () {
		gpm.mainCanvas.SetActive (false);
		// For levels outside 1–10 the Text keeps whatever it already shows.
		switch(GameConstants.activeLevel){
		case 1:
			dialogText.text = "PickUp Passenger from City Center!";
			break;
		case 2:
			dialogText.text = "PickUp Passenger from Town Bridge!";
			break;
		case 3:
			dialogText.text = "PickUp Passenger from Urban Estate!";
			break;
		case 4:
			dialogText.text = "PickUp Passenger from the Hospital";
			break;
		case 5:
			dialogText.text = "PickUp Passenger from Garden Apartments";
			break;
		case 6:
			dialogText.text = "PickUp Passenger from Delight Heights";
			break;
		case 7:
			dialogText.text = "PickUp Passenger from Museum!";
			break;

		case 8:
			dialogText.text = "PickUp Passenger from The Beach!";
			break;

		case 9:
			dialogText.text = "Escape From the Main Gate, Knock Out Any Terrorist in Your Way!";
			break;
		case 10:
			dialogText.text = "Your Hero has Gone Berserk! Kill 5 Public Civilians!";
			break;
		default:
			break;
		}
		// The opening message stays up 4.5 s, one second longer than messages shown through
		// scaleUp.
		Invoke ("scaleDown", 4.5f);
	}


	public void scaleDown(){
		gameObject.GetComponentInChildren<Animator> ().SetBool ("complete", true);
		Invoke ("hideDialog", 1.2f);
	}

	/// <summary>
	/// Reactivates the dialog and hides the HUD; each call drops the close still pending from an
	/// earlier message and schedules its own scaleDown.
	/// </summary>
	public void scaleUp(string textToDisplay){
		gpm.mainCanvas.SetActive (false);
		gameObject.SetActive (true);
		dialogText.text = textToDisplay;
		gameObject.GetComponentInChildren<Animator> ().SetBool ("complete", false);
		// With no argument, CancelInvoke clears every pending Invoke on this component. That
		// includes a hideDialog queued by an earlier scaleDown, which would otherwise hide the new
		// message early.
		CancelInvoke ();
		Invoke ("scaleDown", 3.5f);
	}

	public void hideDialog(){
		gameObject.SetActive (false);
		gpm.mainCanvas.SetActive (true);
	}
}
