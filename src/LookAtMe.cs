/*
 * Keeps a GamePlayManager reference; Start does nothing.
 */
using UnityEngine;

public class LookAtMe : MonoBehaviour {
	public GamePlayManager gpm;

	void Start () {
	
	}
}
