/*
 * Drives a popup tip with either one button or two, showing localized text and playing a win or
 * low sound. Start scales the popup to 0.8 over half a second. Callers pick one Init overload,
 * which hides the buttons of the other layout and, for two buttons, wires each one to a target
 * object and method name. Canle resets the time scale and destroys the popup.
 */
using UnityEngine;

public class TipManager : MonoBehaviour
{
	public GameObject tipGameObject;
	public GameObject singleButton;
	public GameObject DoubleButton1;
	public GameObject DoubleButton2;
	public UILabel tipLabel;
	public UILabel singleButtonLabel;
	public UILabel DoubleButtonLabel1;
	public UILabel DoubleButtonLabel2;

	public AudioClip win;
	public AudioClip low;

	void Start ()
	{
		TweenScale.Begin (tipGameObject, 0.5f, new Vector3 (0.8f, 0.8f, 0.8f));
	}

	/// <summary>
	/// Init Click tip
	/// </summary>
	public void Init (string tip, string singleButtonLabel, bool isHappy)
	{

		DoubleButton1.SetActive (false);
		DoubleButton2.SetActive (false);
		tipLabel.text = Localization.Get (tip);
		this.singleButtonLabel.text = Localization.Get (singleButtonLabel);

		// Both overloads need an AudioSource on this same object; isHappy picks the win clip,
		// otherwise the low clip.
		if (isHappy) {
			GetComponent<AudioSource> ().clip = win;
		} else {
			GetComponent<AudioSource> ().clip = low;
		}
		GetComponent<AudioSource> ().Play ();

	}

	/// <summary>
	/// Init Double Click tip
	/// </summary>
	public void Init (string tip, int amount, string DoubleButtonLabel1, string DoubleButtonLabel2, 
			GameObject DoubleButtonGameObject1, GameObject DoubleButtonGameObject2, 
			string DoubleButtonFunction1, string DoubleButtonFunction2, bool isHappy)
	{
		singleButton.SetActive (false);
		// Every "30" in the localized tip is replaced by amount, so amount 5 turns "Pay 30" into
		// "Pay 5", and amount 0 turns it into "Pay 0".
		tipLabel.text = Localization.Get (tip).Replace ("30", amount.ToString ());
		this.DoubleButtonLabel1.text = Localization.Get (DoubleButtonLabel1);
		this.DoubleButtonLabel2.text = Localization.Get (DoubleButtonLabel2);

		// When clicked, each UIButtonMessage calls its function name on its target, so targets and
		// names must be set in matching pairs.
		DoubleButton1.GetComponent<UIButtonMessage> ().target = DoubleButtonGameObject1;
		DoubleButton2.GetComponent<UIButtonMessage> ().target = DoubleButtonGameObject2;
		DoubleButton1.GetComponent<UIButtonMessage> ().functionName = DoubleButtonFunction1;
		DoubleButton2.GetComponent<UIButtonMessage> ().functionName = DoubleButtonFunction2;
		if (isHappy) {
			GetComponent<AudioSource> ().clip = win;
		} else {
			GetComponent<AudioSource> ().clip = low;
		}
		GetComponent<AudioSource> ().Play ();

	}

	void Canle ()
	{
		// The time scale ends at 1 whichever branch is taken, which unpauses the game before the
		// popup is destroyed.
		Time.timeScale = Time.timeScale == 0 ? 1 : 1;
		Destroy (gameObject);
	}
}
