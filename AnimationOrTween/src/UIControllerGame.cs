/*
 * Drives the game scene's overlay UI around a level: an intro task bar at the start, a buy panel
 * for tools, and a result panel with stars, saved progress and a server leaderboard at the end.
 * showData opens the intro, and iTween oncomplete callbacks chain it through renwuMove; outData
 * then leads through outBar and endIntro, which hands control to the board. ShowOverPanel runs
 * once per instance: it saves stars, best score and unlock state in PlayerPrefs, starts a star
 * animation chain that ends in starOver, and sends requests through MsgDispatch whose replies
 * return to ParseMsg. button_set_false and button_set_true bracket each overlay so the in-game
 * buttons take no clicks while it is open. Update runs the per-frame fades of the dark background
 * and the dialogue panel.
 */
using UnityEngine;
using System;
using System.Collections;
using ZalvaNo;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using System.Text;
using LitJson;

public class UIControllerGame : MonoBehaviour {
	//排行榜
	public Transform _PaiHangBang;

	/// <summary>
	/// Final size of each star. Each star first bounces to destination (70,70,1), then gets a short
	/// 0.3 s grow from 70 to 94.
	/// </summary>
	Vector3 starScale = new Vector3 (94, 94, 1);
	/// <summary>
	/// Holds leaderboard entries past the first 50 of a reply until LoadNext builds their rows one
	/// second later. SetRank clears it at the start of each reply.
	/// </summary>
	private List<rankData> rankList = new List<rankData>();
	
	/// <summary>
	/// One buffered leaderboard entry, copied from the JSON fields rank, nickname and score.
	/// </summary>
	private struct rankData{
		public string name;
		public int rank;
		public int score;
	}
		
	public GameController1 gameController1;

	public GameObject result_Panel;

	public GameObject NextButton;

	public GameObject levelButton;

	public GameObject ShowAdButton;

	public UISprite levelSprite;

	public GameObject over_Score;

	public Board board;

	public GameObject setPanel;

	public GameObject setButton;

	public GameObject DialoguePanel;

	public GameObject Star_Gold;

	public GameObject Star_Silver;

	public GameObject Star_Copper;

	public GameObject Effect_Gold;

	public GameObject Effect_Silver;

	public GameObject Effect_Copper;

	/// <summary>
	/// Levels after which starOver opens DialoguePanel instead of enabling the result buttons. For
	/// these levels the buttons wait for out_Dialogue.
	/// </summary>
	int[] Dialogue_arr = new int[]{10,20,35,50,65,80,95,110};

	public GameObject ToolPanels;

	public GameObject BombButton;

	public GameObject BrushButton;

	public GameObject EcChangeButton;

	public GameObject BarPanel;

	public GameObject BarLabel;

	public GameObject collectPanel;

	public GameObject deletePanel;

	public GameObject timePanel;

	public GameObject timeLabel;

	public GameObject spPanel;

	public GameObject spLabel;

	public GameObject spSprite;

	/// <summary>
	/// Levels that show an introduction entry from the newElement XML. A level's position in this
	/// array is its index into new_Element_list and new_spSprite, so the XML must list its entries
	/// in this same order.
	/// </summary>
	int[] new_Element = new int[]{2,6,11,18,21,25,51,66,81,96};

	/// <summary>
	/// Text and sprite name of each introduction entry, filled in parallel by parsexml so both
	/// lists share indexes.
	/// </summary>
	List<string> new_Element_list = new List<string>();

	List<string> new_spSprite = new List<string>();

	/// <summary>
	/// Holds only the last spSprite attribute read by parsexml; display uses the values stored in
	/// new_spSprite.
	/// </summary>
	string spSpriteName = string.Empty;

	public GameObject renwuButton;

	/// <summary>
	/// Points read from ScoresManager when the result panel opens. All star and unlock thresholds
	/// compare against this value, not against the scores argument.
	/// </summary>
	private int Score;

	/// <summary>
	/// iTween argument table for the star steps. Each step builds a fresh Hashtable, so one step's
	/// "oncomplete" entry is not carried into the next.
	/// </summary>
	private Hashtable args;

	/// <summary>
	/// Scale each star bounces to before its oncomplete handler grows it to starScale. It is set in
	/// ShowOverPanel before the first star tween.
	/// </summary>
	private Vector3 destination;

	public int boardNumb;

	public GameObject LevelNumLabel;

	/// <summary>
	/// Fade direction for Dark_bg, read by Update. "in" raises its alpha; "out" lowers it and
	/// deactivates the object at zero; any other value leaves the alpha unchanged.
	/// </summary>
	public string Dark_bg_str = string.Empty;

	UISprite Dark_bg_UISprite;	

	public GameObject Dark_bg;

	public GameObject ScorePanel;

	public GameObject buyBomb_Panel;

	public GameObject buy_PanelLabel;

	public GameObject buy_PanelSpr;

	public GameObject outBuyBomb_Panel;

	public GameObject buyButtonLabel;

	public GameObject coinbuzu_Label;

	public GameObject BuyButton;

	public GameObject UseAddMove;

	public GameObject returnBuyButton;

	public GameObject returnBuyLabel;

	public GameObject returnBuyLabels;

	public GameObject Buy_sum_Label;

	public GameObject Buy_fruit_Sprite;

	public GameObject outPanel;

	public GameObject backgame;

	public GameObject Okout;

	/// <summary>
	/// Set by out_Dialogue. While it is true, Update fades DialoguePanel out.
	/// </summary>
	private bool DialoguePanel_out = false;

	private UIPanel DialoguePanel_UIPanel;

	/// <summary>
	/// The listener is added in Awake and removed in OnDestroy, so network replies reach ParseMsg
	/// only while this object exists.
	/// </summary>
	void Awake(){
		MsgDispatch.AddListener((int)MsgHandleId.NETWORK, ParseMsg);
	}
	
	/// <summary>
	/// Handles network replies. A PASS_LEVEL reply whose "code" is 1 leads straight to a LEVEL_RANK
	/// request, and a LEVEL_RANK reply fills the leaderboard. A new best score therefore takes two
	/// round trips before rows appear. Other message types are ignored.
	/// </summary>
	void ParseMsg(object param)
	{
		if(param == null)
			return;
		
		// Any non-null payload must be a SeverInfo.SeverData; any other type throws on this cast.
		SeverInfo.SeverData msg = (SeverInfo.SeverData)param;
		switch(msg.type)
		{
		case SeverInfo.MsgType.PASS_LEVEL:
			if(msg.jd!=null)
			{
				if((int)msg.jd["code"]==1)
				{
					myglobal.GLlogError("发送排行榜请求!!!");
					this.Request(SeverInfo.MsgType.LEVEL_RANK);
				}
			}
			
			break;
		case SeverInfo.MsgType.LEVEL_RANK:
			if(msg.jd !=null)
			{
				this.SetRank(msg.jd);
			}
			break;
		}
	}
	
