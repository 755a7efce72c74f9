/*
 * Saves the main menu camera at start; the return button turns it back on and destroys this
 * screen.
 */
using UnityEngine;

public class team : MonoBehaviour 
{
    private GameObject mainMenucamera;
	// Use this for initialization
	void Start () 
    {
        mainMenucamera = GameObject.Find("mainMnue").GetComponent<mainMnueMessage>().mainMnueCamera;
	}

    public void ClickReturnButton()
    {
        mainMenucamera.SetActive(true);
            Destroy(this.gameObject);
    }
}
