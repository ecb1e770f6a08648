/*
 * Runs the level-select screen. It registers three message handlers in Awake and removes them in
 * OnDestroy, sends requests on the LOGIC message field, and handles the replies in ParseMsg.
 * Picking a level sends PROPS_SHOWPROP, and the reply reaches CallLevels, which shows the level
 * panel and stores the level number minus one. Tool toggles fill chosenTools. playerGame then
 * sends one PROPS_DEDUCT per chosen tool and waits for every reply before StartGame loads the map
 * scene. Store buttons send PROPS_GOLDWIN, which CovertProp turns into PROPS_CONVERT; the reply
 * saves the new count and coin total. Each frame, Update snaps the level page back inside the
 * screen, and popups slide in and out with iTween completion callbacks on this object.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using ZalvaNo;
using LitJson;

/// <summary>
/// A single scene controller. Many of its fields are both set and read only through message
/// replies, iTween callbacks and UI button callbacks named by string.
/// </summary>
public class GameController : MonoBehaviour {
	
	public UIController UIController;
    public GameObject SetPanel; //设置大背景框
    public GameObject SetSprite;//设置背景图片
    public GameObject soundButton;  //音乐按钮
    public GameObject explainButton; //说明按钮
    public GameObject pingfen;   //评分按钮
    public GameObject ExitButton;    //退出按钮

    public GameObject storeloading;
    public GameObject box;

    /// <summary>
    /// MIN_SCALE, MAX_SCALE, INCEASE_SCALE and REDUCE_SCALE are not read by the methods of this
    /// class.
    /// </summary>
    private static float MIN_SCALE = 0.55f;         //最小缩放
    private static float NORM_MIN_SCALE = 0.58f;    //默认最小缩放
    private static float MAX_SCALE = 1.2f;          //最大缩放
    private static float NORM_MAX_SCALE = 1.1f;     //默认最大缩放
    private static float INCEASE_SCALE = 1.2f;
    private static float REDUCE_SCALE = 0.75f;

    private static float FACTOR = 2f;     //放缩的灵敏度
    private static float OFFECTSET = 0.15f;    //手指偏移的距离
    private static float MOMENTUMAMOUNT = 30f;

    public GameObject dataBg; //背景蒙版
    /// <summary>
    /// Holds the chosen level minus one after CallLevels. playloading adds one to it, so it holds
    /// the level number when the map scene loads.
    /// </summary>
    public int _boardNumbe;
    //
    public int _row; //行
    public int _column; //列
    public float _leveltime; //时间
    public LevelType _levelstyle; //关卡类型
    //

    //推广道具
    public int _hexapod_one; //掷骰子
    public int _hexapod_two; //差砖块
    public int _MoveNum; //加步数
    public int _maxPiece; //换小球的个数
    //
    public int Sc; //分数
    //
    private float nextniee; //时间
    private float continue_time; //连击时间
    //
    private int best_Score; //本关卡最好成绩
    private int star_num;
    public GameObject Star_Gold; //金星
    public GameObject Star_Silver;
    public GameObject Star_Copper;
    //
    public bool open; //关卡页左右挪动标记
    //
    public Transform _label;
    //
    public GameObject explain_one;//移动说明的对象
    public GameObject explain_two;
    public GameObject explain_three;
    public GameObject explain_four;
    public GameObject levelPanel;
    //
    public UIDraggablePanel uiDragScript;

    public Transform x_Max;
    public Transform x_Min;
    public Transform y_Max;
    public Transform y_Min;
    public Transform x_Max_Borad;
    public Transform x_Min_Borad;
    public Transform y_Max_Borad;
    public Transform y_Min_Borad;

    /// <summary>
    /// World positions of points 100 pixels beyond the lower-left and upper-right screen corners.
    /// Awake sets them and checkScalePos reads them. Being static, they are rewritten by every
    /// Awake.
    /// </summary>
    private static Vector3 MINOFFSET;
    private static Vector3 MAXOFFSET;

    private Vector3 screenMinWp; //屏幕左下角在世界坐标中的位置
    private Vector3 screenMaxWp; //屏幕右上角在世界坐标中的位置
    /// <summary>
    /// Fetched from levelPanel in Awake and switched on and off by Update and finishReset. It is
    /// separate from uiDragScript, the assigned reference that setDragAmount writes to.
    /// </summary>
    private UIDraggablePanel uiDrag; //ui拖拽返回脚本

    private bool dataBgState; //数据背景打开关闭
    /// <summary>
    /// 显示加载页面
    /// </summary>
    public static bool isShowLoading;
    /// <summary>
    /// 加载页面图片索引
    /// </summary>
    public static int LoadingIndex;
    /// <summary>
    /// 是否自己将游戏推广
    /// </summary>
    public static bool isShare;
    public GameObject quitPanel;
    private Recieve mRecieve;

    //道具开关状态
    private bool isCaiSeQiu;
    private bool isCLuoGuiLai;
    private bool isZuHeQiu;
    /// <summary>
    /// Set by playerGame so a second tap cannot start the game twice. Levels also refuses clicks
    /// while it is set. LevelBtnAct clears it.
    /// </summary>
    private bool isPlayerGame; //
    public bool isClick;      //关卡页左右挪动标记
    /// <summary>
    /// istime_Panel_Click blocks reopening the time panel and TimePanel_click blocks closing it
    /// twice. destoy_TimePanel clears both flags once the exit slide ends.
    /// </summary>
    private bool istime_Panel_Click;  //体力Panel显示标记
    private bool TimePanel_click;   //体力Panel退出标记 
    public bool Store_open; //商店显示按钮标记

    //缩放变量
    private float start_long; //两个手指按下状态下中点的向量与两坐标轴的夹角
    private Vector2 start1;  //第一个手指第一次下落的坐标
    private Vector2 start2;  //第二个手指第一次下落的坐标
    private Vector2 end1;    //第一个手指最后抬起的坐标
    private Vector2 end2;    //第二个手指最后抬起的坐标
    private float startDis; //两指的距离
    private float endDis;//两指松开后的距离
    /// <summary>
    /// Among the methods here, only mapscaleover writes this field, setting it to 0.
    /// </summary>
    private int doscale;//初始为-1 代表第一次双指下落 1代表第一次放缩完毕
    private float myscale;
    private Vector3 mapscale;
    private Vector2 centerpos;
    private Vector3 targetpos;
    private bool hasScale;

    private Vector3 levelPanelPos;
    private Vector3 levelPanelWp;
    private Vector3 desPos;

    private _storePanel _storePanelScript;

    public Camera _camera;
    private GameObject BrivaNia;
    private GameObject _store_Panel;

    //商店道具开关
    private bool isShow_buy;
    private bool isbuy;
    public bool isStoreClcik;
    private GameObject SetButton;
    private GameObject lifeButton;
    private GameObject StoreButton;

    //断网调起的Panel布局
    public GameObject tipsPanel;
    public UILabel tipsText;

    /// <summary>
    /// True while the settings menu is collapsed. Set_Click flips it at the start of each expand or
    /// collapse animation.
    /// </summary>
    private bool SetClick = true;        // 设置按钮标记

    /// <summary>
    /// Base drag multiplier used by setDragAmount. It is an int, so the results there are whole
    /// multiples of it plus the scale term.
    /// </summary>
    public int INITDRAPSPEED = 1;

    public bool canScale = true;        //标记能否进行放缩的变量

    public bool playerMoveOver = true;  //标记关卡页是否可以放缩和拖动

    private bool isRespon = true;   //标记是否能响应放缩的变量

    /// <summary>
    /// Update sets this to true whenever it pulls the page back inside the screen.
    /// </summary>
    private bool outBorder = true; //防瞬间移动返回界面  标记悬空后弹回边界

    private bool finishResetDesPos = true;  //强行回位的那一瞬间有可能会触发onPage方法  所以加一个变量来验证能否滚动

    private int explainPage = 1; //说明计数

    //道具按钮布局
    public bool isColor_Click = true;
    public bool isKing_Click = true;
    public bool isBottled_Click = true;

    /// <summary>
    /// One slot per pre-game tool, with 1 meaning chosen: index 0 colour, 1 bottleneck, 2 king. The
    /// Color_Click, Bottled_Click and King_Click toggles fill it, and playloading hands it to
    /// myglobal.Tool_arr.
    /// </summary>
    int[] chosenTools = new int[3];
    private string buy_id = string.Empty;		// 付款标记

    private static Dictionary<string, int> cn;
    private static Dictionary<string, int> co;

    /// <summary>
    /// Handlers must be added here before any request goes out, because the replies to PROPS_DEDUCT
    /// and PROPS_CONVERT requests arrive through the PROPS_DEDUCT listener. OnDestroy removes the
    /// same three delegates.
    /// </summary>
    void Awake()
    {
        //控制道具兑换
        MsgDispatch.AddListener(MsgType.PROPS_GOLDWIN, CovertProp);
        MsgDispatch.AddListener(MsgType.PROPS_DEDUCT, ParseMsg);
        MsgDispatch.AddListener(MsgType.MSG_NETWOEK_ANOMALY, NetAnomaly);

        uiDrag = levelPanel.GetComponent<UIDraggablePanel>();
        // Screen pixel (0,0) and (width,height) in world space. Update compares the page's edge
        // markers against these every frame.
        screenMinWp = Camera.main.ScreenToWorldPoint(Vector3.zero);
        screenMaxWp = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));

        //算出两幅图的边缘
        MINOFFSET = Camera.main.ScreenToWorldPoint(new Vector3(-100, -100, 0f));
        MAXOFFSET = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width + 100, Screen.height + 100, 0));
        Resources.UnloadUnusedAssets();

        GC.Collect();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;  //屏幕将永远不会转入睡眠状态
        LoadingIndex = 0;
        isShowLoading = false;
        isShare = false;

        // lifeCtrl.init runs before lifeexit. playloading later calls lifeCtrl.lifeenter just
        // before the scene switch.
        lifeCtrl.init();
        lifeCtrl.lifeexit();
        UIController.ShowLevelPanel();
        UIController.ShowSetButtonPanel();
        // All three stars start hidden because Show_Star only ever turns stars on.
        Star_Gold.SetActive(false);
        Star_Silver.SetActive(false);
        Star_Copper.SetActive(false);
        box.SetActive(false);
        // box is destroyed, then the reference is cleared.
        Destroy(box);
        box = null;
    }
	// Use this for initialization
	void Start () {
        GetRecieve();
        Recieve.WatchAdvert("GC_banner");
	}
	
	/// <summary>
	/// Looks up the object named AF_Recieve and its Recieve component. If either is missing, it
	/// calls itself again by name every 0.2 seconds until mRecieve is set. SelectAccount relies on
	/// mRecieve.
	/// </summary>
	void GetRecieve()
	{
		GameObject go = GameObject.Find("AF_Recieve");
		if(go!=null)
		{
			mRecieve = go.GetComponent<Recieve>();
		}
		if(mRecieve == null)
		{
			Invoke("GetRecieve",0.2f);
		}
	}

    /// <summary>
    /// Removes exactly the delegates added in Awake, so the dispatcher stops calling into this
    /// destroyed component.
    /// </summary>
    void OnDestroy()
    {
        MsgDispatch.RemoveListener(MsgType.PROPS_GOLDWIN, CovertProp);
        MsgDispatch.RemoveListener(MsgType.PROPS_DEDUCT, ParseMsg);
        MsgDispatch.RemoveListener(MsgType.MSG_NETWOEK_ANOMALY, NetAnomaly);
    }

    /// <summary>
    /// Handles PROPS_GOLDWIN, which the store_ methods send with a string key such as "King_num".
    /// Each known key maps to a server prop id, and a PROPS_CONVERT request goes to the logic side.
    /// The reply comes back to ParseMsg. For an unknown key no props_id is assigned, and the
    /// request is still sent.
    /// </summary>
    private void CovertProp(object param)		// 金币兑换
    {
        myglobal.GLlog("GameController1金币兑换！！！ " + (string)param);

        if (param == null)
        {
            return;
        }
        SeverInfo.MsgData ser;
        ser = new SeverInfo.MsgData();
        switch ((string)param)
        {
            case "addMove_num":
                ser.props_id = PropsType.NeedNum.PROP_ADD_STEP;
                break;
            case "Color_num":
                ser.props_id = PropsType.NeedNum.PROP_COLOR;
                break;
            case "zhadantang":
                ser.props_id = PropsType.NeedNum.PROP_BOMB;
                break;
            case "Exchange_num":
                ser.props_id = PropsType.NeedNum.PROP_EXCHANGE;
                break;
            case "Bottled_num":
                ser.props_id = PropsType.NeedNum.PROP_FREE_BOTTLENECK;
                break;
            case "King_num":
                ser.props_id = PropsType.NeedNum.PROP_KING;
                break;
            // The key here is "Brush_num1". SaveData maps that same key to the PlayerPrefs key
            // "Brush_num".
            case "Brush_num1":
                ser.props_id = PropsType.NeedNum.PROP_WATER;
                break;
            case "Life":
                ser.props_id = PropsType.NeedNum.PROP_LIFE;
                break;
            default:
                break;
        }
        ser.type = SeverInfo.MsgType.PROPS_CONVERT;

        MsgDispatch.SendMsg(MsgField.LOGIC, ser, false);
    }

    /// <summary>
    /// Registered for PROPS_DEDUCT but branches on sd.type, so it also handles PROPS_CONVERT and
    /// PROPS_SHOWPROP replies. Example: colour and king chosen, so two requests go out. The
    /// PROP_COLOR reply clears isCaiSeQiu, but isCLuoGuiLai is still true, so it waits. The
    /// PROP_KING reply clears that flag, and StartGame runs.
    /// </summary>
    private void ParseMsg(object param)			// 关卡道具开关回调
    {
        if (param == null)
        {
            return;
        }
        SeverInfo.SeverData sd = (SeverInfo.SeverData)param;

        if (sd.type == SeverInfo.MsgType.PROPS_DEDUCT)		// 关卡道具开关		
        {
            if (sd.msg == null)
            {
                return;
            }
            // Only replies to requests tagged "EnterGame" by SendMsg are handled here. Other
            // deduct replies are ignored.
            if (sd.msg.ToString() != "EnterGame")
            {
                return;
            }

            // A code of 0 shows the server's message and returns without clearing the tool's flag,
            // so this reply never triggers StartGame.
            if (sd.jd["code"] != null && (int)sd.jd["code"] == 0)
            {
                myglobal.Alert("[ff0000]" + sd.jd["msg"], -185f, -145f, "zhadanNum");
                return;
            }

            // The reply's props_id decides which pending flag to clear. Ids other than king,
            // bottleneck and colour clear nothing.
            int props_id = (int)sd.jd["data"]["props_id"];
            myglobal.GLlogError(sd.jd.ToJson());
            switch (props_id)
            {
                case PropsType.NeedNum.PROP_KING:
                    isCLuoGuiLai = false;
                    break;
                case PropsType.NeedNum.PROP_FREE_BOTTLENECK:
                    isZuHeQiu = false;
                    break;
                case PropsType.NeedNum.PROP_COLOR:
                    isCaiSeQiu = false;
                    break;
                default:
                    break;
            }

            if (!isCLuoGuiLai && !isCaiSeQiu && !isZuHeQiu)
            {
                StartGame();
            }
        }
        // Purchase replies are ignored while Store_open is true, which Store_Click sets. Otherwise
        // the bought prop is saved, the small store panel closes, and the coin total is refreshed.
        if (sd.type == SeverInfo.MsgType.PROPS_CONVERT)		// 道具兑换	
        {
            if (Store_open)
                return;
            if (sd.jd != null && myglobal.JsonDataContainsKey(sd.jd, "data"))
            {
                JsonData dt = sd.jd["data"];
                if (dt != null && myglobal.JsonDataContainsKey(dt, "props_id"))
                {
                    int props_id = (int)dt["props_id"];
                    switch (props_id)
                    {
                        case PropsType.NeedNum.PROP_LIFE:
                            // SaveData ignores the 3 passed for these keys and applies its own
                            // amount: the "Life" case calls lifeCtrl.addlife(3) and adds 0 to the
                            // stored value.
                            SaveData("Life", 3);
                            break;
                        case PropsType.NeedNum.PROP_KING:
                            SaveData("King_num", 3);
                            break;
                        case PropsType.NeedNum.PROP_COLOR:
                            SaveData("Color_num", 3);
                            break;
                        case PropsType.NeedNum.PROP_FREE_BOTTLENECK:
                            SaveData("Bottled_num", 3);
                            break;
                    }
                    out_storePanel();
                    // The server's total replaces the local coin count rather than having the
                    // price subtracted locally.
                    int total_gold = (int)sd.jd["data"]["total_gold"];
                    //兑换成功，更新本地金币数量
                    PlayerPrefs.SetInt("coinNum", total_gold);

                    // Sends a message with no payload on the UI field once the new coin total is
                    // stored.
                    MsgDispatch.SendMsg(MsgField.UI, null, false);
                }
            }
        }
        if (sd.type == SeverInfo.MsgType.PROPS_SHOWPROP)		// 关卡道具		
        {
            if (sd.jd != null && myglobal.JsonDataContainsKey(sd.jd, "data"))
            {
                // Only the PROP_LIFE reply is handled. hasLife is true when the server reports
                // num greater than 0, though CallLevels does not read it in the shown code.
                JsonData dt = sd.jd["data"];
                if (dt != null && myglobal.JsonDataContainsKey(dt, "props_id"))
                {
                    int props_id = (int)dt["props_id"];
                    switch (props_id)
                    {
                        case PropsType.NeedNum.PROP_LIFE:
                            bool hasLife = false;
                            if (myglobal.JsonDataContainsKey(dt, "num"))
                            {
                                int num = (int)dt["num"];
                                if (num > 0)
                                    hasLife = true;
                            }
                            // sd.msg carries the level number that Levels put in ser.msg, so it is
                            // cast back to int here.
                            if (sd.msg != null)
                                CallLevels((int)sd.msg, hasLife);
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 数据保存
    /// </summary>
    /// <param name="id">道具命</param>
    /// <param name="addend">道具数量</param>
    public static void SaveData(string id, int addend)
    {
        int num = 0;
        string SaveStr = string.Empty;
        switch (id)
        {
            case "addMove_num":
                SaveStr = "addMove_num";
                break;
            case "Brush_num1":
                SaveStr = "Brush_num";
                break;
            case "Life":
                addend = 0;
                lifeCtrl.addlife(3);
                SaveStr = "Life";
                break;
            case "Color_num":
                addend = 3;
                SaveStr = "Color_num";
                break;
            case "zhadantang":
                addend = 3;
                SaveStr = "Bomb_num";
                break;
            case "Exchange_num":
                addend = 3;
                SaveStr = "Exchange_num";
                break;
            case "King_num":
                addend = 3;
                SaveStr = "King_num";
                break;
            case "Bottled_num":
                addend = 3;
                SaveStr = "Bottled_num";
                break;
            default:
                break;
        }
        // PlayerPrefs.GetInt returns 0 for a key that has never been written, so the first
        // purchase starts from 0.
        num = PlayerPrefs.GetInt(SaveStr);
        if (SaveStr == "Brush_num")
        {
            PlayerPrefs.SetInt(SaveStr, 1);
        }
        else
        {
            PlayerPrefs.SetInt(SaveStr, num + addend);
        }
    }

    /// <summary>
    ///按钮点击效果
    /// </summary>
    void Start_Click()
    {

        UIController.ShowLevelPanel();

        if (!SetClick)
        {
            Set_Click();
        }
    }
    /// <summary>
    /// 关卡页消失动画
    /// </summary>
    void level_Click()
    {
        isClick = false;
        Star_Gold.SetActive(false);
        Star_Silver.SetActive(false);
        Star_Copper.SetActive(false);
        UIController.databg_str = "out";
        UIController.OutLevelNumPanel(true);
    }

    /// <summary>
    ///开始游戏
    /// </summary>
    void playerGame()
    {
        if (isPlayerGame)
        {
            return;
        }
        isPlayerGame = true;
        SetBtnState(true);
        if (chosenTools[0] != 0)
        {
            isCaiSeQiu = true;
            SendMsg(PropsType.NeedNum.PROP_COLOR, 1);
        }
        if (chosenTools[1] != 0)
        {
            isZuHeQiu = true;
            SendMsg(PropsType.NeedNum.PROP_FREE_BOTTLENECK, 1);
        }
        if (chosenTools[2] != 0)
        {
            isCLuoGuiLai = true;
            SendMsg(PropsType.NeedNum.PROP_KING, 1);
        }

        if (!isCLuoGuiLai && !isCaiSeQiu && !isZuHeQiu)
        {
            // Reached only when no tool was chosen, so the array is already all zero. The loaded
            // scene gets an empty tool list either way.
            chosenTools[0] = 0;
            chosenTools[1] = 0;
            chosenTools[2] = 0;
            StartGame();
        }
    }

    void SetBtnState(bool isWaiting)		// 设置btn状态
    {
    }

    /// <summary>
    /// 请求扣取道具
    /// </summary>
    /// <param name="id"></param>
    void SendMsg(int id, int num)
    {
        SeverInfo.MsgData ser;
        ser = new SeverInfo.MsgData();
        ser.type = SeverInfo.MsgType.PROPS_DEDUCT;		// 消耗道具
        ser.props_id = id;
        ser.num = num;
        ser.msg = "EnterGame";
        MsgDispatch.SendMsg(MsgField.LOGIC, ser, false);
    }

    /// <summary>
    /// Drops every chosen tool so nothing is used this round, shows the network alert, and starts
    /// the game 2 seconds later through Invoke.
    /// </summary>
    void ConntionTimedOut()			// 定时器超时
    {
        myglobal.Alert("[ff0000]网络异常，本局道具不可用", -185f, -145f, "zhadanNum");
        chosenTools[0] = 0;
        chosenTools[1] = 0;
        chosenTools[2] = 0;
        Invoke("StartGame", 2);
    }

    /// <summary>
    /// Closes the level-number panel with false, unlike level_Click which passes true, then begins
    /// the scene load.
    /// </summary>
    void StartGame()
    {
        UIController.OutLevelNumPanel(false);
        playloading();
    }
    /// <summary>
    /// 游戏开始开始载入loading
    /// </summary>
    void playloading()
    {
        _boardNumbe++;
        PlayerPrefs.SetInt("player_cur", _boardNumbe);
        myglobal.loadBoardNum = _boardNumbe;
        lifeCtrl.lifeenter();
        // The array itself is handed over, so later writes to chosenTools from this screen would also be
        // seen through myglobal.Tool_arr.
        myglobal.Tool_arr = chosenTools;
        // Each scene switch in this class sets myglobal.loadScenes before loading Scenes.loadMap:
        // 2 here, 0 in BackStartUI and 4 in Team_Click.
        myglobal.loadScenes = 2;
        Map_loading.waitSecond = 0;
        Application.LoadLevelAsync(Scenes.loadMap);
    }
    /// <summary>
    /// 开始点击reset按钮，发送点击消息
    /// </summary>
    /// <param name="level"></param>
    public void Levels(int level)
    {
        if (!isRespon && Input.touchCount > 1 && playerMoveOver || isPlayerGame)
        {
            return;
        }
        SeverInfo.MsgData ser;
        ser = new SeverInfo.MsgData();
        ser.type = SeverInfo.MsgType.PROPS_SHOWPROP;		// 获取关卡道具		
        ser.props_id = PropsType.NeedNum.PROP_LIFE;
        ser.msg = level;
        MsgDispatch.SendMsg(MsgField.LOGIC, ser, false);
    }

    /// <summary>
    /// 点击调用脚本
    /// </summary>
    /// <param name="level"></param>
    private void CallLevels(int level, bool hasLife)
    {
        best_Score = PlayerPrefs.GetInt(level.ToString());
        UIController.ShowLevelNumPanel(best_Score, level);
        level--;
        _boardNumbe = level;
    }

    /// <summary>
    /// 显示五角星
    /// </summary>
    /// <param name="star_num"></param>
    public void Show_Star(int star_num)
    {
        if (star_num == 3)
        {
            Star_Gold.SetActive(true);
            Star_Silver.SetActive(true);
            Star_Copper.SetActive(true);
        }
        else if (star_num == 2)
        {
            Star_Gold.SetActive(true);
            Star_Copper.SetActive(true);
        }
        else if (star_num == 1)
        {
            Star_Copper.SetActive(true);
        }
    }

    /// <summary>
    /// Opens the quit panel. BackStartUI, SelectAccount and BackBtn all close it through BackBtn.
    /// </summary>
    void start_screen()
    {
        quitPanel.SetActive(true);
    }
    /// <summary>
    /// Closes the quit panel, then loads the loader scene with loadScenes 0 and a one-second wait.
    /// </summary>
    void BackStartUI()
    {
        BackBtn();
        myglobal.loadScenes = 0;
        Map_loading.waitSecond = 1;
        Application.LoadLevelAsync(Scenes.loadMap);
    }
    void SelectAccount()		// 账号选择		
    {
        BackBtn();
        mRecieve.BackToLogin();
    }

    void BackBtn()
    {
        quitPanel.SetActive(false);
    }
    /// <summary>
    /// Finds the overtime panel by its instance name and tells it to leave, then restores the
    /// button colliders disabled while it was open.
    /// </summary>
    void Out_OverTimePanel()
    {
        GameObject panel = GameObject.Find("overTimePanel(Clone)");
        UIController.databg_str = "out";
        panel.GetComponent<overTimePanel>().outPanel();
        isClick = false;
        set_button_true();
    }

    /// <summary>
    /// Called through Invoke 0.3 seconds after the time panel starts sliding in.
    /// </summary>
    void sound_in()
    {
        GameObject sound = GameObject.Find("sound_in");
        sound.GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// 时间体力Panel
    /// </summary>
    void time_Panel_Click()
    {
        if (istime_Panel_Click)
        {
            return;
        }
        istime_Panel_Click = true;
        GameObject life = GameObject.Find("lifePanel");
        life.GetComponent<Collider>().enabled = false;
        GameObject store = GameObject.Find("StoreButton");
        store.GetComponent<Collider>().enabled = false;
        UIController.databg_str = "in";
        UIController.databg.SetActive(true);
        Invoke("sound_in", 0.3f);
        GameObject _timePanel = (GameObject)Instantiate(Resources.Load("TimePanel"));
        _timePanel.transform.parent = GameObject.Find("MainPanel").transform;
        _timePanel.transform.localScale = new Vector3(1f, 1f, 1f);
        _timePanel.transform.localScale *= myglobal.mUIFactor;
        _timePanel.transform.localPosition = new Vector3(0f, 800f, -150f);
        _timePanel.MoveTo(new object[] { "position", new Vector3(0f, -55f, -150f), "time", 0.7f, "EaseType", iTween.EaseType.easeOutBack });
    }

    /// <summary>
    /// Re-enables the life and store buttons at once, then slides the panel back to y 800.
    /// destoy_TimePanel runs when that slide completes.
    /// </summary>
    void Out_TimePanel()
    {
        if (TimePanel_click)
        {
            return;
        }
        TimePanel_click = true;
        GameObject life = GameObject.Find("lifePanel");
        life.GetComponent<Collider>().enabled = true;
        GameObject store = GameObject.Find("StoreButton");
        store.GetComponent<Collider>().enabled = true;
        UIController.databg_str = "out";
        GameObject _timePanel = GameObject.Find("TimePanel(Clone)");
        _timePanel.MoveTo(new object[] { "position", new Vector3(0f, 800f, -150f), "time", 0.7f, "EaseType", iTween.EaseType.easeInBack, "oncomplete", "destoy_TimePanel", "oncompletetarget", gameObject });
    }

    /// <summary>
    /// Clearing both flags here, after the slide ends, lets time_Panel_Click and Out_TimePanel work
    /// again on the next opening.
    /// </summary>
    void destoy_TimePanel()
    {
        TimePanel_click = false;
        istime_Panel_Click = false;
        GameObject timePanel = GameObject.Find("TimePanel(Clone)");
        Destroy(timePanel);
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// 显示商店
    /// </summary>
    void Store_Click()
    {
        if (!Store_open)
        {
            UIController.databg_str = "in";
            UIController.databg.SetActive(true);
            Instantiate(Resources.Load("Store"));
            Store_open = true;
            for (int i = 0; i < UIController.Level_arr.Count; i++)
            {
                UIController.Level_arr[i].GetComponent<Collider>().enabled = false;
            }
            set_button_false();
        }
    }
    /// <summary>
    /// 设置按钮
    /// </summary>
    void Set_Click()
    {
        if (SetClick)//点击展开
        {
            UIController.setButton.GetComponent<Collider>().enabled = false;
            SetPanel.ScaleTo(new object[] { "scale", new Vector3(334f, 334f, 17.22f), "time", 0.4f, "EaseType", iTween.EaseType.easeOutBack, "oncomplete", "setPanelShow", "oncompletetarget", gameObject });
            SetClick = false;
            SetSprite.SetActive(true);
        }
        else//点击收拢
        {
            UIController.setButton.GetComponent<Collider>().enabled = false;
            soundButton.ScaleTo(new object[] { "scale", new Vector3(0.01f, 0.01f, 0.01f), "time", 0.2f });
            // setPanelOut is named as the completion callback of three of the four shrink tweens.
            explainButton.ScaleTo(new object[] { "scale", new Vector3(0.01f, 0.01f, 0.01f), "time", 0.2f, "oncomplete", "setPanelOut", "oncompletetarget", gameObject });
            pingfen.ScaleTo(new object[] { "scale", new Vector3(0.01f, 0.01f, 0.01f), "time", 0.2f, "oncomplete", "setPanelOut", "oncompletetarget", gameObject });
            ExitButton.ScaleTo(new object[] { "scale", new Vector3(0.01f, 0.01f, 0.01f), "time", 0.2f, "oncomplete", "setPanelOut", "oncompletetarget", gameObject });
            SetClick = true;
        }
    }
    void setPanelShow()
    {
        UIController.setButton.GetComponent<Collider>().enabled = true;
        soundButton.SetActive(true);
        explainButton.SetActive(true);
        pingfen.SetActive(true);
        ExitButton.SetActive(true);
        soundButton.ScaleTo(new object[] { "scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 0.2f, "EaseType", iTween.EaseType.easeOutBounce });
        explainButton.ScaleTo(new object[] { "scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 0.2f, "EaseType", iTween.EaseType.easeOutBounce });
        pingfen.ScaleTo(new object[] { "scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 0.2f, "EaseType", iTween.EaseType.easeOutBounce });
        ExitButton.ScaleTo(new object[] { "scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 0.2f, "EaseType", iTween.EaseType.easeOutBounce });
    }

    void setPanelOut()
    {
        soundButton.SetActive(false);
        ExitButton.SetActive(false);
        explainButton.SetActive(false);
        pingfen.SetActive(false);
        SetPanel.ScaleTo(new object[] { "scale", new Vector3(193f, 193f, 17.22f), "time", 0.4f, "EaseType", iTween.EaseType.easeInBack, "oncomplete", "setPanelOver", "oncompletetarget", gameObject });
    }
    void setPanelOver()
    {
        UIController.setButton.GetComponent<Collider>().enabled = true;
        SetSprite.SetActive(false);
    }
    /// <summary>
    /// Each frame, if an edge marker has come inside the screen, the page is moved by the gap.
    /// Example: x_Min at world -4.8 with the screen's left edge at -5.0 moves the page by -0.2.
    /// Because of the else-if, only one x side and one y side is corrected per frame. desPos
    /// records the resulting position for resetOutBroad.
    /// </summary>
    void Update()
    {
        //边界回弹动画，并没有使其禁止滑动
        if (x_Min.position.x > screenMinWp.x) //左超过边缘   回到X轴最小处
        {
            //增加一个已经打开的变量  防止因为动画所产生的海绵效果
            outBorder = true;
            desPos = levelPanel.transform.position + new Vector3(screenMinWp.x - x_Min.position.x, 0f, 0f); //当前位置 加上  当前页面与应有页面的偏差
            levelPanel.transform.position += new Vector3(screenMinWp.x - x_Min.position.x, 0f, 0f);
        }
        
        else if (x_Max.position.x < screenMaxWp.x) //右超过边缘   回到X轴最大处
        {
            outBorder = true;
            desPos = levelPanel.transform.position + new Vector3(screenMaxWp.x - x_Max.position.x, 0f, 0f);
            levelPanel.transform.position += new Vector3(screenMaxWp.x - x_Max.position.x, 0f, 0f);
        }
        
        else
        {
            desPos = levelPanel.transform.position;
        }
        
        //回到y的顶端或者底端
        if (y_Min.position.y > screenMinWp.y)
        {
            outBorder = true;
            desPos += new Vector3(0f, screenMinWp.y - y_Min.position.y, 0f);
            levelPanel.transform.position += new Vector3(0f, screenMinWp.y - y_Min.position.y, 0f);
        }
        else if (y_Max.position.y < screenMaxWp.y)
        {
            outBorder = true;
            desPos += new Vector3(0f, screenMaxWp.y - y_Max.position.y, 0f);
            levelPanel.transform.position += new Vector3(0f, screenMaxWp.y - y_Max.position.y, 0f);
        }
        
        // Dragging turns off as soon as two fingers touch and stays off until every finger is
        // lifted, not just the second one.
        if (Input.touchCount > 1 && uiDrag != null)  //当有两只手指同时按下时  禁止滑动
        {
            uiDrag.enabled = false;
        }

        if (Input.touchCount == 0 && uiDrag != null)   //当手指全部抬起时  重置uiDrag
        {
            uiDrag.enabled = true;
        }
    }
    /// <summary>
    /// 回弹界面
    /// </summary>
    void resetOutBroad()
    {
        Hashtable hash = new Hashtable();
        hash.Add("position", desPos);//移动到desPos
        hash.Add("ignoretimescale", true);
        hash.Add("time", 0.2f);
        hash.Add("oncomplete", "finishReset");
        hash.Add("oncompletetarget", gameObject);
        hash.Add("easetype", iTween.EaseType.linear);
        iTween.MoveTo(levelPanel, hash);
    }
    /// <summary>
    /// 完成回复状态
    /// </summary>
    void finishReset()
    {
        uiDrag.enabled = true;
        finishResetDesPos = true;
    }



    /// <summary>
    /// Maps the page scale to a drag multiplier with INITDRAPSPEED at 1: 1.2 gives 1 + 0.2 × 5 = 2,
    /// exactly 1 gives 0.5, and 0.58 gives 1.
    /// </summary>
    void setDragAmount(float scaleFactor)
    {

        //限制UIDraggablePanel的手指滑动像素
        if (scaleFactor > 1f)
        {
            scaleFactor = INITDRAPSPEED + (scaleFactor - 1f) * 5f;
        }
        else if (scaleFactor == 1f)
        {
            scaleFactor = INITDRAPSPEED * 0.5f;
        }
        else if (scaleFactor < 1f)
        {
            scaleFactor = INITDRAPSPEED;
        }
        if (uiDragScript != null)
        {
            uiDragScript.scale = new Vector3(scaleFactor, scaleFactor, 0);
        }
    }

    /// <summary>
    /// 重置变量
    /// </summary>
    void resetVar()
    {
        start1 = Vector2.zero;
        start2 = Vector2.zero;
        end1 = Vector2.zero;
        end2 = Vector2.zero;
        myscale = 1;
    }
    /// <summary>
    /// 标记关卡页已响应缩放
    /// </summary>
    void mapscaleover()
    {
        doscale = 0;
    }
    /// <summary>
    /// 关卡页回位
    /// </summary>
    void resetPanelScale()
    {
        //默认最小缩放
        if (levelPanel.transform.localScale.x < NORM_MIN_SCALE)
        {
            // centerpos is in screen pixels. The converted point takes the page's z so the move
            // stays in its plane.
            Vector3 midway = Camera.main.ScreenToWorldPoint(centerpos); //求缩放的中心点
            midway.z = levelPanel.transform.position.z;
            targetpos = midway + (levelPanel.transform.position - midway) * (NORM_MIN_SCALE / levelPanel.transform.localScale.x);
            Hashtable hash = new Hashtable(); //回弹动画
            hash.Add("position", targetpos);
            hash.Add("ignoretimescale", true);
            hash.Add("time", 0.1f);
            iTween.MoveTo(levelPanel, hash);

            levelPanel.ScaleTo(new object[] { "scale", new Vector3(NORM_MIN_SCALE, NORM_MIN_SCALE, NORM_MIN_SCALE), "ignoretimescale", true });

            setDragAmount(NORM_MIN_SCALE);
        }
        //默认最大缩放
        else if (levelPanel.transform.localScale.x > NORM_MAX_SCALE)
        {
            Vector3 midway = Camera.main.ScreenToWorldPoint(centerpos);
            midway.z = levelPanel.transform.position.z;
            targetpos = midway + (levelPanel.transform.position - midway) * (NORM_MAX_SCALE / levelPanel.transform.localScale.x);
            Hashtable hash = new Hashtable();
            hash.Add("position", targetpos);
            hash.Add("ignoretimescale", true);
            hash.Add("time", 0.1f);
            iTween.MoveTo(levelPanel, hash);
            levelPanel.ScaleTo(new object[] { "scale", new Vector3(NORM_MAX_SCALE, NORM_MAX_SCALE, NORM_MAX_SCALE), "ignoretimescale", true });

            setDragAmount(NORM_MAX_SCALE);
        }
    }

    //达到缩放临界状态时  将中心位置修正到图的边缘
    Vector2 checkScalePos(Vector2 centerpos)
    {
        if (x_Max.position.x < MAXOFFSET.x)     //该缩放中心点并不是放缩中点 而是一个趋近于放缩中点的值
        {
            centerpos.x = Screen.width;
        }

        if (x_Min.position.x > MINOFFSET.x)
        {
            centerpos.x = 0;
        }

        if (y_Max.position.y < MAXOFFSET.y)
        {
            centerpos.y = Screen.height;
        }

        if (y_Min.position.y > MINOFFSET.y)
        {
            centerpos.y = 0;
        }

        return centerpos;
    }


    /// <summary>
    /// 说明按钮
    /// </summary>
    void explain_Click()
    {
        soundButton.GetComponent<Collider>().enabled = false;
        explainButton.GetComponent<Collider>().enabled = false;

        for (int i = 0; i < UIController.Level_arr.Count; i++)
        {
            UIController.Level_arr[i].GetComponent<Collider>().enabled = false;
        }

        GameObject _explainPanel = (GameObject)Instantiate(Resources.Load("explainPanel"));
        _explainPanel.transform.parent = GameObject.Find("MainPanel").transform;
        _explainPanel.transform.localPosition = new Vector3(2491.486f, 0f, -10f);
        _explainPanel.transform.localScale = new Vector3(1f, 1f, 1f);
        explain_one = _explainPanel.GetComponent<explainPanel>().Childone();
        explain_two = _explainPanel.GetComponent<explainPanel>().Childtwo();
        explain_three = _explainPanel.GetComponent<explainPanel>().Childthree();
        explain_four = _explainPanel.GetComponent<explainPanel>().Childfour();
        explain_one.transform.localPosition = new Vector3(22.5f, -46.5f, -99f);
        explain_two.transform.localPosition = new Vector3(-13.5f, -2.5f, -99f);
        explain_three.transform.localPosition = new Vector3(-13.5f, -2.5f, -99f);
        explain_four.transform.localPosition = new Vector3(-13.5f, -2.5f, -99f);

        UIController.databg_str = "in";
        UIController.databg.SetActive(true);

        explain_one.MoveTo(new object[] { "position", new Vector3(-2491.47f, -2.5f, -100f), "time", 0.5f, "EaseType", iTween.EaseType.linear });
    }

    void nextExplain()
    {
        // Each step moves one page out and brings the next one in. After the fourth step,
        // deExplain puts explainPage back to 1 and restores the level colliders.
        if (explainPage == 1)
        {
            explain_one.MoveTo(new object[] { "position", new Vector3(22.5f, -2.5f, -100f), "time", 0.5f, "EaseType", iTween.EaseType.linear });
            explain_two.MoveTo(new object[] { "position", new Vector3(-2491.47f, -2.5f, -100f), "time", 0.5f, "EaseType", iTween.EaseType.linear });
            explainPage = 2;
        }
        else if (explainPage == 2)
        {
            explain_two.MoveTo(new object[] { "position", new Vector3(22.5f, -2.5f, -100f), "time", 0.5f, "EaseType", iTween.EaseType.linear });
            explain_three.MoveTo(new object[] { "position", new Vector3(-2491.47f, -2.5f, -100f), "time", 0.5f, "EaseType", iTween.EaseType.linear });
            explainPage = 3;
        }
        else if (explainPage == 3)
        {
            explain_three.MoveTo(new object[] { "position", new Vector3(22.5f, -2.5f, -100f), "time", 0.5f, "EaseType", iTween.EaseType.linear });
            explain_four.MoveTo(new object[] { "position", new Vector3(-2491.47f, -2.5f, -100f), "time", 0.5f, "EaseType", iTween.EaseType.linear });
            explainPage = 4;
        }
        else
        {
            // The last step hides the fourth page and runs deExplain when done. The sound and
            // explain buttons come back at once, and the level buttons come back in deExplain.
            explain_four.MoveTo(new object[] { "position", new Vector3(22.5f, -2.5f, -100f), "time", 0.5f, "EaseType", iTween.EaseType.linear, "oncomplete", "deExplain", "oncompletetarget", gameObject });

            soundButton.GetComponent<Collider>().enabled = true;
            explainButton.GetComponent<Collider>().enabled = true;
        }
    }
    /// <summary>
    /// Restores the level buttons and resets the page counter so the next opening starts on page
    /// one. It then destroys the panel instance by name and frees unused assets.
    /// </summary>
    void deExplain()
    {
        for (int i = 0; i < UIController.Level_arr.Count; i++)
        {
            UIController.Level_arr[i].GetComponent<Collider>().enabled = true;
        }
        explainPage = 1;
        UIController.databg_str = "out";
        Destroy(GameObject.Find("explainPanel(Clone)"));
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    /// <summary>
    /// 声音开关
    /// </summary>
    void sound_effect()
    {
        UnityEngine.Debug.Log("sound_effect");
        if (AudioListener.volume != 0)
        {
            UIController.soundOut();
            AudioListener.volume = 0;
            _camera.GetComponent<AudioSource>().volume = 0;
        }
        else
        {
            UIController.soundStart();
            AudioListener.volume = 1.0f;
            _camera.GetComponent<AudioSource>().volume = 1.0f;
        }
    }

    /// <summary>
    /// BrivaNiaPanel界面
    /// </summary>
    void BrivaNia_Click()
    {
        set_button_false();
        BrivaNia = (GameObject)Instantiate(Resources.Load("BrivaNiaPanel"));
        BrivaNia.transform.parent = GameObject.Find("MainPanel").transform;
        BrivaNia.transform.localPosition = new Vector3(0f, 800f, -200f);
        BrivaNia.transform.localScale = new Vector3(1f, 1f, 1f);
        BrivaNia.transform.localScale *= myglobal.mUIFactor;
        BrivaNia.MoveTo(new object[] { "position", new Vector3(0f, 0f, -200f), "time", 0.8f, "EaseType", iTween.EaseType.easeOutBack });
        UIController.databg_str = "in";
        UIController.databg.SetActive(true);

    }

    void Back_Brivania()
    {
        UIController.databg_str = "out";
        BrivaNia.MoveTo(new object[] { "position", new Vector3(0f, 800f, -200f), "time", 0.8f, "EaseType", iTween.EaseType.easeInBack, "oncomplete", "Des_Brivania", "oncompletetarget", gameObject });
    }
    /// <summary>
    /// 移除aifengpanel
    /// </summary>
    void Des_Brivania()
    {
        set_button_true();
        if (BrivaNia != null)
        {
            Destroy(BrivaNia);
        }
        Resources.UnloadUnusedAssets();
    }



    /// <summary>
    /// Toggles the king tool in chosenTools slot 2 and shows its check sprite. With none owned, it
    /// opens the small store for "King" instead. Color_Click and Bottled_Click follow the same
    /// pattern for slots 0 and 1.
    /// </summary>
    public void King_Click()
    {
        if (isShow_buy)
        {
            return;
        }
        if (isKing_Click)
        {
            if (PlayerPrefs.GetInt("King_num") > 0)
            {
                GameObject KingTrue = GameObject.Find("KingTrue");
                KingTrue.GetComponent<UISprite>().enabled = true;
                chosenTools[2] = 1;
                isKing_Click = false;
            }
            else
            {
                isShow_buy = true;
                show_store("King");
            }
        }
        else
        {
            GameObject KingTrue = GameObject.Find("KingTrue");
            KingTrue.GetComponent<UISprite>().enabled = false;
            chosenTools[2] = 0;
            isKing_Click = true;
        }
    }

    public void Color_Click()
    {
        if (isShow_buy)
        {
            return;
        }
        if (isColor_Click)
        {
            if (PlayerPrefs.GetInt("Color_num") > 0)
            {
                GameObject ColorTrue = GameObject.Find("ColorTrue");
                ColorTrue.GetComponent<UISprite>().enabled = true;
                chosenTools[0] = 1;
                isColor_Click = false;
            }
            else
            {
                isShow_buy = true;
                show_store("Color");
            }
        }
        else
        {
            GameObject ColorTrue = GameObject.Find("ColorTrue");
            ColorTrue.GetComponent<UISprite>().enabled = false;
            chosenTools[0] = 0;
            isColor_Click = true;
        }
    }

    public void Bottled_Click()
    {
        if (isShow_buy)
        {
            return;
        }
        if (isBottled_Click)
        {
            if (PlayerPrefs.GetInt("Bottled_num") > 0)
            {
                GameObject BottledTrue = GameObject.Find("BottledTrue");
                BottledTrue.GetComponent<UISprite>().enabled = true;
                chosenTools[1] = 1;
                isBottled_Click = false;
            }
            else
            {
                isShow_buy = true;
                show_store("Bottled");
            }
        }
        else
        {
            GameObject BottledTrue = GameObject.Find("BottledTrue");
            BottledTrue.GetComponent<UISprite>().enabled = false;
            chosenTools[1] = 0;
            isBottled_Click = true;
        }
    }

    /// <summary>
    /// Builds the small store for the named product 627 units above the panel's centre. It also
    /// disables the continue, tool and exit buttons of the level panel, which out_storePanel
    /// restores through set_button_true.
    /// </summary>
    private void show_store(string str)
    {
        isShow_buy = false;
        _store_Panel = (GameObject)Instantiate(Resources.Load("_storePanel"));
        _store_Panel.transform.parent = GameObject.Find("MainPanel").transform;
        _store_Panel.transform.localScale = new Vector3(1f, 1f, 1f);
        _store_Panel.transform.localPosition = new Vector3(0f, 627f, -300f);
        _storePanelScript = _store_Panel.GetComponent<_storePanel>();
        _storePanelScript.init(str);
        UIController.Continue.GetComponent<Collider>().enabled = false;
        UIController.BottledButton.GetComponent<Collider>().enabled = false;
        UIController.KingButton.GetComponent<Collider>().enabled = false;
        UIController.ColorButton.GetComponent<Collider>().enabled = false;
        UIController.OutLevel.GetComponent<Collider>().enabled = false;
    }

    /// <summary>
    /// The price is parsed from the buy label's text, and int.Parse throws if that text is not a
    /// plain integer. Too few coins shows one tip and no network shows another. In both cases the
    /// buy button hides and the click flag is cleared. A passing check sends "Color_num" through
    /// CovertProp.
    /// </summary>
    private void store_Color()
    {
        if (isStoreClcik)
        {
            return;
        }
        isStoreClcik = true;
        if (PlayerPrefs.GetInt("coinNum") < int.Parse(_storePanelScript.buyLabel.GetComponent<UILabel>().text))
        {
            isStoreClcik = false;
            _storePanelScript.buyButton.SetActive(false);
            _storePanelScript.coinbuzu_tip.SetActive(true);
            return;
        }
        if (!myglobal.isNetworkReachable())
        {
            isStoreClcik = false;
            _storePanelScript.buyButton.SetActive(false);
            _storePanelScript.buy_label.SetActive(true);
            return;
        }
        isStoreClcik = false;
        MsgDispatch.SendMsg(MsgType.PROPS_GOLDWIN, "Color_num", false);
    }

    /// <summary>
    /// Same checks as store_Color, buying "King_num".
    /// </summary>
    private void store_King()
    {
        if (isStoreClcik)
        {
            return;
        }
        isStoreClcik = true;
        if (PlayerPrefs.GetInt("coinNum") < int.Parse(_storePanelScript.buyLabel.GetComponent<UILabel>().text))
        {
            isStoreClcik = false;
            _storePanelScript.buyButton.SetActive(false);
            _storePanelScript.coinbuzu_tip.SetActive(true);
            return;
        }

        if (!myglobal.isNetworkReachable())
        {
            isStoreClcik = false;
            _storePanelScript.buyButton.SetActive(false);
            _storePanelScript.buy_label.SetActive(true);
            return;
        }
        isStoreClcik = false;
        MsgDispatch.SendMsg(MsgType.PROPS_GOLDWIN, "King_num", false);
    }

    /// <summary>
    /// Same checks as store_Color, buying "Bottled_num".
    /// </summary>
    private void store_Bottled()
    {
        if (isStoreClcik)
        {
            return;
        }
        isStoreClcik = true;
        if (PlayerPrefs.GetInt("coinNum") < int.Parse(_storePanelScript.buyLabel.GetComponent<UILabel>().text))
        {
            isStoreClcik = false;
            _storePanelScript.buyButton.SetActive(false);
            _storePanelScript.coinbuzu_tip.SetActive(true);
            return;
        }

        if (!myglobal.isNetworkReachable())
        {
            isStoreClcik = false;
            _storePanelScript.buyButton.SetActive(false);
            _storePanelScript.buy_label.SetActive(true);
            return;
        }

        isStoreClcik = false;
        MsgDispatch.SendMsg(MsgType.PROPS_GOLDWIN, "Bottled_num", false);
    }

    /// <summary>
    /// Same as store_Color, plus a second offline check through Application.internetReachability
    /// before buying "Life".
    /// </summary>
    private void store_Life()
    {
        if (isStoreClcik)
        {
            return;
        }
        isStoreClcik = true;
        if (PlayerPrefs.GetInt("coinNum") < int.Parse(_storePanelScript.buyLabel.GetComponent<UILabel>().text))
        {
            isStoreClcik = false;
            _storePanelScript.buyButton.SetActive(false);
            _storePanelScript.coinbuzu_tip.SetActive(true);
            return;
        }

        if (!myglobal.isNetworkReachable())
        {
            isStoreClcik = false;
            _storePanelScript.buyButton.SetActive(false);
            _storePanelScript.buy_label.SetActive(true);
            return;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            isStoreClcik = false;
            _storePanelScript.buyButton.SetActive(false);
            _storePanelScript.buy_label.SetActive(true);
            return;
        }
        isStoreClcik = false;
        MsgDispatch.SendMsg(MsgType.PROPS_GOLDWIN, "Life", false);
    }

    /// <summary>
    /// Closes the small store, turns the effect camera back on and unlocks the top buttons. It
    /// leaves isStoreClcik true. Within this class nothing sets it back to false, so store_ calls
    /// and this method return at once while it stays set.
    /// </summary>
    private void out_storePanel()
    {
        if (isStoreClcik)
        {
            return;
        }
        isStoreClcik = true;
        _storePanelScript.outPanel();
        GameObject effect_Camera = GameObject.Find("effect_Camera");
        if (effect_Camera != null)
        {
            effect_Camera.GetComponent<Camera>().enabled = true;
        }
        set_button_true();
    }
    /// <summary>
    /// The guard reads isShow_buy || (TimePanel_click &amp;&amp; istime_Panel_Click), and both
    /// flags are true only during the time panel's exit slide. The effect camera and the life, out
    /// and share buttons are disabled while the store is open.
    /// </summary>
    private void _buy_life()
    {
        if (isShow_buy || TimePanel_click && istime_Panel_Click)
        {
            return;
        }
        isShow_buy = true;
        show_store("Life");
        GameObject effect_Camera = GameObject.Find("effect_Camera");
        if (effect_Camera != null)
        {
            effect_Camera.GetComponent<Camera>().enabled = false;
        }
        GameObject buyLife = GameObject.Find("buyLifeButton");
        if (buyLife != null)
        {
            buyLife.GetComponent<Collider>().enabled = false;
        }
        GameObject Out = GameObject.Find("OutButton");
        if (Out != null)
        {
            Out.GetComponent<Collider>().enabled = false;
        }
        GameObject Share = GameObject.Find("shareButton");
        if (Share != null)
        {
            Share.GetComponent<Collider>().enabled = false;
        }
    }

    /// <summary>
    /// Loads the loader scene with loadScenes 4 and fromScenes 1, with no wait.
    /// </summary>
    private void Team_Click()
    {
        myglobal.loadScenes = 4;
        myglobal.isOneAnimation = false;
        myglobal.fromScenes = 1;
        Map_loading.waitSecond = 0;
        Application.LoadLevelAsync(Scenes.loadMap);
    }
    /// <summary>
    /// Looks the three top buttons up by name on every call, so renaming them in the scene breaks
    /// this method and set_button_true. pingfen's collider is not touched by either method.
    /// </summary>
    public void set_button_false()
    {
        SetButton = GameObject.Find("SetButton");
        lifeButton = GameObject.Find("lifePanel");
        StoreButton = GameObject.Find("StoreButton");

        soundButton.GetComponent<Collider>().enabled = false;
        explainButton.GetComponent<Collider>().enabled = false;
        ExitButton.GetComponent<Collider>().enabled = false;
        SetButton.GetComponent<Collider>().enabled = false;
        lifeButton.GetComponent<Collider>().enabled = false;
        StoreButton.GetComponent<Collider>().enabled = false;
    }
    public void set_button_true()
    {
        SetButton = GameObject.Find("SetButton");
        lifeButton = GameObject.Find("lifePanel");
        StoreButton = GameObject.Find("StoreButton");

        soundButton.GetComponent<Collider>().enabled = true;
        explainButton.GetComponent<Collider>().enabled = true;
        ExitButton.GetComponent<Collider>().enabled = true;
        SetButton.GetComponent<Collider>().enabled = true;
        lifeButton.GetComponent<Collider>().enabled = true;
        StoreButton.GetComponent<Collider>().enabled = true;
    }


    /// <summary>
    /// Searches this object and its descendants, with GetComponentsInChildren skipping inactive
    /// ones by default, and returns the first whose name matches, or null.
    /// </summary>
    private Transform FindChild(string childName)
    {
        Transform[] allChildTs = this.gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform child in allChildTs)
        {
            if (child.gameObject.name == childName)
            {
                return child;
            }
        }
        return null;
    }

    /// <summary>
    /// Clears isClick and isPlayerGame so playerGame and Levels respond again.
    /// </summary>
    void LevelBtnAct()
    {
        isClick = false;
        isPlayerGame = false;
        SetBtnState(false);
    }

    /// <summary>
    /// Only panelType 1 opens the tips panel. An empty or null text keeps whatever the label
    /// already showed.
    /// </summary>
    void NetAnomaly(object param)		// 网络异常
    {
        if (param == null)
        {
            return;
        }
        SeverInfo.NetWorkAnomalyData data = (SeverInfo.NetWorkAnomalyData)param;
        if (data.panelType == 1)
        {
            if (!string.IsNullOrEmpty(data.text))
            {
                tipsText.text = data.text;
            }
            tipsPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Closes the tips panel and resets the start state. NetWork_sure does the same.
    /// </summary>
    void NetWork_back()		// 回退
    {
        tipsPanel.SetActive(false);
        LevelBtnAct();
    }

    void NetWork_sure()		// 确定
    {
        tipsPanel.SetActive(false);
        LevelBtnAct();
    }
}