	/// <summary>
	/// Builds leaderboard rows from the "data" array of a LEVEL_RANK reply. The first 50 entries
	/// are instantiated at once under rankPerant; the rest go into rankList, and LoadNext adds them
	/// one second later. With 80 entries, 50 rows appear now and 30 after the delay. The grid is
	/// repositioned after each batch.
	/// </summary>
	void SetRank(JsonData data)
	{
		if(data["data"]!=null)
		{
			int i=0;
			if(rankList.Count>0)
				rankList.Clear();
				
			foreach(JsonData jd_item in data["data"])
			{
				// rank and nickname are cast straight from the JSON. score goes through ToString
				// and int.Parse, so a score sent as a JSON string also parses.
				int rank =(int) jd_item["rank"];
				string nickname =(string) jd_item["nickname"];
				int score =  int.Parse(jd_item["score"].ToString());
				if(i<50)
				{
					// Each row is a clone of the rankItem prefab. Its parent, position and scale
					// are reset so the UIGrid can place it.
					GameObject rankRow =UnityEngine.Object.Instantiate(rankItem);
					rankRow.transform.parent = rankPerant;
					rankRow.transform.localPosition = Vector3.zero;
					rankRow.transform.localScale = Vector3.one;
					rankRow.GetComponent<ItemHandler>().addItem(rank,nickname,score,null,true);
				}else{
					rankData entry;
					entry = new rankData();
					entry.name = nickname;
					entry.rank = rank;
					entry.score = score;
					rankList.Add(entry);
				}
				i++;
			}
			
			rankPerant.GetComponent<UIGrid>().Reposition();
			
			// LoadNext is scheduled even when nothing was buffered; in that case it adds no rows
			// and skips the reposition.
			Invoke("LoadNext",1.0f);
		}
	}
	
	/// <summary>
	/// Second batch of the leaderboard: builds rows for every entry SetRank put in rankList, in the
	/// order they were received.
	/// </summary>
	void LoadNext()
	{
		for(int i=0;i<rankList.Count;i++)
		{
			GameObject rankRow =UnityEngine.Object.Instantiate(rankItem);
			rankRow.transform.parent = rankPerant;
			rankRow.transform.localPosition = Vector3.zero;
			rankRow.transform.localScale = Vector3.one;
			rankRow.GetComponent<ItemHandler>().addItem(rankList[i].rank,rankList[i].name,rankList[i].score,null,true);
		}
		
		if(rankList.Count>0)
			rankPerant.GetComponent<UIGrid>().Reposition();
	}
	
	
	void OnDestroy(){
		MsgDispatch.RemoveListener((int)MsgHandleId.NETWORK, ParseMsg);
	}

	private int best_Score;

	private int star_num;

	private LevelType levelStyle;

	void Start () {

		// The leaderboard transform is scaled by the global UI factor once, at start.
		_PaiHangBang.localScale = _PaiHangBang.localScale * myglobal.mUIFactor;

		// Keeps the label's original text so the "Bomb" case of Show_Buy can restore it after
		// other cases have overwritten the same label.
		cn_Bomb = buy_PanelLabel.GetComponent<UILabel>().text;

		Dark_bg_UISprite = Dark_bg.GetComponent<UISprite>();

		DialoguePanel_UIPanel = DialoguePanel.GetComponent<UIPanel>();
	}

	/// <summary>
	/// Guard that makes ShowOverPanel run only once. It is set before any result work starts and is
	/// never cleared in this class.
	/// </summary>
	public bool _isOverPanel = false;

	/// <summary>
	/// Count of ice cells still on the board, summed by the deletepass branch of ShowOverPanel.
	/// </summary>
	private int _IceNum;

	public GameObject leaderBoardObj;

	/// <summary>
	/// Prefab cloned for each leaderboard row. Rows are parented under rankPerant, whose UIGrid
	/// lays them out.
	/// </summary>
	public GameObject rankItem;

	public Transform rankPerant;

