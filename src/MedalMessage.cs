/*
 * Fills a medal screen from saved game data and runs a one-time tutorial. GetNum splits the
 * comma-separated eventName and Medal strings of the saved GameData. For each entry whose name
 * matches an object in awardsEventSprite, it either hides that object's medal ("mupai") or
 * brightens the event button and shows the medal sprite named by the entry. Clicking an event sets
 * the tip text and, while the "award" preference is 0, steps the tutorial from click hint to label
 * hint to slide hint.
 */
using LitJson;
using UnityEngine;
using System.Collections;

public class MedalMessage : MonoBehaviour {
	public GameObject mainMnuecamera;
	public GameObject myScrollView;
	public GameObject modelPrefab;
	public UILabel tipLabel;
	public GameObject[] awardsEventSprite;
	public GameObject study_click;
	public GameObject study_Slide;
	public GameObject study_labelChange;

	private string[] lockedEvent;
	private string[] medalType;
	
	void Start () {

	// award 0 means the tutorial has not run; Study sets it to 1 once the first event is
	// clicked.
	if (PlayerPrefs.GetInt("award") == 0) {
			study_click.SetActive(true);
			study_Slide.SetActive(false);
			study_labelChange.SetActive(false);
				}
		
		GetNum ();
	}
	
	public void GetNum()
	{
		GameData _gd = new GameData ();
		_gd = XmlManager.XmlToObject ("dd", typeof(GameData));
		lockedEvent = _gd.eventName.Split (',');
		medalType = _gd.Medal.Split (',');
		// The two split arrays are paired by index, so medalType needs at least as many entries as
		// lockedEvent.
		for (int i = 0; i < lockedEvent.Length; i++) {

			for (int j = 0; j < awardsEventSprite.Length; j++) {
				if (lockedEvent[i] == awardsEventSprite[j].name) {
					if (medalType[i] == "mupai") {
						awardsEventSprite[j].transform.FindChild("medal").gameObject.SetActive(false);
					}
					else
					{
						// Child names are numbered from 1, so the object at index 0 looks for
						// "eventName1".
						UISprite eventSprite = awardsEventSprite[j].transform.FindChild("eventName"+(j+1)).GetComponent<UISprite>();
						eventSprite.color = new Color(1,1,1,1);
						UIButton eventButton = awardsEventSprite[j].transform.FindChild("eventName"+(j+1)).GetComponent<UIButton>();
						eventButton.defaultColor = new Color(1,1,1,1);
						awardsEventSprite[j].transform.FindChild("medal").GetComponent<UISprite>().spriteName = medalType[i];
						awardsEventSprite[j].transform.FindChild("medal").gameObject.SetActive(true);
					}
				}
			}
		}
	}
	public void ClickReturnButton()
	{
		mainMnuecamera.SetActive (true);
		Object.Destroy (this.gameObject);
	}
	
	public void ClickEventButton()
	{
		StartCoroutine ("Study");
		
		// The tapped object's parent holds the medal; when it is active, the text localized under
		// the tapped object's own name is shown.
		if (UICamera.currentTouch.current.transform.parent.FindChild("medal").gameObject.activeSelf) {
			tipLabel.text = Localization.Get(UICamera.currentTouch.current.name);
		}
		else
		{
			tipLabel.text = Localization.Get("medalTip2");
		}
	}

	IEnumerator Study()
	{
		if (PlayerPrefs.GetInt("award") == 0) {
						study_click.SetActive (false);
						study_labelChange.SetActive (true);
						yield return new WaitForSeconds (3);
						study_labelChange.SetActive (false);
						study_Slide.SetActive (true);
						StartCoroutine ("Slide");
						PlayerPrefs.SetInt ("award", 1);
				}
	}
	
	IEnumerator Slide()
	{
		while (true) {
			// Checked once per frame; the slide hint hides once the scroll view has moved past
			// -1200 on x.
			if (myScrollView.transform.localPosition.x < -1200) {
				study_Slide.SetActive(false);
	break;
			}
			yield return null;
		}

	}
}
