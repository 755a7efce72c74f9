/*
 * Swaps a lock icon for a timed tip. OnEnable resets the children "lock" and "tipLabel" to show
 * the lock. ClickLock runs ClickLockTip, which shows the label for three seconds, fades it over
 * one second, then brings the lock back. The isClick flag ignores further clicks until that
 * sequence ends.
 */
using UnityEngine;
using System.Collections;

public class LockTip : MonoBehaviour {
	private bool isClick;
	private GameObject myLock;
	private GameObject tipLabel;
	
	void OnEnable () {
		myLock = transform.FindChild ("lock").gameObject;
		tipLabel = transform.FindChild("tipLabel").gameObject;
		myLock.SetActive (true);
		tipLabel.SetActive (false);
		// A fade left by an interrupted run is removed here so the label starts fully opaque
		// again.
		if(tipLabel.GetComponent<TweenAlpha>() != null)
		{
			Object.Destroy(tipLabel.GetComponent<TweenAlpha>());
		}
		tipLabel.GetComponent<UIWidget>().alpha = 1;
		isClick = false;
	}
	
	public void ClickLock()
	{
		if(!isClick)
		{
			isClick = true;
			StopCoroutine("ClickLockTip");
			StartCoroutine("ClickLockTip");
		}
	}
	
	IEnumerator ClickLockTip()
	{
		myLock.SetActive (false);
		tipLabel.SetActive (true);
		tipLabel.GetComponent<UILabel> ().alpha = 1;
		yield return new WaitForSeconds (3);
		TweenAlpha.Begin (tipLabel, 1, 0);
		yield return new WaitForSeconds (1);
		tipLabel.SetActive (false);
		myLock.SetActive (true);
		isClick = false;
		if(tipLabel.GetComponent<TweenAlpha>() != null)
		{
			Object.Destroy(tipLabel.GetComponent<TweenAlpha>());
		}
	}
}
