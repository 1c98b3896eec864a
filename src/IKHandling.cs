using UnityEngine;

public class IKHandling : MonoBehaviour {
	
	private Animator anim;
	public Transform IKTarget;
	public float IKWeight = 1f;
	
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
	}
	
	/// <summary>
	/// Called by the Animator only when IK Pass is enabled on the layer; pulls the right hand to
	/// IKTarget at IKWeight (0 to 1).
	/// </summary>
	void OnAnimatorIK(){
		anim.SetIKPositionWeight (AvatarIKGoal.RightHand, IKWeight);
		anim.SetIKPosition (AvatarIKGoal.RightHand, IKTarget.position);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
