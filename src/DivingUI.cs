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

	public GameObject selectDegreeUI;
	public UILabel selectedDegree;
	// The degrees DivingManager knows, easiest first.
	float[] degrees={2.4f,2.8f,3.5f,3.8f,4.1f};
	int degreeIndex;

	/// <summary>
	/// Readies the screen for the next dive: the roaming camera and the degree choice back at 2.4.
	/// </summary>
	public void Init()
	{
		roamCamera.SetActive(true);
		pauseBt.SetActive(false);
		skipBt.SetActive(false);
		med_game.SetActive(false);
		med_gameSprite.fillAmount=1;
		degreeIndex=0;
		selectedDegree.text=degrees[degreeIndex].ToString();
		selectDegreeUI.SetActive(true);
	}

	public void AddDegree()
	{
		if(degreeIndex<degrees.Length-1){
			degreeIndex++;
			selectedDegree.text=degrees[degreeIndex].ToString();
		}
	}

	public void SubDegree()
	{
		if(degreeIndex>0){
			degreeIndex--;
			selectedDegree.text=degrees[degreeIndex].ToString();
		}
	}

	/// <summary>
	/// Records the player's degree as the first entry (the computer divers' follow it) and shows
	/// the start button of the mode.
	/// </summary>
	public void StartButton()
	{
		GameHelp.divingDegree.Clear();
		GameHelp.divingDegree.Add(degrees[degreeIndex]);
		selectDegreeUI.SetActive(false);
		if(GameHelp.playMode=="single")
			startButton_S.SetActive(true);
		else
			startButton_M.SetActive(true);
	}

	/// <summary>
	/// Closes the first-dive guide and lets time run again.
	/// </summary>
	public void StudyOver()
	{
		Time.timeScale=1;
		study_heimu.SetActive(false);
	}
}
