using UnityEngine; 
using System.Collections;
/// <summary>
/// Signal-loss pause overlay: the start button appears only after poor signal has been seen and the
/// signal is good again.
/// </summary>
public class ChangeBr : MonoBehaviour {
	private bool isPickOff;
	public GameObject startButton;
	public GameObject pausePrefab;
	private GameObject GamePause;
	private int seconds;
	
	void Start () {
		startButton.SetActive (false);
		StartCoroutine(IsChange());
	}
	
	public void ClickStartButton()
	{
		Object.Destroy(gameObject);
		// Time.timeScale is set back to 1 here to undo the pause set in Pause.
		Time.timeScale = 1;
	}

	IEnumerator IsChange()
	{
		while (true) {
			// A new LogSeconds starts every frame while the signal is poor; they all share seconds, so
			// isPickOff is set within about four seconds.
			if(ThinkGearManager.instance.PoorSignal>0)
			{
				StartCoroutine(LogSeconds());
			}
			if(ThinkGearManager.instance.PoorSignal == 0 && isPickOff == true)
			{
				startButton.SetActive(true);
			}
			yield return null;
		}
	}
	
	IEnumerator LogSeconds()
	{
		while (seconds<=3) {
			yield return new WaitForSeconds(1.0f);
			seconds++;
		}
		isPickOff = true;
	}
	
	public void Pause()
	{
		if(GamePause == null)
		{
			GamePause = (GameObject)Instantiate(pausePrefab);
		}
		
		Time.timeScale = 0;
	}
	

}
