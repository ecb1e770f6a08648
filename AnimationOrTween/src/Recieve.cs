/*
 * Connects the game to a native Android SDK class and keeps one persistent instance alive across
 * scenes. Outgoing requests go through CallSDKFun and GetFromSDK, which call static Java methods
 * by name. Results come back as single-string U3D_* and AF_* methods that nothing in the shown
 * code calls, so they are entry points for messages from the native side. The startup path is
 * Start, Init_SDK, then U3D_InitResult; on success it runs Login, then U3D_LoginResult or
 * U3D_TryLogin/DoTryLogin, then Enter_Game, which posts LOGIN_RET. Recharge events go through
 * ChargeCoin, which writes charge keys into the SDK's key/value store; U3D_PayResult clears those
 * keys and asks the server for fresh init data.
 */
using UnityEngine;
using System.Collections;
using ZalvaNo;
using LitJson;

public class Recieve : MonoBehaviour {
    /// <summary>
    /// Coin count and type of the latest ChargeCoin request; the count is stored before any test
    /// override replaces it.
    /// </summary>
    private int mCoinNum;
    private int mType;
    /// <summary>
    /// Cleared by a successful U3D_LoginResult and set back to true by BackToLogin.
    /// </summary>
    public static bool isFirstLogin = true;

    /// <summary>
    /// Local version string delivered by AF_GetLocalVersion; empty until that callback arrives.
    /// </summary>
    public static string version = string.Empty;
    /// <summary>
    /// Java class that every SDK call resolves, opening a fresh AndroidJavaClass each time.
    /// </summary>
    private const string AF_SDK_CLASS = "com.brivania.library.AFSDK"; 
    private const string BuglyAppIDForAndroid = "BUGLY_APP_ID";
    
    // 自己用
    public string uid = string.Empty;
    /// <summary>
    /// These three fields are filled by U3D_TryLogin and posted as form fields by DoTryLogin.
    /// </summary>
    private string _appid = string.Empty;
    private string _logintoken = string.Empty;
    private string _mUid = string.Empty;
    public static string account = string.Empty;
    public static string account_nick = string.Empty;
    // 判断SDK是否设置最快ip
    private bool mHasBestIpSet;
    //实例化
    public static Recieve Instance;
    public static string mAccount {
        get {
            return account;
        }
    }
    RequestServer _RequestServer;
    start_Scripts startScripts;
    GameObject NetWorkTip;
    GameObject netTipInstantiate;
    Transform MainPanel;

	void Awake () {
        // The listener is added before the singleton check, so a duplicate that destroys itself
        // relies on OnDestroy to remove its Recharge handler again.
        MsgDispatch.AddListener((int)Define.EVENT_ID.RECHARGE, Recharge);

        _RequestServer = GetComponent<RequestServer>();
        startScripts = GameObject.Find("GameController").GetComponent<start_Scripts>();
        NetWorkTip = Resources.Load("NetWorkTip", typeof(GameObject)) as GameObject;
        MainPanel = GameObject.Find("MainPanel").transform;

        #region 实例化
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else {
            Destroy(this.gameObject);
            return;
        }
        #endregion
        // Deferred by a short delay, presumably so the ZalvaNo object has a chance to exist before
        // it is looked up.
        Invoke("DontDesZalvaNo", 0.02f);
    }

    void DontDesZalvaNo()
    {
        // Polls every 0.02 seconds with no limit until an object named ZalvaNo exists, then keeps
        // it alive across scene loads too.
        GameObject af = GameObject.Find("ZalvaNo");
        if (af != null)
        {
            DontDestroyOnLoad(af);
        }
        else {
            Invoke("DontDesZalvaNo", 0.02f);
        }
    }

	void Start () {

        StartInit();
	}
    void OnDestroy()
    {
        MsgDispatch.RemoveListener((int)Define.EVENT_ID.RECHARGE, Recharge);
    }
    /// <summary>
    /// 充值回调
    /// </summary>
    /// <param name="param"></param>
    void Recharge(object param) {
        // Null payloads are ignored; any other payload must be a SeverInfo.RechargeData, or the
        // cast throws.
        if (param != null) {
            SeverInfo.RechargeData data = (SeverInfo.RechargeData)param;
            ChargeCoin(data.money,data.num,data.id);
        }
    }

