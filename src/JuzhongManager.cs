using UnityEngine;
using System.Collections;

/// <summary>
/// Counts a 30-second round down on the label and removes itself when the "destroy" message is
/// broadcast.
/// </summary>
public class JuzhongManager : MonoBehaviour 
{
	public GameObject light1;
	public GameObject light2;
	public GameObject light3;
	public UILabel timeLabel;

	public GameObject pausePrefab;
	public UIButton PauseButton;

	private float useratt;

	private float usermed;

	private int secondsLeft = 30;

	// Use this for initialization
	void Start () {
		light1.SetActive(false);
		light2.SetActive(false);
		light3.SetActive(false);

		StartCoroutine ("gameManager");
		Messenger.AddListener("destroy",DestroySelf);;
	}
	
	// Update is called once per frame
	void Update () {
		if (useratt > 70) 
		{
			
		}
	}

	IEnumerator gameManager()
	{
		// Ticks once per second for 30 steps, so secondsLeft reaches 0 together with the loop;
		// WaitForSeconds is scaled, so a timeScale of 0 holds the count.
		for (int i = 0; i < 30; i++) 
		{
			yield return new WaitForSeconds(1);
			secondsLeft -= 1;
			timeLabel.text = secondsLeft.ToString();
		}
	}

	public void ClickPauseButton()
	{
		// Freezes scaled time, which stops the countdown coroutine until something resets
		// timeScale.
		Time.timeScale = 0;
		Instantiate(pausePrefab);
		// Disabled so a second click cannot stack another pause overlay.
		PauseButton.enabled = false;
	}

	void DestroySelf()
	{
		Destroy(gameObject);
	}

	void OnDestroy()
	{
		Messenger.RemoveListener("destroy",DestroySelf);
	}
}
