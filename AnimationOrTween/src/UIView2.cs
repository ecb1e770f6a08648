/*
 * Runs a shop screen around a coin balance and item counts kept in PlayerPrefs. Button handlers go
 * through OnClickFun, which checks reachability and sends a back-up, give-up, exchange or coin-buy
 * message. CovertProp turns an item key into a props id and sends a PROPS_CONVERT request.
 * ParseMsg handles the server replies: a successful convert grants the item through SaveData,
 * shows a result text and replaces the cached balance with the server total, while a brush
 * show-prop reply either reports an owned brush or starts the brush purchase. Update copies the
 * static balance into the label every frame, and TweenOver hands control back to the level screen
 * before destroying this one.
 */
using UnityEngine;
/// <summary>
/// Shop screen controller. The coin balance lives in a static field mirrored to PlayerPrefs
/// "coinNum"; server replies arrive through ZalvaNo.MsgDispatch listeners.
/// </summary>
public class UIView2 : MonoBehaviour
{
    public UILabel totalCoin;
    public UIButtonTween backButton;
    public GameObject loading;
    public Buying buy;

    public BugText bugText;
	public GameObject bugText2;
	public UILabel mBugText2;
    public OnUIDrag grid1;
    public OnUIDrag grid2;
    public GameObject[] Grids;
    public OnDownItem[] propList;
    /// <summary>
    /// The field is static so the static SaveData can change it too; Update shows whatever value it
    /// holds.
    /// </summary>
    static int coinNum;
    private Texture commodityTexture;
    public GameObject networkAnomalyPanel;
    public UILabel networkAnomalyLabel;
    /// <summary>
    /// ReBuyState sets this once a brush show-prop reply arrives, and nothing here clears it, so
    /// ReBuyBrush sends at most until that first reply.
    /// </summary>
    private bool isOnClickRB;
    /// <summary>
    /// Awake registers the same three handlers that OnDestroy removes; if the pairs drift apart,
    /// handlers stay registered after the screen is gone.
    /// </summary>
    void Awake()
    {
        ZalvaNo.MsgDispatch.AddListener((int)SeverInfo.MsgType.USER_GOLD, ParseMsg);
        ZalvaNo.MsgDispatch.AddListener((int)ZalvaNo.MsgID.NETWORK_ANOMALY, NetWorkAnomaly);
        ZalvaNo.MsgDispatch.AddListener((int)ZalvaNo.MsgID.INIT_DATA, InitData);
    }
    void OnDestroy()
    {
        ZalvaNo.MsgDispatch.RemoveListener((int)SeverInfo.MsgType.USER_GOLD, ParseMsg);
        ZalvaNo.MsgDispatch.RemoveListener((int)ZalvaNo.MsgID.NETWORK_ANOMALY, NetWorkAnomaly);
        ZalvaNo.MsgDispatch.RemoveListener((int)ZalvaNo.MsgID.INIT_DATA, InitData);
    }
    void CovertProp(object param)
    {
        myglobal.GLlog("金币兑换！！！ " + (string)param);
        if (param == null)
            return;
        SeverInfo.MsgData md = new SeverInfo.MsgData();
        // The keys are the same item ids that ParseMsg later passes to SaveData; for example,
        // "zhadantang" maps to bomb here and to the Bomb_num key there.
        switch ((string)param)
        {
            case "addMove_num":
                md.props_id = (int)SeverInfo.MsgProps.addMove;
                break;
            case "Color_num":
                md.props_id = (int)SeverInfo.MsgProps.color;
                break;
            case "zhadantang":
                md.props_id = (int)SeverInfo.MsgProps.bomb;
                break;
            case "Exchange_num":
                md.props_id = (int)SeverInfo.MsgProps.change;
                break;
            case "Bottled_num":
                md.props_id = (int)SeverInfo.MsgProps.full;
                break;
            case "King_num":
                md.props_id = (int)SeverInfo.MsgProps.king;
                break;
            case "Brush_num1":
                md.props_id = (int)SeverInfo.MsgProps.brush;
                break;
            case "Life":
                md.props_id = (int)SeverInfo.MsgProps.life;
                break;
            default:
                break;
        }
        md.type = SeverInfo.MsgType.PROPS_CONVERT;
        ZalvaNo.MsgDispatch.SendMsg((int)ZalvaNo.MsgID.SEND_TO_SEVER, md);
    }
    void ParseMsg(object param)
    {
        if (param == null)
            return;
        // One handler serves both PROPS_CONVERT and PROPS_SHOWPROP replies, told apart by sd.type.
        SeverInfo.SeverData sd = (SeverInfo.SeverData)param;
        if (sd.type == SeverInfo.MsgType.PROPS_CONVERT)
        {
            // A convert reply without data grants nothing and leaves the balance as it is; only
            // its msg text, if present, is shown in the recharge dialog.
            if (sd.jd["data"] == null)
            {
                #region
                if (!string.IsNullOrEmpty((string)sd.jd["msg"]))
                {
                    ShowRechargeDialoge((string)sd.jd["msg"]);
                }
                #endregion
                return;
            }
            // Each branch grants only when code is 1. The 3 passed here is used as the amount only
            // for addMove_num, because SaveData sets its own amount for the other ids.
            switch ((int)sd.jd["data"]["props_id"])
            {
                case (int)SeverInfo.MsgProps.bomb:
                    if (sd.jd["code"] != null && (int)sd.jd["code"] == 1)
                    {
                        SaveData("zhadantang", 3);
                        ExchangeSuccessText((int)BackFlag.ok);
                    }
                    break;
                case (int)SeverInfo.MsgProps.color:
                    if (sd.jd["code"] != null && (int)sd.jd["code"] == 1)
                    {
                        SaveData("Color_num", 3);
                        ExchangeSuccessText((int)BackFlag.ok);
                    }
                    break;
                case (int)SeverInfo.MsgProps.full:
                    if (sd.jd["code"] != null && (int)sd.jd["code"] == 1)
                    {
                        SaveData("Bottled_num", 3);
                        ExchangeSuccessText((int)BackFlag.ok);
                    }
                    break;
                case (int)SeverInfo.MsgProps.addMove:
                    if (sd.jd["code"] != null && (int)sd.jd["code"] == 1)
                    {
                        SaveData("addMove_num", 3);
                        ExchangeSuccessText((int)BackFlag.ok);
                    }
                    break;
                case (int)SeverInfo.MsgProps.change:
                    if (sd.jd["code"] != null && (int)sd.jd["code"] == 1)
                    {
                        SaveData("Exchange_num", 3);
                        ExchangeSuccessText((int)BackFlag.ok);
                    }
                    break;
                case (int)SeverInfo.MsgProps.king:
                    if (sd.jd["code"] != null && (int)sd.jd["code"] == 1)
                    {
                        SaveData("King_num", 3);
                        ExchangeSuccessText((int)BackFlag.ok);
                    }
                    break;
                case (int)SeverInfo.MsgProps.brush:
                    if (sd.jd["code"] != null && (int)sd.jd["code"] == 1)
                    {
                        SaveData("Brush_num1", 3);
                        ExchangeSuccessText((int)BackFlag.ok);
                        // For a brush, the server's num count also decides whether the brush
                        // button stays clickable.
                        bushBtnState((int)sd.jd["data"]["num"]);
                    }
                    break;
                case (int)SeverInfo.MsgProps.life:
                    if (sd.jd["code"] != null && (int)sd.jd["code"] == 1)
                    {
                        SaveData("Life", 3);
                        ExchangeSuccessText((int)BackFlag.ok);
                    }
                    break;
                default:
                    break;
            }
            // This runs whenever data is present, even when code is not 1, so the local balance
            // always follows the server: total_gold 120 puts 120 in PlayerPrefs and on the label
            // at the next Update.
            coinNum = (int)sd.jd["data"]["total_gold"];
            PlayerPrefs.SetInt("coinNum", coinNum);
        }
        if (sd.type == SeverInfo.MsgType.PROPS_SHOWPROP)
        {
            if (sd.jd != null && sd.jd["data"] != null)
            {
                // Replies about any other prop are ignored, but a reply with no props_id is still
                // handled as a brush reply.
                if (sd.jd["data"]["props_id"] != null && (int)sd.jd["data"]["props_id"] != (int)SeverInfo.MsgProps.brush)
                    return;
                if (sd.jd["data"]["num"] != null)
                {
                    // A positive num means the brush is already owned, so the down1 text is shown.
                    // Zero or less starts a new brush purchase through Brush_num1_Fun, which sends
                    // CLICK_BACK_UP.
                    if ((int)sd.jd["data"]["num"] > 0)
                    {
                        bugText.gameObject.SetActive(true);
                        bugText.Show((int)BackFlag.down1);
                    }
                    else
                    {
                        Brush_num1_Fun();
                    }
                }
                // The restore is marked done even when num is missing from the reply.
                ReBuyState();
            }
        }
    }
    /// <summary>
    /// Only a positive count changes the button: the collider on grid1's item1.1/app child is
    /// disabled and money is set to -1 before the label refresh. That child path must exist under
    /// grid1.
    /// </summary>
    void bushBtnState(int num)
    {
        if (num > 0)
        {
            Transform brushApp = grid1.transform.Find("item1.1/app");
            brushApp.GetComponent<BoxCollider>().enabled = false;
            brushApp.GetComponent<OnDownItem>().money = -1;
            brushApp.GetComponent<OnDownItem>().setMoneyLabel();
        }
    }
    void InitData(object param)
    {
        // Reloads the balance from PlayerPrefs, which gives 0 when the key was never saved.
        coinNum = PlayerPrefs.GetInt("coinNum");
    }

