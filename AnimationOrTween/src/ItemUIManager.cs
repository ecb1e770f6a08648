/*
 * Builds a month calendar of sign-in marks on a scrollable grid and animates the day's check-in.
 * init() reads the month layout and per-day records from myglobal and offsets every day by the
 * weekday of the 1st. It marks past days yes or no and puts a sign button on today's cell.
 * updatePanel() later replaces that button through a chain of scale tweens (_Shake, _Shake1,
 * callBack) whose end raises finishPlay. showPerPage and showNextPage set a target position and
 * clip offset that LateUpdate eases toward, while Update re-enables the SpringPanel when the panel
 * sits out of range and mirrors canSign onto the sign button's collider.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using DateTime = System.DateTime;

public class ItemUIManager : MonoBehaviour {


		/// <summary>
		/// Indexed as the weekday offset of the 1st plus the zero-based day, so the array needs at
		/// least startPos + daysOfMonth entries.
		/// </summary>
		public GameObject[] datePosArr;	// 放置日期的位置，共30个UILabel
		public GameObject yesObj;		// “订”
		public GameObject noObj;		// “X”
		public GameObject signObj;		// 六字签到
		public Transform grideObj;

		public UIGrid gridScript;
		public UIDraggablePanel uiDragPanelScript;
		/// <summary>
		/// Set to true by callBack once the check animation is done.
		/// </summary>
		public static bool finishPlay = false;
		public AudioClip gouSound;

		/// <summary>
		/// Holds the most recently created mark, and updatePanel destroys whatever this holds, so
		/// when init() placed a sign button that button is what updatePanel removes.
		/// </summary>
		private GameObject markObj; 	// 签到“订”保存框
		private Vector3 markScale;	// 保存标记本来是小数点啊
		private List<int> signOfPlayerList;
		/// <summary>
		/// Cell index of day 1, equal to the weekday of the 1st: for example, 3 puts day 1 in
		/// datePosArr[3].
		/// </summary>
		private int startPos = 0;
		private GameObject daySignIn;
		private int dayOfCurDate;
		public UIPanel panelScript;
		Vector3 reachValue;	// 记录到达的位置
		Vector4 reachClip;	// 记录要达到的可视范围
		/// <summary>
		/// Set by the page methods; LateUpdate eases only while this is true and clears it on
		/// arrival.
		/// </summary>
		private bool hasChange;
		public float speed = 10;
		/// <summary>
		/// Tracks the marks created by init() and updatePanel, so a re-run of init() can destroy
		/// the earlier ones first.
		/// </summary>
		private List<GameObject> yesOrnoObjQue = new List<GameObject>();

		void Awake() {
			// Sign button clicks are routed to this object, which is found by name once.
			this.daySignIn = GameObject.Find("DaySignIn");
			this.panelScript = GameObject.Find("ItemPanel").GetComponent<UIPanel>();
		}
		void Start() {
			reachValue = gameObject.transform.localPosition;
		}

		void Update() {
				// Polling is throttled: the collider sync and the SpringPanel lookup run every
				// 10th frame, the bounds check every 5th.
				if (Time.frameCount % 10 == 0) {
						if (signBtnGO != null && signBtnGO.GetComponent<Collider>().enabled != canSign) {
								signBtnGO.GetComponent<Collider>().enabled = canSign;
						}
				}
				// Retried until non-null, so a SpringPanel attached later is still picked up.
				if (Time.frameCount % 10 == 0 && spring == null) {
						spring = gameObject.GetComponent<SpringPanel>();
				}
				// Only while nothing is touched or pressed, a panel left outside x in [-293, 100]
				// gets its SpringPanel re-enabled; the page limits of -280 and 90 lie inside this
				// range, so a finished page move does not trigger it.
				if (Time.frameCount % 5 == 0 && Input.touchCount == 0 && !Input.anyKey) {
						if (gameObject.transform.localPosition.x > 100 || gameObject.transform.localPosition.x < -293) {
								if (spring != null && spring.enabled == false) {
										spring.enabled = true;
								}
						}
				}
		}
		private SpringPanel spring;
		private GameObject signBtnGO;
		private float temp = 0;
		void LateUpdate() {
			if (hasChange) {
				// The ease stops once the panel is within 1 unit of the target.
				if (Mathf.Abs(reachValue.x - gameObject.transform.localPosition.x) > 1) {
					// Lerp with t = deltaTime * speed covers a fixed share of the remaining gap
					// each frame (about 1/6 at 60 fps and speed 10), so the motion slows near the
					// target; the clip offset moves in the opposite direction so the visible
					// window stays put while content slides.
					gameObject.transform.localPosition = Vector3.Lerp(gameObject.transform.localPosition, reachValue, Time.deltaTime * speed);
					panelScript.clipRange = Vector4.Lerp(panelScript.clipRange, reachClip, Time.deltaTime * speed);
				} else {
					hasChange = false;
				}
			}
		}
		/**
		 * 用于doubleUI初始化
		 */
		public void init() {
			int daysOfMonth = myglobal.GetDaysInMonth;
			int weekOfFirst = myglobal.GetDayOfWeek;
			// Zero-based day of the month: the 5th gives 4.
			int dayOfCurDate = myglobal.GetSeverTime.Day - 1;
			List<int> signOfPlayerList = myglobal.signList;
			startPos = 0;
			// startPos ends up equal to weekOfFirst; with the 1st on weekday 3 and today the 5th,
			// today's cell is 3 + 4 = 7.
			if (weekOfFirst != 0) {
				startPos += weekOfFirst;
			}
			// Marks from any earlier init() or updatePanel() are removed before rebuilding.
			foreach (GameObject yesOrno in this.yesOrnoObjQue){
				if(yesOrno != null){
					yesOrno.SetActive(false);
					Destroy(yesOrno);
				}
			}
			yesOrnoObjQue.Clear();
			for (int i = 0; i < daysOfMonth; i++) {
				// Only days after today get their number written here; today's cell is left for
				// the sign button.
				if (i > dayOfCurDate) {
					datePosArr[startPos + i].GetComponent<UILabel>().text = (i + 1) + "";
				}
				// Past days with a record show a yes mark for 1 and a no mark for 0; any other
				// value leaves the cell as it is.
				if (i < signOfPlayerList.Count && i < dayOfCurDate) {
					if (signOfPlayerList[i] == 1) {
						markObj = Object.Instantiate(yesObj);
						// Setting transform.parent keeps the world transform, which changes
						// localScale under the new parent; restoring the prefab's own local scale
						// afterwards keeps the mark at its designed size.
						markScale = markObj.transform.localScale;
						markObj.transform.parent = datePosArr[startPos + i].transform.parent;
						markObj.transform.position = datePosArr[startPos + i].transform.position;
						markObj.transform.localScale = markScale;
						datePosArr[startPos + i].GetComponent<UILabel>().text = "";
						yesOrnoObjQue.Add(markObj);
					} else if (signOfPlayerList[i] == 0) {
						markObj = Object.Instantiate(noObj);
						markScale = markObj.transform.localScale;
						markObj.transform.parent = datePosArr[startPos + i].transform.parent;
						markObj.transform.position = datePosArr[startPos + i].transform.position;
						markObj.transform.localScale = markScale;
						datePosArr[startPos + i].GetComponent<UILabel>().text = "";
						yesOrnoObjQue.Add(markObj);
					}
				}
			}
			// When today is unsigned, the sign button takes today's place and the label cell is
			// hidden beneath it.
			if (!myglobal.isSign) {
				// 加入签到标记
				markObj = Object.Instantiate(signObj);
				// Remembered so Update can switch its collider on and off with canSign.
				signBtnGO = markObj;
				markScale = markObj.transform.localScale;
				markObj.transform.parent = datePosArr[startPos + dayOfCurDate].transform.parent;
				markObj.transform.position = datePosArr[startPos + dayOfCurDate].transform.position;
				markObj.transform.localScale = markScale;
				datePosArr[startPos + dayOfCurDate].SetActive(false);
				markObj.GetComponent<UIButtonMessage>().target = this.daySignIn;
				yesOrnoObjQue.Add(markObj);
			}
		}

		/// <summary>
		/// 不要用
		/// </summary>
		/// <param name="daysOfMonth">Days of month.</param>
		/// <param name="weekOfFirst">Week of first.</param>
		/// <param name="signOfPlayerList">Sign of player list.</param>
		/// <param name="dayOfCurDate">Day of cur date.</param>
		public void init(int daysOfMonth, int weekOfFirst, List<int> signOfPlayerList, int dayOfCurDate) {
			// Unlike init(), this writes a number for every day, maps a weekday of 7 to offset 0
			// and draws marks for the whole list. It places the sign button on the cell after the
			// last record and scrolls toward that row.
			this.signOfPlayerList = signOfPlayerList;
			this.dayOfCurDate = dayOfCurDate;
			startPos = 0;
			if (weekOfFirst != 7) {
				startPos += weekOfFirst;
			}
			for (int i = 0; i < daysOfMonth; i++) {
				datePosArr[startPos + i].GetComponent<UILabel>().text = (i + 1) + "";
				if (i < signOfPlayerList.Count) {
					if (signOfPlayerList[i] == 1) {
						markObj = Object.Instantiate(yesObj, datePosArr[startPos + i].transform.position, Quaternion.identity);
						markScale = markObj.transform.localScale;
						markObj.transform.parent = datePosArr[startPos + i].transform.parent;
						markObj.transform.position = datePosArr[startPos + i].transform.position;
						markObj.transform.localScale = markScale;
						datePosArr[startPos + i].GetComponent<UILabel>().text = "";
					} else if (signOfPlayerList[i] == 0) {
						markObj = Object.Instantiate(noObj, datePosArr[startPos + i].transform.position, Quaternion.identity);
						markScale = markObj.transform.localScale;
						markObj.transform.parent = datePosArr[startPos + i].transform.parent;
						markObj.transform.position = datePosArr[startPos + i].transform.position;
						markObj.transform.localScale = markScale;
						datePosArr[startPos + i].GetComponent<UILabel>().text = "";
					}
				}
			}
			// 加入签到标记
			markObj = Object.Instantiate(signObj, datePosArr[startPos + signOfPlayerList.Count].transform.position, Quaternion.identity);
			signBtnGO = markObj;
			markScale = markObj.transform.localScale;
			markObj.transform.parent = datePosArr[startPos + signOfPlayerList.Count].transform.parent;
			markObj.transform.position = datePosArr[startPos + signOfPlayerList.Count].transform.position;
			markObj.transform.localScale = markScale;
			datePosArr[startPos + signOfPlayerList.Count].SetActive(false);
			markObj.GetComponent<UIButtonMessage>().target = this.daySignIn;
			float change = 0;
			// The row named by the button's parent decides how many cells to scroll: Item3 gives
			// 2, Item4 gives 3, Item5 and Item6 give 4, anything else 0.
			if (markObj.transform.parent.gameObject.name.Equals("Item3")) {
				change = 2;
			} else if (markObj.transform.parent.gameObject.name.Equals("Item4")) {
				change = 3;
			} else if (markObj.transform.parent.gameObject.name.Equals("Item5")) {
				change = 4;
			} else if (markObj.transform.parent.gameObject.name.Equals("Item6")) {
				change = 4;
			}
			// The shift is change cells at scaled width minus half an unscaled cell. With
			// cellWidth 100 and scales of 1, change 2 gives 200 - 50 = 150, and change 0 gives
			// -50, moving right by half a cell.
			posReset((change * gridScript.cellWidth * (grideObj.transform.localScale.x * transform.localScale.x) - 0.5f * gridScript.cellWidth));
		}

	/// <summary>
	/// Applies an immediate shift: the panel moves left by change while the clip offset moves right
	/// by the same amount, keeping the visible window in place.
	/// </summary>
	private void posReset(float change) {
		gameObject.transform.localPosition -= new Vector3(change, 0, 0);
		panelScript.clipRange = new Vector4(panelScript.clipRange.x + change,
												panelScript.clipRange.y,
												panelScript.clipRange.z,
												panelScript.clipRange.w);
	}

	public void updatePanel() {
		// Removes the current markObj before the check animation starts.
		Object.Destroy(markObj);
		// 更新
		datePosArr[startPos + myglobal.GetSeverTime.Day - 1].GetComponent<UILabel>().text = "";
		markObj = Object.Instantiate(yesObj, datePosArr[startPos + myglobal.GetSeverTime.Day - 1].transform.position, Quaternion.identity);
		markScale = markObj.transform.localScale;
		// The animated mark starts under DaySignIn at a large fixed scale; callBack later swaps it
		// for a normal mark in the calendar cell.
		markObj.transform.parent = daySignIn.transform;
		markObj.transform.localPosition += new Vector3(0, 0, 0);
		markObj.transform.localScale = new Vector3(156f, 108f, 1f);
		yesOrnoObjQue.Add(markObj);
		this._Shake();
	}

	/// <summary>
	/// _Shake, _Shake1 and callBack run as one chain through oncomplete callbacks on this object.
	/// The mark shrinks to (10, 8, 1) in 0.2 s, then grows to (34, 28, 1) in 0.1 s with the sound,
	/// then settles.
	/// </summary>
	public void _Shake() {
		GSTweenExtends.ScaleTo(markObj, "scale", new Vector3(10f, 8f, 1f), "time", 0.2f,
			"EaseType", iTween.EaseType.linear,
			"oncomplete", "_Shake1",
			"oncompletetarget", this.gameObject);
	}
	private void _Shake1() {
		this.GetComponent<AudioSource>().PlayOneShot(gouSound);
		GSTweenExtends.ScaleTo(markObj, "scale", new Vector3(34f, 28f, 1f), "time", 0.1f,
			"EaseType", iTween.EaseType.linear,
			"oncomplete", "callBack",
			"oncompletetarget", this.gameObject);
	}
	/// <summary>
	/// Replaces the animated mark with one parented and scaled like the marks init() creates, then
	/// raises finishPlay after a 0.5 s wait; nothing in this class sets it back to false.
	/// </summary>
	IEnumerator callBack() {
		Object.Destroy(markObj);
		datePosArr[startPos + myglobal.GetSeverTime.Day - 1].GetComponent<UILabel>().text = "";
		markObj = Object.Instantiate(yesObj, datePosArr[startPos + myglobal.GetSeverTime.Day - 1].transform.position, Quaternion.identity);
		markScale = markObj.transform.localScale;
		markObj.transform.parent = datePosArr[startPos + myglobal.GetSeverTime.Day - 1].transform.parent;
		markObj.transform.position = datePosArr[startPos + myglobal.GetSeverTime.Day - 1].transform.position;
		markObj.transform.localScale = markScale;
		yesOrnoObjQue.Add(markObj);
		yield return new WaitForSeconds(0.5f);
		finishPlay = true;
		myglobal.GLlog("finishPlay-->" + finishPlay);
	}

	public void showPerPage() {

		// One page is three cells at the grid's and panel's combined x scale.
		temp = gameObject.transform.localPosition.x + 3 * gridScript.cellWidth *
			(grideObj.transform.localScale.x * transform.localScale.x);
		// The page is taken in full if x stays under 90; otherwise the step is clamped so x stops
		// at 90, or skipped when x is already past 90. With a 180-unit page, x = -200 targets -20
		// and x = 50 targets 90.
		if (temp < 90f) {
			temp = 3 * gridScript.cellWidth * (grideObj.transform.localScale.x * transform.localScale.x);
		} else if (gameObject) {
			if (gameObject.transform.localPosition.x > 90) {
				temp = 0;
			} else {
				temp = 90 - gameObject.transform.localPosition.x;
			}
		}
		// Subtracting -temp adds temp to x while the clip offset moves by -temp, so LateUpdate
		// scrolls the content without moving the visible window.
		reachValue = gameObject.transform.localPosition - new Vector3(-temp, 0, 0);
		reachClip = new Vector4(panelScript.clipRange.x + -temp,
								panelScript.clipRange.y,
								panelScript.clipRange.z,
								panelScript.clipRange.w);
		hasChange = true;
	}
	public void showNextPage() {
		temp = gameObject.transform.localPosition.x - 3 * gridScript.cellWidth
			* (grideObj.transform.localScale.x * transform.localScale.x);
		// Mirrors showPerPage toward the left limit -280. With a 180-unit page, x = 0 targets
		// -180, x = -150 is clamped to -280, and x at or below -280 does not move.
		if (temp > -280f) {
			temp = -3 * gridScript.cellWidth *
				(grideObj.transform.localScale.x * transform.localScale.x);
		} else if (gameObject.transform.localPosition.x > -280) {
			temp = -280 - gameObject.transform.localPosition.x;
		}
		else{
			temp = 0;
		}
		reachValue = gameObject.transform.localPosition - new Vector3(-temp, 0, 0);
		reachClip = new Vector4(panelScript.clipRange.x + -temp,
								panelScript.clipRange.y,
								panelScript.clipRange.z,
								panelScript.clipRange.w);
		hasChange = true;
	}
	public void cleanAllCollider () {
		// Disables dragging of the calendar; addAllCollider turns it back on.
		this.uiDragPanelScript.enabled = false;
	}


	public void addAllCollider () {
		this.uiDragPanelScript.enabled = true;
	}
	/// <summary>
	/// Read by Update, which copies it onto the sign button's collider every 10th frame.
	/// </summary>
	public static bool canSign = true;
}
