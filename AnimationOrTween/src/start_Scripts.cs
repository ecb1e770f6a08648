/*
 * Drives the title screen: the intro tweens, the settings menu, the sound toggle, the help pages,
 * a slide-in panel and the start of loading the map. Awake reads level positions from the planePos
 * resource and listens for SDK_LOGIN_SUCCESS. StartInit runs either from Start, when
 * Recieve.isFirstLogin is false, or from that login message. Start_Click only goes on once
 * myglobal.isInitSuccess is set; otherwise it sends an INIT_DATA request on MsgDispatch's NETWORK
 * channel. Many steps chain through iTween oncomplete callbacks named as strings and sent to this
 * GameObject, so renaming those methods silently breaks the chain.
 */
using UnityEngine;
using ZalvaNo;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;

public class start_Scripts : MonoBehaviour {

    public GameObject MainPanel;
    public GameObject SetPanel;
    public GameObject setButtonPanel;
    public GameObject setButton;
    public GameObject SetSprite;
    public GameObject curtain;
    public GameObject logo;
    public GameObject startButton;
    public GameObject soundButton;
    public UISprite soundButton_bg;
    public GameObject explainButton;
    public GameObject explainButton_bg;
    public GameObject BrivaNiaButton;
    public GameObject loadingPanel;
    public SignLogicController signLogicController;
    /// <summary>
    /// True while the settings menu is closed; each press of the set button flips it to choose
    /// between opening and closing.
    /// </summary>
    bool SetClick = true;
    public GameObject loading;

    /// <summary>
    /// PlayerPrefs key under which the test login keeps the last account typed, read back by
    /// testSetName.
    /// </summary>
    string accountKey = "PLAYER_ACCOUNT";

    public GameObject shareObj;
    public GameObject notification;
    public GameObject mRecieve;

    public GameObject testObj;
    public UIInput testInput;
    int explainPage = 1;
    GameObject explain_one, explain_two, explain_three, explain_four;
    public bool startSign;
    /// <summary>
    /// Static, so it outlives this instance. Start_Click sets it once loading begins, to refuse a
    /// second tap, and StartInit clears it.
    /// </summary>
    public static bool isStart;
    public Camera _camera;
    bool isexplain_one;
    bool isexplain_two;
    bool isexplain_three;
    bool isLogin;

    private void Awake()
    {
        // Runs first, so myglobal.posList and maxLevel are filled before this object's Start.
        ParseXML();
        MsgDispatch.AddListener((int)SeverInfo.MsgType.SDK_LOGIN_SUCCESS, SDKLoginSucess);
        // Only one AF_Recieve object is kept: a clone of mRecieve is made and given that exact
        // name only when none is found, so a return to this scene finds it and makes no second
        // copy.
        GameObject recieveGo = GameObject.Find("AF_Recieve");
        if (recieveGo == null)
        {
            GameObject recieveClone = Instantiate(mRecieve);
            recieveClone.name = "AF_Recieve";
        }
    }

    void Start()
    {
        MainPanel.GetComponent<AudioSource>().Play();

        // A pending account switch is used once: the flag is cleared before Recieve.SwitchAccount
        // runs.
        if (myglobal.isSwitchAccount)
        {
            myglobal.isSwitchAccount = false;
            Recieve.SwitchAccount();
        }

        // On a first login, StartInit waits for SDK_LOGIN_SUCCESS instead, which SDKLoginSucess
        // handles.
        if (!Recieve.isFirstLogin)
        {
            StartInit();
        }
    }

    void OnDestroy()
    {
        MsgDispatch.RemoveListener((int)SeverInfo.MsgType.SDK_LOGIN_SUCCESS, SDKLoginSucess);
    }