    void ExchangeSuccessText(int id)
    {
        bugText.gameObject.SetActive(true);
        bugText.Show(id);
    }

    void Start()
    {
        coinNum = PlayerPrefs.GetInt("coinNum");
        // SaveData stores Brush_num as 1, so a brush bought earlier disables its button as soon as
        // the screen starts.
        bushBtnState(PlayerPrefs.GetInt("Brush_num"));
    }
    void Update()
    {
        // Refreshing every frame lets balance changes from SaveData or ParseMsg appear without any
        // explicit update call.
        totalCoin.text = coinNum.ToString();
    }
    void purchaseSuccessful()
    {
    }
    void ShowCommodity()
    {
    }
    void OnGUI()
    {
    }
	/// <summary>
	/// Maps a shop id to its PlayerPrefs key and adds the amount to the stored count. Most item ids
	/// force the amount to 3; for example, Bomb_num at 2 becomes 5. Life stores nothing extra and
	/// calls lifeCtrl.addlife(3) instead. coinNum also adds the amount to the static balance.
	/// </summary>
	public static void SaveData(string id , int addend ) 
	{
        int tmpScore = 0;
        string tmpKey=string.Empty;
		switch (id) {
		case "addMove_num":
				tmpKey="addMove_num";
			break;
		case "Brush_num1":
            tmpKey = "Brush_num";
			break;
		case "Life":
                addend = 0;
				lifeCtrl.addlife(3);
                tmpKey = "Life";
			break;
		case "Color_num":
				addend=3;
                tmpKey = "Color_num";
			break;
		case "zhadantang":
				addend=3;
                tmpKey = "Bomb_num";
			break;


		case "Exchange_num":
				addend=3;
                tmpKey = "Exchange_num";
			break;
		case "King_num":
				addend=3;
                tmpKey = "King_num";
			break;
		case "Bottled_num":
				addend=3;
                tmpKey = "Bottled_num";
			break;
		case "coinNum":
				coinNum += addend;
                tmpKey = "coinNum";
			break;
		default:
			break;
		}
        tmpScore = PlayerPrefs.GetInt(tmpKey);
        // The brush is stored as a flag set to 1 rather than a count, so repeated grants do not
        // stack.
        if (tmpKey == "Brush_num")
        {
            PlayerPrefs.SetInt(tmpKey, 1);
        }
        else
        {
            PlayerPrefs.SetInt(tmpKey, tmpScore + addend);
        }
    }
    /// <summary>
    /// _index is 1-based: 2 shows Grids[1] and hides the rest, and a value outside the range hides
    /// every grid. Both drag grids then have their index reset to down1.
    /// </summary>
    public void OnSelectThis(int _index)
    {
        for (int i=0;i<Grids.Length;i++)
        {
            if (_index - 1 == i)
            {
                Grids[i].SetActive(true);
            }
            else
            {
                Grids[i].SetActive(false);
            }
        }
        grid1.index = (int)BackFlag.down1;
        grid2.index = (int)BackFlag.down1;
    }
    /// <summary>
    /// Looks up MainPanel and GameController by name, so both must exist. It re-enables every level
    /// collider and closes the store flag before this screen destroys itself and unused assets are
    /// unloaded.
    /// </summary>
    void TweenOver()
    {
        UIController uiC = GameObject.Find("MainPanel").GetComponent<UIController>();
        for (int i = 0; i < uiC.Level_arr.Count; i++)
        {
            uiC.Level_arr[i].GetComponent<Collider>().enabled = true;
        }
        uiC.databg_str = "out";
		var gameC = GameObject.Find("GameController").GetComponent<GameController>();
		gameC.Store_open = false;
		gameC.set_button_true();
        Destroy(gameObject);
        Resources.UnloadUnusedAssets();
    }
	public void CanalBuy()
	{
		bugText2.SetActive (false);
	}

