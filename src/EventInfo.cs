/*
 * Shows one event card: the goal and info labels, plus the event and scene sprites by name. In the
 * shown code, eventMessage passes the same name for both sprites.
 */
using UnityEngine;

public class EventInfo : MonoBehaviour {

    public UILabel goal;
    public UILabel info;
    public UISprite curEventSprite;
    public UISprite curSceneSprite;
    private int gameDifficult;       
    private string curName;

    public void AddEventLabelInfo(string goalTex,string eInfo)
    {
        goal.text = goalTex;
        info.text = eInfo;

    }
    public void AddEventSpriteInfo(string curEventName,string curSceneSpriteName)
    {
        curEventSprite.spriteName = curEventName;
        curSceneSprite.spriteName = curSceneSpriteName;
    }


}
