/*
 * Runs the character select and purchase screen for five characters: sdk, mmt, ssx, bj and ddh.
 * Bought characters are kept as one comma-separated string in the "dd" GameData record, which is
 * read and written through XmlManager. Each toggle change shows that character's preview and
 * voice, then turns on the start button only if the character is in the bought list, and saves it
 * as UserName. Buying runs in three steps: ClickBuyButton remembers the card and asks for
 * confirmation, BuyPlayer picks the price, and AddPlayerInfo charges the money and appends the
 * name. StartSingleGame then loads the game scene.
 */
using UnityEngine;
using LitJson;
public class ChoosePeopleMessage : MonoBehaviour
{
    private GameData me = new GameData();
    public GameObject mainMnuecamera;
    public UILabel heroNameLabel;
    public UILabel needMoneyLabel;
    public UILabel userMoney;

    private GameObject peopleName;
    /// <summary>
    /// Price of the card being bought; BuyPlayer sets it from peopleName and leaves the previous
    /// value when the name matches no case.
    /// </summary>
    private int needgold;

    public GameObject sdk;
    public GameObject mmt;
    public GameObject ssx;
    public GameObject bj;
    public GameObject ddh;

    public AudioSource sdkAudioAS;
    public AudioSource mmtAudioAS;
    public AudioSource ssxAudioAS;
    public AudioSource bjAudioAS;
    public AudioSource ddhAudioAS;

    /// <summary>
    /// Character cards; Start passes each one to GetBoughtName, so each card's GameObject name has
    /// to equal the name stored in the bought list.
    /// </summary>
    public GameObject[] playerSprite = new GameObject[5];

    public GameObject buyButton;
    public GameObject singleSelectEvent;
    private string[] boughtPlayerName;
    private string userName;
    /// <summary>
    /// Holds the selected character key ("sdk", "mmt" and so on); it stays null until
    /// OnToggleChange runs, and then no bought name matches it.
    /// </summary>
    private GameObject[] players = new GameObject[5];

    public GameObject startButton;
    public GameObject surePanel;
    public GameObject moneyPanel;

    public AudioSource normalBtAS;
    public AudioSource moneyAS;

    private GameData defaultUserName = new GameData();

    /// <summary>
    /// Shows only the sdk preview and writes "sdk" as UserName, so every visit starts with sdk
    /// selected. The cards already bought are then unlocked.
    /// </summary>
    void Start()
    {
        
        sdk.SetActive(true);
        mmt.SetActive(false);
        ssx.SetActive(false);
        bj.SetActive(false);
        ddh.SetActive(false);
        if (XmlManager.XmlExist("dd"))
        {
            userMoney.text = XmlManager.XmlToObject("dd", typeof(GameData)).Money.ToString();
        }
        moneyPanel.SetActive(false);
        surePanel.SetActive(false);
        startButton.SetActive(true);
        // Reloads the record, since the money read above is used only for the label; UserName is
        // overwritten and the whole record is saved back.
        defaultUserName = XmlManager.XmlToObject("dd", typeof(GameData));
        defaultUserName.UserName = "sdk";
        XmlManager.ObjectToXml("dd", defaultUserName, typeof(GameData));
        for (int x = 0; x < playerSprite.Length; x++)
        {
            GetBoughtName(playerSprite[x]);
        }
    }
    public void ClickReturnButton()
    {
        Instantiate(singleSelectEvent);
        if (!AudioManager.instance.bgAudioSource.isPlaying)
        {
            AudioManager.instance.PlayBgAudio();
        }
        Destroy(this.gameObject);
    
    }