	/// <summary>
	/// Opens the end-of-level result. The boardNumber argument is replaced by
	/// myglobal.loadBoardNum. The outcome is decided by ScoresManager.CurrentPoints; the scores
	/// argument is only displayed. On a loss it shows the lose panel, fades in the dark background,
	/// and returns before anything is saved or sent. On a win it picks the star count, starts the
	/// matching star chain, saves stars, unlock and best score, requests the leaderboard, and
	/// slides the result panel in.
	/// </summary>
	public void ShowOverPanel(int boardNumber, int scores,bool iswin){

		boardNumber = myglobal.loadBoardNum;

		if(_isOverPanel)
			return;

		if(PlayerPrefs.GetInt("open_wenhao") == 1){
			board.writeXML();
		}

		_isOverPanel = true;

		board.board_true();

		Board.GamePaused = true;

		if(!gameController1.SetClick){
			gameController1.Set_Click();
		}

		// The add-move button is a runtime clone looked up by name and may not exist. When
		// present, it is tweened down off the play area and its "ring 24" child is hidden.
		GameObject AddMoveButton = GameObject.Find("addMoveButton(Clone)");
		if(AddMoveButton!=null){
			GSTweenExtends.MoveTo(AddMoveButton, new object[]{"position", new Vector3(16.90507f,-656.7543f,0), "time", 0.8f});

			GSExtends.SetActive(AddMoveButton.transform.Find("ring 24"), false);
		}

		levelStyle =  Board.levelStyle;

		LevelNumLabel.GetComponent<UILabel>().text = boardNumber.ToString();

		GameObject sound_Gamebg = GameObject.Find("sound_Gamebg");
		GameObject sound_Gamebg2 = GameObject.Find("sound_Gamebg2");
		// Only one background track is faded: sound_Gamebg if it exists, otherwise sound_Gamebg2.
		// The chosen track goes to volume 0 over 0.5 s and its sound_delay is told to stop.
		if(sound_Gamebg != null){
			iTween.AudioTo(sound_Gamebg,iTween.Hash("volume",0f,"pitch",1,"time",.5f,"EaseType",iTween.EaseType.easeOutCubic));

			sound_Gamebg.GetComponent<sound_delay>().stop = true;
		}else if(sound_Gamebg2 != null){
			iTween.AudioTo(sound_Gamebg2,iTween.Hash("volume",0f,"pitch",1,"time",.5f,"EaseType",iTween.EaseType.easeOutCubic));

			sound_Gamebg2.GetComponent<sound_delay>().stop = true;
		}

		// The king background track is faded over 1 s, whichever track above was found.
		GameObject sound_kingBg = GameObject.Find("sound_kingBg");
		iTween.AudioTo(sound_kingBg,iTween.Hash("volume",0f,"pitch",1,"time",1f,"EaseType",iTween.EaseType.easeOutCubic));

		button_set_false();

		Score = ScoresManager.CurrentPoints;

		destination = new Vector3(70,70,1);

		// Both result buttons stay unclickable until starOver or out_Dialogue enables them, after
		// the star chain has played.
		NextButton.GetComponent<Collider>().enabled = false;

		levelButton.GetComponent<Collider>().enabled = false;

		gameController1.Win = iswin;

		// Loss path. The lose panel is loaded from Resources and parented under MainPanel. Setting
		// Dark_bg_str to "in" makes Update fade the dark background in by 0.05 per frame, about 20
		// frames from 0 to 1.
		if(!iswin){

			GameObject HexLosePanel = (GameObject)(GameObject.Instantiate(Resources.Load("HexLosePanel")));

			HexLosePanel.transform.parent = GameObject.Find("MainPanel").transform;
			
			HexLosePanel.transform.localPosition = new Vector3(83.0f,-5976.182f,-10f);

			HexLosePanel.transform.localScale = new Vector3(1,1,1);

			GameObject sound_lose = GameObject.Find("sound_lose");
			
			sound_lose.GetComponent<AudioSource>().Play();

			Dark_bg_str = "in";

			Dark_bg.SetActive(true);

			return;
		}


		// Three and two stars use strict comparisons; one star uses >=. With targetScore {1000,
		// 2000, 3000}, a score of 3000 gets two stars, 2000 gets one and 999 gets none. A score
		// with no stars skips the star chain, the star save and the unlock.
		if(Score > Board.targetScore[2])
		{
			GameObject sound_win = GameObject.Find("sound_win");

			sound_win.GetComponent<AudioSource>().Play();
			
			// Three stars: the copper star bounces in after 0.5 s. Show_Star_two, Show_Star_three
			// and Show_Star_three1 then follow through oncomplete, adding gold and then silver.
			args = new Hashtable();
			args.Add("scale", destination);
			args.Add("time", 0.8f);
			args.Add("delay", 0.5f);
			args.Add("EaseType", "easeOutBounce");
			args.Add("oncomplete", "Show_Star_two");
			args.Add("oncompletetarget", gameObject);
			
			iTween.ScaleTo(Star_Copper, args);
			
			Star_Copper.SetActive(true);
            
			// The NextButton visibility set here is overridden by the maxLevel check below, which
			// decides its final state.
			if(board.boardNumber != 20)
			{ NextButton.SetActive(true); }

			// The saved star count is only ever raised. A level once cleared with 3 stars keeps 3
			// after a 1-star replay.
			star_num = PlayerPrefs.GetInt(boardNumber.ToString()+"_star");
			
			if(star_num < 3){
				PlayerPrefs.SetInt(boardNumber.ToString()+"_star", 3);
			}

			
		}else  if(Score > Board.targetScore[1])
		{
			GameObject sound_win = GameObject.Find("sound_win");
			
			sound_win.GetComponent<AudioSource>().Play();

			// Two stars: the copper star bounces in, Show_Star_one adds gold, and Show_Star_one1
			// ends the chain.
			args = new Hashtable();
			args.Add("scale", destination);
			args.Add("time", 0.8f);
			args.Add("delay", 0.5f);
			args.Add("EaseType", "easeOutBounce");
			args.Add("oncomplete", "Show_Star_one");
			args.Add("oncompletetarget", gameObject);
			
			iTween.ScaleTo(Star_Copper, args);
			
			Star_Copper.SetActive(true);

			if(board.boardNumber != 20)
			{ NextButton.SetActive(true); }
			
			star_num = PlayerPrefs.GetInt(boardNumber.ToString()+"_star");
			
			if(star_num < 2){
				PlayerPrefs.SetInt(boardNumber.ToString()+"_star", 2);
			}
			
			
		}else if(Score >= Board.targetScore[0])
		{
			GameObject sound_win = GameObject.Find("sound_win");
			
			sound_win.GetComponent<AudioSource>().Play();

			// One star: only the copper star bounces in, and tmp_Show ends the chain.
			args = new Hashtable();
			args.Add("scale", destination);
			args.Add("time", 0.8f);
			args.Add("delay", 0.5f);
			args.Add("EaseType", "easeOutBounce");
			args.Add("oncomplete", "tmp_Show");
			args.Add("oncompletetarget", gameObject);
			
			iTween.ScaleTo(Star_Copper, args);
			
			Star_Copper.SetActive(true);

			if(board.boardNumber != 20)
			{ NextButton.SetActive(true); }
			
			star_num = PlayerPrefs.GetInt(boardNumber.ToString()+"_star");
			
			if(star_num < 1){
				PlayerPrefs.SetInt(boardNumber.ToString()+"_star", 1);
			}
			
		}

	// Unlocking needs targetScore[0], as the win and the one star do. A score exactly equal to that
	// threshold also unlocks the next level.
	if(boardNumber+1 > PlayerPrefs.GetInt("LevelOK") && Score >= Board.targetScore[0])
		{
			PlayerPrefs.SetInt("LevelOK", boardNumber+1);
		}
		
		// The best score for each level is stored under the bare level number as key. PlayerPrefs
		// returns 0 for a level never saved, so any positive first score counts as a new best.
		best_Score = PlayerPrefs.GetInt(boardNumber.ToString());

		// On a new best, the score is saved and sent with PASS_LEVEL; otherwise only the
		// leaderboard is requested. Both paths end at a LEVEL_RANK reply, because ParseMsg follows
		// a successful PASS_LEVEL with a rank request.
		if(best_Score < ScoresManager.CurrentPoints)
		{
			
			PlayerPrefs.DeleteKey(boardNumber.ToString());			//先删除
			
			PlayerPrefs.SetInt(boardNumber.ToString(), ScoresManager.CurrentPoints);
			
			Request(SeverInfo.MsgType.PASS_LEVEL);
		}else{
			Request(SeverInfo.MsgType.LEVEL_RANK);
		}
		
		// On the last level NextButton is hidden; on every other level it is shown.
		if(boardNumber == myglobal.maxLevel){
			
			levelButton.transform.localPosition =  new Vector3(0,levelButton.transform.localPosition.y,levelButton.transform.localPosition.z);
			NextButton.SetActive(false);
			
		}else{NextButton.SetActive(true);}

		result_Panel.SetActive(true);
		
		// Shows the scores argument, which may differ from the ScoresManager value used for the
		// stars.
		over_Score.GetComponent<UILabel>().text = scores.ToString();
		
		// The two objective rows (two_* and three_*) are filled by level type. timepass and
		// defined levels hide both rows. Ice levels show only the ice row. Other levels show one
		// collect row, plus a second when a second target exists.
		if(levelStyle == LevelType.timepass || levelStyle == LevelType.defined)
		{
			GameObject threeSprite = GameObject.Find("threeSprite");
			GameObject three_sp = GameObject.Find("three_sp");
			GameObject three_Label = GameObject.Find("three_Label");
			
			GameObject twoSprite = GameObject.Find("twoSprite");
			GameObject two_sp = GameObject.Find("two_sp");
			GameObject two_Label = GameObject.Find("two_Label");
			
			threeSprite.SetActive(false);
			three_sp.SetActive(false);
			three_Label.SetActive(false);
			
			twoSprite.SetActive(false);
			two_sp.SetActive(false);
			two_Label.SetActive(false);
			
		}else if(levelStyle == LevelType.deletepass)
		{
			// Counts ice cells of any of the three strengths still on the board. gdesc is indexed
			// column first.
			for(int r = 0; r < Board.rows; r++)
			{
				for(int c = 0; c < Board.columns; c++)
				{
					if(Board.gdesc[c,r] == (int)GameDesc.IceOne || Board.gdesc[c,r] == (int)GameDesc.IceTwo || Board.gdesc[c,r] == (int)GameDesc.IceThree)
					{
						_IceNum++;
					}
				}
			}
			
			GameObject threeSprite = GameObject.Find("threeSprite");
			GameObject three_sp = GameObject.Find("three_sp");
			GameObject three_Label = GameObject.Find("three_Label");
			
			GameObject twoSprite = GameObject.Find("twoSprite");
			GameObject two_sp = GameObject.Find("two_sp");
			GameObject two_Label = GameObject.Find("two_Label");
			
			threeSprite.SetActive(false);
			three_sp.SetActive(false);
			three_Label.SetActive(false);

			// The row shows cleared ice over total ice. With IceNum 12 and 4 cells left, it reads
			// "8/12".
			two_sp.GetComponent<UISprite>().spriteName = "bing2";
			
			two_Label.GetComponent<UILabel>().text = (board.IceNum - _IceNum).ToString()+"/"+board.IceNum.ToString();

		}else{
			
			GameObject threeSprite = GameObject.Find("threeSprite");
			GameObject three_sp = GameObject.Find("three_sp");
			GameObject three_Label = GameObject.Find("three_Label");
			
			GameObject twoSprite = GameObject.Find("twoSprite");
			GameObject two_sp = GameObject.Find("two_sp");
			GameObject two_Label = GameObject.Find("two_Label");
			
			// Each collect row formats its string with the amount collected so far, which is the
			// start count minus what is left. The second row shows only when hexapod_two_start is
			// non-zero.
			two_Label.GetComponent<UILabel>().text =  string.Format(board.hex_oneStr,board.hexapod_one_start - board.hexapod_oneNum);
			
			if(board.hexapod_two_start != 0)
			{
				three_Label.GetComponent<UILabel>().text =  string.Format(board.hex_twoStr,board.hexapod_two_start - board.hexapod_twoNum);
			}else{
				
				three_Label.SetActive(false);
				three_sp.SetActive(false);
				threeSprite.SetActive(false);

			}
			
		}

		// With the objectives filled in, the top bars, score panel and settings panel slide away
		// and the result panel slides in.
		move_ToolPanel();

		move_ScorePanel();

		GSTweenExtends.MoveTo(setPanel, new object[]{"position", new Vector3(-798,-813,-36), "time", 0.8f, "EaseType", iTween.EaseType.linear});

		level_sprite();

		GSTweenExtends.MoveTo(result_Panel, new object[]{"position", new Vector3(0,1512,0), "time", 0.7f, "EaseType", iTween.EaseType.easeOutBack});

		// The three result buttons are reset to fixed positions and scales before their ping-pong
		// pulse starts, so the pulse always runs between the same two sizes.
		ShowAdButton.transform.localPosition = new Vector3(0,-68,-1f);
		NextButton.transform.localPosition = new Vector3(125,-68,-1f);
		levelButton.transform.localPosition = new Vector3(-125,-68,-1f);

		ShowAdButton.transform.localScale = new Vector3(.55f,.7f);
		NextButton.transform.localScale = new Vector3(.55f,.7f);
		levelButton.transform.localScale = new Vector3(.55f,.7f);

		GSTweenExtends.ScaleTo(ShowAdButton, new object[]{"scale", new Vector3(.58f,.75f,.6f), "time", 1f, "LoopType", "pingPong", "EaseType", iTween.EaseType.easeInOutSine});

		GSTweenExtends.ScaleTo(NextButton, new object[]{"scale", new Vector3(.58f,.75f,.6f), "time", 1f, "LoopType", "pingPong", "EaseType", iTween.EaseType.easeInOutSine});

		GSTweenExtends.ScaleTo(levelButton, new object[]{"scale", new Vector3(.58f,.75f,.6f), "time", 1f, "LoopType", "pingPong", "EaseType", iTween.EaseType.easeInOutSine});
	}

