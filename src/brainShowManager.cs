/*
 * Shows one of several ability panels at a time, with a fill sprite and percent label for the
 * chosen ability read from the saved GameData file named dd. Start opens the first panel, and the
 * touch handler ShowKuang switches to the panel picked by the touched object's name. A first-visit
 * guide stays up until the first switch, tracked by the brainShow preference. ReturnToMain
 * reactivates the main menu camera and destroys this object.
 */
using UnityEngine;

public class brainShowManager : MonoBehaviour {

    public GameObject[] kuangkaung;
    public GameObject mainMnuecamera;
    public UISprite persentSprite;
    public UILabel persentLabel;
    public GameObject study;
    void Start()
    {
        // GetInt returns 0 for a missing key, so the guide shows until ShowKuang stores 1.
        if (PlayerPrefs.GetInt("brainShow") == 0)
        {
            study.SetActive(true);
        }
        kuangkaung[0].SetActive(true);
        for (int i = 1; i < kuangkaung.Length; i++)
        {
            kuangkaung[i].SetActive(false);
        }
        Valuation(0);
    }
    public void ShowKuang()
    {
        if (PlayerPrefs.GetInt("brainShow") == 0)
        {
            PlayerPrefs.SetInt("brainShow", 1);
            study.SetActive(false);
        }
        for (int i = 0; i < kuangkaung.Length; i++)
        {
            kuangkaung[i].SetActive(false);
        }
        // Takes the touched object's name from index 7 onward as the panel index, so a name whose
        // eighth character onward reads 3 selects kuangkaung[3].
        int cur = int.Parse(UICamera.currentTouch.current.name.Substring(7));
        print(cur);
        kuangkaung[cur].SetActive(true);
        Valuation(cur);
    }
    /// <summary>
    /// Index 0 to 6 matches the kuangkaung order; other values leave sprite and label unchanged.
    /// Each case loads the XML file twice, dividing the ability by 100 for fillAmount and
    /// formatting it with two decimals plus a percent sign.
    /// </summary>
    void Valuation(int Index)
    {
        switch (Index)
        {
            case 0:
                persentSprite.fillAmount = XmlManager.XmlToObject("dd",typeof(GameData)).shunjianjizhongAbility / 100;
                persentLabel.text = XmlManager.XmlToObject("dd", typeof(GameData)).shunjianjizhongAbility.ToString("0.00")+"%";
                break;
            case 1:
                persentSprite.fillAmount = XmlManager.XmlToObject("dd", typeof(GameData)).chongdongkongzhiAbility / 100;
                persentLabel.text = XmlManager.XmlToObject("dd", typeof(GameData)).chongdongkongzhiAbility.ToString("0.00") + "%";
                break;
            case 2:
                persentSprite.fillAmount = XmlManager.XmlToObject("dd", typeof(GameData)).danaoqiangzhuangAbility / 100;
                persentLabel.text = XmlManager.XmlToObject("dd", typeof(GameData)).danaoqiangzhuangAbility.ToString("0.00") + "%";
                break;
            case 3:
                persentSprite.fillAmount = XmlManager.XmlToObject("dd", typeof(GameData)).kangganraoduAbility / 100;
                persentLabel.text = XmlManager.XmlToObject("dd", typeof(GameData)).kangganraoduAbility.ToString("0.00") + "%";
                break;
            case 4:
                persentSprite.fillAmount = XmlManager.XmlToObject("dd", typeof(GameData)).zhuanzhuwendingAbility / 100;
                persentLabel.text = XmlManager.XmlToObject("dd", typeof(GameData)).zhuanzhuwendingAbility.ToString("0.00") + "%";
                break;
            case 5:
                persentSprite.fillAmount = XmlManager.XmlToObject("dd", typeof(GameData)).paichujinzhangAbility / 100;
                persentLabel.text = XmlManager.XmlToObject("dd", typeof(GameData)).paichujinzhangAbility.ToString("0.00") + "%";
                break;
            case 6:
                persentSprite.fillAmount = XmlManager.XmlToObject("dd", typeof(GameData)).jingsirudingAbility / 100;
                persentLabel.text = XmlManager.XmlToObject("dd", typeof(GameData)).jingsirudingAbility.ToString("0.00") + "%";
                break;
        }
    }
    public void ReturnToMain()
    {
        mainMnuecamera.SetActive(true);
        Destroy(this.gameObject);
    }
}
