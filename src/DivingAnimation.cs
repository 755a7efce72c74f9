using UnityEngine;

/// <summary>
/// Caches the Animator; the diving player is identified through this component.
/// </summary>
public class DivingAnimation : MonoBehaviour {


	Animator at;
	// Use this for initialization
	void Start () {
		at=gameObject.GetComponent<Animator>();
	}
}