    void SendInitMsg() {
        // Records when the init request was sent, in real time since startup.
        myglobal.debugTime = Time.realtimeSinceStartup;
        Debug.LogError("Recieve: Request Init!!!!!!!!!!!!!!!!!!!!!!!!!!");
        SeverInfo.MsgData data = new SeverInfo.MsgData();
        data.type = SeverInfo.MsgType.INIT_DATA;
        MsgDispatch.SendMsg((int)Define.MSG_ID.REQUEST_SERVER, data, false);
    }
    public void StartInit() {

        Init_SDK();
    }

    #region SDK
    private void Init_SDK()
    {
        Debug.LogError("-----------Init_SDK-----------");

        // Global initialisation runs before AF_Init; the outcome comes back later through
        // U3D_InitResult.
        CallSDKFun("globalInit", "unity3d",0);
        CallSDKFun("AF_Init");
    }

    private void U3D_InitResult(string param) {
        // Lower-casing makes the check case-insensitive, so "True" or "TRUE" also count as
        // success.
        param = param.ToLower();
        if (param.Equals( "true"))
        {
            Login();
        }
        else { 
            // The network tip is created only when none is showing, so repeated failures do not
            // stack copies.
            if (netTipInstantiate == null)
            {
                // Unity's bool check treats destroyed objects as false, so references lost with a
                // scene load are looked up again.
                if (!MainPanel)
                {
                    MainPanel = GameObject.Find("MainPanel").transform;
                }
                if (!NetWorkTip)
                {
                    NetWorkTip = Resources.Load("NetWorkTip", typeof(GameObject)) as GameObject;
                }
                if (MainPanel && NetWorkTip)
                {
                    netTipInstantiate = Instantiate(NetWorkTip, MainPanel);
                    netTipInstantiate.transform.localPosition = new Vector3(0, 0, -50);
                    Invoke("DestroynetTip",1.5f);
                }
            }

            // Failure always schedules another initialisation after 1.5 seconds, so this retries
            // until the SDK reports true.
            Invoke("Init_SDK", 1.5f);
        }
    }
    void DestroynetTip() {
        if (netTipInstantiate != null) {            
            Destroy(netTipInstantiate);
            netTipInstantiate = null;
        }
    }
    string GetBuglyChannel()
    {
        return string.Empty;
    }
    public void SetBuglyUserId(string userId) {
    }


    #region getServerUrl
    /// <summary>
    /// Posts the client name and the SDK's identify value and expects JSON with code, msg and data.
    /// Only code 1 with data present reaches CheckUpdate; other codes just log msg, and parse or
    /// cast errors are caught and logged.
    /// </summary>
    IEnumerator SetupAndroidURL()
    {
        //Create a new WWWForm object - this will allow us to send POST data to the server!
        string client = "Android";
        string identify = GetSDKValue(GameMiniData.GET_SDK_TAG);

        WWWForm form = new WWWForm();
        form.AddField("client", client);
        form.AddField("identify", identify);

        //Now we wait for a response (hopefully that'll be some HTTP header)
        string url = "http://updates.example/api/update/morestrong";
        WWW www = new WWW(url, form);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            myglobal.GLlog(www.text);
            try
            {
                JsonData resJson = JsonMapper.ToObject(www.text);
                if ((int)resJson["code"] == 1)
                {
                    if (resJson["data"] != null)
                    {
                        string versionStr = (string)resJson["data"]["update_version"];//服务器返回的版本号
                        string clientUrl = (string)resJson["data"]["update_url"];//服务器返回的动态url
                        string tips = (string)resJson["data"]["update_tips"];//服务器返回的提示

                        myglobal.GLlog("version = " + versionStr);
                        myglobal.GLlog("updataUrl = " + clientUrl);
                        myglobal.GLlog("tips = " + tips);
                        CheckUpdate(versionStr, clientUrl, tips);
                    }

                }
                else {
                    if (!string.IsNullOrEmpty((string)resJson["msg"])) { Debug.LogError("msg : " + (string)resJson["msg"]); }
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError(e);
            }
        }
        else
        {
            Debug.LogError(www.error);
        }
        // Runs after both the success and error branches, so the request is disposed either way.
        www.Dispose();
    }

