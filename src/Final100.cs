/*
 * Switches the "sdk" runner to the flash state when its "chongci" collider enters, but only if
 * "sdk" is the user; inactive in Multiplay mode.
 */
using UnityEngine;

public class Final100 : MonoBehaviour 
{
	public raceManager rm;
	// Use this for initialization
	void Start() {
		if(GameHelp.playMode == "Multiplay")
		{
			this.gameObject.SetActive(false);
		}
	}

	void OnTriggerEnter(Collider other)
	{
       if(other.CompareTag("chongci")&&other.name == "sdk"&&rm.userName == "sdk")
	   {
	   	 other.GetComponent<raceAnimator>().playerStay = raceManager.RaceStay.flash;
		}
	}
}