	/// <summary>
	/// Sends a request for the current level through MsgDispatch, and the reply arrives at
	/// ParseMsg. PASS_LEVEL carries the level and its score. Any other type sends a LEVEL_RANK
	/// request with only the level.
	/// </summary>
	public void Request(SeverInfo.MsgType type){
		if(type == SeverInfo.MsgType.PASS_LEVEL)
		{
			SeverInfo.MsgData data;
			data = new SeverInfo.MsgData();
			data.type = SeverInfo.MsgType.PASS_LEVEL;	//过关
			data.customs = myglobal.loadBoardNum;
			data.score = ScoresManager.CurrentPoints;
			MsgDispatch.SendMsg((int)MsgHandleId.LOGIC, data, true);
		}else{
		SeverInfo.MsgData data;
		data = new SeverInfo.MsgData();
		data.type = SeverInfo.MsgType.LEVEL_RANK;
		data.customs = myglobal.loadBoardNum;
		MsgDispatch.SendMsg((int)MsgHandleId.LOGIC, data,false);
		}

	}

	void DelayEffect() {

		Effect_Copper.GetComponent<ParticleSystem>().Play();
	}

	/// <summary>
	/// Sums the saved best scores of levels 1 to LevelOK. With LevelOK at 3, it adds the values
	/// under keys "1", "2" and "3"; a level with no saved score adds 0.
	/// </summary>
	int countScore(){
		int maxLevel = PlayerPrefs.GetInt("LevelOK");

		int total = 0;

		for(int i =1; i< maxLevel+1; i++){
			total +=  PlayerPrefs.GetInt((i).ToString());
		}

		return total;
	}

	/// <summary>
	/// Lifts the tool panel by 70 over 0.2 s and slides the level's top bar to y 450. timepass
	/// levels move the time bar, collectpass levels move TopBar, and every other type moves the
	/// time bar to a different x.
	/// </summary>
	public void move_ToolPanel(){

		GameObject ToolPanel = GameObject.Find("ToolPanel");

		GSTweenExtends.MoveTo(ToolPanel, new object[]{"position", new Vector3(ToolPanel.transform.localPosition.x,ToolPanel.transform.localPosition.y+70,3.8f), "time", 0.2f, "EaseType", iTween.EaseType.linear});

		if(Board.levelStyle == LevelType.timepass){
			GSTweenExtends.MoveTo(board.timeBarMesh, new object[]{"position", new Vector3( -128.6593f,450,0), "time", 0.3f, "EaseType", iTween.EaseType.linear});
		}else if(Board.levelStyle == LevelType.collectpass){
			GSTweenExtends.MoveTo(board.TopBar, new object[]{"position", new Vector3(88.92109f,450,0), "time", 0.3f, "EaseType", iTween.EaseType.linear});
		}else{
			GSTweenExtends.MoveTo(board.timeBarMesh, new object[]{"position", new Vector3( 108.2922f,450,0), "time", 0.3f, "EaseType", iTween.EaseType.linear});
		}
	}

	public void move_ScorePanel(){
		// The anchor is switched off first so it stops placing the panel while the tween moves it
		// away.
		ScorePanel.GetComponent<UIAnchor>().enabled = false;
		GSTweenExtends.MoveTo(ScorePanel, new object[]{"position", new Vector3(800,-700,-10), "time", 0.8f, "EaseType", iTween.EaseType.linear});
	}

	/// <summary>
	/// Picks the level-band title sprite. Levels 11–20, 21–35, 36–50, 51–65, 66–80, 81–95 and 96 up
	/// each get their own sprite; levels 1 to 10 keep whatever sprite name is already set. Scale
	/// and position are then set for every level.
	/// </summary>
	void level_sprite(){
		int boardNumber =myglobal.loadBoardNum;

		if(boardNumber > 10 && boardNumber < 21){
			levelSprite.spriteName = "zi002";
		}else if(boardNumber >20 && boardNumber < 36){
			levelSprite.spriteName = "zi003";
		}else if(boardNumber >35 && boardNumber < 51){
			levelSprite.spriteName = "zi004";
		}else if(boardNumber >50 && boardNumber < 66){
			levelSprite.spriteName = "zi005";
		}else if(boardNumber >65 && boardNumber < 81){
			levelSprite.spriteName = "zi006";
		}else if(boardNumber >80 && boardNumber < 96){
			levelSprite.spriteName = "zi007";
		}else if(boardNumber >95){
			levelSprite.spriteName = "zi008";
		}


		levelSprite.transform.localScale = new Vector3(75.6f,26.53f,1f);

		levelSprite.transform.localPosition = new Vector3(-43.5f,316.3f,-1f);


	}

