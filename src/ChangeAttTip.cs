/*
 * Fades its own object in over one second, holds, fades it out by reversing that tween, then
 * destroys it; StopTipTween halts the sequence.
 */
using UnityEngine;
using System.Collections;

public class ChangeAttTip : MonoBehaviour {

	void Start () {
        StartCoroutine("TipTween");
	}
    public void StopTipTween()
    {
        StopCoroutine("TipTween");
    }
    IEnumerator TipTween()
    {
        TweenAlpha.Begin(this.gameObject, 1f, 1f);
        yield return new WaitForSeconds(2);
        this.gameObject.GetComponent<TweenAlpha>().PlayReverse();
        yield return new WaitForSeconds(2);
        Destroy(this.gameObject);
    }
}
