/*
 * Bridges the game and a remote server through MsgDispatch. A MsgData request is turned into JSON,
 * encrypted and posted by a coroutine. The parsed reply comes back as a SeverData on
 * RECIEVE_LOCAL_MSG, carrying the same request type and msg. InitDataMsg applies the init reply to
 * PlayerPrefs and myglobal, then broadcasts INIT_LOCAL_MSG. Purchase and recharge messages become
 * price, quantity and prop-id calls on the Recieve component, while no network, a failed HTTP call
 * or unparsable JSON each become a NetWorkAnomalyData broadcast. Listeners are live only between
 * Awake and OnDestroy, and FixedUpdate advances myglobal.severTime between syncs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using ZalvaNo;
using UnityEngine;
using Object = UnityEngine.Object;

public class RequestServer : MonoBehaviour
{
    /// <summary>
    /// Receives every ChargeCoin call from the buy and recharge handlers, so it must be assigned
    /// before any purchase message arrives.
    /// </summary>
    public Recieve mRecieve;

    /// <summary>
    /// Base address; Request appends each endpoint path to it.
    /// </summary>
    public const string URL = "http://api.game.example";
    static Dictionary<string, int> db;

    /// <summary>
    /// Seconds accumulated toward the next severTime tick; it is reset to zero, not reduced by one,
    /// when a tick fires.
    /// </summary>
    float time = 0f;
    void Awake()
    {
        // (int)MsgType.INIT_DATA is 1, the same value as SEND_LOCAL_MSG, so this one registration
        // receives every request kind; RequetData then switches on data.type.
        MsgDispatch.AddListener((int)SeverInfo.MsgType.INIT_DATA, RequetData);
        MsgDispatch.AddListener(SeverInfo.RECIEVE_LOCAL_MSG, InitDataMsg);

        MsgDispatch.AddListener(SeverInfo.BUYPROP_IN_SCENE_LOCAL_MSG, BuyPropInScene);
        MsgDispatch.AddListener(SeverInfo.BUYPROP_LOCAL_MSG, BuyProp);
        MsgDispatch.AddListener(SeverInfo.RECHARGE_LOCAL_MSG, Recharge);
    }


    /// <summary>
    /// Removes exactly the five handler pairs added in Awake; a pair added there without a matching
    /// removal here would stay registered after this object is gone.
    /// </summary>
    void OnDestroy()
    {
        MsgDispatch.RemoveListener((int)SeverInfo.MsgType.INIT_DATA, RequetData);
        MsgDispatch.RemoveListener(SeverInfo.RECIEVE_LOCAL_MSG, InitDataMsg);

        MsgDispatch.RemoveListener(SeverInfo.BUYPROP_IN_SCENE_LOCAL_MSG, BuyPropInScene);
        MsgDispatch.RemoveListener(SeverInfo.BUYPROP_LOCAL_MSG, BuyProp);
        MsgDispatch.RemoveListener(SeverInfo.RECHARGE_LOCAL_MSG, Recharge);
    }
    void FixedUpdate()
    {
        // Inside FixedUpdate this is the fixed step, so with a 0.02 s step a tick fires about
        // every 50 calls.
        time += Time.deltaTime;
        if (time >= 1)
        {
            // Keeps a local clock running between server replies; InitDataMsg overwrites it with
            // the server's "time" value.
            myglobal.severTime++;
            time = 0;
        }
    }

    #region 发送请求

    /// <summary>
    /// 管理客户端所有请求
    /// </summary>
    void RequetData(object param)
    {
        // param must be a boxed MsgData; a null message is ignored without any anomaly panel.
        if (param == null)
        {
            return;
        }
        SeverInfo.MsgData data = (SeverInfo.MsgData)param;
        SeverInfo.MsgType type = data.type;
        // MsgType has members sharing values (NETWORK with INIT_DATA, USER_GOLD with PASS_LEVEL),
        // so this log may show either name.
        myglobal.GLlogError("data.type = " + data.type);
        // The reachability check runs before the switch, so an offline request never starts a
        // coroutine and reports its own type to the anomaly panel.
        if (!myglobal.isNetworkReachable()) {
            RequestAbnormal(type, "请连接网络再试!");
            return;
        }
        switch (type)
        {
            case SeverInfo.MsgType.INIT_DATA:
                InitData();             //初始化
                break;
            case SeverInfo.MsgType.PASS_LEVEL:
                PassLevel(data.customs, data.score);       //通过关卡
                break;
            case SeverInfo.MsgType.READ_LEVEL:
                ReadLevel();      //读取关卡
                break;
            case SeverInfo.MsgType.LEVEL_RANK:
                LevelRank(data.customs);    //关卡排行
                break;
            case SeverInfo.MsgType.PROPS_RECOVERY:
                PropsRecovery(data.props_id, data.num);     //道具领取
                break;
            case SeverInfo.MsgType.EVERYDAY_SIGN:
                // A sign-in request without a day is dropped silently, with no request and no
                // anomaly message.
                if (data.day != null)
                {
                    EverydaySign(data.day, data.msg);     //每日签到
                }
                break;
            case SeverInfo.MsgType.PROPS_CONVERT:
                PropsConvert(data.props_id);   //道具转化
                break;
            case SeverInfo.MsgType.PROPS_DEDUCT:
                PropsDeduct(data.props_id, data.num, data.msg);   //道具扣除
                break;
            case SeverInfo.MsgType.PROPS_SHOWPROP:
                ShowProps(data.props_id, data.msg);     //道具展示
                break;
            case SeverInfo.MsgType.PROPS_COINSAWARD:
                PropsCoinsAward(data.num);      //启动获取金币
                break;
            case SeverInfo.MsgType.SHOW_ADMOB:
                IsShowAdmob(data.msg);      //是否展示Admob
                // Kinds not listed here, such as INIT_SDK, fall through and do nothing.
                break;
        }
    }
    //网络异常
    //当访问关卡信息，读取关卡信息，每日签到，网络拉取金币信息，获取道具信息，访问失败时都弹出异常选择面板
    public void RequestAbnormal(SeverInfo.MsgType type, string content = "网络异常,请连接网络再试!")
    {
        SeverInfo.NetWorkAnomalyData data = new SeverInfo.NetWorkAnomalyData();
        // Default panel position; replaced with PROMPT_COIN whenever any object tagged StorePanel
        // exists in the scene.
        int panelType = 1;
        if (GameObject.FindGameObjectWithTag("StorePanel") != null)
        {
            panelType = NetworkAnomalyPanel.PROMPT_COIN;
        }
        // Only these request kinds get a retry button label; for the rest btnText stays null.
        if (type == SeverInfo.MsgType.PASS_LEVEL || type == SeverInfo.MsgType.LEVEL_RANK
            || type == SeverInfo.MsgType.INIT_DATA || type == SeverInfo.MsgType.INIT_SDK || type == SeverInfo.MsgType.EVERYDAY_SIGN)
        {
            data.btnText = "重 试";
        }
        // requestType is echoed so the panel's handler can tell which request failed.
        data.requestType = type;
        data.panelType = panelType;
        data.type = 2;
        data.text = content;
        MsgDispatch.SendMsg(SeverInfo.NETWORK_ANOMALY_LOCAL_MSG, data, true);
    }

    #endregion

    #region 接收请求
    /// <summary>
    /// 接收服务器返回的数据
    /// </summary>
    /// <param name="param"></param>
    void InitDataMsg(object param)
    {
        if (param == null)
        {
            return;
        }
        // Only INIT_DATA replies are handled here; a SeverData of any other type passes through
        // without effect.
        SeverInfo.SeverData data = (SeverInfo.SeverData)param;
        //初始化
        if (data.type == SeverInfo.MsgType.INIT_DATA)
        {
            JsonData item = data.jd;

            if (item != null)
            {
                // The server time arrives as a string and is parsed as an int, replacing the
                // locally ticked severTime.
                if (!string.IsNullOrEmpty((string)item["time"]))
                {
                    myglobal.severTime = int.Parse((string)item["time"]);
                }
                if (item["data"] != null)
                {
                    if (item["data"]["resources"] != null)
                    {
                        // Every counter starts at 0, so a prop missing from the reply is written
                        // back as 0 rather than keeping its old stored value.
                        int color_num = 0, Bomb_num = 0, Brush_num = 0, Exchange_num = 0, addMove_num = 0, King_num = 0, Bottled_num = 0, coinNum = 0, lifeNum = 0;

                        foreach (JsonData resource in item["data"]["resources"])
                        {
                            if (resource["props_id"] != null)
                            {
                                // Ids not listed in the switch below are ignored.
                                int id = (int)resource["props_id"];
                                int num = (int)resource["num"];
                                switch (id)
                                {
                                    case SeverInfo.CAISETANGGUO_LIBAO: color_num = num; break;
                                    case SeverInfo.ZHADANTANG_LIBAO: Bomb_num = num; break;
                                    case SeverInfo.MOSHUSHUA_LIBAO: Brush_num = num; break;
                                    case SeverInfo.JIAOHUANGONGJU_LIBAO: Exchange_num = num; break;
                                    case SeverInfo.TAIKONGBU_LIBAO: addMove_num = num; break;
                                    case SeverInfo.WANGZI_GUI_LAI: King_num = num; break;
                                    case SeverInfo.ZUHETANG_LIBAO: Bottled_num = num; break;
                                    case SeverInfo.JIN_BI: coinNum = num; break;
                                    case SeverInfo.SHENGMING_LIBAO: lifeNum = num; break;
                                }
                            }
                        }
                        PlayerPrefs.SetInt("Color_num", color_num);
                        PlayerPrefs.SetInt("Bomb_num", Bomb_num);
                        PlayerPrefs.SetInt("Brush_num", Brush_num);
                        PlayerPrefs.SetInt("Exchange_num", Exchange_num);
                        PlayerPrefs.SetInt("addMove_num", addMove_num);
                        PlayerPrefs.SetInt("King_num", King_num);
                        PlayerPrefs.SetInt("Bottled_num", Bottled_num);
                        PlayerPrefs.SetInt("coinNum", coinNum);

                        // The stored value is read before it is overwritten so a change can be
                        // detected.
                        int pre = PlayerPrefs.GetInt(myglobal.Account + "life");
                        PlayerPrefs.SetInt(myglobal.Account + "life", lifeNum);
                        if (pre != lifeNum) {
                            //按照获取到的生命值修改本地数据
                            for (int tmpLife = PlayerPrefs.GetInt (myglobal.Account + "life"); tmpLife > 0; tmpLife--) {
                                lifeCtrl.dellife (false);
                            }
                            lifeCtrl.addlife (lifeNum);
                        }
                    }
                    if (item["data"]["customs_data"] != null)
                    {
                        int levelok = 0, unLockMax = 0, player_cur = 0, is_open_over = 0;
                        // Clears keys "0" through maxLevel so levels absent from the reply read as
                        // score 0.
                        for (int i = 0; i < myglobal.maxLevel + 1; i++)
                        {
                            PlayerPrefs.SetInt(i.ToString(), 0);
                        }
                        foreach (KeyValuePair<string, JsonData> level in item["data"]["customs_data"])
                        {
                            string id = level.Key;
                            // Each score is serialized back to JSON text and parsed, so it must be
                            // a plain JSON integer for int.Parse to succeed.
                            int score = int.Parse(level.Value.ToJson());
                            PlayerPrefs.SetInt(id, score);
                            levelok++;
                        }
                        //parse unlock max and cur level
                        player_cur = levelok;
                        is_open_over = 0;
                        // At or past the cap, e.g. 120 entries with maxLevel 100, player_cur is
                        // clamped to 100, LevelOK becomes 101 and open_over is 1.
                        if (player_cur >= myglobal.maxLevel) {
                            is_open_over = 1;
                            player_cur = myglobal.maxLevel;
                        }
                        unLockMax = player_cur + 1;
                        PlayerPrefs.SetInt("player_cur", player_cur);
                        PlayerPrefs.SetInt("LevelOK", unLockMax);
                        PlayerPrefs.SetInt("player_now", player_cur);
                        PlayerPrefs.SetInt("open_over", is_open_over);
                    }
                    if (item["data"]["sign_info"] != null)
                    {
                        // All days are reset before marking, so signList reflects only the reply.
                        for (int i = 0; i < myglobal.signList.Count; i++)
                        {
                            myglobal.signList[i] = 0;
                        }
                        foreach (JsonData date in item["data"]["sign_info"])
                        {
                            // Days are 1-based in the reply; day 3 marks index 2, and out-of-range
                            // days are skipped.
                            int signIndex = (int)date - 1;
                            if (signIndex >= 0 && signIndex < myglobal.signList.Count)
                            {
                                myglobal.signList[signIndex] = 1;
                            }
                        }
                    }
                    if (item["data"]["is_sign"] != null)
                    {
                        myglobal.isSign = (bool)item["data"]["is_sign"];
                    }
                    if (item["data"]["success_sign"] != null)
                    {
                        myglobal.success_sign = (int)item["data"]["success_sign"];
                    }
                }
            }
            // Sent and isInitSuccess set even when the reply body was null, so listeners must not
            // assume the data fields were applied.
            MsgDispatch.SendMsg(SeverInfo.INIT_LOCAL_MSG, null);
            myglobal.isInitSuccess = true;
            Debug.LogError("Request Init Over!!!!! time ================== " + (Time.realtimeSinceStartup - myglobal.debugTime));
        }
    }
    #endregion

    #region Post Request

    void InitData()
    {
        // Every request builder below follows the same pattern: a JsonData object holding the
        // account plus request fields, serialized and handed to Request with its endpoint path and
        // MsgType.
        JsonData item = new JsonData();

        item["account"] = myglobal.Account;
        // Nickname comes from a static on Recieve, not from mRecieve.
        item["nickname"] = Recieve.account_nick;

        myglobal.GLlogError("帐号：" + myglobal.Account);

        string data = item.ToJson();
        StartCoroutine(Request(data, "/api/init/data", SeverInfo.MsgType.INIT_DATA));
    }

    void PassLevel(int customs, int score)
    {
        JsonData item = new JsonData();
        item["account"] = myglobal.Account;
        item["customs"] = customs;
        item["score"] = score;

        string data = item.ToJson();
        StartCoroutine(Request(data, "/api/customs/pass", SeverInfo.MsgType.PASS_LEVEL));
    }

    void ReadLevel()
    {
        JsonData item = new JsonData();
        item["account"] = myglobal.Account;

        string data = item.ToJson();
        StartCoroutine(Request(data, "/api/customs/readCustoms", SeverInfo.MsgType.READ_LEVEL));
    }

    void LevelRank(int customs)
    {
        JsonData item = new JsonData();
        item["account"] = myglobal.Account;
        item["customs"] = customs;

        string data = item.ToJson();
        StartCoroutine(Request(data, "/api/customs/scorerank", SeverInfo.MsgType.LEVEL_RANK));
    }

    void PropsRecovery(int props_id, int num)
    {
        JsonData item = new JsonData();
        item["account"] = myglobal.Account;
        item["props_id"] = props_id;
        item["num"] = num;

        string data = item.ToJson();
        StartCoroutine(Request(data, "/api/resource/propsRecovery", SeverInfo.MsgType.PROPS_RECOVERY));
    }

    void EverydaySign(string day, object msg)
    {
        JsonData item = new JsonData();
        item["account"] = myglobal.Account;
        item["day"] = day;
        if (msg != null)
        {
            // msg must be a boxed int here; the rate field is sent only when msg is present.
            item["rate"] = (int)msg; //倍率
        }

        string data = item.ToJson();
        StartCoroutine(Request(data, "/api/sign/in", SeverInfo.MsgType.EVERYDAY_SIGN));
    }

    void PropsConvert(int props_id)
    {
        JsonData item = new JsonData();
        item["account"] = myglobal.Account;
        item["props_id"] = props_id;

        string data = item.ToJson();
        StartCoroutine(Request(data, "/api/resource/propsConvert", SeverInfo.MsgType.PROPS_CONVERT));
    }

    void PropsDeduct(int props_id, int num, object msg)
    {
        JsonData item = new JsonData();
        item["account"] = myglobal.Account;
        item["props_id"] = props_id;
        item["num"] = num;

        string data = item.ToJson();
        // msg is not sent to the server; Request carries it through to the reply's SeverData.msg
        // so the receiver gets back its own context.
        StartCoroutine(Request(data, "/api/resource/propsDeduct", SeverInfo.MsgType.PROPS_DEDUCT, msg));
    }

    void ShowProps(int props_id, object msg)
    {
        JsonData item = new JsonData();
        item["account"] = myglobal.Account;
        item["props_id"] = props_id;

        string data = item.ToJson();
        StartCoroutine(Request(data, "/api/resource/showProps", SeverInfo.MsgType.PROPS_SHOWPROP, msg));
    }

    void PropsCoinsAward(int num)
    {
        JsonData item = new JsonData();
        item["account"] = myglobal.Account;
        // Always the coin id, whatever the caller set in props_id.
        item["props_id"] = SeverInfo.JIN_BI;
        item["num"] = num;

        string data = item.ToJson();
        StartCoroutine(Request(data, "/api/resource/payForGold", SeverInfo.MsgType.PROPS_COINSAWARD));
    }



    void IsShowAdmob(object msg = null)
    {
        JsonData item = new JsonData();
        item["account"] = myglobal.Account;
        item["os"] = "android";

        string data = item.ToJson();
        // Only this request passes a version, which Request adds as a separate form field.
        StartCoroutine(Request(data, "/api/advert/advert_control", SeverInfo.MsgType.SHOW_ADMOB, msg, Recieve.getVersion()));
    }

    IEnumerator Request(string data, string suffix, SeverInfo.MsgType type, object msg = null, string version = "")
    {
        string sign = data;
        myglobal.GLlogError("signJson ---> " + sign);
        // The whole JSON body travels encrypted in the single "sign" form field.
        sign = AESPassword.Encrypt(sign, "AES_KEY_16_BYTES", "AES_IV_16_BYTES_");
        WWWForm form = new WWWForm();
        form.AddField("sign", sign);
        // An empty version is omitted from the form entirely.
        if (!string.IsNullOrEmpty(version)) {
            form.AddField ("version", version);
        }
        string url = URL + suffix;
        myglobal.GLlogError("sign ---> " + sign);
        WWW www = new WWW(url, form);
        // Suspends the coroutine until the POST completes; one coroutine runs per request, so
        // several can be in flight at once.
        yield return www;
        // An empty error string is treated as success regardless of the response body, which
        // JsonParse then validates.
        if (string.IsNullOrEmpty(www.error))
        {
            JsonParse(www.text.Trim(), type, msg);
        }
        else
        {
            RequestAbnormal(type);

            Debug.LogError("Link error!\nurl = " + www.url + "\n" + www.error);
        }
        // Disposed on both the success and the error branch.
        www.Dispose();
    }

    void JsonParse(string str, SeverInfo.MsgType type, object msg)
    {
        myglobal.GLlog("str:" + str);
        try
        {
            // A body that is not valid JSON throws here and is reported through RequestAbnormal
            // with the original request type.
            JsonData jd = JsonMapper.ToObject(str);
            SeverInfo.SeverData data = new SeverInfo.SeverData();
            data.jd = jd;
            data.type = type;
            data.msg = msg;
            // Rebroadcasts the reply on RECIEVE_LOCAL_MSG, which InitDataMsg and possibly other
            // listeners receive.
            MsgDispatch.SendMsg(SeverInfo.RECIEVE_LOCAL_MSG, data);
        }
        catch (Exception e)
        {
            RequestAbnormal(type);
            Debug.LogError(e);
        }
    }
    #endregion

    void BuyPropInScene(object param)
    {
        if (param == null)
        {
            return;
        }
        myglobal.GLlog("Unity打印--->直接购买 !!!" + param);
        // Maps a stored prop key to its price tier and prop id, always for a quantity of 1;
        // "zhadantang" aliases the bomb and both "life" and "Life" map to the life pack, while
        // unknown keys do nothing.
        switch ((string)param)
        {
            case "Color_num":
				BuyProp_CallSDKRecharge(PropMoneyNum.Color_num, 1, SeverInfo.CAISETANGGUO_LIBAO);
				break;
            case "King_num":
				BuyProp_CallSDKRecharge(PropMoneyNum.King_num, 1, SeverInfo.WANGZI_GUI_LAI);
				break;
            case "Bottled_num":
				BuyProp_CallSDKRecharge(PropMoneyNum.Bottled_num, 1, SeverInfo.ZUHETANG_LIBAO);
				break;
            case "Bomb_num":
            case "zhadantang":
				BuyProp_CallSDKRecharge(PropMoneyNum.Bomb_num, 1, SeverInfo.ZHADANTANG_LIBAO);
				break;
            case "Brush_num1":
				BuyProp_CallSDKRecharge(PropMoneyNum.Brush_num1, 1, SeverInfo.MOSHUSHUA_LIBAO);
				break;
            case "Exchange_num":
				BuyProp_CallSDKRecharge(PropMoneyNum.Exchange_num, 1, SeverInfo.JIAOHUANGONGJU_LIBAO);
				break;
            case "addMove_num":
				BuyProp_CallSDKRecharge(PropMoneyNum.addMove_num, 1, SeverInfo.TAIKONGBU_LIBAO);
				break;
            case "life":
            case "Life":
				BuyProp_CallSDKRecharge(PropMoneyNum.life, 1, SeverInfo.SHENGMING_LIBAO);      //代表生命礼包
				break;
            default:
                break;
        }
    }

    void BuyProp(object param)
    {
        // There is no null check, but a null param casts to a null string and the switch takes
        // default, so nothing is bought.
        myglobal.GLlog("Unity打印--->用钱购买！！！ " + (string)param);
        // Only three keys are handled here, a subset of those accepted by BuyPropInScene.
        switch ((string)param)
        {
            case "King_num":
				BuyProp_CallSDKRecharge(PropMoneyNum.King_num, 1, SeverInfo.WANGZI_GUI_LAI);
				break;
            case "Brush_num1":
				BuyProp_CallSDKRecharge(PropMoneyNum.Brush_num1, 1, SeverInfo.MOSHUSHUA_LIBAO);
				break;
            case "Life":
				BuyProp_CallSDKRecharge(PropMoneyNum.life, 1, SeverInfo.SHENGMING_LIBAO);      //代表生命礼包
				break;
            default:
                break;
        }
    }
	void BuyProp_CallSDKRecharge (int money ,int num,int type)
	{
		// Argument order is price tier, quantity, prop id; Recharge_CallSDKRecharge uses the same
		// call with the coin id.
		mRecieve.ChargeCoin (money,num,type);
    	myglobal.GLlogError ("Unity打印 --- > " + mRecieve);
	}

	//充值界面调用
 	public struct CoinNum {
 		/// <summary>
 		/// These are static, not const, so other code can change the amounts at runtime.
 		/// </summary>
 		public static int coinNum6 = 12000;
 		public static int coinNum12 = 25000;
 		public static int coinNum25 = 54000;
 		public static int coinNum50 = 110000;
 	}
	//充值钻石上限
 	public struct CoinMoneyNum {
 		public static int coinNum6 = 6;
 		public static int coinNum12 = 12;
 		public static int coinNum25 = 25;
 		public static int coinNum50 = 50;
 	}
	//购买道具上限
	public struct PropMoneyNum{
		public static int Color_num = 6;
		public static int Exchange_num = 6;
		public static int addMove_num = 6;
		public static int Bottled_num = 6;
		public static int King_num = 12;
		public static int Bomb_num = 12;
		public static int life = 88;
		public static int Brush_num1 = 113;		
	}

	void Recharge (object param)
	{
        myglobal.GLlog("Unity打印--->充值！！！ " + (string)param);
		// Unrecognized tier keys are ignored; each recognized key pairs the matching fields of
		// CoinMoneyNum and CoinNum.
		switch ((string)param) {
		case "coinNum6":
			Recharge_CallSDKRecharge (CoinMoneyNum.coinNum6, CoinNum.coinNum6);
			break;
		case "coinNum12":
			Recharge_CallSDKRecharge (CoinMoneyNum.coinNum12, CoinNum.coinNum12);
			break;
		case "coinNum25":
			Recharge_CallSDKRecharge (CoinMoneyNum.coinNum25, CoinNum.coinNum25);
			break;
		case "coinNum50":
			Recharge_CallSDKRecharge (CoinMoneyNum.coinNum50, CoinNum.coinNum50);
			break;
		default:
			break;
		}
    }

	void Recharge_CallSDKRecharge(int money,int num)
	{		
		mRecieve.ChargeCoin (money, num,SeverInfo.JIN_BI);
		myglobal.GLlogError ("Unity打印 --- > " + mRecieve);
	}

	#region Connection Other Server
	static string CLIENT_URL = string.Empty;
    static string qdcode1 = string.Empty;
    static string qdcode2 = string.Empty;
    
	#endregion
}

/// <summary>
/// Shared vocabulary for MsgDispatch: message ids, request kinds, payload structs and server prop
/// ids used by RequestServer and its listeners.
/// </summary>
public class SeverInfo
{
    #region Constant
    //消息最基本SEND开头,RESV开头,INIT开头
    public const int SEND_LOCAL_MSG = 1;
    public const int RECIEVE_LOCAL_MSG = 2;
    public const int INIT_LOCAL_MSG = 3;
    public const int COVERT_LOCAL_MSG = 4097;
    /// <summary>
    /// 0x1002 is 4098, placing it between COVERT_LOCAL_MSG and RECHARGE_LOCAL_MSG.
    /// </summary>
    public const int BUYPROP_LOCAL_MSG = 0x1002;      //可以用金钱购买道具
    public const int RECHARGE_LOCAL_MSG = 4099;      //充值
    public const int CALL_RECHARGE_MSG = 4100;

    /// <summary>
    /// The 0x2001 and 0x3001 ids sit in separate 0x1000 blocks from the 0x1000-range purchase ids.
    /// </summary>
    public const int BUYPROP_IN_SCENE_LOCAL_MSG = 0x2001;        //场景中点击“+”直接购买
    public const int NETWORK_ANOMALY_LOCAL_MSG = 0x3001;        //网络异常

	public const int SDK_LOGIN_SUCCESS_LOCAL_MSG = 16385;            //SDK登陆成功消息
	public const int SDK_Change_ACCOUNT_LOCAL_MSG = 16386;            //SDK切换账号

    /// <summary>
    /// Values 0 through 11 name request kinds; the later members alias message ids, so NETWORK
    /// equals INIT_DATA and USER_GOLD equals PASS_LEVEL, and switches on this enum cannot tell
    /// those pairs apart.
    /// </summary>
    public enum MsgType : int
    {
        INIT_SDK = 0, //SDK初始化
        INIT_DATA = 1, //数据初始化，包括玩家关卡，道具，签到
        PASS_LEVEL = 2, //通过关卡
        READ_LEVEL = 3, //读取关卡
        LEVEL_RANK = 4, //关卡排行
        PROPS_RECOVERY = 5, //道具领取
        EVERYDAY_SIGN = 6, //每日签到
        PROPS_CONVERT = 7, //道具转化
        PROPS_DEDUCT = 8, //道具扣除
        PROPS_SHOWPROP = 9, //道具展示
        PROPS_COINSAWARD = 10, //金币奖励
        SHOW_ADMOB = 11, //展示Admob
        NETWORK = SEND_LOCAL_MSG, //发给RequestServer的请求
        USER_GOLD = RECIEVE_LOCAL_MSG, //服务器返回
        SDK_LOGIN_SUCCESS = SDK_LOGIN_SUCCESS_LOCAL_MSG, //SDK登陆成功
        UPDATE_TOOL = 0x1005, //道具数量更新
    }
    #endregion

    #region DataStruct
    /// <summary>
    /// Request payload; each kind reads only some fields, e.g. PASS_LEVEL uses customs and score,
    /// PROPS_DEDUCT uses props_id, num and msg.
    /// </summary>
    public struct MsgData
    {
        public MsgType type;
        public string account;
        public string day;
        public int customs;
        public int score;
        public int num;
        public int props_id;
        public object msg;
    }

    /// <summary>
    /// Reply payload: the parsed body plus the request's type and msg echoed back by JsonParse.
    /// </summary>
    public struct SeverData
    {
        public JsonData jd;
        public MsgType type;
        public object msg;
    }

    public struct RechargeData
    {
        public int id;      //充值档次ID
        public int money;
        public int num;
    }
    #endregion

    #region Usual Props

    /// <summary>
    /// Prop ids run consecutively from 2101701 to 2101708, with the coin id 2101700 just below
    /// them.
    /// </summary>
    public const int WANGZI_GUI_LAI = 2101701;
    public const int SHENGMING_LIBAO = 2101702;
    public const int ZHADANTANG_LIBAO = 2101703;
    public const int CAISETANGGUO_LIBAO = 2101704;
    public const int ZUHETANG_LIBAO = 2101705;
    public const int TAIKONGBU_LIBAO = 2101706;
    public const int JIAOHUANGONGJU_LIBAO = 2101707;
    public const int MOSHUSHUA_LIBAO = 2101708;
    public const int JIN_BI = 2101700;

    /// <summary>
    /// Short aliases for the prop ids; each equals the constant it names.
    /// </summary>
    public static class MsgProps
    {
        public const int king = WANGZI_GUI_LAI;
        public const int life = SHENGMING_LIBAO;
        public const int bomb = ZHADANTANG_LIBAO;
        public const int color = CAISETANGGUO_LIBAO;
        public const int full = ZUHETANG_LIBAO;
        public const int addMove = TAIKONGBU_LIBAO;
        public const int change = JIAOHUANGONGJU_LIBAO;
        public const int brush = MOSHUSHUA_LIBAO;
    }

    #endregion

    /// <summary>
    /// Built by RequestAbnormal, which sets type to 2 and leaves msg unset.
    /// </summary>
    public struct NetWorkAnomalyData
    {
        public MsgType requestType;
        public string text;
        public string btnText;
        public int panelType;       //弹窗出现的位置
        public int type;            //弹窗类型
        public object msg;          //额外参数
    }
}
public class StaticData
{
    public static int COIN = 0; //金钱
}
