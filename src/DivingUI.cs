using UnityEngine;

/// <summary>
/// The diving screen: its overlays, buttons and the meditation bar that DivingManager and DivingPlayer_M drive.
/// </summary>
public class DivingUI : MonoBehaviour {

	public GameObject heimu;
	public GameObject roamCamera;
	public GameObject pauseBt;
	public GameObject startButton_S;
	public GameObject startButton_M;
	public GameObject skipBt;
	public GameObject med_game;
	public UISprite med_gameSprite;
	public GameObject med_game_arrow;
	public GameObject study_heimu;
	public GameObject sceneCamera;

	public void Init()
	{
	}
}