	/// <summary>
	/// This is the end of the one-star chain. The star pops to starScale, and starOver runs after 0.8 s,
	/// once the bounce has settled.
	/// </summary>
	void tmp_Show(){

		Star_Copper.GetComponent<AudioSource>().Play();

		iTween.ScaleTo(Star_Copper, iTween.Hash("scale",starScale,"time",0.3f,"delay",0.01f,"EaseType",iTween.EaseType.linear));

		Effect_Copper.GetComponent<ParticleSystem>().Play();
		
		Invoke("starOver",0.8f);

		again_star(1);
	}

	/// <summary>
	/// Middle step of the two-star chain. The copper star finishes growing to starScale while the
	/// gold star starts its bounce; the bounce completes into Show_Star_one1.
	/// </summary>
	void Show_Star_one(){

		Star_Copper.GetComponent<AudioSource>().Play();
		
		iTween.ScaleTo(Star_Copper, iTween.Hash("scale",starScale,"time",0.3f,"delay",0.01f,"EaseType",iTween.EaseType.linear));
		
		args = new Hashtable();
		args.Add("scale", destination);
		args.Add("time", 0.8f);
		args.Add("EaseType", "easeOutBounce");
		args.Add("oncomplete", "Show_Star_one1");
		args.Add("oncompletetarget", gameObject);

		Star_Gold.SetActive(true);
		
		Effect_Copper.GetComponent<ParticleSystem>().Play();

		iTween.ScaleTo(Star_Gold, args);
	}

	/// <summary>
	/// Ends the two-star chain. Gold grows to full size, starOver runs after 0.8 s, and both earned
	/// stars replay their effects.
	/// </summary>
	void Show_Star_one1(){

		Star_Gold.GetComponent<AudioSource>().Play();
		
		iTween.ScaleTo(Star_Gold, iTween.Hash("scale",starScale,"time",0.3f,"delay",0.01f,"EaseType",iTween.EaseType.linear));


		Effect_Gold.GetComponent<ParticleSystem>().Play();
		
		Invoke("starOver",0.8f);

		again_star(2);
	}

	/// <summary>
	/// First step of the three-star chain. It matches Show_Star_one, except that the gold bounce
	/// continues to Show_Star_three rather than ending.
	/// </summary>
	void Show_Star_two(){

		Star_Copper.GetComponent<AudioSource>().Play();
		
		iTween.ScaleTo(Star_Copper, iTween.Hash("scale",starScale,"time",0.3f,"delay",0.01f,"EaseType",iTween.EaseType.linear));

		Effect_Copper.GetComponent<ParticleSystem>().Play();
		
		args = new Hashtable();
		args.Add("scale", destination);
		args.Add("time", 0.8f);
		args.Add("EaseType", "easeOutBounce");
		args.Add("oncomplete", "Show_Star_three");
		args.Add("oncompletetarget", gameObject);

		Star_Gold.SetActive(true);
		
		iTween.ScaleTo(Star_Gold, args);
	}

	/// <summary>
	/// Second step of the three-star chain. Gold reaches full size and the silver star bounces in,
	/// completing into Show_Star_three1.
	/// </summary>
	void Show_Star_three(){

		Star_Gold.GetComponent<AudioSource>().Play();
		
		iTween.ScaleTo(Star_Gold, iTween.Hash("scale",starScale,"time",0.3f,"delay",0.01f,"EaseType",iTween.EaseType.linear));

		Effect_Gold.GetComponent<ParticleSystem>().Play();

		args = new Hashtable();
		args.Add("scale", destination);
		args.Add("time", 0.8f);
		args.Add("EaseType", "easeOutBounce");
		args.Add("oncomplete", "Show_Star_three1");
		args.Add("oncompletetarget", gameObject);

		iTween.ScaleTo(Star_Silver, args);

		Star_Silver.SetActive(true);
	}

	/// <summary>
	/// Ends the three-star chain the same way as the shorter chains; again_star(3) replays all
	/// three stars.
	/// </summary>
	void Show_Star_three1(){

		Star_Silver.GetComponent<AudioSource>().Play();
		
		iTween.ScaleTo(Star_Silver, iTween.Hash("scale",starScale,"time",0.3f,"delay",0.01f,"EaseType",iTween.EaseType.linear));

		Effect_Silver.GetComponent<ParticleSystem>().Play();
		
		Invoke("starOver",0.8f);

		again_star(3);
	}

	/// <summary>
	/// Runs 0.8 s after the last star lands. It flags the effect as finished for LeaderBoardHelper.
	/// For a level in Dialogue_arr it opens the dialogue and leaves the buttons disabled until
	/// out_Dialogue; for any other level it enables the result buttons at once.
	/// </summary>
	private void starOver(){

		LeaderBoardHelper.finishEffect = true;

		if(Dialogue_arr.Contains(myglobal.loadBoardNum))
		{
			showDialogue();
		}else{

		NextButton.GetComponent<Collider>().enabled = true;
		
		levelButton.GetComponent<Collider>().enabled = true;
		}
	}

	void showDialogue(){
		DialoguePanel.SetActive(true);
	}

	/// <summary>
	/// Close handler for the dialogue. It enables the result buttons immediately and lets Update
	/// fade the panel by 0.06 per frame, so from alpha 1 the panel is hidden on the 17th frame.
	/// </summary>
	public void out_Dialogue(){
		NextButton.GetComponent<Collider>().enabled = true;
		
		levelButton.GetComponent<Collider>().enabled = true;

		DialoguePanel_out = true;
	}

	/// <summary>
	/// Replays the sound and particles of each earned star, 0.2 s apart. The starCount argument is the
	/// number of stars earned (1 to 3).
	/// </summary>
	void again_star(int starCount){
		// Any starCount other than 2 or 3 replays only the copper star.
		Invoke("again_star_zero",0.2f);
		
        if(starCount == 2){
			Invoke("again_star_one",0.4f);
		}else if(starCount == 3){
			Invoke("again_star_one",0.4f);
			Invoke("again_star_two",0.6f);
		}

	}

	/// <summary>
	/// The three replay steps follow the star order of the chains: copper, then gold, then silver.
	/// </summary>
	void again_star_zero(){
		Star_Copper.GetComponent<AudioSource>().Play();
		Effect_Copper.GetComponent<ParticleSystem>().Play();
	}

	void again_star_one(){
		Star_Gold.GetComponent<AudioSource>().Play();
		Effect_Gold.GetComponent<ParticleSystem>().Play();
	}

	void again_star_two(){
		Star_Silver.GetComponent<AudioSource>().Play();
		Effect_Silver.GetComponent<ParticleSystem>().Play();
	}
	/// <summary>
	/// Slides the settings panel to the local position of the Bottom_Left object and makes the
	/// settings button pulse.
	/// </summary>
	public void ShowSetPanel() {
		GameObject Bottom_Left  = GameObject.Find("Bottom_Left");
			
		GSTweenExtends.MoveTo(setPanel, new object[]{"position", Bottom_Left.transform.localPosition, "time", 0.7f});
			
		GSTweenExtends.ScaleTo(setButton, new object[]{"scale", new Vector3(4.6f, 4.6f, 5), "time", 1.5f, "EaseType", iTween.EaseType.linear, "LoopType", "pingPong"});
	}

