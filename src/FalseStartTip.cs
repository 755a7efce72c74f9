/*
 * Pauses the game and fades this panel in each time it is enabled; SureBt restores normal time,
 * fades it out, and hides it one second later.
 */
using UnityEngine;
using System.Collections;


public class FalseStartTip : MonoBehaviour 
{
	void OnEnable()
	{
		StopCoroutine("FSTip");
		StartCoroutine("FSTip");
	}

	IEnumerator FSTip()
	{
			Time.timeScale = 0;
			TweenAlpha.Begin(this.gameObject,1,1);
			yield return new WaitForSeconds(1);
	}

		public void SureBt()
		{
			Time.timeScale = 1;
			gameObject.GetComponent<TweenAlpha>().PlayReverse();		
			StopCoroutine("DestroySelf");
			StartCoroutine("DestroySelf");
		}

	IEnumerator DestroySelf()
	{
			// Waits one second, as long as the reverse fade, before removing the tween and hiding
			// the panel.
			yield return new WaitForSeconds(1);
			Destroy(this.gameObject.GetComponent<TweenAlpha>());
			this.gameObject.SetActive(false);
	}
	
}
