/*
 * Shows the player's stored count of extra moves and can swap the panel for a loading icon. Each
 * UPDATE_TOOL message from MsgDispatch refreshes the count. The listener is added in Awake and
 * removed in OnDestroy, so that pair must stay matched.
 */
using UnityEngine;
using ZalvaNo;

public class AddMoveNumPanel : MonoBehaviour {
    public GameObject Background;
    public GameObject addMoveLabel;
    public GameObject addMoveNum;
    public GameObject LoadingIcon;
    public GameObject ring_24;
    public GameObject arrow;

    void Awake()
    {
        MsgDispatch.AddListener((int)SeverInfo.MsgType.UPDATE_TOOL, InitToolsNum);
    }

    void InitToolsNum(object param)
    {
        toolSetNum();
    }

    void OnDestroy()
    {
        MsgDispatch.RemoveListener((int)SeverInfo.MsgType.UPDATE_TOOL, InitToolsNum);
    }

    void toolSetNum()
    {   
        string number = PlayerPrefs.GetInt("addMove_num").ToString();
        addMoveNum.GetComponent<UISprite>().spriteName = "shuzi0";

        // A count of zero or less shows no number and switches the badge to the other sprite.
        if (PlayerPrefs.GetInt("addMove_num") <= 0)
        {
            number = string.Empty;
            addMoveNum.GetComponent<UISprite>().spriteName = "shuzi01";
        }

        addMoveLabel.GetComponent<UILabel>().text = number;
    }

    public void SetLoading(bool state)
    {
        // While loading, the collider is off, so the panel takes no clicks until
        // SetLoading(false).
        GetComponent<Collider>().enabled = !state;

        Background.SetActive(!state);
        addMoveLabel.SetActive(!state);
        addMoveNum.SetActive(!state);
        LoadingIcon.SetActive(state);
    }
}
