/*
 * Shows the ability gains from a finished event. For one, two or three ability names it takes a
 * growth value from the event difficulty and user tier, adds it to the matching field of the
 * GameData saved under "dd", lights that ability's progress row, and adds a localized info panel
 * to a grid. The two- and three-name versions also re-lay the grid and start a per-frame loop that
 * picks the page dot from the grid parent's x position. ShowAwards_S replaces this screen with the
 * awards prefab.
 */
using UnityEngine;
using System.Collections;

public class BRManager : MonoBehaviour {

	public  GameObject abilityInfo;
	public GameObject myGrid;
	/// <summary>
	/// Progress rows are indexed 0 to 6 in the order of the switch in Progress, so the array needs
	/// at least seven entries.
	/// </summary>
	public  GameObject[] abilityProgress;
	private GameObject eventInfoPanel1;
	private GameObject eventInfoPanel2;
	private GameObject eventInfoPanel3;

	public GameObject awards_S;

	public UISprite curEventSprite;

	/// <summary>
	/// Page indicators: dot2 and its two points go with two panels, and dot3 and its three points
	/// go with three panels.
	/// </summary>
	public GameObject dot2;
	public GameObject dot2_point1;
	public GameObject dot2_point2;
	public GameObject dot3;
	public GameObject dot3_point1;
	public GameObject dot3_point2;
	public GameObject dot3_point3;
	GameData userAbility;
	string abilityName1,abilityName2;
	// Use this for initialization
	void Start () {
		curEventSprite.spriteName=GameHelp.   curEventSpriteName;
		userAbility=new GameData();
		userAbility=XmlManager.XmlToObject("dd",typeof(GameData));
	}
	/// <summary>
	/// The gain shown and saved is the value that AbilityGrowth returns for the current difficulty
	/// and user tier.
	/// </summary>
	public void BrainAbility(string ab ,float abNum){
		Progress(ab,AbilityGrowth());
		InitAbilityInfo(eventInfoPanel1,ab);
	}

	/// <summary>
	/// Clones the abilityInfo prefab under myGrid at unit scale and fills three labels from
	/// localization keys built by suffixing the name. For example, "kangganraodu" gives
	/// "kangganraodu1", "kangganraodu2_1" and "kangganraodu4". The prefab needs children named
	/// abilityLabel, infoLabel and improve.
	/// </summary>
	void InitAbilityInfo (GameObject eventPanel,string ability){
		eventPanel=Instantiate(abilityInfo)as GameObject;
		eventPanel.transform.parent=myGrid.transform;
		eventPanel.transform.localScale=new Vector3(1f,1f,1f);
		eventPanel.transform.FindChild("abilityLabel").GetComponent<UILabel>().text=Localization.Get(ability+"1");
		eventPanel.transform.FindChild("infoLabel").GetComponent<UILabel>().text=Localization.Get(ability+"2_1");
		eventPanel.transform.FindChild("improve").GetComponent<UILabel>().text=Localization.Get(ability+"4");
	}




	public void BrainAbility(string ab1,float abNum1,string ab2,float abNum2){
		dot2.SetActive(true);
		StartCoroutine(DotChange());
		Progress(ab1,AbilityGrowth());
		InitAbilityInfo(eventInfoPanel1,ab1);

		Progress(ab2,AbilityGrowth());
		InitAbilityInfo(eventInfoPanel2,ab2);
		// Reposition lays the panels out only after all of them have been parented.
		myGrid.GetComponent<UIGrid>().Reposition();
	}