    /// <summary>
    /// Yields the request, then a single bool: false if the request reported an error, true
    /// otherwise.
    /// </summary>
    IEnumerator CheckUrlValid(string url)
    {
        using (WWW www = new WWW(url))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                yield return false;
            }
            else
            {
                yield return true;
            }
        }
    }
    #endregion

    void Update()
    {
        // On Android the back button arrives as Escape, so pressing it opens the SDK's quit
        // dialog.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CallSDKFun("AF_QuitDialog");
        }
    }
    public void QuitGame()
    {
        CallSDKFun("AF_QuitDialog");
    }

    #region 登录
    /// <summary>
    /// QQ登录
    /// </summary>
    public void QQ_Login() {
        // The login type is written to the SDK store before AF_Login so the native side can read
        // which login to start.
        SetSDKValue("MSDK_LOGIN_TYPE", "QQ_Login");
        CallSDKFun("AF_Login");
    }
    /// <summary>
    /// 微信登录
    /// </summary>
    public void WeiXin_Login() {
        SetSDKValue("MSDK_LOGIN_TYPE", "WeiXin_Login");
        CallSDKFun("AF_Login");
    }

    public void Login()
    {
        CallSDKFun("AF_Login");
    }
    //尝试登陆
    void U3D_TryLogin(string token_gid_pid)
    {
        // Expects three newline-separated parts in the order appid, uid, token. For example
        // "10\n42\nabc" gives appid 10, uid 42 and token abc. A trailing newline makes four parts
        // and so leads to SwitchAccount.
        string[] paramStrings = token_gid_pid.Split('\n');

        myglobal.GLlog("!!! U3D_TryLogin paramStrings = " + paramStrings);

        if (paramStrings.Length == 3)
        {
            _appid = paramStrings[0];
            _logintoken = paramStrings[2];
            _mUid = paramStrings[1];
            StartCoroutine(DoTryLogin());
        }
        else
        {
            //登录失败！
            Debug.LogError( "!!! U3D_TryLogin SwitchAccount length = " + paramStrings.Length);
            SwitchAccount();
        }
    }

    void U3D_AdvertEndCallback(string type)
    {
        // Maps each ad type to its callback message; types not listed here are ignored.
        switch (type)
        {
            case "Sign_doubleCoin":
                MsgDispatch.SendMsg("Sign_doubleCoinCallback", null, false);
                break;
            case "MoveOver_addMove":
                MsgDispatch.SendMsg("MoveOver_addMoveCallback", null, false);
                break;
            case "GC1_awardCoin1000":
                MsgDispatch.SendMsg("GC1_awardCoin1000Callback", null, false);
                break;
        }
    }
    void AF_GetLocalVersion(string msg) {

        myglobal.GLlog("AF_GetLocalVersion version = " + msg);
        // Stored statically so getVersion can read it, then broadcast to listeners.
        version = msg;
        MsgDispatch.SendMsg("AF_GetLocalVersion", version, false);
    }

    IEnumerator DoTryLogin()
    {
        // The login check URL comes from the SDK store under CLIENT_URL.
        string url = GetClientURL();
        myglobal.GLlog("!!! DoTryLogin url = " + url);

        WWWForm form = new WWWForm();
        form.AddField("appId", _appid);
        form.AddField("uid", _mUid);
        form.AddField("token", _logintoken);
        WWW www = new WWW(url, form);
        yield return www;

        bool isServerOk = false;
        if (string.IsNullOrEmpty(www.error))
        {
            string resText = www.text.Trim();

            myglobal.GLlog("!!! DoTryLogin text = " + resText);
            try
            {
                // Success requires the JSON field valid to be the string "true"; a boolean or any
                // other value counts as failure.
                JsonData resData = JsonMapper.ToObject(resText);
                //{"valid":"true","error":"缺少token，uid不能为空"}
                string valid = (string)resData["valid"];
                if (valid == "true")
                {
                    //登录成功
                        uid = GetSDKValue("UID_PREFIX") + _mUid;
                        Enter_Game();
                    isServerOk = true;
                }
                
            }
            catch
            { 

                Debug.LogError( string.Format("!!! DoTryLogin catch error, text: {0}", resText));
            }
        }
        else
        {
            Debug.LogError( string.Format("!!! DoTryLogin www error: {0}", www.error));
        }

        // Network errors, parse or cast failures and any non-"true" answer all end here and ask
        // the SDK to switch accounts.
        if (!isServerOk)
        {
            Debug.LogError( string.Format("!!! DoTryLogin invalid, SwitchAccount mUid: {0}", _mUid));
            SwitchAccount();
        }
        www.Dispose();
    }

    //U3D端接收登录成功信息
    void U3D_LoginResult(string param)
    {
        myglobal.GLlogError("Unity打印 --- > SDK登录U3D_LoginResult --- > " + param);
        // An empty or null account string is ignored and leaves the login state unchanged.
        if (!string.IsNullOrEmpty(param))
        {
            uid =account= param;
            account_nick = GetSDKValue(GameMiniData.ACCOUNT_NICK_NAME);
            isFirstLogin = false;
            // The update check runs as a coroutine, so Enter_Game below does not wait for it.
            StartCoroutine(SetupAndroidURL());
            myglobal.GLlogError("Uniyt - account_nick = " + account_nick);

            Enter_Game();
        }
    }

    /// <summary>
    /// 进入游戏
    /// </summary>
    void Enter_Game()
    {
        myglobal.GLlogError("Recieve ------------------> Enter_Game.");
        MsgDispatch.SendMsg((int)Define.MSG_ID.LOGIN_RET, null, false);
    }

    public static void WatchAdvert(string advertType)
    {
        // The result comes back through U3D_AdvertEndCallback with the ad type string.
        CallSDKFun("AF_WatchAdvert", advertType);
    }
    #endregion
    #region
    /// <summary>
    /// 切换账户
    /// </summary>
    public static void SwitchAccount()
    {
        myglobal.GLlogError("Recieve ------------------> SwitchAccount.");
        CallSDKFun("AF_SwitchAccount");
    }

    void SwitchAccountAction( object  param) {
        myglobal.GLlogError("Recieve ------------------> SwitchAccountAction.");
        SwitchAccount();
    }

    /// <summary>
    /// 打开账号管理
    /// </summary>
    public void OpenAccountsManager()
    {
        myglobal.GLlogError("Recieve ------------------> OpenAccountsManager.");
        CallSDKFun("AF_EnterUserCenter");
    }

    #endregion
    public void isSessionValid()
    {
        myglobal.GLlogError("Recieve ------------------> isSessionValid.");
        CallSDKFun("AF_CheckSessionValid");
    }

    void U3D_BackToLogin(string param)
    {
        myglobal.GLlogError("Recieve ------------------> U3D_BackToLogin.");
        // The string parameter is not used; any message from the native side resets to the login
        // scene.
        BackToLogin();
    }
    /// <summary>
    /// 获取渠道
    /// </summary>
    /// <returns></returns>
    public string getChannel()
    {
        return string.Empty;
    }
    #endregion

    #region 充值

    public void ChargeCoin(int moneyNum, int coinNum, int type)
    {
        try
        {
            // myglobal.openTest is read here, but this block does nothing.
            if(myglobal.openTest)//是否开启测试充值
            { 
            }

            mCoinNum = coinNum;
            mType = type;
            // If the SDK store holds an integer under TEST_CHARGE_COINNUM, it replaces the coin
            // count sent to the SDK. For example, coinNum 100 with test value "1" sends "1", while
            // mCoinNum stays 100. A non-numeric value is logged and the original count is kept.
            string testcoinNumstr = GetSDKValue(GameMiniData.TEST_CHARGE_COINNUM);
            try {
                if (!string.IsNullOrEmpty(testcoinNumstr)) {
                    int testcoinNum = System.Convert.ToInt32(testcoinNumstr);
                    coinNum = testcoinNum;
                }
            }catch {
                Debug.LogErrorFormat("!!! ChargeCoin cannot convert string {0} to int", testcoinNumstr);
            }

            SetSDKValue(GameMiniData.CHARGE_MONEY, moneyNum.ToString());
            SetSDKValue(GameMiniData.CHARGE_COINNUM, coinNum.ToString());
            SetSDKValue(GameMiniData.GAME_CHARGE_COINTYPE, type.ToString());
            // The type value is written twice, as the coin type and as CHARGE_CPID.
            SetSDKValue(GameMiniData.CHARGE_CPID, type.ToString());
            myglobal.GLlogError("充值 --- > " + mType);
            CallSDKFun("AF_Charge");
        }
        catch (System.Exception e)
        {
            // Any exception from the SDK calls is logged here and not passed to the caller.
            Debug.LogError(e.Message);
        }

    }
    void U3D_PayResult(string param) {
        // The charge keys are cleared whatever the result string says, so a later charge starts
        // from empty values.
        SetSDKValue(GameMiniData.CHARGE_CPID, string.Empty);
        SetSDKValue(GameMiniData.CHARGE_MONEY, string.Empty);
        SetSDKValue(GameMiniData.CHARGE_COINNUM, string.Empty);
        SetSDKValue(GameMiniData.GAME_CHARGE_COINTYPE, string.Empty);
        myglobal.GLlogError("Unity打印 --- > 支付回调！ U3D_PayResult --- 是否成功 ---> " + param);
        // Requests fresh init data from the server after every payment callback, whether it
        // succeeded or failed.
        SendInitMsg();
    }
    #endregion


    #region 刷新我的ICoin
    /// <summary>
    /// 刷新我的ICoin
    /// </summary>
    public void  FreshVcoin()
    {
        CallSDKFun("AF_FreshVcoin");
    }
    #endregion


    #region U3D接受消息

    void U3D_SessionResult(string param)
    {
        // Only the exact lowercase string "true" counts as a valid session here.
        bool sessionresult = param == "true" ? true : false;
    }
    #endregion


    #region 自己的SDK

    public void OnEnterGame()
    {
        myglobal.GLlogError("Recieve ------------------> OnEnterGame.");
        SetupGameMiniData();
        CallSDKFun("AF_OnEnterGame");
    }

    void SetupGameMiniData(){
        
    }

    public static void SetSDKValue(string key, string value) {
        // The SDK keeps a global string key/value store; ChargeCoin, the login methods and
        // U3D_PayResult all share it through these two wrappers.
        CallSDKFun("globalSetValue",key,value);
        }

    public static string GetSDKValue(string key)
        {
        return GetFromSDK<string>("globalGetValue", key);
    }

    static private void CallSDKFun( string method, params object[] args) {
        // The using block disposes the Java class handle after each call; arguments pass through
        // as a params array.
        using (AndroidJavaClass myJavaClass = new AndroidJavaClass(AF_SDK_CLASS))
            { myJavaClass.CallStatic( method, args); }
        }
    static private T GetFromSDK<T>(string method, params object[] args) {
        using (AndroidJavaClass myJavaClass = new AndroidJavaClass(AF_SDK_CLASS))
        { return myJavaClass.CallStatic<T>(method, args); }
    }
    string GetClientURL()
    {
        return GetSDKValue("CLIENT_URL");
    }

    /// <summary>
    /// 更新
    /// </summary>
    /// <param name="newVersion"></param>
    /// <param name="url"></param>
    /// <param name="tips"></param>
    void CheckUpdate(string newVersion,string url,string tips)
    {
        // Passes the server's version, URL and tips to the native side, which does the comparison.
        CallSDKFun("A_CheckUpdate", newVersion, url, tips);
    }

    GameObject Loading;
    public void ShowLoading() {

        string stack = new System.Diagnostics.StackTrace().ToString(); 

        // Only one loading overlay exists at a time; it is created under MainPanel when none is
        // present.
        if (!Loading)
        {
            Transform MainPanel = GameObject.Find("MainPanel").transform;
            if (MainPanel)
            {
                GameObject pre = Resources.Load("Loading", typeof(GameObject)) as GameObject;
                if (pre)
                {
                    Loading = Instantiate(pre, MainPanel);
                    // The -500 local z offset is larger than the network tip's -50.
                    Loading.transform.localPosition = new Vector3(0, 0, -500);
                }
            }
        }
    }
    public void DestroyLoading()
    {
        string stack = new System.Diagnostics.StackTrace().ToString();

        // Destroys the overlay and clears the reference so the next ShowLoading creates a new one.
        if (Loading)
        {
            Destroy(Loading);
            Loading = null;
        }
    }
    

    public static string getVersion() {
        return version;
    }

    public void BackToLogin()
    {
        myglobal.GLlogError("Recieve ------------------> BackToLogin.");
        // Clears the login identity and resets flags in other classes so the next scene load
        // starts login again.
        uid=account=string.Empty;
        isFirstLogin = true;
        myglobal.isInitSuccess = false;
        myglobal.isSwitchAccount = true;
        lifeCtrl.initflag = false;
        myglobal.loadScenes = 0;
        Map_loading.waitSecond = 1;

        // The load is asynchronous, and this object survives it because Awake marked it
        // DontDestroyOnLoad.
        Application.LoadLevelAsync(Scenes.loadMap);
    }
    #endregion
}