	/// <summary>
	/// With no argument the default not-enough-coins text is shown; "!" is always appended.
	/// </summary>
	private void ShowRechargeDialoge(string str = "金币不足")
	{
		mBugText2.text = str + "!";
		bugText2.SetActive(true);
	}


    /// <summary>
    /// The guard stops further restore requests once a show-prop reply has been handled; the reply
    /// arrives in ParseMsg's PROPS_SHOWPROP branch.
    /// </summary>
    private void ReBuyBrush()
    {
        if (isOnClickRB)
            return;
        myglobal.GLlog("恢复购买！！！");
        SeverInfo.MsgData md = new SeverInfo.MsgData();
        md.type = SeverInfo.MsgType.PROPS_SHOWPROP;
        md.props_id = (int)SeverInfo.MsgProps.brush;
        ZalvaNo.MsgDispatch.SendMsg((int)ZalvaNo.MsgID.SEND_TO_SEVER, md);
    }
    private void ReBuyState()
    {
        isOnClickRB = true;
    }

    /// <summary>
    /// Only PROMPT_COIN notices open this panel. An empty text keeps whatever the label showed
    /// before.
    /// </summary>
    private void NetWorkAnomaly(object param)
    {
        SeverInfo.NetWorkAnomalyData nwad = (SeverInfo.NetWorkAnomalyData)param;
        if (nwad.panelType != (int)ZalvaNo.NetworkAnomalyPanel.PROMPT_COIN)
            return;
        if (!string.IsNullOrEmpty(nwad.text))
        {
            networkAnomalyLabel.text = nwad.text;
        }
        networkAnomalyPanel.SetActive(true);
    }

