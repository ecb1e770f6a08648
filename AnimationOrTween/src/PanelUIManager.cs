/*
 * Drives the sign-in progress bar and the reward pop-up that shows and collects gifts.
 * updatePanel() maps the month's sign count from myglobal onto the bar, using the distances
 * between seven milestone markers measured in Awake. Gifts are shown one at a time through
 * showGift and hideGift, or queued by autoShowGift, which Update starts through callShow. Each
 * queued gift then runs showAction, toReachAction and hideAction in an iTween oncomplete chain
 * that loops back into autoShowInit until the queue is empty. hideAction raises finishPlay, and
 * the collider methods block the close and arrow buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PanelUIManager : MonoBehaviour {

		/// <summary>
		/// Only entries 0 to 6 are read, as markers at 0, 5, 10, 15, 20, 25 and 30 days along the
		/// bar.
		/// </summary>
		public GameObject[] daysPos;		// 放置日期的位置，共30个UILabel
		public GameObject progressBar;		// 获得签到记录的总进度条
		public GameObject hasSignCount;		// 本月已经签到的天数
		public GameObject signCount;		// 本月签到的总天数
		public GameObject sumSign;
		public GameObject SumSignOfMonth;
		public GameObject signGiftTip;
		public GameObject closeBtn;			// 关闭按钮
		public GameObject leftArrow;		// 向左的箭头按钮
		public GameObject rightArrow;		// 向右的箭头按钮
		public GameObject giftBg;			// 礼物背景框，里面放的sprite
		public GameObject MengBan;
		public GameObject giftButton;	// 领取按钮
		public Transform hidePos;
		public Transform showPos;
		public Transform reachPos;
		public AudioClip giftSound;

		public GameObject autoBtn;		// 礼物左侧显示的一键领取按钮
		public GameObject doubleAutoBtn;	// 超级抽奖一键抽奖按钮
		public GameObject tipObj;
		public Transform tipShowPos;

		/// <summary>
		/// Total bar span in world x from marker 0 to marker 6; each lengthN field holds the span
		/// of the 5-day band ending at day N.
		/// </summary>
		float length = 0;
		float length5 = 0 ;
		float length10 = 0 ;
		float length15 = 0 ;
		float length20 = 0 ;
		float length25 = 0 ;
		float length30 = 0 ;


		public UIScrollBar scrollBar;
		public UILabel hasSignCountLabel;
		public UILabel signCountLabel;
		public UISprite giftSprite;
		public UILabel tip;
		private Hashtable initParams;

		void Awake() {
			length = daysPos[6].transform.position.x - daysPos[0].transform.position.x;
			length5 = daysPos[1].transform.position.x - daysPos[0].transform.position.x;
			length10 = daysPos[2].transform.position.x - daysPos[1].transform.position.x;
			length15 = daysPos[3].transform.position.x - daysPos[2].transform.position.x;
			length20 = daysPos[4].transform.position.x - daysPos[3].transform.position.x;
			length25 = daysPos[5].transform.position.x - daysPos[4].transform.position.x;
			length30 = daysPos[6].transform.position.x - daysPos[5].transform.position.x;
		}
		void Start () {
			scrollBar = progressBar.GetComponent<UIScrollBar>();
			hasSignCountLabel = hasSignCount.GetComponent<UILabel>();
			signCountLabel = signCount.GetComponent<UILabel>();
			giftSprite = giftBg.GetComponent<UISprite>();
			tip = tipObj.GetComponent<UILabel>();
			// Starts with the gift pop-up hidden and the sign counters visible.
			hideAll();

		}

		public void init() {
			// 2 update 不涉及 动画
			updatePanel();
		}

		void Update() {
			if (callShow) {
				callShow = false;
				autoShowInit();
			}
		}

		public void updatePanel() {
				// This local int shadows the hasSignCount GameObject field for the rest of the
				// method, while showSignPanel still uses the field.
				int hasSignCount;//本月已签到
				int daysOfSignTotal;
				hasSignCount = daysOfSignTotal = myglobal.success_sign;
				showSignPanel();
				float rate = 0;
				myglobal.GLlog("PanelUIManager.daysOfSignTotal--->" + daysOfSignTotal);
				// Progress is linear inside each 5-day band: finished bands count in full and the
				// current band by fraction. With 12 days and every band 100 wide (total 600): (100
				// / 5 * 2 + 100 + 100) / 600 = 0.4. Zero days gives 0.01 and 30 or more gives
				// 1.01.
				if (daysOfSignTotal == 0) {
						rate = 0.01f;
				} else if (daysOfSignTotal <= 5 && daysOfSignTotal > 0) {
						rate = this.length5 / 5 * daysOfSignTotal / this.length;
				} else if (daysOfSignTotal <= 10) {
						rate = (this.length10 / 5 * (daysOfSignTotal - 5) + this.length5) / this.length;
				} else if (daysOfSignTotal <= 15) {
						rate = (this.length15 / 5 * (daysOfSignTotal - 10) + this.length10 + this.length5) / this.length;
						myglobal.GLlog("rate-->" + rate);
				} else if (daysOfSignTotal <= 20) {
						rate = (this.length20 / 5 * (daysOfSignTotal - 15) + this.length15 + this.length10 + this.length5) / this.length;
				} else if (daysOfSignTotal <= 25) {
						rate = (this.length25 / 5 * (daysOfSignTotal - 20) + this.length20 + this.length15 + this.length10 + this.length5) / this.length;
				} else if (daysOfSignTotal < 30) {
						rate = (this.length30 / 5 * (daysOfSignTotal - 25) + this.length25 + this.length20 + this.length15 + this.length10 + this.length5) / this.length;
				} else if (daysOfSignTotal >= 30) {
						rate = 1.01f;
				}
				// The bar is set 0.04 below the computed rate, and the foreground is forced to a
				// fixed scale on every update.
				scrollBar.scrollValue = rate - 0.04f;; // 滑动条进度
				scrollBar.foreground.transform.localScale = new Vector3(10, 10, 1);
				hasSignCountLabel.text = hasSignCount + "";
				// Shows the days left to the next multiple of 5: 12 gives 3, and exactly 5 gives 5
				// because the next target is then 10. Above 30 the label keeps its old text.
				if (hasSignCount < 5) {
						signCountLabel.text = (5 - hasSignCount) + "";
				} else if(hasSignCount < 10) {
						signCountLabel.text = (10 - hasSignCount) + "";
				} else if(hasSignCount < 15) {
						signCountLabel.text = (15 - hasSignCount) + "";
				} else if(hasSignCount < 20) {
						signCountLabel.text = (20 - hasSignCount) + "";
				} else if(hasSignCount < 25) {
						signCountLabel.text = (25 - hasSignCount) + "";
				} else if(hasSignCount <= 30) {
						signCountLabel.text = (30 - hasSignCount) + "";
				}
		}

		/// <summary>
		/// Consumed in order by autoShowInit through autoGiftIndex.
		/// </summary>
		private List<Gift> showGifts = new List<Gift>();//展示哪些奖励

		/// <summary>
		/// 一键展示奖品
		/// </summary>
		/// <param name="param">Parameter.</param>
		///
		public void autoShowGift(List<string> param) {
			hideSignPanel();
			if (autoBtn.activeSelf == true) {
				autoBtn.SetActive(false);
				doubleAutoBtn.SetActive(false);
			}
			// 初始化
			foreach (string giftName in param) {
				Gift gift = new Gift();
				gift.giftName = giftName;
				// 默认1个
				gift.count = giftName.Equals("jinbi") ? 500 : 1;
				showGifts.Add(gift);
			}
			// The sequence starts from Update on the next frame rather than here.
			callShow = true;
		}

		public static bool first = false;
		// Show gift 中调用了状态函数，因为放到Update中了
		private bool callShow = false;
		/// <summary>
		/// 一键展示奖品初始化
		/// </summary>
		private int autoGiftIndex = 0; 
		private void autoShowInit() {
			// When first is set, the current panel contents animate again without moving on to the
			// next gift.
			if (first) {
				first = false;
				showAction(true);
			}
			else if (autoGiftIndex < showGifts.Count) {
				// Each call shows one gift, and the chain through showAction, toReachAction and
				// hideAction calls back here for the next one.
				initGiftPanel(showGifts[autoGiftIndex].giftName, showGifts[autoGiftIndex].count);
				showAction(true);
				autoGiftIndex ++;
			} else {
				// With the queue exhausted, this resets for the next run and flags
				// SignLogicController to close.
				showGifts.Clear();
				hideAll();
				autoGiftIndex = 0;
				SignLogicController.closeActionFlags = true;
			}
		}
		/// <summary>
		/// 展示礼物，用于单个展示
		/// </summary>
		/// <param name="giftName">礼物名</param>
		/// <param name="count">礼物数</param>
		public void showGift(string giftName, int count) {
			// Single display does not chain: the gift stays until hideGift is called, and the auto
			// buttons are offered.
			hideSignPanel();
			initGiftPanel(giftName, count);
			showAction(false);
			if (autoBtn.activeSelf == false) {
				autoBtn.SetActive(true);
				doubleAutoBtn.SetActive(true);
			}
		}
		/// <summary>
		/// 隐藏礼物展示，用于单个展示
		/// </summary>
		public void hideGift() {
			toReachAction(false);
		}

		/// <summary>
		/// Sets the overlay, sprite and count label, leaving the scaling to showAction.
		/// </summary>
		private void initGiftPanel(string giftName, int count) {
			if (MengBan.activeSelf == false) {
				MengBan.SetActive(true);
			}
			giftSprite.spriteName = giftName;
			tip.text = "+" + count;
			giftBg.SetActive(true);
		}


		private void showAction(bool isAuto)
		{
			tipObj.SetActive(true);
			giftButton.SetActive(true);
			Hashtable temp = new Hashtable();
			// Each known sprite name has its own target size. giftBg grows to it with an elastic
			// overshoot in 0.3 s, using real time so it plays even when Time.timeScale is 0.
			if (giftSprite.spriteName.Equals("jinbi")) {
				temp.Add("scale", new Vector3(178, 164, 1));
				Hashtable tempJinbi = new Hashtable();
				tempJinbi.Add("scale", new Vector3(20, 20, 1));
				tempJinbi.Add("time", 0.3f);
				tempJinbi.Add("easetype", iTween.EaseType.easeOutElastic);
				if (isAuto) {
					tempJinbi.Add("oncomplete", "toReachAction");
					tempJinbi.Add("oncompletetarget", gameObject);
					tempJinbi.Add("oncompleteparams", isAuto);
				}
				tempJinbi.Add("ignoretimescale", true);
			} else if (giftSprite.spriteName.Equals("shengming")) {
				temp.Add("scale", new Vector3(130.2f, 103.6f, 1));
			} else if (giftSprite.spriteName.Equals("caisetang")) {
				temp.Add("scale", new Vector3(86f, 86f, 1));
			} else if (giftSprite.spriteName.Equals("zhadantang")) {
				temp.Add("scale", new Vector3(85f, 96f, 1));
			}
			temp.Add("time", 0.3f);
			temp.Add("easetype", iTween.EaseType.easeOutElastic);
			temp.Add("ignoretimescale", true);
			iTween.ScaleTo(giftBg, temp);
			// 提示标签动画
			Hashtable tempTipObj = new Hashtable();
			// Only the tip's tween carries the auto chain, so collection starts on its completion
			// in auto mode alone.
			tempTipObj.Add("scale", new Vector3(20f, 20f, 1));
			tempTipObj.Add("time", 0.3f);
			tempTipObj.Add("easetype", iTween.EaseType.easeOutElastic);
			tempTipObj.Add("delay", 0f);
			if (isAuto) {	//	“自动领取的时候，一次放大时延迟收回，防止自动领取后再次放大”
				tempTipObj.Add("oncomplete", "toReachAction");
				tempTipObj.Add("oncompletetarget", gameObject);
				tempTipObj.Add("oncompleteparams", isAuto);
			}
			tempTipObj.Add("ignoretimescale", true);
			iTween.ScaleTo(tipObj, tempTipObj);


		}
		private void toReachAction(bool isAuto) {
			// Flies giftBg to reachPos in 0.5 s while it shrinks to zero, and the tip vanishes at
			// once; hideAction follows with the same isAuto.
			Hashtable tempReach = new Hashtable();
			tempReach.Add("position", reachPos.position);
			tempReach.Add("time", 0.5f);
			tempReach.Add("easetype", iTween.EaseType.linear);
			tempReach.Add("oncomplete", "hideAction");
			tempReach.Add("oncompletetarget", gameObject);
			tempReach.Add("oncompleteparams", isAuto);
			tempReach.Add("ignoretimescale", true);
			iTween.MoveTo(giftBg, tempReach);


			Hashtable tempReach1 = new Hashtable();
			tempReach1.Add("scale", new Vector3(0, 0, 0));
			tempReach1.Add("time", 0.5f);
			tempReach1.Add("easetype", iTween.EaseType.linear);
			tempReach1.Add("ignoretimescale", true);
			iTween.ScaleTo(giftBg, tempReach1);
			tipObj.transform.localScale = new Vector3(0, 0, 0);

			GetComponent<AudioSource>().PlayOneShot(giftSound);
		}


		/// <summary>
		/// Resets both objects to zero scale at their show positions, so the next showAction grows
		/// them from nothing in the right place.
		/// </summary>
		private void hideAction(bool isAuto) {
			giftBg.SetActive(false);
			tipObj.SetActive(false);
			giftBg.transform.localScale = new Vector3(0 , 0, 0);
			giftBg.transform.position = showPos.position;
			tipObj.transform.localScale = new Vector3(0 , 0, 0);
			tipObj.transform.position = tipShowPos.position;
			// Continues the auto sequence; single display stops here.
			if (isAuto) {
				autoShowInit();
			}
			finishPlay = true; // 播放领取特效
		}
		public static bool finishPlay = false;
		/// <summary>
		/// Leaves giftBg as it is, since hideAction deactivates it.
		/// </summary>
		public void hideAll() {
			MengBan.SetActive(false);
			giftButton.SetActive(false);
			autoBtn.SetActive(false);
			doubleAutoBtn.SetActive(false);
			tipObj.SetActive(false);
			showSignPanel();
		}

		private class Gift {
				public string giftName;
				public int count;
		}


		private void hideSignPanel() {
			hasSignCount.SetActive(false);
			signCount.SetActive(false);
			signGiftTip.SetActive(false);
		}

		private void showSignPanel() {
			hasSignCount.SetActive(true);
			signCount.SetActive(true);
			signGiftTip.SetActive(true);
		}

		#region collider
		/// <summary>
		/// Turns off clicks on the close and arrow buttons until addAllCollider turns them back on.
		/// </summary>
		public void cleanAllCollider() {
			closeBtn.GetComponent<Collider>().enabled = false;
			leftArrow.GetComponent<Collider>().enabled = false;
			rightArrow.GetComponent<Collider>().enabled = false;
		}

		public void addAllCollider() {
			closeBtn.GetComponent<Collider>().enabled = true;
			leftArrow.GetComponent<Collider>().enabled = true;
			rightArrow.GetComponent<Collider>().enabled = true;
		}
		#endregion
}