	/// <summary>
	/// Original text of buy_PanelLabel, captured in Start.
	/// </summary>
	string cn_Bomb;

	public GameObject Hexapod_two;

	/// <summary>
	/// True when the current level's introduction entry has the sprite name "null". renwuMove then
	/// shows renwuButton for that level.
	/// </summary>
	private bool null_renwu;

	/// <summary>
	/// Opens the buy panel for one tool. Shared state is reset first: buy button at its default
	/// place, UseAddMove hidden, close handler "outBombPanel". This matters because the "addMove2"
	/// case changes all three, and a later call must not inherit them. The switch then sets the
	/// sprite, title, description, price and the GSUIClick MethodName on the buy button.
	/// "Brush_exp" only shows information and hides the buy button. An unknown key leaves the
	/// content from the previous call.
	/// </summary>
	public void Show_Buy(string str){

		button_set_false();

		BuyButton.transform.localPosition = new Vector3(100,-197.7566f,-70.2f);
		
		BuyButton.transform.localScale = new Vector3(.8464413f,.8464413f,.8464413f);
		
		returnBuyButton.transform.localScale = new Vector3(.8464413f,.8464413f,.8464413f);

		outBuyBomb_Panel.GetComponent<GSUIClick>().MethodName = "outBombPanel";

		BuyButton.SetActive(true);

		BuyButton.GetComponent<Collider>().enabled = true;

		UseAddMove.SetActive(false);

		returnBuyLabel.SetActive(false);
		returnBuyLabels.SetActive(false);
		returnBuyButton.SetActive(false);

		Buy_fruit_Sprite.SetActive(false);

		// Paired with board_false in out_BoyBomb, just as button_set_false above is paired with
		// button_set_true there.
		board.board_true();

		BombButton.GetComponent<Collider>().enabled = true;

		gameController1.buy_label.SetActive(false);

		gameController1.isStoreClick = false;

		coinbuzu_Label.SetActive(false);

		buyBomb_Panel.GetComponent<AudioSource>().Play();
		
		GSTweenExtends.MoveTo(buyBomb_Panel, new object[]{"position", new Vector3(-31.79f,48,-300), "time", 0.8f, "EaseType", iTween.EaseType.easeOutBack});
		
		GSTweenExtends.ScaleTo(outBuyBomb_Panel, new object[]{"scale", new Vector3(.67f,.73f,2.15f), "time", 1f, "LoopType", "pingPong", "EaseType", iTween.EaseType.linear});

		switch(str){
		case "Bomb":
			buy_PanelSpr.GetComponent<UISprite>().spriteName = "SD020_zhadantang";
			buy_PanelSpr.transform.localScale =new Vector3(153,159,1);
			// cn_Bomb restores the title captured at start, since the other cases write their own
			// titles into this label.
			buy_PanelLabel.GetComponent<UILabel>().text = cn_Bomb;
			buy_PanelLabel.GetComponent<UILabel>().color = new Color(251f/255f,191f/255f,62f/255f);
			Buy_sum_Label.GetComponent<UILabel>().text = "这里有3颗炸弹糖，想一想你最不喜欢谁，给它一颗，炸掉它吧。";
			Buy_sum_Label.transform.localScale = new Vector3(23,23,1);
			buyButtonLabel.GetComponent<UILabel>().text = "1000";
			BuyButton.GetComponent<GSUIClick>().MethodName = "store_Bomb_buy";
			break;
		case "Brush":
			buy_PanelSpr.GetComponent<UISprite>().spriteName = "SD008_saozi";
			buy_PanelSpr.transform.localScale =new Vector3(153,159,1);
			buy_PanelLabel.GetComponent<UILabel>().text = "彩色魔术刷";
			buy_PanelLabel.GetComponent<UILabel>().color = new Color(251f/255f,191f/255f,62f/255f);
			Buy_sum_Label.GetComponent<UILabel>().text = "永久道具。一次购买，关关能用。它能让一个普通糖果变成能炸翻整条街的条纹糖，每关游戏限定使用1次。出奇制胜的法宝。";
			Buy_sum_Label.transform.localScale =new Vector3(23,23,1);
			buyButtonLabel.GetComponent<UILabel>().text = "3000";
			BuyButton.GetComponent<GSUIClick>().MethodName = "store_Brush_buy";
			break;
		case "Exchange":
			buy_PanelSpr.GetComponent<UISprite>().spriteName = "SD016_jiaohuan";
			buy_PanelSpr.transform.localScale =new Vector3(153,159,1);
			buy_PanelLabel.GetComponent<UILabel>().text = "糖果交换工具礼包";
			buy_PanelLabel.GetComponent<UILabel>().color = new Color(251f/255f,191f/255f,62f/255f);
			Buy_sum_Label.GetComponent<UILabel>().text = "可以使用3次，让糖果互换位置吧。也许能让你有些更好的创意。";
			Buy_sum_Label.transform.localScale = new Vector3(23,23,1);
			buyButtonLabel.GetComponent<UILabel>().text = "2000";
			BuyButton.GetComponent<GSUIClick>().MethodName = "store_Exchange_buy";
			break;
		case "addMove":
			buy_PanelSpr.GetComponent<UISprite>().spriteName = "SD014_yidongbushu";
			buy_PanelSpr.transform.localScale =new Vector3(153,159,1);
			buy_PanelLabel.GetComponent<UILabel>().text = "太空步礼包";
			buy_PanelLabel.GetComponent<UILabel>().color = new Color(251f/255f,191f/255f,62f/255f);
			Buy_sum_Label.GetComponent<UILabel>().text = "立刻增加5次移动步数。当移动步数不足时，使用它，增加你的移动次数来赢得挑战。";
			Buy_sum_Label.transform.localScale =new Vector3(23,23,1);
			buyButtonLabel.GetComponent<UILabel>().text = "5000";
			BuyButton.GetComponent<GSUIClick>().MethodName = "store_addMove_buy";
			break;
		// Same content as "addMove", but the buy button moves right to make room for UseAddMove,
		// and closing calls "outAddMove2" instead.
		case "addMove2":
			buy_PanelSpr.GetComponent<UISprite>().spriteName = "SD014_yidongbushu";
			buy_PanelSpr.transform.localScale =new Vector3(153,159,1);
			buy_PanelLabel.GetComponent<UILabel>().text = "太空步礼包";
			buy_PanelLabel.GetComponent<UILabel>().color = new Color(251f/255f,191f/255f,62f/255f);
			Buy_sum_Label.GetComponent<UILabel>().text = "立刻增加5次移动步数。当移动步数不足时，使用它，增加你的移动次数来赢得挑战。";
			Buy_sum_Label.transform.localScale =new Vector3(23,23,1);
			buyButtonLabel.GetComponent<UILabel>().text = "5000";
			BuyButton.GetComponent<GSUIClick>().MethodName = "store_addMove_buy";
			
			BuyButton.transform.localPosition = new Vector3(198,-197.7566f,-70.2f);
			
			UseAddMove.SetActive(true);

			outBuyBomb_Panel.GetComponent<GSUIClick>().MethodName = "outAddMove2";
			break;
		case "Brush_exp":
			buy_PanelSpr.GetComponent<UISprite>().spriteName = "SD008_saozi";
			buy_PanelSpr.transform.localScale =new Vector3(153,159,1);
			buy_PanelLabel.GetComponent<UILabel>().text = "彩色魔术刷";
			buy_PanelLabel.GetComponent<UILabel>().color = new Color(251f/255f,191f/255f,62f/255f);
			Buy_sum_Label.GetComponent<UILabel>().text = "彩色魔术刷每关游戏限定使用1次。";
			Buy_sum_Label.transform.localScale =new Vector3(23,23,1);
			
			// No price is written in this case, so buyButtonLabel keeps its previous text; the buy
			// button is hidden anyway.
			BuyButton.SetActive(false);
			break;

		}

		GSTweenExtends.ScaleTo(returnBuyButton, new object[]{"scale", new Vector3(.81f,.87f,2.15f), "time", 1f, "LoopType", "pingPong", "EaseType", iTween.EaseType.linear});
	}

