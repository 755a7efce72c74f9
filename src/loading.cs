/*
 * Shows a localized title, sets default PlayerPrefs values and, after 2 seconds, loads the
 * "sports" scene. The language comes from the "dd" data when it exists and is English otherwise.
 * Integer keys are set to 0 only when missing, while stopSound and stopMusic are reset to 0 on
 * every start.
 */
using System.Collections;
using UnityEngine;

public class loading : MonoBehaviour
{
	public GameObject peoplePic;

	public GameObject titlePic;

	public GameObject bgPic;

	public GameObject pregressLabel;

	public UILabel progressNumber;

	private float progressValue;

	private float addSpeed;

	private AsyncOperation async;

	public Texture2D title_EN;

	public Texture2D title_CN;

	public Texture2D title_TC;

	private string mylanguage;

	private void Start()
	{
        ThinkGearManager.instance.signal1.gameObject.transform.parent.gameObject.SetActive(false);
		if (XmlManager.XmlExist("dd"))
		{
			this.mylanguage = XmlManager.XmlToObject("dd", typeof(GameData)).Language;
		}
		else
		{
			this.mylanguage = "English";
		}
		// A language other than these three leaves the title texture unchanged.
		if (this.mylanguage == "Chinese")
		{
			this.titlePic.GetComponent<UITexture>().mainTexture = this.title_CN;
		}
		else if (this.mylanguage == "English")
		{
			this.titlePic.GetComponent<UITexture>().mainTexture = this.title_EN;
		}
		else if (this.mylanguage == "TC")
		{
			this.titlePic.GetComponent<UITexture>().mainTexture = this.title_TC;
		}
		if (!PlayerPrefs.HasKey("brainShow"))
		{
			PlayerPrefs.SetInt("brainShow", 0);
		}
		if (!PlayerPrefs.HasKey("award"))
		{
			PlayerPrefs.SetInt("award", 0);
		}
		if (!PlayerPrefs.HasKey("event"))
		{
			PlayerPrefs.SetInt("event", 0);
		}
		if (!PlayerPrefs.HasKey("Diving"))
		{
			PlayerPrefs.SetInt("Diving", 0);
		}
		if (!PlayerPrefs.HasKey("Archery"))
		{
			PlayerPrefs.SetInt("Archery", 0);
		}
		if (!PlayerPrefs.HasKey("Race"))
		{
			PlayerPrefs.SetInt("Race", 0);
		}
		if (!PlayerPrefs.HasKey("Lifting"))
		{
			PlayerPrefs.SetInt("Lifting", 0);
		}
		// "firstOpen" guards the string defaults, so they are written only on the first launch and
		// later values survive.
		if (!PlayerPrefs.HasKey("firstOpen"))
		{
			PlayerPrefs.SetString("firstOpen", "true");
			PlayerPrefs.SetString("title", "1");
			PlayerPrefs.SetString("running", "-1");
			PlayerPrefs.SetString("archery", "-1");
			PlayerPrefs.SetString("weightlifting", "-1");
			PlayerPrefs.SetString("dive", "-1");
		}
		// The coroutine runs until its first wait, so the two PlayerPrefs writes below happen
		// before the scene changes.
		StartCoroutine("LoadScene");
		PlayerPrefs.SetInt("stopSound", 0);
		PlayerPrefs.SetInt("stopMusic", 0);
	}

	private IEnumerator LoadScene()
	{
		yield return new WaitForSeconds(2f);
		Application.LoadLevel("sports");
		yield break;
	}
}