    void StartInit()
    {
        // Frees unused assets and memory before the intro tweens start.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        // NeverSleep keeps the screen from dimming while the title is shown.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Stops any tween still running on the settings bar before it is moved under Bottom_Left
        // and tweened to (0, 0, -0.1), so an older tween does not keep moving it.
        iTween.Stop(setButtonPanel);

        GameObject bottomLeftPanel = GameObject.Find("Bottom_Left");
        setButtonPanel.transform.parent = bottomLeftPanel.transform;

        GSTweenExtends.MoveTo(setButtonPanel, "position", new Vector3(0, 0, -0.1f), "time", 1f);
        GSTweenExtends.ScaleTo(setButton, "scale", new Vector3(4.6f, 4.6f, 5), "time", 1.5f, "EaseType", iTween.EaseType.linear, "LoopType", "pingPong");
        GSTweenExtends.MoveTo(curtain, "position", new Vector3(-272, 609, 38), "time", 1.7f);
        GSTweenExtends.MoveTo(logo, "position", new Vector3(-269, 387.52f, 38), "time", 1.7f, "EaseType", "easeOutBounce");
        GSTweenExtends.ScaleTo(startButton, "scale", new Vector3(1.85f, 1.8f, 0.8f), "time", 1f, "LoopType", "pingPong", "EaseType", iTween.EaseType.easeInOutSine);

        // Resets both flags, so each visit to the title screen can show the sign-in panel again
        // and accept a start tap.
        startSign = false;
        isStart = false;
    }

    /// <summary>
    /// Opens the sign-in panel after five seconds and marks it shown. Start_Click stops it by its
    /// string name, and StopCoroutine with a name only stops a coroutine started with that name.
    /// </summary>
    IEnumerator showSignIn()
    {
        yield return new WaitForSeconds(5);
        signLogicController.showPanel();
        startSign = true;
    }

    void Start_Click()
    {
        // Guards run in order: a load already in progress comes first, then a missing init, which
        // also resends the init request. Only after both pass is the load committed.
        if (isStart)
        {
            myglobal.Alert("[ff0000]" + "努力加载中！" + "[-]", -185, -145, "zhadanNum");
            return;
        }
        if (!myglobal.isInitSuccess)
        {
            myglobal.Alert("[ff0000]" + "初始化中！" + "[-]", -185, -145, "zhadanNum");
            RequestInit();
            return;
        }

        isStart = true;

        // Values read by the loading step: scene index 1, openNext_2 set, and a three-second wait
        // on Map_loading.
        myglobal.loadScenes = 1;
        myglobal.openNext_2 = true;
        Map_loading.waitSecond = 3;
        // If the sign-in panel has not been shown yet, the delayed show is cancelled and the
        // sign-in controller decides what to show. Otherwise the map scene starts loading at once.
        if (!startSign && !SignLogicController.hasShow)
        {
            StopCoroutine("showSignIn");
            signLogicController.checkShowPanel();
        }
        else
        {
            Application.LoadLevelAsync(Scenes.loadMap);
        }
    }

