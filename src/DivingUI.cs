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
	public GameObject pausePrefab_S;
	public GameObject pausePrefab_M;
	// The degrees DivingManager knows, easiest first.
	float[] degrees={2.4f,2.8f,3.5f,3.8f,4.1f};
	int degreeIndex;

	/// <summary>
	/// Readies the screen for the next dive: the roaming camera and the degree choice back at 2.4.
	/// The driver shows its start button beside the choice; DivingManager.IsStart hides both.
	/// </summary>
	public void Init()
	{
		roamCamera.SetActive(true);
		pauseBt.SetActive(false);
		skipBt.SetActive(false);
		med_game.SetActive(false);
		med_gameSprite.fillAmount=1;
		SetDegree(0);
		selectDegreeUI.SetActive(true);
	}

	/// <summary>
	/// Shows the degree and records it as the player's, the first entry (the computer divers'
	/// follow it), so the start button always dives the degree shown.
	/// </summary>
	void SetDegree(int index)
	{
		degreeIndex=index;
		selectedDegree.text=degrees[degreeIndex].ToString();
		GameHelp.divingDegree.Clear();
		GameHelp.divingDegree.Add(degrees[degreeIndex]);
	}

	public void AddDegree()
	{
		if(degreeIndex<degrees.Length-1){
			SetDegree(degreeIndex+1);
		}
	}

	public void SubDegree()
	{
		if(degreeIndex>0){
			SetDegree(degreeIndex-1);
		}
	}

	/// <summary>
	/// Takes the degree shown, closes the choice and shows the start button of the mode.
	/// </summary>
	public void StartButton()
	{
		SetDegree(degreeIndex);
		selectDegreeUI.SetActive(false);
		if(GameHelp.playMode=="single")
			startButton_S.SetActive(true);
		else
			startButton_M.SetActive(true);
	}

	/// <summary>
	/// The pause button: opens the mode's pause overlay and stops time; the overlay sets it back.
	/// </summary>
	public void Pause()
	{
		if(GameHelp.playMode=="single")
			Instantiate(pausePrefab_S);
		else
			Instantiate(pausePrefab_M);
		Time.timeScale=0;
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
