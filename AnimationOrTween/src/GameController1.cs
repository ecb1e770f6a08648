/*
 * Runs the in-game UI of a board level: a settings menu with sound, help pages, pause and exit;
 * the bomb, brush, exchange and extra-move tools; the result-screen buttons that return to the
 * map; and network-error and coin-award popups. Tool buttons set shared static mode flags
 * (BombOpen, openBrush, openExchange), raise the tool bar, and send a request through MsgDispatch.
 * Replies come back through ParseMsg, which updates PlayerPrefs counts and calls into Board to
 * apply the tool. The isUseProp and _start_tool flags allow one request at a time, and a
 * four-second timeout clears them. Awake registers four listeners and OnDestroy removes the same
 * four. The first Update records the tool panel's resting position, which _moveBar and _returnBar
 * depend on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.Linq;
using LitJson;
using ZalvaNo;
/// <summary>
/// Unity component that holds inspector-assigned scene objects and handles the UI events of the
/// level scene; most handlers are private methods reached by name from tweens, Invoke, coroutines
/// or UI messages.
/// </summary>
public	class	GameController1:	MonoBehaviour
{
		
		/// <summary>
		/// Settings background: Set_Click grows it to scale 374 when opening, and setPanelOut
		/// shrinks it back to 193 when closing.
		/// </summary>
		public	GameObject	SetPanel;
		public	GameObject	SetButton;
		/// <summary>
		/// Shown while the settings menu is open; setPanelOver hides it again once the closing
		/// animation ends.
		/// </summary>
		public	GameObject	setSprite;
		public UISprite soundButton_Bg;
		
		public	Board	board;
		
		/// <summary>
		/// Tool bar: _moveBar activates it and pops it to scale 0.7; _returnBar shrinks it to 0.1
		/// and active_toolPanel then deactivates it.
		/// </summary>
		public	GameObject	_toolPanel;
		/// <summary>
		/// Button that confirms a tool; SetBtnState(true) hides it while a server request is
		/// pending.
		/// </summary>
		public	GameObject	start_toolButton;
		public	GameObject	stop_toolButton;
		/// <summary>
		/// Destroyed in Start and set to null, so nothing later in this class may use it.
		/// </summary>
		public	GameObject	box;
		
		/// <summary>
		/// These four buttons pop to scale 1.2 in setPanelShow and shrink to 0.01 when Set_Click
		/// closes the menu; setPanelOut then deactivates them.
		/// </summary>
		public	GameObject	soundButton;
		public	GameObject	stopButton;
		public	GameObject	exitButton;
		public	GameObject	explainButton;
		/// <summary>
		/// The inspector values of these four pages are replaced by the children of each new
		/// explainPanel instance in explain_Click.
		/// </summary>
		public	GameObject	explain_one;
		public	GameObject	explain_two;
		public	GameObject	explain_three;
		public	GameObject	explain_four;
		public	GameObject	loading;
		public	UIControllerGame 		UIController_Game;
		
		/// <summary>
		/// True means the next Set_Click opens the settings menu; false means it closes it.
		/// </summary>
		public	bool	SetClick	=	true;
		
		private  int _row;
		private  int _column;
		
		/// <summary>
		/// True while play is not paused by stop_Click; each stop_Click call flips it and sets
		/// board.timeStop to the same new value.
		/// </summary>
		public	bool	stop_Bool	=	true	;
		
		
		/// <summary>
		/// Its collider is disabled while the settings open/close tweens run and enabled again when
		/// they finish, so a second click cannot start an overlapping tween.
		/// </summary>
		public	GameObject	setShowOver;
		
		/// <summary>
		/// UI width in the 800-high design space, computed in Start; it stretches tool_Light
		/// horizontally.
		/// </summary>
		private float mUIWith;
		
		/// <summary>
		/// False until the first Update, which captures the tool panel position and shows the
		/// settings panel once.
		/// </summary>
		private bool	showPanel;
		
		/// <summary>
		/// While true, Update fades addMove_UIPanel by 0.04 alpha per frame; it turns off when
		/// alpha reaches zero.
		/// </summary>
		private bool addMove_Aph;
		
		
		private UIPanel		addMove_UIPanel;

		/// <summary>
		/// One-shot guard for the result-screen buttons: Return_Click, Next_Click and Level_Click
		/// each run only while it is true, and then set it to false.
		/// </summary>
		private bool resultButton = true;
		
		public	Camera	_camera;
		
		/// <summary>
		/// Instance created by BrivaNia_Click and destroyed by Des_Brivania.
		/// </summary>
		private GameObject BrivaNia;
		
		/// <summary>
		/// Current help page, 1 to 4; explain_Click resets it to 1 and nextExplain advances it,
		/// wrapping back to 1 after page 4.
		/// </summary>
		private	int	explainPage	=	1;
		
		public	bool	Win;
		
		/// <summary>
		/// When false while Board.BombOpen is true, Update calls Bomb_Click once and sets this back
		/// to true.
		/// </summary>
		internal static bool	bombover	=	true;
		
		/// <summary>
		/// Mirrors Board.BombOpen for this class; Bomb_Click, outBombPanel and stop_tool set both
		/// together.
		/// </summary>
		internal static bool	BombOpen;
		
		/// <summary>
		/// Grid cell of the highlighted piece; tool_Effect spawns the fireworks there half a second
		/// after a tool opens.
		/// </summary>
		private int	tool_Effect_x;
		private int	tool_Effect_y;
	
		/// <summary>
		/// Scene instance of "addMoveButton(Clone)", looked up when extra moves are applied;
		/// desMove destroys it.
		/// </summary>
		private GameObject addMoveButton;

		public GameObject addMoveEffect;

		public GameObject PrompaddMoveEffect;

		/// <summary>
		/// Destroyed by desMove when it is set.
		/// </summary>
		private GameObject _addMoveEffect;

		/// <summary>
		/// Set by addMoveToAdvert.
		/// </summary>
		public bool isAddMoveWithMoveOver;//是否是在moveoverpanel面板购买步数
		
		/// <summary>
		/// These static mode flags allow one tool mode at a time: each tool click opens its mode
		/// only while its own flag is false, and _moveBar chooses the icon with bomb first, then
		/// brush, then exchange.
		/// </summary>
		public	static	bool	openBrush;
		
		public	GameObject	Brush_spr;
		
		public	static	bool openExchange;

		/// <summary>
		/// Set to true whenever a tool highlights a random candidate piece.
		/// </summary>
		public bool	istool_piece;

		public GameObject tool_Light;

		/// <summary>
		/// Resting local position of the "ToolPanel" object, captured in the first Update; _moveBar
		/// raises the panel from it and _returnBar moves it back.
		/// </summary>
		private float toolPanel_x;
		private float toolPanel_y;
		 

		/// <summary>
		/// True between _moveBar and _returnBar.
		/// </summary>
		public bool openTool;


		/// <summary>
		/// Blocks a second start_tool in the same tool session; _moveBar and BtnSetAct clear it,
		/// and stop_tool sets it.
		/// </summary>
		private bool _start_tool = false;
		/// <summary>
		/// True from SendMsg until ParseMsg finishes or RequestTimedOut fires; SendMsg drops any
		/// request made while it is true.
		/// </summary>
		private bool isUseProp = false;
		/// <summary>
		/// Target cell stored by _tool and used when the server approves a bomb (board.BombTool) or
		/// a brush (board.brushTool).
		/// </summary>
		private int _tool_x;
		private int _tool_y;
		private bool	isbuy	=	false;
		
		/// <summary>
		/// Request type from the last network-error message; ReRequestMsg resends it only when it
		/// is LEVEL_RANK or PASS_LEVEL.
		/// </summary>
		private SeverInfo.MsgType mRequesetType = SeverInfo.MsgType.READ_LEVEL;
		
		public GameObject	buy_label;
		
		/// <summary>
		/// Re-entry guard shared by outBombPanel and the store_*_buy methods.
		/// </summary>
		public bool isStoreClick = false;
		
		private bool isPrompt_addMove_buy = false;
		
		private string buy_id = string.Empty;
		
		private bool returnBuy = false;
		
		public GameObject tipsPanel;//异常弹窗
		
		public GameObject awardTipsPanel;//奖励弹窗
		
		public UILabel tipsText;//文本
		public UILabel btnText;//按钮文本
		
		private static Dictionary<string, int> cp;
	
		/// <summary>
		/// Listeners are added here and removed in OnDestroy with the same delegates, so a
		/// destroyed controller gets no more dispatches.
		/// </summary>
		void Awake()
		{
				MsgDispatch.AddListener(MsgEnum.MSG_GOODS_CONVERT, CovertProp);//金币兑换
				MsgDispatch.AddListener(MsgEnum.ET_HttpRequestOnIxdaNix, ParseMsg);//解析名为服务器请求
				MsgDispatch.AddListener(MsgEnum.MSG_NETWORK_ANOMALY, NetAnomaly);//网络异常提示
				MsgDispatch.AddListener("GC1_awardCoin1000Callback",AwardCoin1000Msg);//奖励金币	
		}

		// Use this for initialization
		void	Start ()
		{
				// Scales the error popup by the global UI factor, so it keeps its size across
				// screen adaptations.
				tipsPanel.transform.localScale = tipsPanel.transform.localScale * myglobal.mUIFactor;
				
				// Moves the tool bar down by the device offset when the iPhone X layout is
				// detected.
				if(myglobal.IsIPhoneX())
				{
						_toolPanel.transform.localPosition = new Vector3(_toolPanel.transform.localPosition.x,_toolPanel.transform.localPosition.y - myglobal.GetIphoneXOffect(1),_toolPanel.transform.localPosition.z);
				}
				
				// Keeps the screen from dimming or sleeping during play.
				Screen.sleepTimeout	=	SleepTimeout.NeverSleep;
				
				// Static fields keep their values across scene loads, so the tool-mode flags are
				// reset here for each new level.
				BombOpen = false;
				
				resultButton = true;
				
				openExchange = false;
				
				openBrush = false;
		
				BombOpen	=	false;
				
				// Hides, then destroys the box object and clears the reference.
				box.SetActive(false);
				
				Destroy(box);
				
				box	=	null;

				
				// Screen height is mapped to the 1280-to-800 design ratio. For a 720x1280 screen:
				// 1280*800/1280 = 800, width = 720/800 = 0.9, so mUIWith is 0.9.
				float screenHeight = Screen.height * 800 / 1280F;
				float width= Screen.width / screenHeight ;//这个width可以理解为适配模式下的UI宽度
				mUIWith = width * 1f;//mUIWith是我们在iphone手机下看到的NGUI面板宽度，可以认为是ngui panel-------------
				
				// Stretches the light bar to the UI width plus 38. With an x scale of 100 and
				// mUIWith 0.9, the new x is 128.
				tool_Light.transform.localScale = new Vector3( tool_Light.transform.localScale.x * mUIWith +38 , tool_Light.transform.localScale.y , tool_Light.transform.localScale.z);
				
				// Calls Recieve.WatchAdvert with the key "GC1_banner".
				Recieve.WatchAdvert("GC1_banner");
		}
		
		void OnDestroy ()
		{
				MsgDispatch.RemoveListener(MsgEnum.MSG_GOODS_CONVERT, CovertProp);
				MsgDispatch.RemoveListener(MsgEnum.ET_HttpRequestOnIxdaNix, ParseMsg);
				MsgDispatch.RemoveListener(MsgEnum.MSG_NETWORK_ANOMALY, NetAnomaly);
				MsgDispatch.RemoveListener("GC1_awardCoin1000Callback",AwardCoin1000Msg);//奖励金币
		}
		
		/// <summary>
		/// Handles MSG_GOODS_CONVERT, which the store_*_buy methods send with a PlayerPrefs-style
		/// key. It maps that key to a prop id and dispatches a PROPS_CONVERT request through
		/// SHOW_UI_TIPS; the reply is handled in ParseMsg under the same type. An unknown key
		/// leaves props_id at its default and is still sent.
		/// </summary>
		private void CovertProp(object param)
		{
				myglobal.GLlog("GameController1金币兑换！！！ "+param);
				
				
				if(param == null)
				{
						return;
				}
				
				SeverInfo.MsgData Data = new SeverInfo.MsgData();
				
				
				switch(param.ToString()){
						case	"addMove_num":
								Data.props_id	=	SeverInfo.MsgProps.addMove;
								break;
						case	"Color_num":
								Data.props_id	=	SeverInfo.MsgProps.color;
								break;
						case	"zhadantang":
								Data.props_id	=	SeverInfo.MsgProps.bomb;
								break;
						case	"Exchange_num":
								Data.props_id	=	SeverInfo.MsgProps.change;
								break;
						case	"Bottled_num":
								Data.props_id	=	SeverInfo.MsgProps.full;
								break;
						case	"King_num":
								Data.props_id	=	SeverInfo.MsgProps.king;
								break;
						case	"Brush_num1":
								Data.props_id	=	SeverInfo.MsgProps.brush;
								break;
						case	"Life":
								Data.props_id	=	SeverInfo.MsgProps.life;
								break;
						default:
								break;
				}
				
				Data.type	=	SeverInfo.MsgType.PROPS_CONVERT;
				
				MsgDispatch.SendMsg(MsgEnum.SHOW_UI_TIPS,Data);
		}
		
		/// <summary>
		/// Receives the server reply messages. The cast to SeverData throws if another type is
		/// dispatched. Each branch reads jd["data"], updates PlayerPrefs or applies a tool. The
		/// final line clears isUseProp, but the early returns on a missing "data" node skip it, so
		/// the four-second RequestTimedOut is what clears the flag in that case.
		/// </summary>
		private	void	ParseMsg(object param)
		{
				if(param == null)
				{
						return;
				}
					
				SeverInfo.SeverData serverData = (SeverInfo.SeverData)param;
				
				switch(serverData.type)
				{
						// Coin award reply: opens the award popup and stores the new total_gold as
						// the local coin balance.
						case SeverInfo.MsgType.PROPS_COINSAWARD:
								if(serverData.jd!=null)
								{
										if(serverData.jd["data"]==null){return;}
										if(serverData.jd["data"]["total_gold"] !=null)
										{
												awardTipsPanel.SetActive(true);
												PlayerPrefs.SetInt("coinNum",(int)serverData.jd["data"]["total_gold"]);
												
										}

								}
								break;
						// Conversion reply. When num > 0, the new count is stored under the prop's
						// key for change, brush, bomb and addMove only. The coin total is then
						// refreshed, the buy panel is closed, and the setlife message is sent.
						case SeverInfo.MsgType.PROPS_CONVERT:
								if(serverData.jd!=null)
								{
										if(serverData.jd["data"]==null){return;}
										if(serverData.jd["data"]["num"] !=null && (int)serverData.jd["data"]["num"]>0)
										{
												switch((int)serverData.jd["data"]["props_id"])
												{
														case SeverInfo.MsgProps.change:
																PlayerPrefs.SetInt("Exchange_num",(int)serverData.jd["data"]["num"]);
																break;
														case SeverInfo.MsgProps.brush:
																PlayerPrefs.SetInt("Brush_num",(int)serverData.jd["data"]["num"]);
																break;
														case SeverInfo.MsgProps.bomb:
																PlayerPrefs.SetInt("Bomb_num",(int)serverData.jd["data"]["num"]);
																break;
														case SeverInfo.MsgProps.addMove:
																PlayerPrefs.SetInt("addMove_num",(int)serverData.jd["data"]["num"]);
																break;
												}
												PlayerPrefs.SetInt("coinNum",(int)serverData.jd["data"]["total_gold"]);
												UIController_Game.out_BoyBomb();
												
												
												MsgDispatch.SendMsg(MsgEnum.ET_HttpRequestOnIxdaNix_setlife, null);//更新版心图标
										}
								}
								break;
						// Deduct reply. msg, when present, carries the prop id and reaches
						// SetTools as pId. Without it pId is 0, so the addMove fallback in
						// SetTools runs only when msg names addMove.
						case SeverInfo.MsgType.PROPS_DEDUCT:
								if(serverData.jd!=null)
								{
										if(serverData.msg !=null)
										{
												SetTools(serverData.jd,Convert.ToInt32(serverData.msg));
										}else{
												SetTools(serverData.jd,0);
										}
								}
								break;
						// Brush ownership reply. msg == 1 marks the restore request from
						// returnBuy_Click; a null msg comes from SendMsg and applies the brush at
						// _tool_x,_tool_y when one is owned.
						case SeverInfo.MsgType.PROPS_SHOWPROP:
								if(serverData.jd!=null)
								{
										if(serverData.jd["data"]==null){return;}
										if(serverData.jd["data"]["num"] !=null && (int)serverData.jd["data"]["num"]>0)
										{
												if(serverData.msg !=null)
												{
														if(Convert.ToInt32(serverData.msg) == 1)
														{
																buy_label.SetActive(false);
																UIController_Game.returnBuyButton.SetActive(false);
																UIController_Game.BuyButton.SetActive(false);
																UIController_Game.returnBuyLabel.SetActive(true);
														}
												}else{
														board.brushTool(_tool_x,_tool_y);
												}
										}else{//还没有购买
												// Convert.ToInt32 on a null msg returns 0, so a
												// missing brush with no restore flag shows the alert
												// instead of the purchase.
												if(Convert.ToInt32(serverData.msg) == 1)
												{
														store_Brush_buy();
												}else{
														myglobal.Alert("[ff0000]未拥有该道具",-185f,-145f,"zhadanNum");
												}
										}
								}
								
								// Keeps the local brush count in line with the count the server
								// reports.
								if(serverData.jd!=null && serverData.jd["data"]["num"] !=null && (int)serverData.jd["data"]["num"] != PlayerPrefs.GetInt("Brush_num"))
								{
										PlayerPrefs.SetInt("Brush_num",(int)serverData.jd["data"]["num"]);
								}
								break;
				}
				
				isUseProp = false;
		}
		
		/// <summary>
		/// Applies a PROPS_DEDUCT reply. With no "data" node, it shows the server's msg, and for a
		/// failed addMove it opens the buy panel. Otherwise props_id picks the tool, and code == 1
		/// means approved: the bomb goes off at the stored cell, exchange starts on the board, and
		/// addMove adds the moves. The brush never reaches here because it uses PROPS_SHOWPROP.
		/// </summary>
		private void SetTools(JsonData data,int pId)
		{
				if(data["data"] == null)
				{
						myglobal.Alert("[ff0000]"+data["msg"],-185f,-145f,"zhadanNum");
						
						if(pId == SeverInfo.MsgProps.addMove)
						{
								CheckaddMoveNum(false);
						}
						
						return;
				}
				
				
				switch((int)data["data"]["props_id"])
				{
						case	SeverInfo.MsgProps.bomb:
								if(data["code"] !=null && (int)data["code"] == 1)
								{
										board.BombTool(_tool_x, _tool_y);
										myglobal.GLlogError(111);
								}else{
										myglobal.Alert("[ff0000]"+data["msg"],-185f,-145f,"zhadanNum");
								}
								break;
						case	SeverInfo.MsgProps.change:
								if(data["code"] !=null && (int)data["code"] == 1)
								{
										board.start_Exchange();
								}else{
										myglobal.Alert("[ff0000]"+data["msg"],-185f,-145f,"zhadanNum");
								}
								break;
						case	SeverInfo.MsgProps.addMove:
								if(data["code"] !=null && (int)data["code"] == 1)
								{
										CheckaddMoveNum(true);//增加步数
								}else{
										myglobal.Alert("[ff0000]"+data["msg"],-185f,-145f,"zhadanNum");
								}
								break;
				}
		}
		
		// Update is called once per frame
		private	void	Update ()
		{
				
				
				if(addMove_Aph == true){
						// Fading from alpha 1 at 0.04 per frame takes 25 frames.
						addMove_UIPanel.alpha-=0.04f;
						if(addMove_UIPanel.alpha <= 0){
								addMove_Aph = false;
						}
				}
				
				
				
				if(!showPanel)
				{
						// Runs once: the position captured here is where _returnBar returns the
						// tool panel and the base that _moveBar raises it from.
						GameObject toolpanel = GameObject.Find("ToolPanel");
						toolPanel_x = toolpanel.transform.localPosition.x;
						toolPanel_y = toolpanel.transform.localPosition.y;
						
						UIController_Game.ShowSetPanel();
						showPanel = true;
				}
				
				// Bomb clicks reach Bomb_Click through this flag pair, with bombover cleared
				// elsewhere.
				if(!bombover && Board.BombOpen == true)
				{
						Bomb_Click();
						bombover = true;
				}
		}
		
		/// <summary>
		/// Opens the four-page help: it pauses play if it was running, disables the buttons,
		/// creates the panel under MainPanel, and slides page one in to x = -2705.
		/// </summary>
		private	void	explain_Click()
		{
				if(stop_Bool){
						
						stop_Click();
				}
				UIController_Game.button_set_false();
				
				GameObject	ex	=	(GameObject)Instantiate(Resources.Load("explainPanel"));
				
				ex.transform.parent = GameObject.Find("MainPanel").transform;
				ex.transform.localPosition = new Vector3(2771.598f, 3670.499f, -80f);
				ex.transform.localScale = new Vector3(1,1,1);
				
				explain_one = ex.GetComponent<explainPanel>().Childone();
				explain_two = ex.GetComponent<explainPanel>().Childtwo();
				explain_three = ex.GetComponent<explainPanel>().Childthree();
				explain_four = ex.GetComponent<explainPanel>().Childfour();
				GSTweenExtends.MoveTo(explain_one, new object[]{
						"position",new Vector3(-2705f,-3680f,-550f),
						"time",0.3f,
						"EaseType",iTween.EaseType.linear
				});
				
				board.board_true();
				
				explainPage = 1;
		}
		
		/// <summary>
		/// Each call moves the current page out to x = -1310 and the next page in to x = -2705. A
		/// fifth press re-enables the buttons, resumes play if paused, slides page four out, and
		/// calls deExplain when that tween completes.
		/// </summary>
		private	void	nextExplain()
		{
				if(explainPage == 1)
				{
						GSTweenExtends.MoveTo(explain_one, new object[]{
								"position",new Vector3(-1310f,-3680f,-550f),
								"time",0.3f,
								"EaseType",iTween.EaseType.linear
						});
						GSTweenExtends.MoveTo(explain_two,new object[]{
								"position",new Vector3(-2705f,-3680f,-550f),
								"time",0.3f,
								"EaseType",iTween.EaseType.linear
						});
						
						explainPage = 2;
				}
				else if(explainPage == 2)
				{
						GSTweenExtends.MoveTo(explain_two, new object[]{
								"position",new Vector3(-1310f,-3680f,-550f),
								"time",0.3f,
								"EaseType",iTween.EaseType.linear
						});
						GSTweenExtends.MoveTo(explain_three, new object[]{
								"position",new Vector3(-2705f,-3680f,-550f),
								"time",0.3f,
								"EaseType",iTween.EaseType.linear
						});
						
						explainPage = 3;
				}
				else if(explainPage == 3)
				{
						GSTweenExtends.MoveTo(explain_three, new object[]{
								"position",new Vector3(-1310f,-3680f,-550f),
								"time",0.3f,
								"EaseType",iTween.EaseType.linear
						});
						GSTweenExtends.MoveTo(explain_four, new object[]{
								"position",new Vector3(-2705f,-3680f,-550f),
								"time",0.3f,
								"EaseType",iTween.EaseType.linear
						});
						
						explainPage = 4;
				}else{
						
						UIController_Game.button_set_true();
						
						if(!stop_Bool){
								
								stop_Click();
						}
						
						board.board_false();
						
						GSTweenExtends.MoveTo(explain_four, new object[]{
								"position",new Vector3(-1310f,-3680f,-550f),
								"time",0.3f,
								"EaseType",iTween.EaseType.linear,
								"oncomplete","deExplain",
								"oncompletetarget",gameObject
						});
						explainPage	=	1;
				}
		}
		
		/// <summary>
		/// Finds the help panel by its instantiated clone name, so only an object named exactly
		/// "explainPanel(Clone)" is removed.
		/// </summary>
		private	void	deExplain()
		{
				Destroy(GameObject.Find("explainPanel(Clone)"));
				Resources.UnloadUnusedAssets();
		}
		
		/// <summary>
		/// Toggles the settings menu. Opening grows SetPanel; setPanelShow then pops the four
		/// buttons, and the add-move button moves down to y -656.75 with its ring hidden. Closing
		/// shrinks the buttons; setPanelOut and setPanelOver then shrink the panel and hide
		/// setSprite, and the add-move button returns to y -301.1. The setShowOver collider is off
		/// for the whole animation in both directions.
		/// </summary>
		public	void	Set_Click()
		{	
				if(SetClick)
				{
						setShowOver.GetComponent<Collider>().enabled	=	false;
						
						GSTweenExtends.ScaleTo(SetPanel,new object[]{
								"scale",new Vector3(374,374,1),
								"time",0.4f,
								"EaseType",iTween.EaseType.easeOutBack,
								"oncomplete","setPanelShow",
								"oncompletetarget",gameObject
						});
						
						SetClick	=	false;
						
						setSprite.SetActive(true);
						
						GameObject addMove = GameObject.Find("addMoveButton(Clone)");
						
						if(addMove != null)
						{
								GSTweenExtends.MoveTo(addMove,new object[]{
										"position",new Vector3(addMove.transform.localPosition.x,-656.7543f,0),
										"time",0.8f
								});
								// The add-move button's "ring 24" child is hidden while the menu
								// covers it and shown again on close.
								GSExtends.SetActive(addMove.transform.Find("ring 24"),false);
						}
				
				}else{
						
						GSTweenExtends.ScaleTo(soundButton,new object[]{
								"scale",new Vector3(0.01f,0.01f,0.01f),
								"time",0.2f,
								"EaseType",iTween.EaseType.easeInBounce
						});
						GSTweenExtends.ScaleTo(explainButton,new object[]{
								"scale",new Vector3(0.01f,0.01f,0.01f),
								"time",0.2f,
								"EaseType",iTween.EaseType.easeInBounce
						});
						GSTweenExtends.ScaleTo(stopButton,new object[]{
								"scale",new Vector3(0.01f,0.01f,0.01f),
								"time",0.2f,
								"EaseType",iTween.EaseType.easeInBounce
						});
						GSTweenExtends.ScaleTo(exitButton,new object[]{
								"scale",new Vector3(0.01f,0.01f,0.01f),
								"time",0.2f,
								"EaseType",iTween.EaseType.easeInBounce,
								"oncomplete","setPanelOut",
								"oncompletetarget",gameObject
						});
						
						setShowOver.GetComponent<Collider>().enabled	=	false;
						
						SetClick	=	true;
						
						GameObject addMove = GameObject.Find("addMoveButton(Clone)");

						if(addMove != null)
						{
								
								GSTweenExtends.MoveTo(addMove,new object[]{
										"position",new Vector3(addMove.transform.localPosition.x,-301.1f,0),
										"time",0.8f
								});
								
								GSExtends.SetActive(addMove.transform.Find("ring 24"),true);
								
								
						}

				}
		}

		private void setPanelShow()
		{
				soundButton.SetActive(true);
				explainButton.SetActive(true);
				stopButton.SetActive(true);
				exitButton.SetActive(true);

				GSTweenExtends.ScaleTo(soundButton,new object[]{
						"scale",new Vector3(1.2f,1.2f,1.2f),
						"time",0.2f,
						"EaseType",iTween.EaseType.easeOutBounce
				});
				GSTweenExtends.ScaleTo(explainButton,new object[]{
						"scale",new Vector3(1.2f,1.2f,1.2f),
						"time",0.2f,
						"EaseType",iTween.EaseType.easeOutBounce
				});
				GSTweenExtends.ScaleTo(stopButton,new object[]{
						"scale",new Vector3(1.2f,1.2f,1.2f),
						"time",0.2f,
						"EaseType",iTween.EaseType.easeOutBounce
				});
				GSTweenExtends.ScaleTo(exitButton,new object[]{
						"scale",new Vector3(1.2f,1.2f,1.2f),
						"time",0.2f,
						"EaseType",iTween.EaseType.easeOutBounce
				});

				// Re-enables the menu button only after the open animation has started the button
				// pops.
				setShowOver.GetComponent<Collider>().enabled	=	true;
		}

		private void setPanelOut()
		{
				soundButton.SetActive(false);
				explainButton.SetActive(false);
				stopButton.SetActive(false);
				exitButton.SetActive(false);

				GSTweenExtends.ScaleTo(SetPanel,new object[]{
						"scale",new Vector3(193,193,1),
						"time",0.4f,
						"EaseType",iTween.EaseType.easeInBack,
						"oncomplete","setPanelOver",
						"oncompletetarget",gameObject
				});

		}

		private void setPanelOver()
		{
				setShowOver.GetComponent<Collider>().enabled	=	true;
				setSprite.SetActive(false);
		}
		
		/// <summary>
		/// Toggles all audio: any nonzero listener volume counts as on, so one call mutes the
		/// listener and camera source, and the next restores both to 1 and swaps the icon.
		/// </summary>
		private	void	sound_effect()
		{
				Debug.Log("sound_effect");
				
				if(AudioListener.volume	!=	0f)
				{
						AudioListener.volume = 0f;
						_camera.GetComponent<AudioSource>().volume = 0f;
						soundButton_Bg.spriteName = "soundOff";
				}
				else{
						soundButton_Bg.spriteName = "soundOn";
						_camera.GetComponent<AudioSource>().volume = 1f;
						AudioListener.volume = 1f;
				}
		}
		
		/// <summary>
		/// Creates the BrivaNia panel 800 units above, locks the board and buttons, and drops the
		/// panel to y = 0; Back_Brivania reverses the move and Des_Brivania cleans up.
		/// </summary>
		private	void	BrivaNia_Click()
		{
				UIController_Game.button_set_false();
				
				board.board_true();
				
				BrivaNia	=	(GameObject)Instantiate(Resources.Load("BrivaNiaPanel"));
				BrivaNia.transform.parent	=	GameObject.Find("MainPanel").transform;
				BrivaNia.transform.localPosition	=	new Vector3(68.54f,800f, -200f);
				BrivaNia.transform.localScale	=	new Vector3(1f,1f,1f);
				
				GSTweenExtends.MoveTo(BrivaNia,new object[]{
						"position",new Vector3(68.54f,0,-200f),
						"time",0.8f,
						"EaseType",iTween.EaseType.easeOutBack
				});
		}
		
		private	void	Back_Brivania()
		{
				GSTweenExtends.MoveTo(BrivaNia,new object[]{
						"position",new Vector3(68.54f,800f, -200f),
						"time",0.8f,
						"EaseType",iTween.EaseType.easeInBack,
						"oncomplete","Des_Brivania",
						"oncompletetarget",gameObject
				});
		}
		
		private	void	Des_Brivania()
		{
				UIController_Game.button_set_true();
				
				board.board_false();
				
				// The null check lets Des_Brivania run safely if the panel is already gone.
				if(BrivaNia	!=	null)
				{
						Destroy(BrivaNia);
						BrivaNia	=	null;
				}
				
				Resources.UnloadUnusedAssets();
		}
		
		/// <summary>
		/// Pause toggle. A running game locks the board and sets timeStop to false; a paused game
		/// unlocks it and sets timeStop to true.
		/// </summary>
		public	void	stop_Click()
		{
				
				if(stop_Bool)
				{
						board.board_true();
						board.timeStop	=	false;
						stop_Bool = false;
				}
				else
				{
						board.board_false();
						board.timeStop	=	true;
						stop_Bool = true;
				}
		}
		
		/// <summary>
		/// Opens the exit confirmation panel above the view and locks the buttons; backGame cancels
		/// it and OKout leaves the level.
		/// </summary>
		private	void	Exit_Click()
		{
				GameObject	Ex	=	(GameObject)Instantiate(Resources.Load("OutPanel"));
				Ex.transform.parent	=	GameObject.Find("MainPanel").transform;
				Ex.transform.localPosition	=	new Vector3(68.54f,795f, 0);
				Ex.transform.localScale	=	new Vector3(0.814f,0.814f,0.814f);
				
				UIController_Game.button_set_false();
				board.board_false();
		}
		
		/// <summary>
		/// Set_Click toggles, so this closes the settings menu only when it is open (SetClick
		/// false).
		/// </summary>
		private	void	backGame()
		{
				Set_Click();
				
				OutPanel.Move_outPanel();
				
				UIController_Game.button_set_true();
				
				board.board_false();
		}
		
		/// <summary>
		/// Fades out the first background music object found, marks its delay script stopped, and
		/// loads the map scene with no next-level opening.
		/// </summary>
		private	void	OKout()
		{
				OutPanel.Move_outPanel();
				
				GameObject	bgmusic	=	GameObject.Find("sound_Gamebg");
				GameObject	bgmusic2	=	GameObject.Find("sound_Gamebg2");

				if(bgmusic != null)
				{
						iTween.AudioTo(bgmusic,iTween.Hash("volume",0f,"pitch",1,"time",0.5f,"EaseType",iTween.EaseType.easeOutCubic));
						bgmusic.GetComponent<sound_delay>().stop = true;
				}
				else if(bgmusic2 != null)
				{
						iTween.AudioTo(bgmusic2,iTween.Hash("volume",0f,"pitch",1,"time",0.5f,"EaseType",iTween.EaseType.easeOutCubic));
						bgmusic2.GetComponent<sound_delay>().stop = true;
				}
 
				myglobal.openNext	=	false;
				myglobal.loadScenes	=	1;
				Map_loading.waitSecond = 0;
				Application.LoadLevelAsync(Scenes.loadMap);
				Resources.UnloadUnusedAssets();
				GC.Collect();
		}
		
		/// <summary>
		/// Result-screen return. With no lives left, the map opens with openNext set and
		/// loadBoardNum lowered by one but not below 0 (0 stays 0, 5 becomes 4). Otherwise
		/// loadScenes is 2. Both paths load after Return_NextWait's half-second delay.
		/// </summary>
		private	void	Return_Click()
		{
				if(!resultButton){return;}
				
				outOverPanel();
				
				resultButton = false;
				
				if(lifeCtrl.getlife()<=0){
						myglobal.loadScenes=1;
						myglobal.openNext=true;
						Map_loading.waitSecond=0;
						myglobal.loadBoardNum--;
						if(myglobal.loadBoardNum<0){
								myglobal.loadBoardNum=0;
						}
						StartCoroutine("Return_NextWait");
				}else{
						myglobal.loadScenes=2;
						Map_loading.waitSecond=0;
						StartCoroutine("Return_NextWait");
				}
		}
		
		/// <summary>
		/// Result-screen next. If the stored player_now is at least loadBoardNum, the index is
		/// kept. Otherwise it advances by one while loadBoardNum &lt; maxLevel. With maxLevel 50,
		/// level 49 becomes 50 with openNext set, while at 50 openNext is false.
		/// </summary>
		private	void	Next_Click()
		{
				if(!resultButton){return;}

				outOverPanel();
				
				
				if(PlayerPrefs.GetInt("player_now") >= myglobal.loadBoardNum)
				{
						myglobal.loadScenes=1;
						if((myglobal.loadBoardNum + 1) < (myglobal.maxLevel+1)){
								myglobal.openNext=true;
						}
						Map_loading.waitSecond=0;
						StartCoroutine("Return_NextWait");
				}else{
						myglobal.loadScenes=1;
						if((myglobal.loadBoardNum + 1) < (myglobal.maxLevel+1)){
								myglobal.loadBoardNum=myglobal.loadBoardNum+1;
								
								myglobal.openNext=true;
						}else{
								myglobal.openNext=false;
						}
						Map_loading.waitSecond=0;
						StartCoroutine("Return_NextWait");
				}
				resultButton = false;
				UIController.NextLevelState = true;
		}

		
		/// <summary>
		/// Waits 0.5 s before starting the async map load.
		/// </summary>
		private	IEnumerator			Return_NextWait()
		{
				yield	return	new	WaitForSeconds(0.5f);
				Application.LoadLevelAsync(Scenes.loadMap);
		}
		
		/// <summary>
		/// Back-to-map from the result screen: waits 0 s on a win and 0.3 s otherwise, then
		/// DestroyPanel clears the board UI before loading.
		/// </summary>
		private	void	Level_Click()
		{

				if(!resultButton){return;}

				outOverPanel();

				float waittime;

				UIController_Game.Dark_bg_str = "out";
				
				if(Win == true)
				{
						waittime = 0;
				}else{
						waittime = 0.3f;
				}

				StartCoroutine("DestroyPanel",waittime);

				resultButton = false;
				 
				myglobal.openNext	=	false;
				myglobal.loadScenes	=	1;
				Map_loading.waitSecond = 0;
		}
 
		/// <summary>
		/// Returns the board, slides the tool, settings and score panels off screen, then
		/// waitLoading adds 0.7 s, so a loss reaches the load 1.0 s after the click.
		/// </summary>
		private	IEnumerator DestroyPanel(float _time)
		{
				yield return new WaitForSeconds(_time);
				
				board.GameOverBoardReturn();

				UIController_Game.move_ToolPanel();
				GSTweenExtends.MoveTo(UIController_Game.setPanel,new object[]{
						"position",new Vector3(-798f,-813f,-10f),
						"time",0.8f,
						"EaseType",iTween.EaseType.linear
				});
				UIController_Game.move_ScorePanel();
				
				StartCoroutine("waitLoading");

		}
		
		private	IEnumerator			waitLoading()
		{
				yield	return	new	WaitForSeconds(0.7f);
				Application.LoadLevelAsync(Scenes.loadMap);
		}
		
		/// <summary>
		/// Slides the lose panel down if present and the result panel up over two seconds; it is
		/// shared by all three result buttons.
		/// </summary>
		private	void				outOverPanel()
		{

				GameObject _losePanel = GameObject.Find("HexLosePanel(Clone)");

				if(_losePanel != null){
						GSTweenExtends.MoveTo(_losePanel,new object[]{
								"position",new Vector3(68.54f,-800f,-300f),
								"time",1.7f
						});
				} 

				GSTweenExtends.MoveTo(UIController_Game.result_Panel,new object[]{
						"position",new Vector3(0,500f,0),
						"time",2f
				});
		}

		/// <summary>
		/// Calls WatchAdvert with "GC1_awardCoin1000"; AwardCoin1000Msg is registered in Awake
		/// under "GC1_awardCoin1000Callback".
		/// </summary>
		private void awardCoin1000()
		{
				Recieve.WatchAdvert("GC1_awardCoin1000");
		}

		//与服务器交互时,设置按钮状态
		private void SetBtnState(bool isWaiting)
		{
				// Passing true hides the confirm button while a request is pending; false shows
				// it.
				start_toolButton.SetActive(!isWaiting);
		}

		/// <summary>
		/// Bomb tool entry, called from Update. Clicking while board effects run does nothing. With
		/// no bombs, the buy panel opens. Otherwise it pauses if running, sets both bomb flags,
		/// raises the tool bar, gathers every cell without a cage or a blocker-like type, and marks
		/// one at random with a bomb sprite and a 1.5x scale. Clicking while a bomb is already open
		/// closes it through outBombPanel.
		/// </summary>
		private	void	Bomb_Click()
		{
				SetBtnState(false);
				
				if(board.openEffectNum != 0)
				{
						return;
				}
				
				if(PlayerPrefs.GetInt("Bomb_num") <= 0) {
						board.board_true();
						
						UIController_Game.Show_Buy("Bomb");
						UIController_Game.button_set_false();
				}else if(PlayerPrefs.GetInt("Bomb_num") > 0 && Board.BombOpen == false){
						if(stop_Bool){
								
								stop_Click();
						}
						
						Board.BombOpen = true;
						BombOpen = true;
						
						_moveBar();
						
						board.board_true();
						
						UIController_Game.button_set_false();
						
						
						List<GridPoint> canbomb = new List<GridPoint>();
						
						canbomb.Clear();
						
						for(int	x	=	0;	x	<	Board.columns;	x++)
						{
								for(	int	y	=	0;	y	<	Board.rows;	y++)
								{
										if(	Board.PlayingPieces[x,y]	!=	null	&&	!Board.PlayingPieces[x,y].pieceScript.isCage		&&	Board.PlayingPieces[x,y].Type	!=	PieceColour.hexapodPiece	&&	Board.PlayingPieces[x,y].Type	!= PieceColour.Shale	&&	Board.PlayingPieces[x,y].Type	!= PieceColour.Vines	&&	Board.PlayingPieces[x,y].Type	!=	PieceColour.Chomper	&&	Board.PlayingPieces[x,y].Type	!=	PieceColour.Null	)
										{
												GridPoint	_canbomb	=	new GridPoint();
												
												_canbomb.x	=	x;
												
												_canbomb.y	=	y;
												
												canbomb.Add(_canbomb);
										}
								}
						}
						
						// Random.Range with ints excludes the upper bound; with no candidates it
						// returns 0, but pick is used only when the list is non-empty.
						int	pick	=	UnityEngine.Random.Range(0,canbomb.Count);
						
						GameObject	bomb_spr	=	(GameObject)Instantiate(Resources.Load("BombSprite"));
						
						bomb_spr.transform.parent	=	board.GameTransform;
						// The sprite's x is narrowed to 0.88 of the board scale, and both axes
						// then tween to 1.3x.
						bomb_spr.transform.localScale	=	new Vector3(Board.generalScale.x	*	0.88f,Board.generalScale.y,Board.generalScale.z);
						
						bomb_spr.GetComponent<Bomb_Sprite>().enabled	=	false;
						
						
						GSTweenExtends.ScaleTo(bomb_spr,new object[]{
								"scale",new Vector3(bomb_spr.transform.localScale.x * 1.3f,bomb_spr.transform.localScale.y * 1.3f,0.4769606f),
								"time",0.2f,
								"EaseType",iTween.EaseType.linear
						});
						
						if(canbomb.Count !=0 ){
								bomb_spr.transform.localPosition	=	new Vector3(Board.PlayingPieces[canbomb[pick].x,	canbomb[pick].y].pieceScript.gameObject.transform.localPosition.x,Board.PlayingPieces[canbomb[pick].x,	canbomb[pick].y].pieceScript.gameObject.transform.localPosition.y,-17f);
								
								GSTweenExtends.ScaleTo(Board.PlayingPieces[canbomb[pick].x,	canbomb[pick].y].pieceScript.gameObject,new object[]{
										"scale",new Vector3(Board.candyScale.x + Board.candyScale.x * 0.5f,Board.candyScale.y + Board.candyScale.y * 0.5f,Board.candyScale.z),
										"time",0.2f,
										"EaseType",iTween.EaseType.linear
								});
								
								istool_piece = true;
								
								tool_Effect_x	=	canbomb[pick].x;
								tool_Effect_y	=	canbomb[pick].y;
								
								Invoke("tool_Effect",0.5f);
						}
				}else{
						outBombPanel();
				}
		}
		
		
		/// <summary>
		/// Spawns the fireworks effect at the piece chosen by the last tool highlight, on layer 8.
		/// </summary>
		private	void	tool_Effect()
		{
				GameObject	fireworks	=	(GameObject)Instantiate(Resources.Load("FX Fireworks 2"));
				fireworks.transform.localPosition	=	Board.PlayingPieces[tool_Effect_x,	tool_Effect_y].pieceScript.gameObject.transform.localPosition;
				fireworks.transform.localScale	=	Vector3.one;
				fireworks.layer=8;
		}
		
		/// <summary>
		/// Closes the bomb mode: it resumes play if paused, closes the buy panel, clears both bomb
		/// flags and unlocks the board and buttons. It sets the isStoreClick guard that the
		/// store_*_buy methods also check.
		/// </summary>
		private	void	outBombPanel()
		{
				if(isStoreClick)
				{
						return;
				}
				
				if(!stop_Bool){
						stop_Click();
				}
				
				isStoreClick = true;
				
				UIController_Game.out_BoyBomb();
			
				Board.BombOpen = false;
				BombOpen = false;
				
				board.board_false();
				UIController_Game.button_set_true();
		}


		private void outAddMove2()
		{
				outBombPanel();
		}
		
		/// <summary>
		/// Extra-move button. With no local stock, the buy panel opens. Otherwise the button shows
		/// loading and a deduct of one addMove is sent. The approval arrives through ParseMsg and
		/// SetTools, which calls CheckaddMoveNum(true) to take the local count down.
		/// </summary>
		private	void	addMoveNum()
		{
				if(PlayerPrefs.GetInt("addMove_num") <= 0) {
						
						CheckaddMoveNum(false);
				}else{
						
						SetAddMoveNumState(true);
						
						SeverInfo.MsgData Data = new SeverInfo.MsgData();
						
						Data.type	=	SeverInfo.MsgType.PROPS_DEDUCT;
						
						Data.props_id	=	SeverInfo.MsgProps.addMove;
						Data.num	=	1;
						
						// No msg is set here, so a failed deduct reaches SetTools with pId 0.
						MsgDispatch.SendMsg(MsgEnum.SHOW_UI_TIPS,Data,false);
				}
		}
		
		private void SetAddMoveNumState(bool state)
		{
				if(addMoveButton != null)
				{
						addMoveButton.GetComponent<AddMoveNumPanel>().SetLoading(state);
				}
		}
		
		/// <summary>
		/// true applies a purchased move pack: it lowers the local count by one, slides the
		/// move-over panel away, fades and disables the add-move button, adds the moves via
		/// waitPromp after 0.4 s, and destroys the button after 1 s. false opens the buy panel and
		/// locks the buttons.
		/// </summary>
		private	void	CheckaddMoveNum(bool add){
				if(add){
						int num	=	PlayerPrefs.GetInt("addMove_num");
						num-=1;
						
						PlayerPrefs.SetInt("addMove_num",num);
						
						
						DestroyMoveOverPanel();
						
						addMoveButton = GameObject.Find("addMoveButton(Clone)");
						
						if(addMoveButton!=null){
								addMove_UIPanel = addMoveButton.GetComponent<UIPanel>();
								addMove_Aph = true;
								addMoveButton.GetComponent<Collider>().enabled	=	false;
								
								GSExtends.SetActive(addMoveButton.transform.Find("ring 24"),false);
						}
						
						
						StartCoroutine(waitPromp(true));
						
						UIController_Game.button_set_true();
						
						UIController_Game.Dark_bg_str = "out";
						
						Invoke("desMove",1f);
				}else{
						UIController_Game.Show_Buy("addMove");
						UIController_Game.button_set_false();
				}
		}

		/// <summary>
		/// Runs one second after the moves are added: it shakes the move counter and destroys the
		/// faded add-move button.
		/// </summary>
		private void desMove()
		{

				if(_addMoveEffect != null)
				{
						Destroy(_addMoveEffect);
						_addMoveEffect = null;
				}
				
				GameObject moveNum  = GameObject.Find("MoveNum");

				// Assumes an object named "MoveNum" with a LabelShake exists; Find returns null
				// otherwise.
				moveNum.GetComponent<LabelShake>()._Shake();

				Destroy(addMoveButton);
				
				addMoveButton = null;
				
				Resources.UnloadUnusedAssets();
		}
		
		/// <summary>
		/// Grants the extra moves without spending local stock, through the same waitPromp and
		/// desMove steps as the paid path, and records that the move-over panel started it.
		/// </summary>
		public void addMoveToAdvert()
		{
				StartCoroutine(waitPromp(true));
				
				UIController_Game.button_set_true();
				
				UIController_Game.Dark_bg_str = "out";
				
				Invoke("desMove",1f);
				
				DestroyMoveOverPanel();
				
				isAddMoveWithMoveOver = true;
		}
		
		/// <summary>
		/// Prompt-panel variant: with local stock it lowers the count and applies the moves
		/// directly, with no server deduct; without stock it asks to convert coins for an addMove.
		/// </summary>
		private void PrompaddMoveNum()
		{
				if(PlayerPrefs.GetInt("addMove_num") > 0) {
						DestroyMoveOverPanel();
						
						int num	=	PlayerPrefs.GetInt("addMove_num");
						num-=1;
						
						PlayerPrefs.SetInt("addMove_num",num);
						
						addMoveButton	=	GameObject.Find("addMoveButton(Clone)");
						
						if(addMoveButton!=null){
								
								addMove_UIPanel = addMoveButton.GetComponent<UIPanel>();
								addMove_Aph = true;
								addMoveButton.GetComponent<Collider>().enabled	=	false;
								
								GSExtends.SetActive(addMoveButton.transform.Find("ring 24"),false);
								
						}
						
						StartCoroutine(waitPromp(true));
						
						UIController_Game.button_set_true();
						
						Invoke("desMove",1f);
						
						UIController_Game.Dark_bg_str = "out";
				}else{
						store_Prompt_addMove_buy();
				}
		}
		
		/// <summary>
		/// After 0.4 s, resume true clears the board's time-out and end-state flags. It then plays
		/// the tool sound, shows the effect over the move counter, and adds 5 moves, so a counter
		/// at 0 becomes 5.
		/// </summary>
		public IEnumerator waitPromp(bool resume){
				yield	return	new	WaitForSeconds(0.4f);
				
				if(resume==true){
						board.win2 = true;
						board.reward.MoveNumber	=	-1;
						board.showTimeOverBo = false;
						Board.TimeOut = false;
				}
				
				GameObject _MoveNum	=	GameObject.Find("MoveNum");
				GameObject _PrompaddMoveEffect	=	Instantiate(PrompaddMoveEffect);
				
				GameObject tool_sound  = GameObject.Find("sound_tool");
				tool_sound.GetComponent<AudioSource>().Play();
				
				_PrompaddMoveEffect.transform.parent	=	UIController_Game.ScorePanel.transform;
				_PrompaddMoveEffect.transform.localPosition	=	new Vector3(_MoveNum.transform.localPosition.x,_MoveNum.transform.localPosition.y,-20f);
				_PrompaddMoveEffect.transform.localScale	=	new Vector3(1,1,1);
				
				board.ScoreLabel.GetComponent<LabelShake>()._Shake();

				Board.MoveNum	+=	5;
				
				board.board_false();
		}

		/// <summary>
		/// Declines the prompt: it sets board.PromptAddMove, shows the brush button, and slides the
		/// move-over panel away.
		/// </summary>
		private void OutPromptAddMovePanel()
		{
				board.PromptAddMove = true;
				board.ShowBrushButton();
				DestroyMoveOverPanel();
		}
		
		/// <summary>
		/// Slides "MoveOverPanel" down off screen and passes the same object to
		/// DestroyMoveOverPanel2 as the tween's completion parameter; nothing happens if it is
		/// absent.
		/// </summary>
		private	void	DestroyMoveOverPanel()
		{
				var _MoveOverPanel = GameObject.Find("MoveOverPanel");
				
				if(_MoveOverPanel != null)
				{
						
						GSTweenExtends.MoveTo(_MoveOverPanel,new object[]{
								"position",new Vector3(66.71f,-800f,-200f),
								"time",0.3f,
								"EaseType",iTween.EaseType.linear,
								"oncomplete","DestroyMoveOverPanel2",
								"oncompleteparams",_MoveOverPanel,
								"oncompletetarget",gameObject
						});
				}
		}
		
		
		private	void	DestroyMoveOverPanel2(GameObject _MoveOverPanel)
		{
				Destroy(_MoveOverPanel);
				_MoveOverPanel = null;
				Resources.UnloadUnusedAssets();
				myglobal.GLlogError("销毁movepanel！！！");
		}
		
		/// <summary>
		/// Brush tool with three states. With no brushes, the buy panel opens, and an open brush
		/// mode is closed as well. With brushes and the mode closed, it picks a random plain piece,
		/// places the brush sprite just below it, and enlarges it 1.2x. With the mode open, it
		/// closes it. Only a count of exactly 0 counts as none.
		/// </summary>
		public	void	Brush_Click()
		{
				SetBtnState(false);
				
				if(board.openEffectNum != 0)
				{
						return;
				}
				
				if(PlayerPrefs.GetInt("Brush_num") == 0) {

						if(!openBrush){
								UIController_Game.Show_Buy("Brush");
								UIController_Game.button_set_false();
						}else{
								UIController_Game.Show_Buy("Brush");
								if(Brush_spr != null)
								{
										Destroy(Brush_spr);
										Brush_spr	=	null;
										
								}
								
								_returnBar();
								openBrush	=	false;
								board.board_false();
								UIController_Game.button_set_true();
						}
				}else if(openBrush == false)
				{
						openBrush = true;
						
						List<GridPoint> canbrush = new List<GridPoint>();
						canbrush.Clear();
						
						for(int	x	=	0; x	<	Board.columns;	x++)
						{
								for(	int y=0; y	<	Board.rows;	y++)
								{
										// Candidates must be plain pieces: no blocker, bomb, cage
										// or add-time marker, and none of the listed non-colour
										// types.
										if(	Board.PlayingPieces[x,y]	!=	null
										   &&	Board.PlayingPieces[x,y].pieceScript.spcl_type == BlockerType.none
										   &&	Board.PlayingPieces[x,y].pieceScript.isBombPiece == false
										   &&	Board.PlayingPieces[x,y].pieceScript.isCage	==false
										   &&	Board.PlayingPieces[x,y].Type	!=	PieceColour.hexapodPiece
										   &&	Board.PlayingPieces[x,y].Type	!= PieceColour.Shale
										   &&	Board.PlayingPieces[x,y].Type	!= PieceColour.Vines
										   &&	Board.PlayingPieces[x,y].Type	!=	PieceColour.Chomper
										   &&	Board.PlayingPieces[x,y].Type	!=	PieceColour.Null
										   && Board.PlayingPieces[x,y].pieceScript.isAddTime == false
										   )
										{
												GridPoint	_canbrush	=	new GridPoint();
												
												_canbrush.x	=	x;
												
												_canbrush.y	=	y;
												
												canbrush.Add(	_canbrush );
										}
								}
						}
						
						
						int	pick	=	UnityEngine.Random.Range(0,canbrush.Count);
						
						Brush_spr	=	(GameObject)Instantiate(Resources.Load("Brush_spr"));
						
						Brush_spr.transform.parent	=	board.GameTransform;
						
						Brush_spr.transform.localScale	=	new Vector3 (1.716642f,2.640987f,0.4769606f);

						
						// With no candidate piece, the sprite sits at a fixed board position and
						// no fireworks are scheduled.
						if(canbrush.Count == 0){
								Brush_spr.transform.localPosition	=	new Vector3(66.43357f,-331.9f,-17f);
						}else{
								
								Brush_spr.transform.localPosition	=	new Vector3(Board.PlayingPieces[canbrush[pick].x,	canbrush[pick].y].pieceScript.gameObject.transform.localPosition.x,Board.PlayingPieces[canbrush[pick].x,	canbrush[pick].y].pieceScript.gameObject.transform.localPosition.y - 2,-17f);
								
								GSTweenExtends.ScaleTo(Board.PlayingPieces[canbrush[pick].x,	canbrush[pick].y].pieceScript.gameObject,new object[]{
										"scale",new Vector3(Board.candyScale.x + Board.candyScale.x * 0.2f,Board.candyScale.y + Board.candyScale.y * 0.2f,Board.candyScale.z),
										"time",0.2f,
										"EaseType",iTween.EaseType.linear
								});
								
								istool_piece = true;
						}
						
						GSTweenExtends.ScaleTo(Brush_spr,new object[]{
								"scale",new Vector3 (2.253652f,3.467156f,0.4769606f),
								"time",0.2f,
								"EaseType",iTween.EaseType.linear
						});
						
						board.board_true();
						
						UIController_Game.button_set_false();
						
						_moveBar();
						
						if(canbrush.Count != 0){
								tool_Effect_x	=	canbrush[pick].x;
								
								tool_Effect_y	=	canbrush[pick].y;
								
								Invoke("tool_Effect",0.5f);
						}
						
				}else{
						if(Brush_spr	!=	null)
						{
								Destroy(Brush_spr);
						}
						
						_returnBar();
						
						openBrush	=	false;

						
						board.board_false();
						
						UIController_Game.button_set_true();
				}
		}
		
		private	void	Brush_exp()
		{
				UIController_Game.Show_Buy("Brush_exp");
		}
		
		/// <summary>
		/// Exchange tool, with the same three states as Brush_Click. When opening, it highlights a
		/// random plain piece with a "Light_frame" object that pulses between candyScale+0.5 and
		/// candyScale+0.2 every second. Closing also resets board.exchangeNum.
		/// </summary>
		public	void	Exchange_Click()
		{
				SetBtnState(false);
				
				if(board.openEffectNum != 0)
				{
						return;
				}
				
				if(PlayerPrefs.GetInt("Exchange_num") <= 0) {

						if(!openExchange)
						{
								UIController_Game.Show_Buy("Exchange");
								UIController_Game.button_set_false();
						}else{
								UIController_Game.Show_Buy("Exchange");
								_returnBar();
								openExchange = false;
								
								board.board_false();
								
								
								UIController_Game.button_set_true();
								board.exchangeNum = 0;
						}
				}else if(!openExchange)
				{
						openExchange = true;
						
						_moveBar();
						
						board.board_true();
						
						UIController_Game.button_set_false();
						
						List<GridPoint> canchange = new List<GridPoint>();
						
						canchange.Clear();
						
						for(int	x=0;	x<Board.columns;		x++)
						{
								for(	int	y=0;y<Board.rows;	y++)
								{
										if(     Board.PlayingPieces[x,y]	!=	null
										   &&	Board.PlayingPieces[x,y].pieceScript.spcl_type == BlockerType.none
										   &&	Board.PlayingPieces[x,y].pieceScript.isBombPiece == false
										   &&	Board.PlayingPieces[x,y].pieceScript.isCage	==false
										   &&	Board.PlayingPieces[x,y].Type	!=	PieceColour.hexapodPiece
										   &&	Board.PlayingPieces[x,y].Type	!= PieceColour.Shale
										   &&	Board.PlayingPieces[x,y].Type	!= PieceColour.Vines
										   &&	Board.PlayingPieces[x,y].Type	!=	PieceColour.Chomper
										   &&	Board.PlayingPieces[x,y].Type	!=	PieceColour.Null 
										   && Board.PlayingPieces[x,y].pieceScript.isAddTime == false)
										{
												GridPoint	_canchange	=	new GridPoint();
												
												_canchange.x	=	x;
												
												_canchange.y	=	y;
												
												canchange.Add(_canchange);
										}
								}
						}
						
						int	pick	=	UnityEngine.Random.Range(0,canchange.Count);
						

						
						if(canchange.Count != 0){
								
								GameObject light_frame_spr = (GameObject)(Instantiate(Resources.Load("Light_frame")));
								light_frame_spr.name = "Light_frame";
								light_frame_spr.transform.parent 				= board.GameTransform;
								light_frame_spr.transform.localScale				= new Vector3(Board.candyScale.x + 0.5f, Board.candyScale.y + 0.5f);
								light_frame_spr.transform.localPosition = new Vector3(Board.PlayingPieces[canchange[pick].x,canchange[pick].y].pieceScript.gameObject.transform.localPosition.x,Board.PlayingPieces[canchange[pick].x,canchange[pick].y].pieceScript.gameObject.transform.localPosition.y,-0.5f);
								
								iTween.ScaleTo(light_frame_spr,iTween.Hash("scale",new Vector3(Board.candyScale.x + 0.2f, Board.candyScale.y + 0.2f),"time",1,"LoopType",iTween.LoopType.pingPong,"EaseType",iTween.EaseType.linear));
								
								
								istool_piece = true;
						}
						
				}else{
						
						_returnBar();
						openExchange = false;
						
						board.board_false();
						board.exchangeNum = 0;
						
						UIController_Game.button_set_true();
				}
		}

		//tool触发之后的道具移动
		private void _moveBar()
		{
				board.timeStop = false;
				
				tool_Light.SetActive(true);
				_toolPanel.SetActive(true);
				GSTweenExtends.ScaleTo(_toolPanel,new object[]{
						"scale",new Vector3(0.7f,0.7f,1f),
						"time",0.3f,
						"EaseType",iTween.EaseType.easeOutBack
				});
				
				start_toolButton.transform.localScale = new Vector3(0.9701192f,0.9701192f,0.9701192f);
				
				GSTweenExtends.ScaleTo(start_toolButton,new object[]{
						"scale",new Vector3(0.9f,1.04f,0.9701192f),
						"time",1f,
						"daley",0.15f,
						"EaseType",iTween.EaseType.linear,
						"LoopType",iTween.LoopType.pingPong
				});
				
				_start_tool = false;

				openTool = true;
				
				if(BombOpen == true){
						GameObject	toolSprite	=	GameObject.Find("_toolSprite");
						toolSprite.GetComponent<UISprite>().spriteName	=	"Bomb";
						toolSprite.transform.localScale = new Vector3(81.32043f,77.25439f,0.490472f);
				}else if(openBrush== true){
						GameObject	toolSprite	=	GameObject.Find("_toolSprite");
						toolSprite.GetComponent<UISprite>().spriteName	=	"Brush";
						toolSprite.transform.localScale = new Vector3(81.32043f,77.25439f,0.490472f);
				}else if(openExchange == true){
						GameObject	toolSprite	=	GameObject.Find("_toolSprite");
						toolSprite.GetComponent<UISprite>().spriteName	=	"jiaohuan";
						toolSprite.transform.localScale = new Vector3(81.32043f,77.25439f,0.490472f);
				}
				
				board.board_true();
				
				board.Exchange_Ready = false;
				
				GameObject toolpanel = GameObject.Find("ToolPanel");
				
				GSTweenExtends.MoveTo(toolpanel,new object[]{
						"position",new Vector3(toolPanel_x,toolPanel_y + 70F + myglobal.GetIphoneXOffect(2),3.8f),
						"time",0.2f,
						"EaseType",iTween.EaseType.linear
				});
				
				// Timed levels and default levels move timeBarMesh, and collect levels move
				// TopBar, each to its own x.
				if(Board.levelStyle == LevelType.timepass)
				{
						GSTweenExtends.MoveTo(board.timeBarMesh,new object[]{
								"position",new Vector3(-128.6593f,450,0),
								"time",0.3f,
								"EaseType",iTween.EaseType.linear
						});
				}else if(Board.levelStyle == LevelType.collectpass)
				{
						GSTweenExtends.MoveTo(board.TopBar,new object[]{
								"position",new Vector3(88.92109f,450,0),
								"time",0.3f,
								"EaseType",iTween.EaseType.linear
						});
				}
				
				else{
						GSTweenExtends.MoveTo(board.timeBarMesh,new object[]{
								"position",new Vector3(108.2922f,450,0),
								"time",0.3f,
								"EaseType",iTween.EaseType.linear
						});
				}
		}

		/// <summary>
		/// Closes tool mode: it shrinks and later deactivates the tool bar, puts ToolPanel back at
		/// its captured spot, and unlocks the board and buttons. It returns the top bar to a y
		/// below toolPanel_y scaled by mUIFactor, and resets ExChange and the scale on every
		/// uncaged colour, special or hexapod piece.
		/// </summary>
		public void _returnBar()
		{
				
				
				board.timeStop = true;
				
				this.tool_Light.SetActive(false);
				
				GSTweenExtends.ScaleTo(_toolPanel,new object[]{
						"scale",new Vector3(0.1f,0.1f,1f),
						"time",0.15f,
						"EaseType",iTween.EaseType.linear,
						"oncomplete","active_toolPanel",
						"oncompletetarget",gameObject
				});
				
				GameObject toolpanel = GameObject.Find("ToolPanel");
				GSTweenExtends.MoveTo(toolpanel,new object[]{
						"position",new Vector3(toolPanel_x,toolPanel_y,3.8f),
						"time",0.3f,
						"EaseType",iTween.EaseType.linear
				});

				board.board_false();
				UIController_Game.button_set_true();
				
				openTool = false;
				
				if(Board.levelStyle == LevelType.timepass)
				{
						
						GSTweenExtends.MoveTo(board.timeBarMesh,new object[]{
								"position",new Vector3(-128.6593f * myglobal.mUIFactor,toolPanel_y - 52f * myglobal.mUIFactor - myglobal.GetIphoneXOffect(1),0),

								"time",0.3f,
								"EaseType",iTween.EaseType.linear
						});
				}
				else if(Board.levelStyle == LevelType.collectpass)
				{
						GSTweenExtends.MoveTo(board.TopBar,new object[]{
								"position",new Vector3(88.92109f,toolPanel_y - 25F * myglobal.mUIFactor - myglobal.GetIphoneXOffect(1),0),

								"time",0.3f,
								"EaseType",iTween.EaseType.linear
						});
				}else{
						GSTweenExtends.MoveTo(board.timeBarMesh,new object[]{
								"position",new Vector3(108.2922f,toolPanel_y - 24F  * myglobal.mUIFactor - myglobal.GetIphoneXOffect(1),0),

								"time",0.3f,
								"EaseType",iTween.EaseType.linear
						});
				}
				
				for(int	x	=	0;	x	<	Board.columns;	x++)
				{
						for(	int	y	=	0;	y	<	Board.rows;	y++)
						{
								if(	Board.PlayingPieces[x,y]	!=	null	&&	!Board.PlayingPieces[x,y].pieceScript.isCage	)
								{
										
										if(Board.PlayingPieces[x,y].Type	==	PieceColour.Blue
										   ||Board.PlayingPieces[x,y].Type	==	PieceColour.Green
										   ||Board.PlayingPieces[x,y].Type	==	PieceColour.hexapodPiece
										   ||	Board.PlayingPieces[x,y].Type	==	PieceColour.Special
										   ||	Board.PlayingPieces[x,y].Type	==	PieceColour.Red
										   ||	Board.PlayingPieces[x,y].Type	==	PieceColour.Purple
										   ||	Board.PlayingPieces[x,y].Type	==	PieceColour.Orange
										   ||	Board.PlayingPieces[x,y].Type	==	PieceColour.Yellow)
										{
												Board.PlayingPieces[x,y].pieceScript.ExChange = false;
												Board.PlayingPieces[x,y].pieceScript.gameObject.transform.localScale	=	Board.candyScale;
										}
								}
						}
				}
		}
		
		private	void	active_toolPanel()
		{
				_toolPanel.SetActive(false);
		}

		/// <summary>
		/// Confirm button. Exchange needs board.Exchange_Ready first. After that, one request per
		/// session is sent, for the first open mode in the order bomb, brush, exchange.
		/// </summary>
		private void start_tool()
		{
				
				if(	openExchange && board.Exchange_Ready == false )
				{
						myglobal.Alert("[ff0000]相邻的足球才可以互换哦！",390f,428f,"zhadanNum");
						return;
				}
				
				if(_start_tool)
				{
						return;
				}
				
				_start_tool = true;
				
				SetBtnState(true);
				
				if(BombOpen == true){
						SendMsg(SeverInfo.MsgProps.bomb);
				}
				else if(openBrush== true){
						SendMsg(SeverInfo.MsgProps.brush);
				}
				else if(openExchange == true){
						SendMsg(SeverInfo.MsgProps.change);
				} 

		}

		/// <summary>
		/// Sends the tool request while none is pending. The brush sends only an ownership check
		/// (PROPS_SHOWPROP), and ParseMsg applies it when owned; the bomb and exchange send a
		/// deduct of one. A timeout check is scheduled for 4 s later.
		/// </summary>
		private void SendMsg(int id)
		{
				if(isUseProp)
				{
						return;
				}
				
				isUseProp = true;
				
				
				SeverInfo.MsgData Data = new SeverInfo.MsgData();
				
				if(id == SeverInfo.MsgProps.brush)
				{
						Data.type = SeverInfo.MsgType.PROPS_SHOWPROP;
						Data.props_id = id;
				}else
				{
						Data.type	=	SeverInfo.MsgType.PROPS_DEDUCT;
						Data.props_id	=	id;
						Data.num	=	1;
				}
				
				MsgDispatch.SendMsg(MsgEnum.SHOW_UI_TIPS,Data,false);
				
				Invoke("RequestTimedOut",4f);
		}

		/// <summary>
		/// Does nothing if the reply already arrived; otherwise it releases the pending flag and
		/// restores the buttons.
		/// </summary>
		private void RequestTimedOut()
		{
				if(!isUseProp) return;
				
				isUseProp = false;
				
				BtnSetAct();
		}

		/// <summary>
		/// Cancel button. It is ignored while an exchange runs or a request is pending. It sets
		/// _start_tool so confirm is blocked until the next _moveBar, closes the bar, clears all
		/// tool flags, and destroys the tool sprites by name, including "Light_frame",
		/// "Light_frame1" and "Light_frame2".
		/// </summary>
		private	void	stop_tool()
		{
				

				if(board.useExchange || _start_tool){
						return;
						
				}else{
						SetBtnState(false);
						_start_tool = true;
						
						_returnBar();
						_tool_x=0;
						_tool_y=0;
						UIController_Game.button_set_true();
						
						openBrush=false;
						
						openExchange=false;
						
						board.exchangeNum = 0;
						
						openExchange	=	false;
						
						BombOpen	=	false;
						Board.BombOpen = false;
						
						GameObject	_BombSprite	=	GameObject.Find("BombSprite(Clone)");
						if(_BombSprite!=null){
								Destroy(_BombSprite);
						}
						GameObject	_Brush_spr	=	GameObject.Find("Brush_spr(Clone)");
						if(_Brush_spr!=null){
								Destroy(_Brush_spr);
								_Brush_spr	=	null;
								
						}
						GameObject _Light_frame_spr	=	GameObject.Find("Light_frame");
						if(_Light_frame_spr!=null){
								Destroy(_Light_frame_spr);
								_Light_frame_spr	=	null;
								
						}
						GameObject _Light_frame_spr2	=	GameObject.Find("Light_frame1");
						if(_Light_frame_spr2!=null){
								Destroy(_Light_frame_spr2);
								_Light_frame_spr2	=	null;
								
						}
						GameObject _Light_frame_spr3	=	GameObject.Find("Light_frame2");
						if(_Light_frame_spr3!=null){
								Destroy(_Light_frame_spr3);
								_Light_frame_spr3	=	null;
								
						}
				}
		}
		
		/// <summary>
		/// Stores the target cell for the "Bomb", "Brush" and "Exchange" modes; any other string
		/// leaves the previous cell.
		/// </summary>
		public	void	_tool(int x,int y,string str)
		{
				switch(str){
						case("Bomb"):
								_tool_x=x;
								_tool_y=y;
								break;
						case("Brush"):
								_tool_x=x;
								_tool_y=y;
								break;
						case("Exchange"):
								_tool_x=x;
								_tool_y=y;
								break;
				}
		}

		/// <summary>
		/// Coin purchase of a bomb. The price is parsed from the buy label, and int.Parse throws on
		/// non-numeric text. Too few coins shows the shortage label, no network shows buy_label,
		/// and otherwise CovertProp sends the conversion request. isStoreClick is cleared on every
		/// branch, so it only blocks re-entry during the call.
		/// </summary>
		private	void	store_Bomb_buy()
		{
				if(isStoreClick)
				{
						return;
				}
				
				isStoreClick = true;
				
				if(PlayerPrefs.GetInt("coinNum")<int.Parse(UIController_Game.buyButtonLabel.GetComponent<UILabel>().text))
				{
						isStoreClick = false;
						
						UIController_Game.BuyButton.SetActive(false);
						UIController_Game.coinbuzu_Label.SetActive(true);
				}
				else if (!myglobal.isNetworkReachable())
				{
						isStoreClick = false;
						buy_label.SetActive(true);
						UIController_Game.BuyButton.SetActive(false);
				}else{
						isStoreClick = false;
						
						MsgDispatch.SendMsg(MsgEnum.MSG_GOODS_CONVERT,"zhadantang");
				}
		}
		
		/// <summary>
		/// Same as store_Bomb_buy for the brush, except that no network also hides the
		/// restore-purchase button.
		/// </summary>
		private void store_Brush_buy()
		{
				if(isStoreClick)
				{
						return;
				}
				
				isStoreClick = true;
				
				if(PlayerPrefs.GetInt("coinNum")<int.Parse(UIController_Game.buyButtonLabel.GetComponent<UILabel>().text))
				{
						isStoreClick = false;
						
						UIController_Game.BuyButton.SetActive(false);
						UIController_Game.coinbuzu_Label.SetActive(true);
				}
				else if (!myglobal.isNetworkReachable())
				{
						isStoreClick = false;
						buy_label.SetActive(true);
						UIController_Game.returnBuyButton.SetActive(false);
						UIController_Game.BuyButton.SetActive(false);
				}else{
						isStoreClick = false;

						MsgDispatch.SendMsg(MsgEnum.MSG_GOODS_CONVERT,"Brush_num1");
				}
		}
		
		/// <summary>
		/// Same coin and network checks as store_Bomb_buy, converting coins into an exchange.
		/// </summary>
		private	void	store_Exchange_buy()
		{
				if(isStoreClick)
				{
						return;
				}
				
				isStoreClick = true;
				
				if(PlayerPrefs.GetInt("coinNum")<int.Parse(UIController_Game.buyButtonLabel.GetComponent<UILabel>().text))
				{
						isStoreClick = false;
						
						UIController_Game.BuyButton.SetActive(false);
						UIController_Game.coinbuzu_Label.SetActive(true);
				}
				else if (!myglobal.isNetworkReachable())
				{
						isStoreClick = false;
						buy_label.SetActive(true);
						UIController_Game.BuyButton.SetActive(false);
				}else{
						isStoreClick = false;
						
						MsgDispatch.SendMsg(MsgEnum.MSG_GOODS_CONVERT,"Exchange_num");
				}
		}
		
		/// <summary>
		/// Same coin and network checks, converting coins into an extra-move pack.
		/// </summary>
		private	void	store_addMove_buy()
		{
				if(isStoreClick)
				{
						return;
				}
				
				isStoreClick = true;
				
				if(PlayerPrefs.GetInt("coinNum")<int.Parse(UIController_Game.buyButtonLabel.GetComponent<UILabel>().text))
				{
						isStoreClick = false;
						
						UIController_Game.BuyButton.SetActive(false);
						UIController_Game.coinbuzu_Label.SetActive(true);
				}
				else if (!myglobal.isNetworkReachable())
				{
						isStoreClick = false;
						buy_label.SetActive(true);
						UIController_Game.BuyButton.SetActive(false);
				}else{
						isStoreClick = false;
						
						MsgDispatch.SendMsg(MsgEnum.MSG_GOODS_CONVERT,"addMove_num");
				}
		}
		
		/// <summary>
		/// Sends the extra-move conversion with only a network check and no local coin comparison;
		/// when offline it only logs.
		/// </summary>
		private void store_Prompt_addMove_buy()
		{
				if (!myglobal.isNetworkReachable())
				{
						myglobal.GLlogError("internetReachability = NotReachable");
				}
				else{
						MsgDispatch.SendMsg(MsgEnum.MSG_GOODS_CONVERT,"addMove_num");
				}
		}
		
		/// <summary>
		/// Refreshes a tool counter after a change: the bomb and exchange counts are written into
		/// their labels with the "shuzi0" sprite, and the brush counter object is hidden.
		/// </summary>
		private	void	tool_spr(string str)
		{
				
				switch(str){
						case	"zhadantang":
								int	bomb	=	PlayerPrefs.GetInt("Bomb_num");
								
								GameObject BombNum	=	GameObject.Find("BombNum");
								
								BombNum.GetComponent<UISprite>().spriteName = "shuzi0";
								
								BombNum.transform.localScale = new Vector3(30.1f,29.24f,1f);
								
								GameObject BombLabel  = GameObject.Find("BombLabel");
								
								BombLabel.GetComponent<UILabel>().text = bomb.ToString();
								break;
						case	"Brush_num1":
								
								GameObject BrushNum  = GameObject.Find("BrushNum");
								
								BrushNum.SetActive(false);
								
								break;
						case	"Exchange_num":
								int	Exchange	=	PlayerPrefs.GetInt("Exchange_num");

								GameObject ExchangeNum  = GameObject.Find("ExchangeNum");
								
								ExchangeNum.GetComponent<UISprite>().spriteName = "shuzi0";

								ExchangeNum.transform.localScale = new Vector3(30.1f,29.24f,1f);

								GameObject ExchangeLabel  = GameObject.Find("ExchangeLabel");
								
								ExchangeLabel.GetComponent<UILabel>().text = Exchange.ToString();
								break;
						
				}
		}
		
		
		private	void	returnBuy_Click()
		{
				// The guard is set and then cleared on both branches, so it only covers this call.
				isStoreClick = true;
				
				if (!myglobal.isNetworkReachable())
				{
						isStoreClick = false;
						buy_label.SetActive(true);
						UIController_Game.returnBuyButton.SetActive(false);
						UIController_Game.BuyButton.SetActive(false);
				}else{
						isStoreClick = false;
						myglobal.GLlog("恢复购买！！！");
						
						SeverInfo.MsgData Data = new SeverInfo.MsgData();
						
						Data.type	=	SeverInfo.MsgType.PROPS_SHOWPROP;
						
						Data.props_id	=	SeverInfo.MsgProps.brush;
						
						// msg = 1 tells ParseMsg this ownership check is a restore, not a brush
						// use.
						Data.msg = 1;//请求标识
						
						MsgDispatch.SendMsg(MsgEnum.SHOW_UI_TIPS,Data,false);
				}
		}
		/// <summary>
		/// Loads the map scene with loadScenes 4, marking scene 2 as the origin and skipping the
		/// one-time animation.
		/// </summary>
		private	void	Team_Click()
		{
				myglobal.loadScenes = 4;
				myglobal.isOneAnimation = false ;
				
				myglobal.fromScenes = 2;
				Map_loading.waitSecond = 0;
				
				Application.LoadLevelAsync(Scenes.loadMap);
		}

		/// <summary>
		/// Resets after a failed or timed-out request: it clears _start_tool and board.useExchange,
		/// shows the confirm button, reports the failure to a move-over panel if present, and ends
		/// the add-move loading state.
		/// </summary>
		private void BtnSetAct()
		{
				_start_tool = false;
				
				board.useExchange = false;
				
				SetBtnState(false);
				
				GameObject _MoveOverPanel = GameObject.Find("MoveOverPanel");
				
				if(_MoveOverPanel != null)
				{
						_MoveOverPanel.GetComponent<MoveOverPanel>().buyFailure();
				}

				SetAddMoveNumState(false);
		}
		
		/// <summary>
		/// Only panelType 1 opens the error popup. Empty texts keep the previous label contents,
		/// and the request type is kept for a retry.
		/// </summary>
		private void NetAnomaly(object param)
		{
				if(param == null)
				{
						return;
				}
				
				SeverInfo.NetWorkAnomalyData Data = (SeverInfo.NetWorkAnomalyData) param;
				
				if(Data.panelType == 1)
				{
						if(!string.IsNullOrEmpty(Data.text)){
								tipsText.text = Data.text;
						}
						if(!string.IsNullOrEmpty(Data.btnText)){
								btnText.text = Data.btnText;
						}
						mRequesetType = Data.requestType;
						
						tipsPanel.SetActive(true);
				}
		}
		/// <summary>
		/// 网络异常提示面板
		/// </summary>
		private void NetWork_back()
		{
				// Closing without a retry still runs BtnSetAct, so the tool and add-move buttons
				// leave their waiting state.
				tipsPanel.SetActive(false);
				
				BtnSetAct();
		}
		/// <summary>
		/// 网络异常提示面板
		/// </summary>
		private void NetWork_sure()
		{
				// The retry goes out before the popup closes; only LEVEL_RANK and PASS_LEVEL
				// requests are resent.
				ReRequestMsg();
				
				tipsPanel.SetActive(false);
				
				BtnSetAct();
		}
		
		/// <summary>
		/// Any other stored type is dropped, including the READ_LEVEL default.
		/// </summary>
		private void ReRequestMsg()
		{
				if(mRequesetType != SeverInfo.MsgType.LEVEL_RANK 
				   && mRequesetType != SeverInfo.MsgType.PASS_LEVEL) return;
				
				UIController_Game.Request(mRequesetType);
		}

		/// <summary>
		/// Advert callback: it asks for a 1000-coin award, and the PROPS_COINSAWARD reply in
		/// ParseMsg stores the total and shows the award popup.
		/// </summary>
		private void AwardCoin1000Msg(object param)
		{
				myglobal.GLlog("GameController1金币奖励！！！ "+param);
				
				SeverInfo.MsgData Data = new SeverInfo.MsgData();
				
				Data.type = SeverInfo.MsgType.PROPS_COINSAWARD;
				
				Data.num = 1000;
				
				MsgDispatch.SendMsg(MsgEnum.SHOW_UI_TIPS,Data);
		}

		/// <summary>
		/// Closes the popup opened by the coin-award reply.
		/// </summary>
		private void AwardTipPanelHide()
		{
				awardTipsPanel.SetActive(false);
		}
}
