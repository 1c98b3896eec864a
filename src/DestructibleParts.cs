/*
 * A car part tagged "part" breaks loose after repeated hits. Pole trigger hits and collisions are
 * counted separately, and the part is released on the third hit of either kind.
 */
using UnityEngine;

public class DestructibleParts : MonoBehaviour {
	public GameObject[] carParts;
	int collisionHits;
	int poleHits;
	GamePlayManager gpm;
	// Use this for initialization
	void Start () {
		gpm = FindObjectOfType<GamePlayManager> ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OnTriggerEnter(Collider other){
		if (gameObject.tag == "part" && other.gameObject.tag == "pole") {
			// poleHits starts at 0, so the first two pole entries only count. The third and every
			// later one release the part and add to the global hit and parking counters again.
			if(poleHits ==2){
				gameObject.transform.parent = null;
				gameObject.GetComponent<MeshCollider> ().isTrigger = false;
				gameObject.GetComponent<Rigidbody> ().isKinematic = false;
				GameConstants.hitCount++;
				GameConstants.parkingCount += 100;
			}else{
				poleHits++;
			}
		}
	}

	public void hideTxt(){
		gpm.damageTxt.SetActive (false);
	}

	public void OnCollisionEnter(Collision other){
		if (gameObject.tag == "part") {
			if (collisionHits == 2) {
				gameObject.transform.parent = null;
				gameObject.GetComponent<MeshCollider> ().isTrigger = false;
				gameObject.GetComponent<Rigidbody> ().isKinematic = false;
			} else {
				collisionHits++;
			}
		}

	}
}