	public void BrainAbility(string ab1,float abNum1,string ab2,float abNum2,string ab3,float abNum3){
		dot3.SetActive(true);
		StartCoroutine(DotChange2());
		Progress(ab1,AbilityGrowth());
		InitAbilityInfo(eventInfoPanel1,ab1);

		Progress(ab2,AbilityGrowth());
		InitAbilityInfo(eventInfoPanel2,ab2);
		Progress(ab3,AbilityGrowth());
		InitAbilityInfo(eventInfoPanel3,ab3);
		myGrid.GetComponent<UIGrid>().Reposition();
	}
	/// <summary>
	/// Reloads the saved data on every call, so in the multi-name versions each call adds to what
	/// the previous call just wrote. A name passed twice is added twice.
	/// </summary>
	void Progress(string ab,float abilityNum){
		userAbility=new GameData();
		userAbility=XmlManager.XmlToObject("dd",typeof(GameData));
		float f=abilityNum;
		float t=0;
		int abilityIndex=0;
		// An unknown name leaves abilityIndex at 0, so the first progress row is lit and no saved value
		// changes.
		switch(ab)//确定能力序号
		{
		case "shunjianjizhong":
			t=userAbility.shunjianjizhongAbility;
			abilityIndex=0;break;
		case "chongdongkongzhi":t=userAbility.chongdongkongzhiAbility;
			abilityIndex=1;break;
		case "danaoqiangzhuang":
			t=userAbility.danaoqiangzhuangAbility;
			abilityIndex=2;break;
		case "kangganraodu":
			t=userAbility.kangganraoduAbility;
			abilityIndex=3;break;
		case "zhuanzhuwending":
			t=userAbility.zhuanzhuwendingAbility;
			abilityIndex=4;break;
		case "paichujinzhang":
			t=userAbility.paichujinzhangAbility;
			abilityIndex=5;break;
		case "jingsiruding":
			t=userAbility.jingsirudingAbility;
			abilityIndex=6;break;
		}
		abilityProgress[abilityIndex].transform.FindChild("Sprite").gameObject.SetActive(true);
		abilityProgress[abilityIndex].transform.FindChild("Label").GetComponent<UILabel>().color=new Color(1,1,1,1);
		// The label shows the raw growth value, so 0.03 reads "+0.03%".
		abilityProgress[abilityIndex].transform.FindChild("Label 1").GetComponent<UILabel>().text="+"+abilityNum+"%";
		switch(ab)//录入每日数据
		{	
		case "shunjianjizhong":
			userAbility.shunjianjizhongAbility+=abilityNum;break;
		case "chongdongkongzhi":
			userAbility.chongdongkongzhiAbility+=abilityNum;break;
		case "danaoqiangzhuang":
			userAbility.danaoqiangzhuangAbility+=abilityNum;break;
		case "kangganraodu":
			userAbility.kangganraoduAbility+=abilityNum;break;
		case "zhuanzhuwending":
			userAbility.zhuanzhuwendingAbility+=abilityNum;break;
		case "paichujinzhang":
			userAbility.paichujinzhangAbility+=abilityNum;break;
		case "jingsiruding":
			userAbility.jingsirudingAbility+=abilityNum;break;
		}

		XmlManager.ObjectToXml("dd",userAbility,typeof(GameData));
	}
	IEnumerator Growth(int n,float f,float t){
		while(true){
			abilityProgress[n].transform.FindChild("Label 1").GetComponent<UILabel>().text="+"+Mathf.SmoothStep(f,t,0.4f)+"%";
			yield return null;
		}
	}

	/// <summary>
	/// Looks up growth by eventDifficult (0 to 2) and then by userIndex (0 to 2). Harder events and
	/// lower user indices give more: difficulty 1 with user 2 gives 0.01, and difficulty 2 with
	/// user 0 gives 0.10. Any other value of either gives 0.
	/// </summary>
	float AbilityGrowth(){
		float growth=0;
		switch(GameHelp.eventDifficult)//选择事件任务难度
		{ 
		case 0:switch(GameHelp.userIndex)//选择高中低用户
			{case 0:
				growth=0.03f;break;
			case 1:
				growth=0.01f;break;
			case 2:
				growth=0.005f;break;
			default:
				growth =0;
				break;
			}
			break;
		case 1:switch(GameHelp.userIndex)//选择高中低用户
			{
			case 0:growth=0.05f;break;
			case 1:
				growth=0.03f;break;
			case 2:
				growth=0.01f;break;
			default:
				growth =0;
				break;
			}
			break;
		case 2:switch(GameHelp.userIndex)//选择高中低用户
			{
			case 0:
				growth=0.10f;break;
			case 1:
				growth=0.05f;break;
			case 2:
				growth=0.03f;break;
			default:
				growth =0;
				break;
			}
			break;
		}
		return growth;
	}

	/// <summary>
	/// Runs every frame for the life of this object. A grid parent local x above 70 lights the
	/// first point; any other x lights the second.
	/// </summary>
	IEnumerator DotChange(){
		while(true){
			if(myGrid.transform.parent.localPosition.x>70){
				dot2_point1.SetActive(true);
				dot2_point2.SetActive(false);
			}else{
				dot2_point1.SetActive(false);
				dot2_point2.SetActive(true);
			}
			yield return null;
		}
	}
	/// <summary>
	/// Splits the same x into three bands: above 70, from -200 (exclusive) to 70, and -200 or
	/// below. For example, x = -50 lights the second point.
	/// </summary>
	IEnumerator DotChange2(){
		while(true){
			if(myGrid.transform.parent.localPosition.x>70){
				dot3_point1.SetActive(true);
				dot3_point2.SetActive(false);
				dot3_point3.SetActive(false);
			}else {
				if(myGrid.transform.parent.localPosition.x<=70&&myGrid.transform.parent.localPosition.x>-200){
					dot3_point1.SetActive(false);
					dot3_point2.SetActive(true);
					dot3_point3.SetActive(false);
				}else{

					dot3_point1.SetActive(false);
					dot3_point2.SetActive(false);
					dot3_point3.SetActive(true);
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Destroying this GameObject also ends the dot loops started on it.
	/// </summary>
	public  void ShowAwards_S(){
		Instantiate(awards_S);
		Destroy(gameObject);
	}
}