    /// <summary>
    /// Splits the saved list on commas and unlocks card P if its name is one entry, by hiding its
    /// price, buy button and dark overlay. If the record is missing, the card stays locked.
    /// </summary>
    private void GetBoughtName(GameObject P)       
    {
        int num = 0;
        if (XmlManager.XmlExist("dd"))
        {
            me = XmlManager.XmlToObject("dd", typeof(GameData));
            boughtPlayerName = me.boughtPlayerName.Split(',');
            for (int j = 0; j < boughtPlayerName.Length; j++)
            {
                if (P.name == boughtPlayerName[j])
                {
                    num++;
                    P.transform.FindChild("paymoney").gameObject.SetActive(false);
                    P.transform.FindChild("buyButton").gameObject.SetActive(false);
                    P.transform.FindChild("bg_hei").gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Called by each character toggle; UIToggle.current is the toggle that fired, and its name
    /// picks the case. Turning a toggle on shows the preview, selects the key and plays the voice,
    /// while turning it off only hides the preview.
    /// </summary>
    public void OnToggleChange()
    {
        switch (UIToggle.current.name)
        {
            case "sdk":
                if (UIToggle.current.value == true)
                {
                    sdk.SetActive(true);
                    userName = "sdk";
                    AudioManager.instance.PlayPlayerAudio(sdkAudioAS);
                }
                else
                {
                    sdk.SetActive(false);
                }
                break;
            case "mmt":
                if (UIToggle.current.value == true)
                {
                    mmt.SetActive(true);
                    userName = "mmt";
                    AudioManager.instance.PlayPlayerAudio(mmtAudioAS);
                }
                else
                {
                    mmt.SetActive(false);
                }
                break;
            case "ddh":
                if (UIToggle.current.value == true)
                {
                    ddh.SetActive(true);
                    userName = "ddh";
                    AudioManager.instance.PlayPlayerAudio(ddhAudioAS);
                }
                else
                {
                    ddh.SetActive(false);
                }
                break;
            case "ssx":
                if (UIToggle.current.value == true)
                {
                    ssx.SetActive(true);
                    userName = "ssx";
                    AudioManager.instance.PlayPlayerAudio(ssxAudioAS);
                }
                else
                {
                    ssx.SetActive(false);
                }
                break;
            case "bj":
                if (UIToggle.current.value == true)
                {
                    bj.SetActive(true);
                    userName = "bj";
                    AudioManager.instance.PlayPlayerAudio(bjAudioAS);
                }
                else
                {
                    bj.SetActive(false);
                }
                break;
        }
        GameData tmp = XmlManager.XmlToObject("dd", typeof(GameData));
        boughtPlayerName = tmp.boughtPlayerName.Split(',');
        // The start button is off by default and comes on only when the selected key is in the
        // bought list. For example, with the list "sdk,bj", selecting mmt leaves the button hidden
        // and keeps the previous UserName.
        startButton.SetActive(false);
        foreach (string str in boughtPlayerName)
        {
            if (str == userName)
            {
                tmp.UserName = userName;
                startButton.SetActive(true);
            }
        }
        // Saves the record even when UserName is unchanged.
        XmlManager.ObjectToXml("dd", tmp, typeof(GameData));
        surePanel.SetActive(false);
    }
    public void ClickBuyButton()
    {
        AudioManager.instance.PlayPlayerAudio(normalBtAS);
        // The touched buy button's parent is the card, and the card's name is the character key
        // that BuyPlayer switches on.
        peopleName = UICamera.currentTouch.current.transform.parent.gameObject;
        surePanel.SetActive(true);
    }
    /// <summary>
    /// Prices are sdk 6000, mmt 7500, ddh 7000, ssx 7500 and bj 8000.
    /// </summary>
    public void BuyPlayer()
    {
        switch (peopleName.name)
        {
            case "sdk":
                needgold = 6000;
                break;

            case "mmt":
                needgold = 7500;
                break;

            case "ddh":
                needgold = 7000;
                break;

            case "ssx":
                needgold = 7500;
                break;

            case "bj":
                needgold = 8000;
                break;

        }
        surePanel.SetActive(false);
        // Must run before the refresh below, which rereads "dd", so that a just-bought selected
        // character enables the start button at once.
        AddPlayerInfo(peopleName,needgold,userMoney);
        GameData tmp = XmlManager.XmlToObject("dd", typeof(GameData));
        boughtPlayerName = tmp.boughtPlayerName.Split(',');
        startButton.SetActive(false);
        foreach (string str in boughtPlayerName)
        {
            if (str == userName)
            {
                tmp.UserName = userName;
                startButton.SetActive(true);
            }
        }
        XmlManager.ObjectToXml("dd", tmp, typeof(GameData));
    }
    public void CancelBt()
    {
        surePanel.SetActive(false);
    }
    /// <summary>
    /// Charges needgold and appends the card's name to the list, then saves and unlocks the card.
    /// Example: Money 10000 and list "sdk", buying mmt, gives 2500 and "sdk,mmt".
    /// </summary>
    public void AddPlayerInfo(GameObject boughtPlayer, int needgold, UILabel money)
    {
        GameData tmp = new GameData();
        if (XmlManager.XmlExist("dd"))
        {
            tmp = XmlManager.XmlToObject("dd", typeof(GameData));
            // Money must stay strictly above zero after the purchase, so 6000 money for a 6000
            // price opens moneyPanel and charges nothing.
            if ((tmp.Money - needgold) > 0)
            {
                tmp.Money = tmp.Money - needgold;
                string[] sArray = tmp.boughtPlayerName.Split(',');
                // An already-listed name returns here before saving, so the deduction above is
                // dropped and the label and sound are skipped.
                foreach (string i in sArray)
                {
                    if (boughtPlayer.name == i)
                    {
                        return;
                    }
                }
                // An empty list takes the bare name, which avoids a leading comma.
                if (tmp.boughtPlayerName == string.Empty || tmp.boughtPlayerName == null)
                {
                    tmp.boughtPlayerName = boughtPlayer.name;
                }
                else
                {
                    tmp.boughtPlayerName = tmp.boughtPlayerName + ',' + boughtPlayer.name;
                }
                XmlManager.ObjectToXml("dd", tmp, typeof(GameData));
                GetBoughtName(boughtPlayer);
            }
            else
            {
                moneyPanel.SetActive(true);
            }
        }
        else
        {
            // With no saved record, a fresh GameData gets only the name and is saved with no money
            // taken.
            if (tmp.boughtPlayerName == string.Empty || tmp.boughtPlayerName == null)
            {
                tmp.boughtPlayerName = boughtPlayer.name;
            }
            XmlManager.ObjectToXml("dd", tmp, typeof(GameData));
        }
        // Runs in each branch except the early return; after a refused purchase it shows the
        // unchanged balance.
        money.text = tmp.Money.ToString();
        AudioManager.instance.PlayPlayerAudio(moneyAS);
        
    }
    public void MoneyPanel_OKBt()
    {
        moneyPanel.SetActive(false);
    }
    /// <summary>
    /// Loads the "gameLoading" scene and stops the background music if it is playing.
    /// </summary>
    public void StartSingleGame()
    {
        Application.LoadLevel("gameLoading");
        if (AudioManager.instance.bgAudioSource.isPlaying)
        {
            AudioManager.instance.StopBgMusic();
        }

    }
}
