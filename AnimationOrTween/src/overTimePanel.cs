/*
 * Slides this panel in with iTween, copies the leftTime label's text into its own _time label each
 * frame, and spawns a new batch of Tear objects whenever none exist. After two seconds, if lives
 * are above zero, it re-enables the GameController buttons and tweens itself out. The exit tween's
 * completion calls destoyPanel, which re-enables the MainPanel level colliders and destroys the
 * panel. Share loading state arrives through static GameController flags that Update polls.
 */
using UnityEngine;

public class overTimePanel : MonoBehaviour {
	
	private Transform OutButton,_time;
	private GameObject leftTime;
	private UILabel leftTimeLabel;

	public GameObject life_full;
	private float check_time=0;
	private bool hasShoot=false;

	private UILabel _timeLabel;

	public GameObject[] shareLoading;
	public GameObject[] shareButtons;

	private bool hasShow;

	// Use this for initialization
	void Start () {
		OutButton = this.FindChild("OutButton");
		_time = this.FindChild("_time");
		_time.GetComponent<UILabel>().color = new Color(43f / 255, 44f / 255, 44f / 255);
		// When the slide-in finishes, iTween calls FinishShow on this object, which sets hasShow.
		this.gameObject.MoveTo("position", new Vector3(0, -30, -150), "time", 0.8f, "EaseType", iTween.EaseType.easeOutBack, "oncomplete", "FinishShow", "oncompletetarget", this.gameObject);
		OutButton.ScaleTo("scale", new Vector3(0.72f, 0.78f, 1f), "time", 1F, "Easetype", iTween.EaseType.linear, "Looptype", "PingPong");
		
		//游戏完声音
		GameObject.Find("sound_in").GetComponent<AudioSource>().Play();
		
		 leftTime = GameObject.Find("leftTime");
		 leftTimeLabel = leftTime.GetComponent<UILabel>();
		_timeLabel = _time.GetComponent<UILabel>();
	}
	
	void FinishShow(){
		hasShow=true;
	}

	// Update is called once per frame
	void Update () {
		if (GameController.isShare)
		{
			// Clearing the static flag right after applying it makes each share request take
			// effect once.
			ShareLoading(GameController.LoadingIndex,GameController.isShowLoading);
			GameController.isShare = false;
		}
		
		if(!hasShoot && hasShow)
		{
			hasShoot = true;
			FinishShow();
		}
		
		if(lifeCtrl.getlife()>=lifeCtrl.MAX){
			_time.SetActive(false);
			life_full.SetActive(true);
		}
		
		_timeLabel.text = leftTimeLabel.text;
		
		GameObject anyTear = GameObject.Find("Tear(Clone)");
		if(anyTear==null){
			// Integer Random.Range excludes its maximum, so this gives 2 or 3 tears, x from 30 to
			// 77, and speed 10 or 11, which becomes 1.0 or 1.1 after dividing by 10.
			int tearCount = Random.Range(2,4);
			for(int i=0;i < tearCount;i++){
				float x = Random.Range(30,78);
				float speed = Random.Range(10,12);
				speed/=10;
				GameObject _tear = (GameObject)Instantiate((GameObject)Resources.Load("Tear"));
				_tear.transform.parent = GameObject.Find("overTimePanel(Clone)").transform;
				_tear.transform.localScale = new Vector3(18,34,1);
				_tear.transform.localPosition = new Vector3(x,150,-30);
				_tear.GetComponent<Tear>()._Move(speed);
			}
		}
		check_time+=Time.deltaTime;
		// check_time counts up from Start and is reset after each exit, so the panel starts
		// leaving two seconds after it appears when lives remain.
		if(check_time>=2&&lifeCtrl.getlife()>0){
			
			check_time = 0;
			GameObject.Find("GameController").GetComponent<GameController>().set_button_true();
			GameObject databg = GameObject.Find("Databg");
			if(databg!=null)
				databg.SetActive(false);
			outPanel();
			GameObject.Find("GameController").GetComponent<GameController>().isClick = false;
		}
	}
	
	public void outPanel(){
		this.gameObject.MoveTo("position", new Vector3(0, 800, -100), "time", 0.7f, "EaseType", iTween.EaseType.easeInBack, "oncomplete", "destoyPanel", "oncompletetarget", this.gameObject);
	}
	
	void destoyPanel(){
		UIController _main = GameObject.Find("MainPanel").GetComponent<UIController>();
		_main.databg_str = "ont";
	    for(int i=0;i<_main.Level_arr.Count;i++){
			_main.Level_arr[i].GetComponent<Collider>().enabled =true;
   		}
		Destroy(this.gameObject);
		Resources.UnloadUnusedAssets();
	}
	
	
	
	/// <summary>
	/// Searches this object and its active descendants, returning the first Transform with a
	/// matching name, or null.
	/// </summary>
	Transform FindChild(string childName){
		Transform[] Transforms = this.gameObject.GetComponentsInChildren<Transform>();
		for(int i=0;i<Transforms.Length;i++){
			if(Transforms[i].gameObject.name==childName){
				return Transforms[i];
			}
		}
		return null;
	}

	public void ShareLoading(int shareIndex,bool show)
	{
		// shareIndex is 1-based, so index 1 uses element 0; showing the loader hides its button
		// and hiding the loader shows it.
		this.shareLoading[shareIndex -1].SetActive(show);                                              
		this.shareButtons[shareIndex -1].SetActive(!show);                                             
	}
}