    void testSetName()
    {
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString(accountKey)))
        {
            testInput.text = PlayerPrefs.GetString(accountKey);
        }
    }

    void OnTestClick()
    {
        // CheckAccount returns true when there is a problem, so true means stop here.
        if (CheckAccount())
        {
            return;
        }

        Recieve.account = testInput.text;
        PlayerPrefs.SetString(accountKey, testInput.text);

        // Sends the same INIT_DATA request as RequestInit, but with the typed account already
        // stored in Recieve.account and lifeCtrl.initflag cleared first.
        lifeCtrl.initflag = false;
        myglobal.debugTime = Time.realtimeSinceStartup;

        Debug.LogError("start_Scripts: Request Init Test!!!!!!!!!!!!!!!!!!!!!!!!!!");
        SeverInfo.MsgData data = new SeverInfo.MsgData();
        data.type = SeverInfo.MsgType.INIT_DATA;
        MsgDispatch.SendMsg((int)SeverInfo.MsgType.NETWORK, data, false);
    }

    /// <summary>
    /// Shows an alert and returns true when the account is empty or myglobal.ComperaWord reports a
    /// match; false means the account may be used.
    /// </summary>
    bool CheckAccount()
    {
        if (string.IsNullOrEmpty(testInput.text))
        {
            myglobal.Alert("[ff0000]" + "帐号不能为空！", -185, -145, "zhadanNum");
            return true;
        }

        if (myglobal.ComperaWord(testInput.text))
        {
            myglobal.Alert("[ff0000]" + "帐号不能包含非法字符，请重新输入！", -185, -145, "zhadanNum");
            return true;
        }

        return false;
    }

    void Set_Click()
    {
        // Opening grows the panel to 334 over 0.4 s, then setPanelShow shows the three option
        // buttons. Closing shrinks the three buttons first; only the explainButton tween triggers
        // setPanelOut, which shrinks the panel to 193, and setPanelOver then hides SetSprite. The
        // set button's collider is off in both branches until a callback turns it back on, so a
        // double tap cannot start a second tween.
        if (SetClick == true)
        {
            setButton.GetComponent<Collider>().enabled = false;
            GSTweenExtends.ScaleTo(SetPanel, "scale", new Vector3(334, 334, 1), "time", 0.4f, "EaseType", iTween.EaseType.easeOutBack, "oncomplete", "setPanelShow", "oncompletetarget", gameObject);
            SetClick = false;
            SetSprite.SetActive(true);
        }
        else
        {
            setButton.GetComponent<Collider>().enabled = false;
            GSTweenExtends.ScaleTo(soundButton, "scale", new Vector3(0.01f, 0.01f, 0.01f), "time", 0.2f);
            GSTweenExtends.ScaleTo(BrivaNiaButton, "scale", new Vector3(0.01f, 0.01f, 0.01f), "time", 0.2f);
            GSTweenExtends.ScaleTo(explainButton, "scale", new Vector3(0.01f, 0.01f, 0.01f), "time", 0.2f, "oncomplete", "setPanelOut", "oncompletetarget", gameObject);

            SetClick = true;
        }
    }

    void setPanelShow()
    {
        setButton.GetComponent<Collider>().enabled = true;
        soundButton.SetActive(true);
        explainButton.SetActive(true);
        BrivaNiaButton.SetActive(true);
        GSTweenExtends.ScaleTo(soundButton, "scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 0.1f, "EaseType", iTween.EaseType.easeOutBounce);
        GSTweenExtends.ScaleTo(explainButton, "scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 0.1f, "EaseType", iTween.EaseType.easeOutBounce);
        GSTweenExtends.ScaleTo(BrivaNiaButton, "scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 0.1f, "EaseType", iTween.EaseType.easeOutBounce);
    }

    void setPanelOut()
    {
        setButton.GetComponent<Collider>().enabled = true;
        soundButton.SetActive(false);
        explainButton.SetActive(false);
        BrivaNiaButton.SetActive(false);
        GSTweenExtends.ScaleTo(SetPanel, "scale", new Vector3(193, 193, 1), "time", 0.4f, "EaseType", iTween.EaseType.easeInBack, "oncomplete", "setPanelOver", "oncompletetarget", gameObject);
    }
    void setPanelOver()
    {
        SetSprite.SetActive(false);
    }
    //音效开关
    void sound_effect()
    {
        // Any nonzero global volume counts as on. The camera's AudioSource is set to 0 or 1
        // together with AudioListener.volume, and the sprite shows the new state.
        if (AudioListener.volume != 0)

        {
            soundButton_bg.spriteName = "soundOff";
            AudioListener.volume = 0F;
            _camera.GetComponent<AudioSource>().volume = 0F;
        }
        else
        {
            soundButton_bg.spriteName = "soundOn";
            AudioListener.volume = 1F;
            _camera.GetComponent<AudioSource>().volume = 1F;
        }


    }

    /// <summary>
    /// Holds the panel made by BrivaNia_Click, so Back_Brivania can slide it out and Des_Brivania
    /// can destroy it.
    /// </summary>
    GameObject BrivaNia;

    void BrivaNia_Click()
    {
        // Main buttons stay disabled until Des_Brivania re-enables them after the panel slides
        // away.
        button_collider_false();

        // Loaded from Resources and parented under MainPanel. It starts at local y 800 and slides
        // to (0, 0, -200); Back_Brivania sends it back to y 800.
        BrivaNia = (GameObject)Instantiate(Resources.Load("BrivaNiaPanel"));
        BrivaNia.transform.parent = GameObject.Find("MainPanel").transform;
        BrivaNia.transform.localPosition = new Vector3(0, 800, -300);
        BrivaNia.transform.localScale = new Vector3(1, 1, 1);

        GSTweenExtends.MoveTo(BrivaNia, "position", new Vector3(0, 0, -200), "time", 0.8f, "EaseType", iTween.EaseType.easeOutBack);
    }
    void Back_Brivania()
    {
        // Des_Brivania runs when this tween ends, and that is where the main buttons are turned
        // back on.
        GSTweenExtends.MoveTo(BrivaNia, "position", new Vector3(0, 800, -200), "time", 0.8f, "EaseType", iTween.EaseType.easeInBack, "oncomplete", "Des_Brivania", "oncompletetarget", gameObject);
    }

    void Des_Brivania()
    {
        button_collider_true();
        // Back_Brivania can run after the panel is already gone, so the null check guards the
        // Destroy.
        if (BrivaNia != null)
        {
            Destroy(BrivaNia);
        }
        // Unloading after Destroy lets assets used only by the panel be freed.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Covers only four buttons; neither helper touches BrivaNiaButton's collider.
    /// </summary>
    public void button_collider_true()
    {
        setButton.GetComponent<Collider>().enabled = true;
        startButton.GetComponent<Collider>().enabled = true;
        soundButton.GetComponent<Collider>().enabled = true;
        explainButton.GetComponent<Collider>().enabled = true;
    }
    public void button_collider_false()
    {
        setButton.GetComponent<Collider>().enabled = false;
        startButton.GetComponent<Collider>().enabled = false;
        soundButton.GetComponent<Collider>().enabled = false;
        explainButton.GetComponent<Collider>().enabled = false;
    }

    //游戏说明
    void explain_Click()
    {
        button_collider_false();
        // Each press loads a new instance of the explainPanel prefab. Its four page objects are
        // fetched once and kept in fields, so nextExplain can move them.
        GameObject explain = (GameObject)Instantiate(Resources.Load("explainPanel"));
        explain.transform.parent = GameObject.Find("MainPanel").transform;
        explain.transform.localPosition = new Vector3(2491.486f, 0, -300);
        explain.transform.localScale = new Vector3(1, 1, 1);

        explain_one = explain.GetComponent<explainPanel>().Childone();
        explain_two = explain.GetComponent<explainPanel>().Childtwo();
        explain_three = explain.GetComponent<explainPanel>().Childthree();
        explain_four = explain.GetComponent<explainPanel>().Childfour();

        explain_one.transform.localPosition = new Vector3(22.5f, -46.5f, -99f);
        explain_two.transform.localPosition = new Vector3(-13.5f, -2.5f, -99f);
        explain_three.transform.localPosition = new Vector3(-13.5f, -2.5f, -99f);
        explain_four.transform.localPosition = new Vector3(-13.5f, -2.5f, -99f);

        GSTweenExtends.MoveTo(explain_one, "position", new Vector3(-2491.47f, -2.5f, -100), "time", 0.5f, "EaseType", iTween.EaseType.linear);

        // Sign-in is blocked while the help pages are open; deExplain sets canSign back to true.
        ItemUIManager.canSign = false;
    }
    /// <summary>
    /// explainPage counts pages 1 to 4. Each tap slides the current page out and the next one in; a tap
    /// on page 4 closes the panel and resets the counter in deExplain.
    /// </summary>
    void nextExplain()
    {
        if (explainPage == 1)
        {
            GSTweenExtends.MoveTo(explain_one, "position", new Vector3(22.5f, -2.5f, -100), "time", 0.5f, "EaseType", iTween.EaseType.linear);
            GSTweenExtends.MoveTo(explain_two, "position", new Vector3(-2491.47f, -2.5f, -100), "time", 0.5f, "EaseType", iTween.EaseType.linear);
            explainPage = 2;
        }
        else if (explainPage == 2)
        {
            GSTweenExtends.MoveTo(explain_two, "position", new Vector3(22.5f, -2.5f, -100), "time", 0.5f, "EaseType", iTween.EaseType.linear);
            GSTweenExtends.MoveTo(explain_three, "position", new Vector3(-2491.47f, -2.5f, -100), "time", 0.5f, "EaseType", iTween.EaseType.linear);
            explainPage = 3;
        }
        else if (explainPage == 3)
        {
            GSTweenExtends.MoveTo(explain_three, "position", new Vector3(22.5f, -2.5f, -100), "time", 0.5f, "EaseType", iTween.EaseType.linear);
            GSTweenExtends.MoveTo(explain_four, "position", new Vector3(-2491.47f, -2.5f, -100), "time", 0.5f, "EaseType", iTween.EaseType.linear);
            explainPage = 4;
        }
        else
        {
            // On the last page the buttons come back at once, while the panel is destroyed only
            // when this tween ends.
            GSTweenExtends.MoveTo(explain_four, "position", new Vector3(22.5f, -2.5f, -100), "time", 0.5f, "EaseType", iTween.EaseType.linear, "oncomplete", "deExplain", "oncompletetarget", gameObject);
            button_collider_true();
        }
    }
    void deExplain()
    {
        explainPage = 1;
        ItemUIManager.canSign = true;
        // Finds the panel by the name Unity gives a prefab instance, the prefab name plus
        // "(Clone)", so renaming the prefab breaks this lookup.
        Destroy(GameObject.Find("explainPanel(Clone)"));
        Resources.UnloadUnusedAssets();
    }

    void Update()
    {
    }

    public void open_wenhao()
    {
        // Only writes the file when the open_wenhao preference equals 1.
        if (PlayerPrefs.GetInt("open_wenhao") == 1)
        {
            writeXML();
        }
    }

    /// <summary>
    /// Saves a datas root holding one level_openWenhao element. Its data attribute holds 110 zeros,
    /// each followed by a semicolon, giving a 220-character string "0;0;...0;". Any file already at
    /// that path is overwritten.
    /// </summary>
    private void writeXML()
    {

        string str = string.Empty;

        XmlDocument doc = new XmlDocument();

        XmlElement root;

        XmlElement item = null;

        doc.AppendChild(doc.CreateNode(XmlNodeType.XmlDeclaration, "", ""));

        root = doc.CreateElement("datas");
        doc.AppendChild(root);

        item = doc.CreateElement("level_openWenhao");
        str = string.Empty;
        for (int i = 0; i < 110; i++)
        {
            str = str + "0;";
        }
        item.SetAttribute("data", str);
        root.AppendChild(item);

        doc.Save(Application.persistentDataPath + "//level_openWenhao.txt");
    }

    public void GameCenterLogin()
    {
    }

    void SDKLoginSucess(object param)
    {
        Debug.LogError("start_Scripts ------------------> SDKLoginSucess. isInitSuccess = " + myglobal.isInitSuccess);


        // StartInit runs even before init has finished. RequestInit then asks for INIT_DATA, and
        // Start_Click keeps refusing taps until myglobal.isInitSuccess is true.
        StartInit();

        if (!myglobal.isInitSuccess)
        {
            RequestInit();
        }
    }

    void RequestInit()
    {
        myglobal.debugTime = Time.realtimeSinceStartup;

        Debug.LogError("start_Scripts: Request Init!!!!!!!!!!!!!!!!!!!!!!!!!!");
        SeverInfo.MsgData data = new SeverInfo.MsgData();
        data.type = SeverInfo.MsgType.INIT_DATA;
        MsgDispatch.SendMsg((int)SeverInfo.MsgType.NETWORK, data, false);
    }

    /// <summary>
    /// Reads Resources/Data/planePos as XML. For each position element under the datas root, it
    /// sets myglobal.maxLevel and rebuilds myglobal.posList from the data attribute.
    /// </summary>
    void ParseXML()
    {
        string str = string.Empty;

        TextAsset file;
        file = (TextAsset)Resources.Load("Data/planePos");
        // A missing resource only logs, and posList and maxLevel keep whatever values they had.
        if (file == null)
        {
            Debug.LogError("'planePos' failed to load the board file!");
            return;
        }

        StringReader sr = new StringReader(file.text);
        XmlDocument doc = new XmlDocument();

        doc.Load(sr);

        XmlNode root = doc.SelectSingleNode("datas");

        if (root != null)
        {

            XmlNodeList nodes = root.ChildNodes;

            foreach (XmlNode node in nodes)
            {

                XmlElement element = (XmlElement)node;

                switch (element.Name)
                {

                    case "position":

                        myglobal.maxLevel = int.Parse(element.GetAttribute("maxLevel"));
                        str = element.GetAttribute("data");

                        // The data attribute holds x,y pairs separated by semicolons. For example,
                        // "1.5,2;3,4" gives (1.5, 2, 0) and (3, 4, 0); z is always 0.
                        string[] entries = str.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                        // The list is cleared first, so a later call, such as a new Awake on
                        // return to this scene, replaces the points instead of adding to them.
                        if (myglobal.posList.Count > 0)
                        {
                            myglobal.posList.Clear();
                        }

                        for (int i = 0; i < entries.Length; i++)
                        {

                            if (entries[i] != string.Empty)
                            {

                                string[] coords = entries[i].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                                float _x = 0;
                                float _y = 0;

                                if (coords[0] != string.Empty)
                                {
                                    // The invariant culture keeps the dot as the decimal separator
                                    // whatever the device locale is.
                                    _x = float.Parse(coords[0], System.Globalization.CultureInfo.InvariantCulture);
                                }

                                if (coords[1] != string.Empty)
                                {
                                    _y = float.Parse(coords[1], System.Globalization.CultureInfo.InvariantCulture);
                                }
                                myglobal.posList.Add(new Vector3(_x, _y, 0));
                            }
                        }

                        break;
                }
            }
        }
    }
}
