/*
 * Handles player contact: an "obstacle" trigger freezes the player, flashes this mesh, plays the
 * crash sound and calls GameOver after 3 s; an "End" trigger freezes the player, switches to the
 * final camera and calls LevelComplete after 3 s.
 */
using UnityEngine;

public class Obstacles : MonoBehaviour {

	public GamePlayManager gpm;
	Material objectMaterial;
	public Material materialToRender;
	public bool isAnimator;

	void Start()
	{
		// Keeps the starting material so restoreMaterial can swap it back during the flash.
		objectMaterial = gameObject.GetComponent<MeshRenderer>().material;
	}

	public void OnTriggerEnter(Collider other)
	{
	   if (gameObject.tag=="obstacle" && other.gameObject.tag =="Player")
		{
			Debug.Log("player triggered "+isAnimator);
			// Making the player's rigidbody kinematic freezes it for the 3 s before LevelFail
			// runs.
			other.gameObject.GetComponentInParent <Rigidbody>().isKinematic = true;
			changeMaterial();
			gpm.crashSound.Play();
			if(isAnimator)
			{
				print ("stop");
				// Stopping the parent Animator freezes a moving obstacle where it hit.
				gameObject.GetComponentInParent<Animator>().speed = 0f;
			}
			Invoke("LevelFail",3f);
		}


		if (gameObject.tag == "End" && other.gameObject.tag == "Player")
		{
			other.gameObject.GetComponentInParent <Rigidbody>().isKinematic = true;
			gpm.finalCam.SetActive(true);
			gpm.mainCanvas.SetActive(false);
			Invoke("Complete",3f);
		}
	}

	public void changeMaterial()
	{
		gameObject.GetComponent<MeshRenderer>().material = materialToRender;
		// changeMaterial and restoreMaterial invoke each other every 0.5 s, so the flash repeats
		// with no stop in this class.
		Invoke("restoreMaterial",0.5f);
	}

	public void restoreMaterial()
	{
		gameObject.GetComponent<MeshRenderer>().material = objectMaterial;
		Invoke("changeMaterial",0.5f);
	}

	public void LevelFail()
	{
		gpm.mainCanvas.SetActive(true);
		gpm.GameOver();
	}
	public void Complete()
	{
		gpm.mainCanvas.SetActive(true);
		gpm.LevelComplete();
	}
}
