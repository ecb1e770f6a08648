/*
 * Runs the daily sign-in panel. A server time snapshot is taken and the sub-panels are set up,
 * then the sign-in request goes to the network layer. On a success reply the sign date is saved, a
 * list of gift names is built and granted to PlayerPrefs and the life counter, and the gifts are
 * then shown one at a time. Update polls static finish flags from ItemUIManager and PanelUIManager
 * to move through the list. When the list runs out, or the player has already signed, scene 3 is
 * loaded once, guarded by hasLoad.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using ZalvaNo;

public class SignLogicController : MonoBehaviour
{

	public GameObject itemPanel, panel, closePos;

	public GameObject go;

	public Transform showPos;

	public Transform hidePos;

	ItemUIManager itemUIManager;

	PanelUIManager panelUIManager;

	/// <summary>
	/// Only the sign-record helpers read or write these counters; the reward path uses
	/// myglobal.success_sign instead.
	/// </summary>
	int daysOfMonth, weekOfDate, daysOfSignTotal, daysOfSignTotalOfMonth, daysOfSign;

	/// <summary>
	/// Once written, this holds "year,month,day" built from curDate, with no zero padding.
	/// </summary>
	string lastSignDate = string.Empty;

	string signOfPlayer = string.Empty;
	
	/// <summary>
	/// Filled by GetNetWorkTime.GetTime in init; it is read by the keys "year", "month" and "day".
	/// </summary>
	Hashtable curDate;

	List<int> signOfPlayerList = new List<int> ();

	UIPanel itemPanelScript, panelScript;

	static string LASTSIGNDATE = "LastSignDate";

	static string SIGNOFPLYAER = "SignOfPlayer";

	static string DAYSOFSIGNTOTAL = "DaysOfSignTotal";

	static string DAYSOFSIGN = "DaysOfSign";

	static string DAYSOFSIGNTOTALOFMONTH = "DAYsOFSIGNTOTALOFMONTH";

	string[] lastSignDateArr;

	int days, daysOfPerMonth;

	public static bool closeActionFlags;

	int giftIndex;

	/// <summary>
	/// An ordered list of gift names with one entry per unit, so two bombs appear as two
	/// "zhadantang" entries.
	/// </summary>
	List<string> gifts = new List<string>();

	bool callShowGift;

	/// <summary>
	/// This stops a second async scene load when closeAction runs on several frames.
	/// </summary>
	bool hasLoad;

	bool changeFade;

	float frameTime;

	bool isShow;

	public static bool hasShow;

	SpringPanel springPanelScript;

	void Awake(){
		// The listeners are added in Awake rather than Start, so a message dispatched before Start
		// still reaches this object.
		MsgDispatch.AddListener (SeverInfo.INIT_LOCAL_MSG, InitStart);
		MsgDispatch.AddListener (SeverInfo.RECIEVE_LOCAL_MSG, ParseMsg);
		MsgDispatch.AddListener ("Sign_doubleCoinCallback",DoubleCoinMsg);
	}

	/// <summary>
	/// Init this instance.
	/// </summary>
	void Start ()
	{
		closeActionFlags = false;
		hasShow = false;
		// If global init already finished, setup runs now; otherwise it waits for INIT_LOCAL_MSG to
		// call InitStart.
		if (myglobal.isInitSuccess) {
			InitStart (null);
		}
	}

	void OnDestroy(){
		// The listeners are removed so the dispatcher never calls into a destroyed component.
		MsgDispatch.RemoveListener (SeverInfo.INIT_LOCAL_MSG, InitStart);
		MsgDispatch.RemoveListener (SeverInfo.RECIEVE_LOCAL_MSG, ParseMsg);
		MsgDispatch.RemoveListener ("Sign_doubleCoinCallback",DoubleCoinMsg);
	}

	private void ParseMsg(object param)
	{
		if (param == null)
			return;
		var msgData = (SeverInfo.SeverData)param;
		if (msgData.type == SeverInfo.MsgType.EVERYDAY_SIGN) {
			// success_sign is incremented before CallsignInOfPlayer because getGift and
			// checkIfReachDays read it to pick milestone rewards.
			if (msgData.jd ["code"] != null && (int)msgData.jd ["code"] == 1) {
				myglobal.success_sign++;
				CallsignInOfPlayer ();
			}else if (msgData.jd ["msg"] != null) {
				myglobal.Alert ("[ff0000]" + msgData.jd ["msg"], -185f, -145f, "zhadanNum");
			}
		} 
		else if (msgData.type == SeverInfo.MsgType.PROPS_COINSAWARD) {
			// This is the reply to the advert coin request sent by DoubleCoinMsg. Any gifts not
			// yet shown are shown as one batch, and the local coin count is overwritten with the
			// server's total_gold.
			if(msgData.jd!=null && msgData.jd["data"]!=null)
				if (msgData.jd ["data"] ["total_gold"] != null) {
					autoGift ();
					PlayerPrefs.SetInt ("coinNum", (int)msgData.jd ["data"] ["total_gold"]);
				}
		}
	}


	private void InitStart(object param)
	{
		lifeCtrl.init();
		// The managers must be fetched before init, because showSignPanel calls their init
		// methods.
		itemUIManager = itemPanel.GetComponent<ItemUIManager> ();

		panelUIManager = panel.GetComponent<PanelUIManager> ();

		init (); 

		itemPanelScript = itemPanel.GetComponent<UIPanel> ();

		panelScript = panel.GetComponent<UIPanel> ();

		itemPanelScript.alpha = 1f;

		panelScript.alpha = 1f;
	}
	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	void Update ()
	{

		if (springPanelScript == null) {
			springPanelScript = itemPanel.GetComponent<SpringPanel> ();
		}
		// After a page button sets btnAction, the next frame turns off the SpringPanel on
		// itemPanel.
		if (btnAction && springPanelScript != null) {
			btnAction = false;
			springPanelScript.enabled = false;
		}

		// The static flag is cleared inside showGift, so each time it is raised, one gift is
		// shown.
		if (ItemUIManager.finishPlay) {
			showGift();
		}

		// nextGift hides the current gift and sets callShowGift; the next gift waits until
		// PanelUIManager reports its animation finished.
		if (callShowGift && PanelUIManager.finishPlay) {
			callShowGift = false;
			PanelUIManager.finishPlay = false;
			showGift();
		}

		// This stays true once set, so closeAction runs every frame; hidePane's hasLoad guard
		// keeps it to a single load.
		if (closeActionFlags) {
			closeAction();
		}
	}

	/// <summary>
	/// Init this instance.
	/// </summary>
	public void init ()
	{
		curDate = GetNetWorkTime.GetTime();

		showSignPanel ();

	}

	/// <summary>
	/// Compares the date.
	/// </summary>
	/// <returns>The date.</returns>
	/// <param name="curDate">Curret date</param>
	/// <param name="lastDate">Last date</param>
	private int compareDate (Hashtable curDate, string lastDate)
	{
		// Fields are compared in the order year, month, day, and the first difference decides. For
		// example, current day 5 against stored day 3 in the same month returns 1. Extra fields
		// are ignored.
		string[] arrDate = lastDate.Split (',');
		for (int i = 0; i < arrDate.Length; i++) {
			switch (i) {
				case 0:
				int yearCompareValue = compareNum (curDate ["year"].ToString (), arrDate [i]);
				if (yearCompareValue != 0) {
					return yearCompareValue;
				}
					break;
				case 1:
				int monthCompareValue = compareNum (curDate ["month"].ToString (), arrDate [i]);
				if (monthCompareValue != 0) {
					return monthCompareValue;
				}
					break;
				case 2:
				int dayCompareValue = compareNum (curDate ["day"].ToString (), arrDate [i]);
				if (dayCompareValue != 0) {
					return dayCompareValue;
				}
					break;
				default:
					break;
			}
		}
		return 0;
	}
	/// <summary>
	/// Compares the number.
	/// </summary>
	/// <returns>The number.</returns>
	/// <param name="oneStr">One string.</param>
	/// <param name="twoStr">Two string.</param>
	private int compareNum (string oneStr, string twoStr)
	{
		// int.Parse throws on a non-numeric part, such as an empty stored date.
		var oneInt = int.Parse (oneStr);
		var twoInt = int.Parse (twoStr);
		if (oneInt == twoInt) {
			return 0;
		} else if (oneInt > twoInt) {
			return 1;
		}
		return -1;
	}

	private void getDataForShow ()
	{
	}

	/// <summary>
	/// Sets the sign of player list.
	/// </summary>
	void setSignOfPlayerList ()
	{
		// A 2 is added for each day before today, so on day 4 the list gains three 2s.
		for (int i = 0; i < int.Parse (curDate ["day"].ToString ()) - 1; i++) {
			signOfPlayerList.Add (2);
		}
	}

	/// <summary>
	/// Transforms the sign string.
	/// </summary>
	/// <returns>The sign string.</returns>
	/// <param name="str">String.</param>
	List<int> transformSignStr (string str, int addCount)
	{
		List<int> list = new List<int> ();
		// Characters other than 0, 1 and 2 are skipped. For example, "12" with addCount 2 gives
		// [1,2,0,0].
		for (int i = 0; i < str.Length; i++) {
			if (str [i].Equals ('1')) {
				list.Add (1);
			} else if (str [i].Equals ('0')) {
				list.Add (0);
			} else if (str [i].Equals ('2')) {
				list.Add (2);
			}
		}
		for (int j = 0; j < addCount; j++) {
			list.Add (0);
		}
		return list;
	}

	/// <summary>
	/// Shows the sign panel.
	/// </summary>
	void showSignPanel ()
	{
		itemUIManager.init ();

		panelUIManager.init ();
	}
	/// <summary>
	/// Signs the in of player.
	/// </summary>
	public void signInOfPlayer()
	{
		var msg = new SeverInfo.MsgData();
		msg.type = SeverInfo.MsgType.EVERYDAY_SIGN;

		// Only the day of the month is sent; the reply comes back through ParseMsg as
		// EVERYDAY_SIGN.
		msg.day = myglobal.GetSeverTime.Day.ToString();
		MsgDispatch.SendMsg(MsgDispatch.ManagerName.NetWork,msg);
	}

	/// <summary>
	/// Calls the sign in of player.
	/// </summary>
	public void CallsignInOfPlayer() {
		myglobal.isSign = true;

		// This runs only after the server confirms the sign-in, so the saved date marks a
		// confirmed sign.
		lastSignDate = curDate ["year"] + "," + curDate ["month"] + "," + curDate ["day"];
		PlayerPrefs.SetString(LASTSIGNDATE, lastSignDate);
		
		itemUIManager.updatePanel();

		panelUIManager.updatePanel();

		check ();

		getGift ();

		setGift ();

		// This resets the show cursor so showGift starts from the first granted gift.
		giftIndex = 0;
	}

	void getGift ()
	{
		gifts.Clear ();

		gifts.Add ("jinbi");

		gifts.Add ("shengming");

		// Every fifth success adds a "caisetang". At success 5 the list becomes jinbi, shengming,
		// caisetang, and then checkIfReachDays appends zhadantang and caisetang. setGift then
		// gives +500 coinNum, one life, +2 Color_num and +1 Bomb_num.
		if (myglobal.success_sign > 0 && myglobal.success_sign % 5 == 0) {
			pushGift("caisetang", 1);
		}

		checkIfReachDays ();
	}

	void setGift ()
	{
		// Each entry is granted separately, so duplicate names stack. Unknown names grant nothing.
		foreach (string gift in gifts) {
			switch (gift) {
			case "jinbi":
				PlayerPrefs.SetInt ("coinNum", PlayerPrefs.GetInt ("coinNum") + 500);
				break;
			case "shengming":
				lifeCtrl.addlife (1);
				break;
			case "zhadantang":
				PlayerPrefs.SetInt ("Bomb_num", PlayerPrefs.GetInt ("Bomb_num") + 1);
				break;
			case "caisetang":
				PlayerPrefs.SetInt ("Color_num", PlayerPrefs.GetInt ("Color_num") + 1);
				break;
			}
		}
	}

	public void showGift ()
	{

		ItemUIManager.finishPlay = false;

		if (giftIndex < gifts.Count) {
			// A "jinbi" entry is displayed as 500; every other entry is displayed as a count of 1.
			panelUIManager.showGift (gifts [giftIndex], gifts [giftIndex] == "jinbi" ? 500 : 1);

			giftIndex++;
		} else {
			// When the list is exhausted, including after autoGift drained it, the next call
			// leaves for the next scene.
			closeAction ();
		}
	}

	public void nextGift ()
	{

		panelUIManager.hideGift ();

		callShowGift = true;


		
	}

	void DoubleCoinMsg(object param) {
		myglobal.GLlog("GameController1金币奖励！！！ "+ (string)param);
		var msg = new SeverInfo.MsgData();
		msg.type = SeverInfo.MsgType.PROPS_COINSAWARD;
		// The fixed 500 matches the coin amount granted per sign-in in setGift.
		msg.num = 500;
		MsgDispatch.SendMsg(MsgDispatch.ManagerName.NetWork,msg);
	}

	public void doubleCoin() {

		Recieve.WatchAdvert("Sign_doubleCoin");
	}

	public void autoGift(){
		var gets = new List<string>();
		// This takes every gift from the cursor onward and moves the cursor to the end, so a later
		// showGift goes straight to closeAction.
		while (giftIndex < gifts.Count) {
			gets.Add(gifts[giftIndex]);
			giftIndex++;
		}

		PanelUIManager.first = true;

		panelUIManager.autoShowGift (gets);
	}

	void autoShowGift ()
	{
	}

	void checkIfReachDays ()
	{

		// Milestones are exact matches, so each bonus is added only on the sign that reaches that
		// count.
		if (myglobal.success_sign == 5) {

			pushGift ("zhadantang", 1);

			pushGift ("caisetang", 1);

		} else if (myglobal.success_sign == 10) {
			pushGift ("zhadantang", 2);

			pushGift ("caisetang", 2);
		
		} else if (myglobal.success_sign == 15) {

			pushGift ("zhadantang", 3);

			pushGift ("caisetang", 3);
		
		} else if (myglobal.success_sign == 20) {
			pushGift ("zhadantang", 5);
			
			pushGift ("caisetang", 8);
		} else if (myglobal.success_sign == 25) {
			pushGift ("zhadantang", 8);
			
			pushGift ("caisetang", 10);
		} else if (myglobal.success_sign == 30) {
			pushGift ("zhadantang", 10);
			
			pushGift ("caisetang", 15);
		}

		// When the count equals the days in the month and is below 30, the 30-day bonus is added.
		// For example, in a 28-day month, sign 28 adds 10 bombs and 15 colour candies.
		if (myglobal.success_sign < 30 && myglobal.success_sign == myglobal.GetDaysInMonth) {
			
			pushGift ("zhadantang", 10);
			
			pushGift ("caisetang", 15);
		}


	}

	void pushGift (string giftName, int giftCount)
	{
		for (int i = 0; i < giftCount; i++) {
			gifts.Add (giftName);
		}
	}

	void check ()
	{
		myglobal.GLlog ("daysOfSign::" + PlayerPrefs.GetInt (DAYSOFSIGN));

		myglobal.GLlog ("daysOfSignTotal::" + PlayerPrefs.GetInt (DAYSOFSIGNTOTAL));

		myglobal.GLlog ("daysOfSignTotalOfMonth::" + PlayerPrefs.GetInt (DAYSOFSIGNTOTALOFMONTH));

		myglobal.GLlog ("signOfPlayer::" + PlayerPrefs.GetString (SIGNOFPLYAER));


		myglobal.GLlog ("lastSignDate::" + PlayerPrefs.GetString(LASTSIGNDATE));
	}

	public void cleanRecord ()
	{

		// All five sign-record keys are reset; the reward counters in PlayerPrefs are left as they
		// are.
		PlayerPrefs.SetInt (DAYSOFSIGN, 0);

		PlayerPrefs.SetString (SIGNOFPLYAER, string.Empty);

		PlayerPrefs.SetString (LASTSIGNDATE, string.Empty);

		PlayerPrefs.SetInt (DAYSOFSIGNTOTAL, 0);

		PlayerPrefs.SetInt (DAYSOFSIGNTOTALOFMONTH, 0);
	}

	void changeSign ()
	{
		lastSignDateArr = lastSignDate.Split (',');

		if (lastSignDateArr.Length > 1) {
			// When the year and month match, a one-day gap extends daysOfSign; any other gap
			// restarts it at 1.
			if (lastSignDateArr [0].Equals (curDate ["year"]) && lastSignDateArr [1].Equals (curDate ["month"])) {
				days = int.Parse (curDate ["day"].ToString ()) - int.Parse (lastSignDateArr [2]);
				myglobal.GLlog ("curDay--->" + int.Parse (curDate ["day"].ToString ()) + "   lastDay--->" + int.Parse (lastSignDateArr [2]));
				if (days == 1) {
					myglobal.GLlog ("情况1");
					signOfPlayerList.Add (1);
					daysOfSign++;
				} else {
					myglobal.GLlog ("情况2");
					signOfPlayerList.Add (1);
					daysOfSign = 1;
				}
			} else if (lastSignDateArr [0].Equals (curDate ["year"]) && (int.Parse (curDate ["month"].ToString ()) - int.Parse (lastSignDateArr [1])) == 1) {
				myglobal.GLlog ("last month has -->" + daysOfPerMonth);
				if (int.Parse (curDate ["day"].ToString ()) == 1 && int.Parse (lastSignDateArr [2]) == daysOfPerMonth) {
					signOfPlayerList.Add (1);
					Debug.Log ("111");
					Debug.Log ("today is first day");
					daysOfSign++;
				}
			} else {
				// A sign in an older month pads today's month with zeros for the days before
				// today, then marks today.
				for (int i = 0; i < int.Parse (curDate ["day"].ToString ()) - 1; i++) {
					signOfPlayerList.Add (0);
				}
				signOfPlayerList.Add (1);
				myglobal.GLlog ("情况3");
				daysOfSign = 1;
			}
		} else {
			signOfPlayerList.Add (1);
			myglobal.GLlog ("情况4");
			daysOfSign++;
		}
	}

	void handleDaysOfSign ()
	{
		lastSignDateArr = lastSignDate.Split (',');
		
		if (lastSignDateArr.Length > 1) {
			if (lastSignDateArr [0].Equals (curDate ["year"]) && lastSignDateArr [1].Equals (curDate ["month"])) {
				// In the same month, daysOfSign is cleared unless the last sign was exactly
				// yesterday.
				days = int.Parse (curDate ["day"].ToString ()) - int.Parse (lastSignDateArr [2]);
				if (days != 1) {
					daysOfSign = 0;
				}
			} else if (lastSignDateArr [0].Equals (curDate ["year"]) && (int.Parse (curDate ["month"].ToString ()) - int.Parse (lastSignDateArr [1])) == 1) {
				daysOfPerMonth = DateHelper.HowMonthDay (int.Parse (lastSignDateArr [0]), int.Parse (lastSignDateArr [1]));
				// Across a month boundary, the streak is kept only when today is the 1st and the
				// last sign fell on the final day of the previous month.
				if (!(int.Parse (curDate ["day"].ToString ()) == 1 && int.Parse (lastSignDateArr [2]) == daysOfPerMonth)) {
					daysOfSign = 0;
				}
			} else {
				daysOfSign = 0;
			}
		} else {
			daysOfSign = 0;
		}
		myglobal.GLlog ("src daysOfSign--->" + daysOfSign);
	}

	string transformSignArr (List<int> list)
	{
		string str = string.Empty;
		// Values other than 0, 1 and 2 are dropped. For example, [1,0,2] gives "102".
		for (int i = 0; i < list.Count; i++) {
			if (list [i] == 1) {
				str = str + "1";
			} else if (list [i] == 0) {
				str = str + "0";
			} if (list [i] == 2) {
				str = str + "2";
			}
		}
		return str;
	}

	public void ClosePanel ()
	{
		SendMessageUpwards ("button_collider_true");
		Hashtable args = new Hashtable ();
		// ignoretimescale lets the slide-out play even when Time.timeScale is zero.
		args.Add ("position", hidePos.position);
		args.Add ("time", 0.5f);
		args.Add ("easetype", iTween.EaseType.easeInBack);
		args.Add ("ignoretimescale", true);
		iTween.MoveTo (gameObject, args);

		start_Scripts.isStart = false;
	}

	bool btnAction;

	float lastTime;

	int count = 0;
	public void perPage ()
	{
		btnAction = true;

		itemUIManager.showPerPage ();
	}

	public void nextPage ()
	{
		btnAction = true;

		itemUIManager.showNextPage ();
	}

	void closeAction ()
	{
		hidePane ();
	}

	void hidePane ()
	{
		if (!hasLoad) {
			hasLoad = true;
			// These two values are set before the async load begins. The load uses build index 3.
			myglobal.loadScenes = 1;
			Map_loading.waitSecond = 3;
			
			Application.LoadLevelAsync (Scenes.loadMap);
		}
	}

	public void showPanel ()
	{

		// The panel slides in only if the player has not signed yet; otherwise nothing happens.
		if (!myglobal.isSign) {
			SendMessageUpwards ("button_collider_false");
			hasShow = true;
			gameObject.SetActive (true);
			Hashtable args = new Hashtable ();
			args.Add ("position", showPos.position);
			args.Add ("time", 0.5f);
			args.Add ("easetype", iTween.EaseType.easeOutBack);
			args.Add ("ignoretimescale", true);
			iTween.MoveTo (gameObject, args);
		}

	}

	public void checkShowPanel ()
	{
		myglobal.GLlog ("hasshow" + hasShow + "     myglobal.isSign" + myglobal.isSign);
		// This matches showPanel, except that an already signed player goes straight to
		// closeAction and the scene load.
		if (!myglobal.isSign) {
			SendMessageUpwards ("button_collider_false");
			hasShow = true;
			gameObject.SetActive (true);
			Hashtable args = new Hashtable ();
			args.Add ("position", showPos.position);
			args.Add ("time", 0.5f);
			args.Add ("easetype", iTween.EaseType.easeOutBack);
			args.Add ("ignoretimescale", true);
			iTween.MoveTo (gameObject, args);
		} else {
			closeAction ();
		}
	}
}