	/// <summary>
	/// Closes the buy panel. It undoes the input lock of Show_Buy, stops the pulsing on the buy and
	/// return buttons, and slides the panel back up off screen with easeInBack.
	/// </summary>
	public void out_BoyBomb(){

		button_set_true();

		board.board_false();
		
		Buy_fruit_Sprite.SetActive(false);

		iTween.Stop(BuyButton);

		iTween.Stop(returnBuyButton);

		BuyButton.GetComponent<Collider>().enabled = true;
		
		outBuyBomb_Panel.GetComponent<Collider>().enabled = true;

		GSTweenExtends.MoveTo(buyBomb_Panel, new object[]{"position", new Vector3(-31.79f,800,-300), "time", 0.8f, "EaseType", iTween.EaseType.easeInBack});
	}

	/// <summary>
	/// Starts the level intro. A level in new_Element loads the XML and shows that level's entry;
	/// other levels fill the bar according to their level type. The intro then locks the board and
	/// buttons, plays the intro sound, and opens BarPanel with a 0.2 s scale tween that completes
	/// into renwuMove.
	/// </summary>
	public void showData(){

		levelStyle =  Board.levelStyle;

		if(new_Element.Contains(myglobal.loadBoardNum))
		{	
			parsexml();

			
			// The level's index in new_Element selects the matching text and sprite. The array
			// holds distinct levels, so at most one index matches.
			for(int i = 0; i< new_Element.Length; i++){
				if(new_Element[i] == myglobal.loadBoardNum)
				{
					BarLabel.SetActive(false);
					spPanel.SetActive(true);
					spLabel.SetActive(true);
					spSprite.SetActive(true);
					
					spLabel.GetComponent<UILabel>().text = new_Element_list[i];

					spLabel.transform.localScale = new Vector3(6.5f,6.5f,1);

					// The literal sprite name "null" means the entry has no picture. The sprite is
					// hidden, and null_renwu tells renwuMove to show the task button instead.
					if(new_spSprite[i] == "null"){
						spSprite.GetComponent<UISprite>().enabled = false;

						null_renwu = true;
					}else{
						spSprite.GetComponent<UISprite>().spriteName = new_spSprite[i];

						// Levels 66 and 11 get their own sprite size; other entries keep the size
						// set in the scene.
						if(myglobal.loadBoardNum == 66){
							spSprite.transform.localScale = new Vector3(26,17,1);
						}else if(myglobal.loadBoardNum == 11){
							spSprite.transform.localScale = new Vector3(22.5f,25f,1);
						}
					}
				}
			}
			
		}else if(levelStyle == LevelType.defined)
		{	
			// The label's own text serves as the format template, so any {0} in it receives
			// targetScore[0]. timeLabel below is filled the same way.
			string old_str = BarLabel.GetComponent<UILabel>().text;

			BarLabel.GetComponent<UILabel>().text = string.Format(old_str,Board.targetScore[0]);
			
		}else if(levelStyle == LevelType.collectpass)
		{
			BarLabel.SetActive(false);
			
			collectPanel.SetActive(true);
			
			// The second collect target is hidden when the board has no second target.
			if(board.Hexapod_two == 0){
				Hexapod_two.SetActive(false);
			}
			
		}else if(levelStyle == LevelType.deletepass)
		{
			BarLabel.SetActive(false);
			
			deletePanel.SetActive(true);
			
		}else if(levelStyle == LevelType.timepass)
		{
			BarLabel.SetActive(false);

			timePanel.SetActive(true);

			string old_str = timeLabel.GetComponent<UILabel>().text;

			timeLabel.GetComponent<UILabel>().text = string.Format(old_str,Board.targetScore[0]);
		}

		board.board_true();

		button_set_false();

		sound_in();

		GSTweenExtends.ScaleTo(BarPanel, new object[]{"scale", new Vector3(.1266807f,.1266807f,.1266807f), "time", 0.2f, "EaseType", iTween.EaseType.linear, "oncomplete", "renwuMove", "oncompletetarget", gameObject});

	}
	/// <summary>
	/// Runs when BarPanel finishes opening. On a new_Element level, the task button appears only
	/// when the entry had no sprite, nudged 1.29 to the left; on any other level it always appears.
	/// The button wobbles to -25 degrees and back, and BarShowOver is set last.
	/// </summary>
	void renwuMove(){
		
		if(new_Element.Contains(myglobal.loadBoardNum))
		{
			if(null_renwu){
				renwuButton.SetActive(true);

				renwuButton.transform.localPosition = new Vector3(renwuButton.transform.localPosition.x -1.29f,renwuButton.transform.localPosition.y,renwuButton.transform.localPosition.z);

				GSTweenExtends.RotateTo(renwuButton, new object[]{"rotation", new Vector3(0,0,-25), "time", 0.9f, "LoopType", "pingPong", "EaseType", iTween.EaseType.linear});
			}
		}else{
			
			renwuButton.SetActive(true);

			GSTweenExtends.RotateTo(renwuButton, new object[]{"rotation", new Vector3(0,0,-25), "time", 0.9f, "LoopType", "pingPong", "EaseType", iTween.EaseType.linear});
		}

			barShowOver();
	}

	/// <summary>
	/// Closes the intro. It hides the task button and squashes BarPanel vertically to near zero
	/// over 0.1 s, after which outBar runs.
	/// </summary>
	public void outData(){

		renwuButton.SetActive(false);

		GSTweenExtends.ScaleTo(BarPanel, new object[]{"scale", new Vector3(.1266807f,.0001f,.1266807f), "time", 0.1f, "EaseType", iTween.EaseType.linear, "oncomplete", "outBar", "oncompletetarget", gameObject});
	}

	/// <summary>
	/// After the bar has closed, hands the level to the player. Level 1 also starts the board's
	/// teaching sequence, after endIntro has run.
	/// </summary>
	void outBar(){
	

		renwuButton.SetActive(false);
		
		endIntro();
		
		if(myglobal.loadBoardNum == 1){
			board.teach();
		}

	}
	
