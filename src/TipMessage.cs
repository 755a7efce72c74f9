using UnityEngine;
using System.Collections;

/// <summary>
/// The tip prefab: shows a message on its label and removes itself after showTime seconds. The second
/// form also moves a panel by an offset over the given time while the tip shows, and back.
/// </summary>
public class TipMessage : MonoBehaviour {
	public float showTime = 2f;

	public void TipInfo(string message) {
		GetComponentInChildren<UILabel>().text = message;
		Destroy(gameObject, showTime);
	}

	public void TipInfo(string message, GameObject moveGameObject, float time, Vector3 v3) {
		GetComponentInChildren<UILabel>().text = message;
		StartCoroutine(MoveAndBack(moveGameObject, time, v3));
	}

	IEnumerator MoveAndBack(GameObject moveGameObject, float time, Vector3 v3) {
		Vector3 from = moveGameObject.transform.localPosition;
		TweenPosition.Begin(moveGameObject, time, from + v3);
		yield return new WaitForSeconds(time + showTime);
		if (moveGameObject) {
			TweenPosition.Begin(moveGameObject, time, from);
		}
		yield return new WaitForSeconds(time);
		Destroy(gameObject);
	}
}
