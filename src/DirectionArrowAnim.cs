/*
 * Cycles three arrow objects so that one is visible at a time, switching every interval seconds
 * without end. Arrows needs at least three entries.
 */
using UnityEngine;

public class DirectionArrowAnim : MonoBehaviour {

	public GameObject[] Arrows;
	public float interval = 0.7f;
	// Use this for initialization
	void Start () {
		one ();
	}

	public void one(){
		Arrows [0].SetActive (true);
		Arrows [1].SetActive (false);
		Arrows [2].SetActive (false);
		Invoke ("two", interval);
	}

	public void two(){
		Arrows [0].SetActive (false);
		Arrows [1].SetActive (true);
		Arrows [2].SetActive (false);
		Invoke ("three", interval);
	}
	
	public void three(){
		Arrows [0].SetActive (false);
		Arrows [1].SetActive (false);
		Arrows [2].SetActive (true);
		Invoke ("one", interval);
	}
}