    /// <summary>
    /// Back and Sure both only hide the panel; neither one retries anything.
    /// </summary>
    public void NetworkBack()
    {
        networkAnomalyPanel.SetActive(false);
    }

    public void NetworkSure()
    {
        networkAnomalyPanel.SetActive(false);
    }

    //--------按钮用到的方法--------
    void King_num_Fun()
    {
        // The first argument selects the route in OnClickFun: "Untagged" sends CLICK_BACK_UP,
        // "coin" sends give-up or exchange, and "bugCoin" sends BUG_COIN.
        OnClickFun("Untagged", "King_num");
    }

    void Brush_num1_Fun()
    {
        OnClickFun("Untagged", "Brush_num1");
    }

    void Life_Fun()
    {
        OnClickFun("Untagged", "Life");
    }

    void zhadantang_coin_Fun()
    {
        OnClickFun("Untagged", "zhadantang");
    }

    void zhadantang_app_Fun()
    {
        OnClickFun("coin", "zhadantang");
    }

    void Color_num_coin_Fun()
    {
        OnClickFun("Untagged", "Color_num");
    }

    void Color_num_app_Fun()
    {
        OnClickFun("coin", "Color_num");
    }

    void Bottled_num_coin_Fun()
    {
        OnClickFun("Untagged", "Bottled_num");
    }

    void Bottled_num_app_Fun()
    {
        OnClickFun("coin", "Bottled_num");
    }

    void addMove_num_coin_Fun()
    {
        OnClickFun("Untagged", "addMove_num");
    }

    void addMove_num_app_Fun()
    {
        OnClickFun("coin", "addMove_num");
    }

    void Exchange_num_coin_Fun()
    {
        OnClickFun("Untagged", "Exchange_num");
    }

    void Exchange_num_app_Fun()
    {
        OnClickFun("coin", "Exchange_num");
    }

    void coinNum6_Fun()
    {
		// The id string is passed on unchanged as the BUG_COIN payload.
		OnClickFun("bugCoin", "coinNum6");
    }

    void coinNum12_Fun()
    {
		OnClickFun("bugCoin", "coinNum12");
    }

    void coinNum25_Fun()
    {
		OnClickFun("bugCoin", "coinNum25");
    }

    void coinNum50_Fun()
    {
		OnClickFun("bugCoin", "coinNum50");
    }

    /// <summary>
    /// When the network is unreachable, the down2 text is shown and no message is sent.
    /// </summary>
    private void OnClickFun(string nTag, string nId)
    {
        if (!myglobal.isNetworkReachable())
        {
            ExchangeSuccessText((int)BackFlag.down2);
            return;
        }
        switch (nTag)
        {
            case "Untagged":
                ZalvaNo.MsgDispatch.SendMsg((int)ZalvaNo.MsgID.CLICK_BACK_UP, nId);
                break;
            case "coin":
                // King, Brush and Life go to CLICK_GIVE_UP, and every other item id goes to
                // NEW_EXCHANGE.
                if(nId=="King_num"||nId=="Brush_num1"||nId=="Life")
                    ZalvaNo.MsgDispatch.SendMsg((int)ZalvaNo.MsgID.CLICK_GIVE_UP, nId);
                else
                    ZalvaNo.MsgDispatch.SendMsg((int)ZalvaNo.MsgID.NEW_EXCHANGE, nId);
                break;
            case "bugCoin":
                ZalvaNo.MsgDispatch.SendMsg((int)ZalvaNo.MsgID.BUG_COIN, nId);
                break;
            default:
                break;
        }
    }
}