	/// <summary>
	/// Undoes the intro lock and destroys BarPanel and renwuButton, so this controller cannot show
	/// the intro again. Unused assets are then unloaded.
	/// </summary>
	private void endIntro(){
		
		board.slideDownFlag++;

		board.board_false();

		board.timeStop = true;
		
		Destroy(BarPanel);

		Destroy(renwuButton);

		button_set_true();

		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Public flag set once the intro bar has finished opening and the task button is decided. It
	/// is never reset in this class.
	/// </summary>
	public bool BarShowOver = false;
	void barShowOver(){
		BarShowOver= true;
	}


	/// <summary>
	/// Per-frame fades, tied to frame rate rather than time. Dark_bg fades in by 0.05 or out by 0.1
	/// per frame; the dialogue panel fades out by 0.06 per frame.
	/// </summary>
	void Update () {

		if(Dark_bg.activeSelf)
		{
			if(Dark_bg_str == "in")
			{
				if(Dark_bg_UISprite.alpha <1)
					Dark_bg_UISprite.alpha += 0.05f;
			}else if(Dark_bg_str == "out")
			{
				// The "out" fade takes about 10 frames from full alpha. The object is deactivated
				// once alpha reaches zero, which also stops this branch.
				if(Dark_bg_UISprite.alpha >0)
					Dark_bg_UISprite.alpha -= 0.1f;

				if(Dark_bg_UISprite.alpha <= 0.0f)
					Dark_bg.SetActive(false);

			}

		}

		if(DialoguePanel_out){
			DialoguePanel_UIPanel.alpha -= 0.06f;

			if(DialoguePanel_UIPanel.alpha <= 0){
				DialoguePanel_out = false;

				DialoguePanel.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Thin UTF-8 wrappers; GetUTF8String reverses GetUTF8Bytes for any string.
	/// </summary>
	public byte[] GetUTF8Bytes(string str) {
		
		return Encoding.UTF8.GetBytes(str);
	}
	
	
	public string GetUTF8String(byte[] bytes) {
		
		return Encoding.UTF8.GetString(bytes);
	}

	/// <summary>
	/// Reads Resources/Data/newElement as XML. For each recognised child of the root "datas"
	/// element, it appends the "data" and "spSprite" attributes to the two parallel lists. Only the
	/// ten names matching new_Element entries (L2, L6 … L96) are kept; other children are skipped.
	/// A missing attribute yields an empty string.
	/// </summary>
	void parsexml(){

		string elementText = string.Empty;

		TextAsset img_config = (TextAsset)Resources.Load("Data/newElement");
		if(img_config == null){
			Debug.LogError("Failed to load the board file!");
		}
		
		StringReader reader = new StringReader(img_config.text);

		XmlDocument xmlDoc = new XmlDocument();  
		// With no resolver, external DTDs and entities named in the file are not fetched.
		xmlDoc.XmlResolver = null;
		xmlDoc.Load(reader); 

		XmlNode xn=xmlDoc.SelectSingleNode("datas");
		if(xn != null){
			XmlNodeList xnList = xn.ChildNodes;

			foreach (XmlNode xn1 in xnList)
			{
				// Every child of "datas" must be an element; a comment or text node there fails
				// this cast.
				XmlElement xe = (XmlElement)xn1; 
				
				// All recognised cases do the same work. The order of entries in the file, not the
				// case name, decides the list index.
				switch(xe.Name)
				{
				case "L2":
					elementText = xe.GetAttribute("data");

					spSpriteName = xe.GetAttribute("spSprite");

					new_Element_list.Add(elementText);

					new_spSprite.Add(spSpriteName);
					break;
				case "L6":
					elementText = xe.GetAttribute("data");

					spSpriteName = xe.GetAttribute("spSprite");
					
					new_Element_list.Add(elementText);
					
					new_spSprite.Add(spSpriteName);
					break;
				case "L11":
					elementText = xe.GetAttribute("data");
					
					spSpriteName = xe.GetAttribute("spSprite");
					
					new_Element_list.Add(elementText);
					
					new_spSprite.Add(spSpriteName);
					break;
				case "L18":
					elementText = xe.GetAttribute("data");
					
					spSpriteName = xe.GetAttribute("spSprite");

					new_Element_list.Add(elementText);

					new_spSprite.Add(spSpriteName);
					break;
				case "L21":
					elementText = xe.GetAttribute("data");
					
					spSpriteName = xe.GetAttribute("spSprite");
					
					new_Element_list.Add(elementText);
					
					new_spSprite.Add(spSpriteName);
					break;
				case "L25":
					elementText = xe.GetAttribute("data");
					
					spSpriteName = xe.GetAttribute("spSprite");
					
					new_Element_list.Add(elementText);
					
					new_spSprite.Add(spSpriteName);
					break;
				case "L51":
					elementText = xe.GetAttribute("data");
					
					spSpriteName = xe.GetAttribute("spSprite");
					
					new_Element_list.Add(elementText);
					
					new_spSprite.Add(spSpriteName);
					break;
				case "L66":
					elementText = xe.GetAttribute("data");
					
					spSpriteName = xe.GetAttribute("spSprite");
					
					new_Element_list.Add(elementText);
					
					new_spSprite.Add(spSpriteName);
					break;
				case "L81":
					elementText = xe.GetAttribute("data");
					
					spSpriteName = xe.GetAttribute("spSprite");
					
					new_Element_list.Add(elementText);
					
					new_spSprite.Add(spSpriteName);
					break;
				case "L96":
					elementText = xe.GetAttribute("data");
					
					spSpriteName = xe.GetAttribute("spSprite");
					
					new_Element_list.Add(elementText);
					
					new_spSprite.Add(spSpriteName);
					break;
				}
			}
		}		
		
		img_config = null;
		reader = null;
	}

	/// <summary>
	/// Plays the intro sound object, found by name.
	/// </summary>
	void sound_in(){

		GameObject sound_in = GameObject.Find("sound_in");

		sound_in.GetComponent<AudioSource>().Play();
	}

	/// <summary>
	/// Re-enables the colliders of every in-game button, including the add-move clone when it
	/// exists. This is the counterpart of button_set_false.
	/// </summary>
	public void button_set_true(){

		GameObject AddMoveButton = GameObject.Find("addMoveButton(Clone)");
		if(AddMoveButton!=null){
			AddMoveButton.GetComponent<Collider>().enabled = true;
		}

		BombButton.GetComponent<Collider>().enabled = true;
		
		BrushButton.GetComponent<Collider>().enabled = true;
		
		EcChangeButton.GetComponent<Collider>().enabled = true;

		setButton.GetComponent<Collider>().enabled = true;
		
		gameController1.explainButton.GetComponent<Collider>().enabled = true;

		gameController1.exitButton.GetComponent<Collider>().enabled = true;
		
		gameController1.soundButton.GetComponent<Collider>().enabled = true;

	}

	/// <summary>
	/// Disables the same colliders, so the game buttons do not react while an overlay is open.
	/// </summary>
	public void button_set_false(){

		GameObject AddMoveButton = GameObject.Find("addMoveButton(Clone)");
		if(AddMoveButton!=null){
			AddMoveButton.GetComponent<Collider>().enabled = false;
		}
		
		BombButton.GetComponent<Collider>().enabled = false;
		
		BrushButton.GetComponent<Collider>().enabled = false;
		
		EcChangeButton.GetComponent<Collider>().enabled = false;

		setButton.GetComponent<Collider>().enabled = false;
		
		gameController1.explainButton.GetComponent<Collider>().enabled = false;

		gameController1.exitButton.GetComponent<Collider>().enabled = false;
		
		gameController1.soundButton.GetComponent<Collider>().enabled = false;
	}
}
