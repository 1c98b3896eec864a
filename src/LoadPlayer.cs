/*
 * On Start, shows the chosen character either by enabling one entry of objectsToRender or by
 * swapping one material slot, with isMaterial choosing the path.
 */
using UnityEngine;

public class LoadPlayer : MonoBehaviour {

	public bool isMaterial;
	public int MaterialLayerNumber;
	public Material[] materialToRender; //Which material is assigned to the character
	public GameObject[] objectsToRender; //Which object is shown for the character


	public void loadObject()
	{
		for (int i = 0; i < objectsToRender.Length; i++)
		{
			objectsToRender[i].SetActive(false);
		}
		// activeCharacter counts from 1, so character 3 enables objectsToRender[2]; it must lie
		// between 1 and the array length.
		objectsToRender[GameConstants.activeCharacter-1].SetActive(true);
	}

	public void loadMaterial()
	{
		Material[] mats = gameObject.GetComponent<MeshRenderer>().materials;

		// Only slot MaterialLayerNumber changes, and the edited array is assigned back so the
		// renderer uses it.
		mats[MaterialLayerNumber] = materialToRender[GameConstants.activeCharacter-1];
		gameObject.GetComponent<MeshRenderer>().materials =mats;
	}

	void Start () {
		Debug.Log("Start:character: " + GameConstants.activeCharacter);
		if (isMaterial)
		{
			loadMaterial();
		}
		else
		{
			loadObject();
		}
	}
}
