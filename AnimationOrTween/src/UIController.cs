/*
 * Builds and animates a level-select map. On Awake it reads saved progress from PlayerPrefs,
 * spawns a Level_button per reachable level inside Level1Panel, and places the player marker on
 * its saved slot from player_pos._arr. ShowLevelPanel later walks the marker toward the newest
 * level through playerMove, levelMove, Next_Levels and _Next; that chain spawns the newly unlocked
 * button with effects and records "open_over" so the unlock plays once. ShowLevelNumPanel loads a
 * level's XML data from Resources and fills the detail panel with target scores, stars and goals,
 * then reveals tool buttons in a timed chain of tweens, and OutLevelNumPanel closes it. Level
 * button colliders are switched off while a panel or walk is in progress, and tool counts come
 * from PlayerPrefs, refreshed on a tools_num_change message.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using System.Xml;
using System.Xml.Serialization;
using ZalvaNo;

public class UIController : MonoBehaviour
{
    public  static bool NextLevelState;
    public GameObject ButtonPanel;
	public GameObject Level1Panel;
	public GameObject dataLevel;
	public UISprite levelSprite;
	public GameObject databg;
    /// <summary>
    /// Cached at the end of Awake; Update reads it every frame while databg is active to fade it in
    /// or out.
    /// </summary>
    private UISprite databg_UISprite;

    public GameObject LevelNumLabel;
    public GameObject setButtonPanel;
    public GameObject setButton;
    public UISprite soundButton;
    public GameObject Continue;

    public GameObject BottledButton;
    public GameObject KingButton;
    public GameObject ColorButton;

    public UILabel Score_Label;
    public GameObject OutLevel;
    public GameObject levelOpenEffect;
    public GameObject levelOpenEffectObj;
    public AudioClip levelOpenAudio;
    public GameObject levelEffectObj;

    public bool isShow;
    /// <summary>
    /// Slot index the marker walks to; recomputed by playerMove before each walk.
    /// </summary>
    int targetSlot = 1;
    int player_now;
    /// <summary>
    /// Number of map buttons Awake builds: saved LevelOK plus one, but at least 2. The last index,
    /// board_num - 1, is the newly unlocked level, whose button is built either in Awake or later
    /// by Next_Levels.
    /// </summary>
    int board_num;
    private GameObject open_level;
    private GameObject stra_num;
    public GameObject Sound_in;
    public GameObject sound_Move;
    private GameObject setLevel;

    private GameObject King_num_bg;
    private GameObject King_num;
    private GameObject Color_num_bg;
    private GameObject Color_num;
    private GameObject Bottled_num_bg;
    private GameObject Bottled_num;

    private UISprite KingButton_UISprite;
    private UISprite ColorButton_UISprite;
    private UISprite BottledButton_UISprite;

    private player_pos player_Pos;
    /// <summary>
    /// Spawned map buttons in index order; every step that locks or unlocks the map walks this list
    /// and toggles each Collider.
    /// </summary>
    public List<GameObject> Level_arr = new List<GameObject>();

    /// <summary>
    /// Saved LevelOK value, capped at myglobal.maxLevel in Awake.
    /// </summary>
    private int levelOkNum;
    //新添加的
    public UISprite _Score_Sprite;
    public UISprite _one_Sprite;
    public UILabel oneLabel_Label;
    public UISprite _two_Sprite;
    public UILabel twoLabel_Label;
    public UILabel threeLabel_Label;

    /// <summary>
    /// Transform of the button spawned by Next_Levels; Update compares its position with
    /// curLevelLastPos each frame to move _3dCamera.
    /// </summary>
    Transform curLevelTf;
    public Camera _3dCamera;
    Vector3 curLevelLastPos;

    /// <summary>
    /// Level number last shown by ShowLevelNumPanel; ShowLevelNumPanelOver reads it to lock the
    /// tools on level 1.
    /// </summary>
    int _level;
    LevelType levelStyle;

    /// <summary>
    /// First two collect goals from the level XML, filled by parsexml; 0 when the level lists
    /// fewer.
    /// </summary>
    int Hexapod_one;
    int Hexapod_two;

    public UISprite King_num_bg_spr;
    public UISprite Color_num_bg_spr;
    public UISprite Bottled_num_bg_spr;
    public UILabel King_num_La;
    public UILabel Color_num_La;
    public UILabel Bottled_num_La;

    public GameController gameController;
    public GameObject player;
    int LevelOKs;
    Level_button btnScript;
    /// <summary>
    /// Layer given to the spawned unlock effect and its direct children.
    /// </summary>
    public int EfffectLayerNum = 10;
    /// <summary>
    /// Three score thresholds from the level XML in one-, two- and three-star order, filled by
    /// parsexml before ShowLevelNumPanel reads them.
    /// </summary>
    int[] targetScore = new int[3];



	// Use this for initialization
	void Awake () {

        //工具数量变化监听
        MsgDispatch.AddListener((int)GameMsgs.tools_num_change,InitToolsNum);

        // The player object must carry player_pos; its _arr holds the local slot positions that
        // every marker and effect placement below indexes into.
        player_Pos = player.GetComponent<player_pos>();
        //读取多少关
        levelOkNum = PlayerPrefs.GetInt("LevelOK");

        // A save beyond the last level is clamped both in memory and in PlayerPrefs, so board_num
        // never exceeds maxLevel + 1.
        if (levelOkNum > myglobal.maxLevel)
        {
            levelOkNum = myglobal.maxLevel;
            //设置通关了
            PlayerPrefs.SetInt("LevelOK", myglobal.maxLevel);
        }
        

        //显示工具的数量和背景
        King_num_bg = GameObject.Find("King_num_bg");
        King_num = GameObject.Find("King_num");
        Color_num_bg = GameObject.Find("Color_num_bg");
        Color_num = GameObject.Find("Color_num");
        Bottled_num_bg = GameObject.Find("Bottled_num_bg");
        Bottled_num = GameObject.Find("Bottled_num");

        KingButton_UISprite = GameObject.Find("Kingbg").GetComponent<UISprite>();
        ColorButton_UISprite = GameObject.Find("Colorbg").GetComponent<UISprite>();
        BottledButton_UISprite = GameObject.Find("Bottledbg").GetComponent<UISprite>();

        // Example: LevelOK 3 gives board_num 4, so buttons 0 to 2 are built in the loop's first
        // branch and index 3 is the new level.
        board_num = levelOkNum + 1;

        // Slot the marker should stand on once the unlock has played; LevelOK 0 maps to slot 1.
        int newestSlot = levelOkNum == 0 ? 1 : levelOkNum;

        // A fresh save still gets two indices: button 0 and the level being unlocked, index 1.
        if (board_num <= 1) {
            board_num = 2;
        }

        //如果玩家当前关卡比已经通关的关卡大时
        if (PlayerPrefs.GetInt("player_now") < newestSlot)
        {
            // The marker is behind the newest slot, so that level's unlock has not played yet;
            // clearing open_over makes the loop hold back the last button so Next_Levels can
            // create it after the walk.
            PlayerPrefs.SetInt("open_over", 0);
            gameController.playerMoveOver = false;
        }

        //按钮状态显示
        for (int i = 0; i < board_num; i++)
        {

            // Every index but the last is a plain button; the last one depends on whether its
            // unlock has already played.
            if (i != board_num - 1)
            {
                GameObject level = (GameObject)Instantiate(Resources.Load("Level_button"));
                level.transform.parent = Level1Panel.transform;
                level.transform.localScale = new Vector3(1.1f, 1.1f, 1);
                level.GetComponent<Level_button>().init(i);
                // Handing each button the panel's UIDraggablePanel lets drags that start on a
                // button scroll the map.
                level.GetComponent<UIDragPanelContents>().draggablePanel = Level1Panel.GetComponent<UIDraggablePanel>();
                level.name = "Level"+i.ToString();
                Level_arr.Add(level);

            }
            else
            {

                //最后一个如果不是未解锁，也就是打开动画瘫了
                if (PlayerPrefs.GetInt("open_over") == 1)
                {
                    // Unlock already played: the last button is built normally and the marker
                    // effect is respawned on the newest slot, as _Next does right after an unlock.
                    GameObject level = (GameObject)Instantiate(Resources.Load("Level_button"));
                    level.transform.parent = Level1Panel.transform;
                    level.transform.localScale = new Vector3(1.1f, 1.1f, 1);
                    level.GetComponent<Level_button>().init(i);
                    level.GetComponent<UIDragPanelContents>().draggablePanel = Level1Panel.GetComponent<UIDraggablePanel>();
                    level.name = "Level" + i.ToString();
                    Level_arr.Add(level);

                    GameObject levelEffect = GameObject.Instantiate(levelEffectObj, player.transform.position, Quaternion.identity);
                    levelEffect.transform.eulerAngles = new Vector3(55, 0, 0);
                    levelEffect.transform.parent = Level1Panel.transform;
                    levelEffect.transform.localScale = new Vector3(15, 15, 15);
                    levelEffect.transform.localPosition = player_Pos._arr[levelOkNum == 0 ? 1 : levelOkNum] + new Vector3(0, 0, -10);

                    

                }
                else if (PlayerPrefs.GetInt("open_over") == 0)  //如果最后一个未解锁
                {
                    // Unlock still pending: every button built so far and the game buttons are
                    // locked until the walk and unlock in _Next finish.
                    for (int k = 0; k < Level_arr.Count; k++)
                    {
                        Level_arr[k].GetComponent<Collider>().enabled = false;
                    }

                    gameController.set_button_false();

                }

            }
        }

        //玩家位置
        if (levelOkNum == 0)
        {

            // With no level cleared, the marker sits on slot 0 until the first unlock has played,
            // then on slot 1.
            if (PlayerPrefs.GetInt("open_over") == 1)
            {
                Vector3 slotPos = player.GetComponent<player_pos>()._arr[1];
                // The offset of -18, -22.5 matches the target playerMove passes to levelMove, so a
                // placed marker and a walked one end on the same spot.
                player.transform.localPosition = new Vector3(slotPos.x - 18, slotPos.y - 22.5f, -30f);
    
            }
            else
            {
                 Vector3 slotPos = player.GetComponent<player_pos>()._arr[0];
                player.transform.localPosition = new Vector3(slotPos.x - 18, slotPos.y - 22.5f, -30f);
            }
           
        }
        else
        {
            // Once a level is cleared, the saved player_now slot is used directly.
            Vector3 slotPos = player.GetComponent<player_pos>()._arr[PlayerPrefs.GetInt("player_now")];
            player.transform.localPosition = new Vector3(slotPos.x - 18, slotPos.y - 22.5f, -30f);

        }

        // After a level flagged openNext, unless openNext_2 is set, gameController.Levels is
        // called with the following level, capped at maxLevel: loadBoardNum 7 gives 8, while
        // loadBoardNum equal to maxLevel passes itself.
        if (myglobal.openNext && !myglobal.openNext_2 && PlayerPrefs.GetInt("open_over") == 1) {
            int next = (myglobal.loadBoardNum + 1) > myglobal.maxLevel ? myglobal.loadBoardNum:(myglobal.loadBoardNum + 1);
            gameController.Levels(next);
        }
        // Cleared on every Awake, so openNext_2 holds back that call for one scene load only.
        myglobal.openNext_2 = false;




        databg_UISprite = databg.GetComponent<UISprite>();


	}

    /// <summary>
    /// Message handler; the payload is ignored and the tool counts are reread from PlayerPrefs.
    /// </summary>
    private void InitToolsNum(System.Object param)
    {
        toolSetNum();
    }

    void OnDestroy()
    {
        // Removes the same handler added in Awake, so a destroyed controller receives no more tool
        // messages.
        MsgDispatch.RemoveListener((int)GameMsgs.tools_num_change,InitToolsNum);
    }
	
    /// <summary>
    /// Reveals the map: activates Level1Panel, moves setButtonPanel to a fixed far position, pulses
    /// Lifebg, centres the panel on the marker, and after one second lets playerMove walk the
    /// marker.
    /// </summary>
    public void ShowLevelPanel()
    {

        //先显示
        Level1Panel.SetActive(true);

        

        //位置
        float zuob_x = -(player.transform.localPosition.x);
        float zuob_y = -(player.transform.localPosition.y);

        if (zuob_y < -1216)
        {
            zuob_y = -1216;
        }
        else if (zuob_y > -17)
        {
            zuob_y = (-17);
        }

        if (zuob_x > -743)
        {
            zuob_x = (-743);
        }else if (zuob_x < -1748)
        {
            zuob_x = (-1748);
        }
        
        GSTweenExtends.MoveTo(setButtonPanel, new object[]{"position", new Vector3(-1900, -1438, 38),"time",0.5f});

        GSTweenExtends.ScaleTo(GameObject.Find("Lifebg"), new object[]{
			"scale",new Vector3(81f,81f,1f),
			"time",0.7f,
			"LoopType",iTween.LoopType.pingPong,
			"EaseType",iTween.EaseType.linear
		});


        // Centres the map by setting the panel to the negative of the marker's world x and y plus
        // a small fixed offset, keeping the panel's z.
        Level1Panel.transform.position = new Vector3(-player.transform.position.x + 0.6f, (-player.transform.position.y) + 0.5f, Level1Panel.transform.position.z);


        // ShowLevelOK sets isShow and starts playerMove one second later, after the 0.5 s
        // setButtonPanel tween has ended.
        Invoke("ShowLevelOK",1);



    }

    void ShowLevelOK() {
        isShow = true;
        playerMove();
    
    }

    /// <summary>
    /// Returns to the start screen: slides ButtonPanel and Level1Panel 1135 units along x, moves
    /// dataLevel to y 1455 and brings the settings panel back.
    /// </summary>
    public void ShowStart_screen()
    {
        isShow = false;
        GSTweenExtends.MoveTo(ButtonPanel,new object[]{"position",new Vector3(ButtonPanel.transform.localPosition.x + 1135, ButtonPanel.transform.localPosition.y, -38),"time",0.5f});
        GSTweenExtends.MoveTo(Level1Panel, new object[] { "position", new Vector3((Level1Panel.transform.localPosition.x+1135), Level1Panel.transform.localPosition.y), "time", 0.5f });
        GSTweenExtends.MoveTo(dataLevel, new object[] { "position", new Vector3(0, 1455, -150), "time", 0.5f });
        
        ShowSetButtonPanel();
    
    
    }

    public void ShowSetButtonPanel() {
        // Slides the settings panel to the Bottom_Left object's local position and starts an
        // endless ping-pong scale on setButton.
        GSTweenExtends.MoveTo(setButtonPanel,new object[]{"position",GameObject.Find("Bottom_Left").transform.localPosition,"time",1f});

        GSTweenExtends.ScaleTo(setButton,new object[]{
			"scale",new Vector3(4.6f,4.6f,5f),
			"time",1f,
			"EaseType",iTween.EaseType.linear,
			"LoopType","pingPong"
		});

           
    }
	void Update() {
		// While databg is shown, its alpha moves by 0.1 each frame toward 1 for "in" or toward 0
		// for "out"; any other databg_str leaves it as is. Reaching 0 deactivates databg, which
		// also ends this fade until it is shown again.
		if (databg.activeSelf) {
			if (databg_str == "in") {
				if (databg_UISprite.alpha < 1) {
					databg_UISprite.alpha += 0.1f;
				}
			}else if (databg_str == "out") {
				if (databg_UISprite.alpha > 0) {
					databg_UISprite.alpha -= 0.1f;
				}
			}
			
			
			if (databg_UISprite.alpha <= 0) {
				databg.SetActive(false);

			}
		}


       // Keeps _3dCamera in step with the newly unlocked button: if the button moved by (+2, -1)
       // since the last frame, the camera moves by (-2, +1); z is never changed.
       if (curLevelTf != null && _3dCamera != null)
       {
            if (curLevelTf.position != curLevelLastPos) {
            _3dCamera.transform.position -= new Vector3(curLevelTf.position.x - curLevelLastPos.x,curLevelTf.position.y - curLevelLastPos.y,0);
            }
            curLevelLastPos = curLevelTf.position;
       }
       


	}

	/// <summary>
	/// Fade direction read by Update; ShowLevelNumPanel sets it to "in".
	/// </summary>
	public string databg_str = string.Empty;
	/// <summary>
	/// Opens the detail panel for LevelNum. parsexml must run first because targetScore, levelStyle
	/// and the goal counts it fills are read further down.
	/// </summary>
	public void ShowLevelNumPanel(int best_Score,int LevelNum)
	{

        parsexml(LevelNum);

        // Goal widgets start visible and are pared down by level type below.
        _Score_Sprite.enabled = true;
        _one_Sprite.enabled = true;
        oneLabel_Label.enabled = true;
        _two_Sprite.enabled = true;
        twoLabel_Label.enabled = true;
        threeLabel_Label.enabled = false;
        
		toolspr(LevelNum);
		level_sprite(LevelNum);
		// Map buttons stay locked while the panel is open; OutLevelNumPanel unlocks them.
		for (int i = 0; i < Level_arr.Count; i++)
    	{
        	Level_arr[i].GetComponent<Collider>().enabled = false;
    	}

		databg_str = "in";
		databg.SetActive(true);

        // Lives are stored per account under myglobal.Account followed by "life"; a count of 0
        // shows the overTimePanel instead of the details.
        int LifeCount = PlayerPrefs.GetInt(myglobal.Account + "life");

		if(LifeCount != 0) {
            LevelNumLabel.GetComponent<UILabel>().text = LevelNum.ToString();

            // The label shows the best score, or the one-star threshold when the best does not
            // exceed it: with targets 1000;2000;3000, a best of 500 shows 1000 and a best of 2500
            // shows 2500.
            if (best_Score <= targetScore[0])
            {
                Score_Label.text = targetScore[0].ToString();
            }
            else
            {
                Score_Label.text = best_Score.ToString();
            }

            // Stars are picked from the highest threshold down: 2500 against 1000;2000;3000 gives
            // 2 stars, and a best below 1000 makes no Show_Star call.
            if (best_Score >= targetScore[2])
            {
                gameController.Show_Star(3);

            }
            else if (best_Score >= targetScore[1])
            {
                gameController.Show_Star(2);
            }
            else if (best_Score >= targetScore[0])
            {
                gameController.Show_Star(1);
            }

            _level = LevelNum;

            // The panel slides in over 0.8 s; the sound plays at 0.2 s and the tool buttons appear
            // at 0.5 s through ShowLevelNumPanelOver.
            GSTweenExtends.MoveTo(dataLevel, new object[] { "position", new Vector3(0, 35, -150), "time", 0.8f, "EaseType", iTween.EaseType.easeOutBack });
            Invoke("ShowLevelNumPanelOver", 0.5f);
            Invoke("sound_in", 0.2f);

            

            // Hidden even when toolspr just showed them, so they can pop in from
            // ShowLevelNumPanelOver; Continue and OutLevel wait for show_outButton.
            ColorButton.SetActive(false);
            BottledButton.SetActive(false);
            KingButton.SetActive(false);
            Continue.SetActive(false);
            OutLevel.SetActive(false);
            gameController.set_button_false();

            // Collect levels show both goals as "0/N", dropping the second when it is 0 or less;
            // delete levels show only the first sprite with threeLabel; other types hide all goal
            // widgets.
            if (levelStyle == LevelType.collectpass)
            {
                _one_Sprite.spriteName = "teshu3";
                _two_Sprite.spriteName = "teshu1";


                oneLabel_Label.text = "0/" + Hexapod_one.ToString();
                twoLabel_Label.text = "0/" + Hexapod_two.ToString();
                if (Hexapod_two <= 0) {
                    _two_Sprite.enabled = false;
                    twoLabel_Label.enabled = false;
                }
            }
            else if (levelStyle == LevelType.deletepass)
            {
                _one_Sprite.spriteName = "bing2";
                threeLabel_Label.enabled = true;
                oneLabel_Label.enabled = false;
                _two_Sprite.enabled = false;
                twoLabel_Label.enabled = false;

            }
            else
            {
                _Score_Sprite.enabled = false;
                _one_Sprite.enabled = false;
                oneLabel_Label.enabled = false;
                _two_Sprite.enabled = false;
                twoLabel_Label.enabled = false;

            }

		
		} else {

			// No lives: an overTimePanel is spawned under MainPanel and the game buttons are
			// disabled, while the map buttons stay locked from above.
			GameObject overTimePanel = (GameObject)Instantiate(Resources.Load("overTimePanel"));
			overTimePanel.transform.parent = GameObject.Find("MainPanel").transform;
			overTimePanel.transform.localPosition = new Vector3(0,800f,0);
			overTimePanel.transform.localScale = new Vector3(1f,1f,1f);


            gameController.set_button_false();
		}
	}

	/// <summary>
	/// Picks the heading sprite by level band: 10 or less uses zi001, 11-20 zi002, then bands of 15
	/// (21-35 through 81-95) up to zi007, and 96 or more zi008; level 42 gets zi004. Size and
	/// position are reset the same way whichever sprite is chosen.
	/// </summary>
	void level_sprite(int boardNumber) {

		if (boardNumber < 11) {
			levelSprite.spriteName = "zi001";
		}else if (boardNumber > 10 && boardNumber < 21) {
			levelSprite.spriteName = "zi002";
		}else if (boardNumber > 20 && boardNumber < 36) {
			levelSprite.spriteName = "zi003";
		}else if (boardNumber > 35 && boardNumber < 51) {
			levelSprite.spriteName = "zi004";
		}else if (boardNumber > 50 && boardNumber < 66) {
			levelSprite.spriteName = "zi005";
		}else if (boardNumber > 65 && boardNumber < 81) {
			levelSprite.spriteName = "zi006";
		}else if (boardNumber > 80 && boardNumber < 96) {
			levelSprite.spriteName = "zi007";
		}else if (boardNumber > 95) {
			levelSprite.spriteName = "zi008";
		}
		levelSprite.transform.localScale = new Vector3(103f,36.5f,1);
		levelSprite.transform.localPosition = new Vector3(-54.8f,273.4f,-0.85f);
	}

	void sound_in() {
		Sound_in.GetComponent<AudioSource>().Play();
	}



    /// <summary>
    /// Second step of the reveal: level 1 gets dark, unclickable tool buttons and other levels
    /// clickable ones; the three are then scaled in with growing delays, and KingButton's tween
    /// chains on to show_outButton.
    /// </summary>
    void ShowLevelNumPanelOver()
    {
        if (_level == 1)
        {
            BottledButton.GetComponent<Collider>().enabled = false;
            KingButton.GetComponent<Collider>().enabled = false;
            ColorButton.GetComponent<Collider>().enabled = false;

            KingButton_UISprite.spriteName = "Dark_King";
            ColorButton_UISprite.spriteName = "Dark_Color";
            BottledButton_UISprite.spriteName = "Dark_Bottled";
        }
        else
        {
            ColorButton.GetComponent<Collider>().enabled = true;
            KingButton.GetComponent<Collider>().enabled = true;
            BottledButton.GetComponent<Collider>().enabled = true;

            KingButton_UISprite.spriteName = "King";
            ColorButton_UISprite.spriteName = "Color";
            BottledButton_UISprite.spriteName = "Bottled";
        }

        
        BottledButton.SetActive(true);
        KingButton.SetActive(true);
        ColorButton.SetActive(true);
        
        GSTweenExtends.ScaleTo(ColorButton, new object[] { "scale", new Vector3(0.77f, 0.77f, 0.77f), "time", 0.5f,"EaseType",iTween.EaseType.easeOutBack});
        GSTweenExtends.ScaleTo(BottledButton, new object[] { "scale", new Vector3(0.77f, 0.77f, 0.77f), "time", 0.4f,"delay",0.03f,"EaseType",iTween.EaseType.easeOutBack});
        GSTweenExtends.ScaleTo(KingButton, new object[] { "scale", new Vector3(0.77f, 0.77f, 0.77f), "time", 0.2f,"delay",0.08f,"EaseType",iTween.EaseType.easeOutBack ,"oncomplete", "show_outButton", "oncompletetarget", gameObject});

    
        
    }

    /// <summary>
    /// Third step: OutLevel and Continue pop in, and Continue's tween chains on to _ContinueEffect.
    /// </summary>
    void show_outButton() {
        OutLevel.SetActive(true);
        GSTweenExtends.ScaleTo(OutLevel, new object[] { "scale", new Vector3(0.9f, 0.9f, 0f), "time", 0.3f, "EaseType", iTween.EaseType.easeOutBack });

        Continue.SetActive(true);
        GSTweenExtends.ScaleTo(Continue, new object[] { "scale", new Vector3(0.9f, 0.9f, 0f), "time", 0.3f, "EaseType", iTween.EaseType.easeOutBack ,"oncomplete", "_ContinueEffect", "oncompletetarget", gameObject});

    }

    /// <summary>
    /// Last step: Continue and OutLevel pulse between sizes with endless ping-pong loops.
    /// </summary>
    void _ContinueEffect() {
        GSTweenExtends.ScaleTo(Continue, new object[] { "scale", new Vector3(0.88f, 0.92f, 0f), "time", 1.5f, "LoopType", "pingPong", "EaseType", iTween.EaseType.easeInOutSine });

        GSTweenExtends.ScaleTo(OutLevel, new object[] { "scale", new Vector3(0.88f, 0.92f, 0f), "time", 1.5f, "LoopType", "pingPong", "EaseType", iTween.EaseType.easeInOutSine }); 
    
    }



    /// <summary>
    /// Reads Resources/Data/&lt;boardNumber&gt; as XML with a root named datas; only a child named
    /// level is used. Its type attribute becomes levelStyle, targetscore gives the three star
    /// thresholds such as "1000;2000;3000", and collect gives the goal counts.
    /// </summary>
    void parsexml(int boardNumber)
    {
        TextAsset tAsset = (TextAsset)Resources.Load("Data/" + boardNumber.ToString());
        if (tAsset == null)
        {
            Debug.LogError("Failed to load the board file!");
        }

        StringReader stringReader = new StringReader(tAsset.text);

        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.Load(stringReader);
        XmlNode node = xmlDoc.SelectSingleNode("datas");
        if (node != null)
        {
            XmlNodeList nodelist = node.ChildNodes;
            foreach (XmlNode n in nodelist)
            {
                XmlElement xe = (XmlElement)n;
                switch (xe.Name)
                {
                    case "level":
                        {
                            levelStyle = (LevelType)int.Parse(xe.GetAttribute("type"));
                            string str_score = xe.GetAttribute("targetscore");
                            // Empty entries are dropped, so "1000;;2000;3000;" still yields three
                            // values; fewer than three makes the indexing below throw.
                            string[] _score = str_score.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                            targetScore[0] = int.Parse(_score[0]);
                            targetScore[1] = int.Parse(_score[1]);
                            targetScore[2] = int.Parse(_score[2]);

                            string str_data = xe.GetAttribute("collect");
                            // collect starts with a count N, followed by N goal values. At most 10
                            // fit in goals. Only the first two are kept, and unlisted ones
                            // stay 0; "1;12" gives Hexapod_one 12 and Hexapod_two 0.
                            string [] _data = str_data.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                            int goalCount = int.Parse(_data[0]);

                            int[] goals = new int[10];
                            for (int i = 0; i < goalCount;i++ )
                            {

                                goals[i] = int.Parse(_data[i + 1]);
                            }

                            Hexapod_one = goals[0];
                            Hexapod_two = goals[1];

                        }
                        break;



                }
            }
        }





        tAsset = null;
        stringReader = null;



    }

    /// <summary>
    /// Shows each tool's saved count from PlayerPrefs: 0 or less switches to the shuzi01 background
    /// with a blank label, otherwise shuzi0 with the number. The tool buttons are hidden on level 1
    /// and shown on any other level.
    /// </summary>
    public void toolspr(int LevelNum) {

        if (PlayerPrefs.GetInt("King_num") <= 0)
        {
            King_num_bg_spr.spriteName = "shuzi01";

            King_num_bg.transform.localScale = new Vector3(55.75832f, 54.16524f, 1);
            King_num_La.text = " ";
        }
        else
        {
            King_num_bg_spr.spriteName = "shuzi0";
            King_num_bg.transform.localScale = new Vector3(55.75832f, 54.16524f, 1);
            King_num_La.text = PlayerPrefs.GetInt("King_num").ToString();
        }

        if (PlayerPrefs.GetInt("Color_num") <= 0)
        {
            Color_num_bg_spr.spriteName = "shuzi01";

            Color_num_bg.transform.localScale = new Vector3(55.75832f, 54.16524f, 1);
            Color_num_La.text = " ";
        }
        else
        {
            Color_num_bg_spr.spriteName = "shuzi0";
            Color_num_bg.transform.localScale = new Vector3(55.75832f, 54.16524f, 1);
            Color_num_La.text = PlayerPrefs.GetInt("Color_num").ToString();
        }

        if (PlayerPrefs.GetInt("Bottled_num") <= 0)
        {
            Bottled_num_bg_spr.spriteName = "shuzi01";

            Bottled_num_bg.transform.localScale = new Vector3(55.75832f, 54.16524f, 1);
            Bottled_num_La.text = " ";
        }
        else
        {
            Bottled_num_bg_spr.spriteName = "shuzi0";
            Bottled_num_bg.transform.localScale = new Vector3(55.75832f, 54.16524f, 1);
            Bottled_num_La.text = PlayerPrefs.GetInt("Bottled_num").ToString();
        }


        if (LevelNum == 1)
        {
            BottledButton.SetActive(false);
            KingButton.SetActive(false);
            ColorButton.SetActive(false);
        }
        else
        {
            BottledButton.SetActive(true);
            KingButton.SetActive(true);
            ColorButton.SetActive(true);
    		
        }
	
	
    }


    /// <summary>
    /// Same count display as toolspr, without touching button visibility; run from the
    /// tools_num_change message so counts refresh while a panel is open.
    /// </summary>
    void toolSetNum()
    { 
        if (PlayerPrefs.GetInt("King_num") <= 0)
        {
            King_num_bg_spr.spriteName = "shuzi01";

            King_num_bg.transform.localScale = new Vector3(55.75832f, 54.16524f, 1);
            King_num_La.text = " ";
        }
        else
        {
            King_num_bg_spr.spriteName = "shuzi0";
            King_num_bg.transform.localScale = new Vector3(55.75832f, 54.16524f, 1);
            King_num_La.text = PlayerPrefs.GetInt("King_num").ToString();
        }

        if (PlayerPrefs.GetInt("Color_num") <= 0)
        {
            Color_num_bg_spr.spriteName = "shuzi01";

            Color_num_bg.transform.localScale = new Vector3(55.75832f, 54.16524f, 1);
            Color_num_La.text = " ";
        }
        else
        {
            Color_num_bg_spr.spriteName = "shuzi0";
            Color_num_bg.transform.localScale = new Vector3(55.75832f, 54.16524f, 1);
            Color_num_La.text = PlayerPrefs.GetInt("Color_num").ToString();
        }

        if (PlayerPrefs.GetInt("Bottled_num") <= 0)
        {
            Bottled_num_bg_spr.spriteName = "shuzi01";

            Bottled_num_bg.transform.localScale = new Vector3(55.75832f, 54.16524f, 1);
            Bottled_num_La.text = " ";
        }
        else
        {
            Bottled_num_bg_spr.spriteName = "shuzi0";
            Bottled_num_bg.transform.localScale = new Vector3(55.75832f, 54.16524f, 1);
            Bottled_num_La.text = PlayerPrefs.GetInt("Bottled_num").ToString();
        }




    
    
    
    
    }


    /// <summary>
    /// Closes the detail panel: unlocks the map buttons, shrinks the panel's buttons, slides
    /// dataLevel to y 670 and re-enables the game buttons. With reTool, each tool whose isX_Click
    /// flag is false gets its gameController click handler called.
    /// </summary>
    public void OutLevelNumPanel(bool reTool)
    {
        for (int i = 0; i < Level_arr.Count; i++)
        {
            Level_arr[i].GetComponent<Collider>().enabled = true;
        }

        //退出时，恢复工具
        if (reTool) {
            if (!gameController.isBottled_Click)
            {
                gameController.Bottled_Click();
            }

            if (!gameController.isColor_Click)
            {
                gameController.Color_Click();
            }

            if (!gameController.isKing_Click)
            {
                gameController.King_Click();
            }
        }
        

        GSTweenExtends.ScaleTo(ColorButton, new object[] { "scale", new Vector3(0.3f, 0.3f, 0.3f), "time", 0.3f });
        GSTweenExtends.ScaleTo(BottledButton, new object[] { "scale", new Vector3(0.3f, 0.3f, 0.3f), "time", 0.3f });
        GSTweenExtends.ScaleTo(KingButton, new object[] { "scale", new Vector3(0.3f, 0.3f, 0.3f), "time", 0.3f });
        GSTweenExtends.ScaleTo(Continue, new object[] { "scale", new Vector3(0.2f, 0.2f, 0f), "time", 0.3f });
        GSTweenExtends.ScaleTo(OutLevel, new object[] { "scale", new Vector3(0.35f, 0.35f, 0f), "time", 0.3f });
        GSTweenExtends.MoveTo(dataLevel, new object[] { "position", new Vector3(0, 670, -150), "time", 0.5f });
        gameController.set_button_true();

    }

    void dateLevel_audio()
    {
        dataLevel.GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Both only swap the sound button's sprite; no audio is changed here.
    /// </summary>
    public void soundOut()
    {
        soundButton.spriteName = "soundOff";
    }
    public void soundStart()
    {
        soundButton.spriteName = "soundOn";
    }
    void sound_MoveOver()
    {

        sound_Move.GetComponent<AudioSource>().Stop();
    }

    void playerMove()
    {
        int playerNow = PlayerPrefs.GetInt("player_now");

        // A fresh save walks the marker to slot 1. Otherwise it walks to LevelOK, the newest
        // unlocked level, with 0 standing for slot 1 as in Awake, matching board_num - 1.
        if (playerNow == 0)
        {
            targetSlot = 1;

        }
        else
        {
            targetSlot = levelOkNum;

            // Only reached when LevelOK is 0, which turns it into slot 1.
            if (targetSlot < 1) {
                targetSlot = levelOkNum + 1;
            }
            
        }

        // The walk runs only when the marker is behind the target, and player_now is saved at
        // once, before the tween ends. Example: player_now 3 and LevelOK 5 walk to slot 5 and
        // store 5; if player_now is already 5, nothing moves and Next_Levels never runs.
        if (playerNow < targetSlot)
        {
            Vector3 slotPos = player_Pos._arr[targetSlot];

            levelMove(slotPos.x - 18, slotPos.y - 22.5f, 0);
            PlayerPrefs.SetInt("player_now", targetSlot);
        }




    }


    /// <summary>
    /// Locks the map, tweens the marker to (x, y, -33) over one second and plays the move sound;
    /// the tween's completion calls Next_Levels with _num.
    /// </summary>
    void levelMove(float x, float y, int _num){
        for (int i = 0; i < Level_arr.Count; i++)
        {
            Level_arr[i].GetComponent<Collider>().enabled = false;
        }
        GSTweenExtends.MoveTo(player,new object[]{"position",new Vector3(x, y, -33),"time",1f,"EaseType",iTween.EaseType.linear,"oncomplete", "Next_Levels", "oncompleteparams",_num,"oncompletetarget",gameObject});
        sound_Move.GetComponent<AudioSource>().Play();

    }

    /// <summary>
    /// Stops the move sound and, if the unlock has not played, builds the button for index
    /// board_num - 1 at scale 0 with its collider off, plays the open effect and sound at its spot,
    /// and bounces it to full size before _Next. open_over is set to 1 at once, so the next Awake
    /// builds this button normally.
    /// </summary>
    private void Next_Levels(int tmp_num)
    {
        sound_Move.GetComponent<AudioSource>().Stop();

        
        //生成新的关卡
        if (PlayerPrefs.GetInt("open_over") == 0)
        {

            GameObject level = (GameObject)Instantiate(Resources.Load("Level_button"));
            level.transform.parent = Level1Panel.transform;
            level.transform.localScale = new Vector3(0, 0, 0);
            level.GetComponent<Level_button>().init(board_num - 1);
            level.GetComponent<UIDragPanelContents>().draggablePanel = Level1Panel.GetComponent<UIDraggablePanel>();
            level.name = "Level" + (board_num - 1).ToString();
            Level_arr.Add(level);
            level.GetComponent<Collider>().enabled = false;

            // The effect anchor takes the new button's x and y with a fixed z.
            levelOpenEffectObj.transform.position = new Vector3(level.transform.position.x,level.transform.position.y,-11.11111f);
            
            // From here Update shifts _3dCamera whenever this button moves.
            curLevelTf = level.transform;
            curLevelLastPos = level.transform.position;


            GameObject _effect = GameObject.Instantiate(levelOpenEffect, levelOpenEffectObj.transform.position, levelOpenEffect.transform.rotation);
            _effect.transform.parent = levelOpenEffectObj.transform;
            _effect.transform.localScale = levelOpenEffect.transform.localScale;
            _effect.transform.localRotation = levelOpenEffect.transform.localRotation;
            // Only the effect root and its direct children get the layer; deeper descendants keep
            // theirs.
            _effect.layer = EfffectLayerNum;


            for (int _i = 0; _i < _effect.transform.childCount;_i++ )
            {
                GameObject child = _effect.transform.GetChild(_i).gameObject;
                if (child != null)
                {
                    child.layer = EfffectLayerNum;
                }
            }

            Camera.main.GetComponent<AudioSource>().PlayOneShot(levelOpenAudio);

            GSTweenExtends.ScaleTo(level, new object[]{
                "scale",new Vector3(1.1f, 1.1f, 1f),
                "time",1f,
                "delay",0.3f,
                "easetype",iTween.EaseType.easeOutBounce,
                "oncomplete", "_Next",
                "oncompletetarget",gameObject
            });

            PlayerPrefs.SetInt("open_over", 1);
        }


    }

    /// <summary>
    /// Spawns the marker effect on the newest slot (slot 1 when LevelOK is 0), as Awake does once
    /// an unlock has played. With openNext set, gameController.Levels is called with LevelOK (at
    /// least 1) and playerMoveOver is set; otherwise the map and game buttons are unlocked.
    /// </summary>
    private void _Next() {
        //播放特效

        GameObject levelEffect = GameObject.Instantiate(levelEffectObj, player.transform.position, Quaternion.identity);
        levelEffect.transform.eulerAngles = new Vector3(55, 0, 0);
        levelEffect.transform.parent = Level1Panel.transform;
        levelEffect.transform.localScale = new Vector3(15, 15, 15);
        Transform trans = levelEffect.transform;
        Vector3 _pos = player_Pos._arr[levelOkNum == 0 ? 1 : levelOkNum] + new Vector3(0, 0, -10);
        levelEffect.transform.localPosition = _pos;
        trans.localPosition = _pos;

        if (myglobal.openNext)
        {
            int next = levelOkNum < 1 ? 1 : levelOkNum;
            gameController.Levels(next);
            gameController.playerMoveOver = true;
        }
        else
        {
            for (int i = 0; i < Level_arr.Count; i++)
            {
                Level_arr[i].GetComponent<Collider>().enabled = true;
            }
            gameController.set_button_true();
        }


    }

    /// <summary>
    /// Sets every map button's collider to flags.
    /// </summary>
    public void setBtnVaild(bool flags)
    {
        for (int i = 0; i < Level_arr.Count; i++)
        {
            if (flags)
            {
                Level_arr[i].GetComponent<Collider>().enabled = true;
            }
            else {
                Level_arr[i].GetComponent<Collider>().enabled = false;
            }
        }
    }
   


















}
