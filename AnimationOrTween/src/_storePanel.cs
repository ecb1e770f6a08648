/*
 * Runs a store popup that slides in on Start, is filled for one item by init, and leaves through
 * outPanel. Start caches the UIController on MainPanel, which _destroy later uses to re-enable the
 * main buttons, so Start must have run before the exit tween ends. init sets the picture, title,
 * description, price and the method name that the buy button's GSUIClick will call. outPanel
 * re-enables outside buttons found by name, then tweens the panel off screen and has iTween call
 * _destroy when it arrives.
 */
using UnityEngine;

public class _storePanel : MonoBehaviour {
	public GameObject expLabel;
	public GameObject _Sprite;
	public Transform buyLabel;
	public GameObject buy_label;
	public GameObject coinbuzu_tip;
	public GameObject buyButton;
	public GameObject OutbuyButton;
	public GameObject _sumLabel;
	public GameObject loading;
	
	public GameObject fruit_Sprite;
	UIController _UIController;
	void Start () {
		fruit_Sprite.SetActive(false);
		loading.SetActive(false);
		_UIController = GameObject.Find("MainPanel").GetComponent<UIController>();
		GameObject sound = GameObject.Find("sound_in");
		if(sound != null)
		{
			sound.GetComponent<AudioSource>().Play();
		}
		// Slides in to y 26.9 over 0.7 s, and easeOutBack overshoots slightly before settling.
		this.gameObject.MoveTo("position", new Vector3(0f, 26.9f, -300f), "time", 0.7f, "EaseType", iTween.EaseType.easeOutBack);
		// Both buttons pulse without end between their current scale and these targets, one second
		// each way.
		buyButton.ScaleTo("scale", new Vector3(0.95f, 1.05f,1f), "time", 1f, "EaseType", iTween.EaseType.linear, "LoopType", "Pingpong");
		OutbuyButton.ScaleTo("scale", new Vector3(0.74f, 0.8f,1f), "time", 1f, "EaseType", iTween.EaseType.linear, "LoopType", "Pingpong");
	}
	
	
	/// <summary>
	/// item must be "Color", "Bottled", "King" or "Life"; any other value leaves the labels and
	/// click target as they were.
	/// </summary>
	public void init(string item)
	{
		// This is looked up again on every call through FindChild, so the label must be an active
		// descendant named buyLabel.
		buyLabel = FindChild("buyLabel");
		GameObject gameController = GameObject.Find("GameController");
		if(gameController != null)
		{
			// The flag is cleared each time the panel is filled, but only if a GameController
			// object is in the scene.
			gameController.GetComponent<GameController>().isStoreClcik = false;
		}
		loading.SetActive(false);
		switch(item)
        {
		case "Color":
			_Sprite.GetComponent<UISprite>().spriteName = "SD005_caisetang";
			expLabel.GetComponent<UILabel>().text = "彩色糖果礼包";
			// Every item gets the same title colour: RGB 251, 191, 62 out of 255, about (0.98,
			// 0.75, 0.24).
			expLabel.GetComponent<UILabel>().color = new Color(251f/255f,191f/255f,62f/255f);
			_sumLabel.GetComponent<UILabel>().text = "它实在是太狂躁了，谁贴近它，相同颜色的糖都会被炸得粉碎。里面有3颗呢。";
			_sumLabel.transform.localScale = new Vector3(22,22,1);
			buyLabel.GetComponent<UILabel>().text = "3000";
			// The click method name is "store_" plus the item key, so "Color" gives "store_Color".
			buyButton.GetComponent<GSUIClick>().MethodName = "store_Color";
			break;
		case "Bottled":
			_Sprite.GetComponent<UISprite>().spriteName = "SD004_baozhuangtang";
			// Only this case sets the sprite's scale, so a later call for another item keeps
			// whatever scale the sprite already has.
			_Sprite.transform.localScale = new Vector3(163,173,1);
			expLabel.GetComponent<UILabel>().text = "组合糖礼包";
			expLabel.GetComponent<UILabel>().color = new Color(251f/255f,191f/255f,62f/255f);
			_sumLabel.GetComponent<UILabel>().text = "可以使用3次，能在每局游戏开始前加入1个条纹糖或爆炸糖。如果你的运气好，会有意想不到的的组合哦。";
			_sumLabel.transform.localScale = new Vector3(22,22,1);
			buyLabel.GetComponent<UILabel>().text = "1000";
			buyButton.GetComponent<GSUIClick>().MethodName = "store_Bottled";
			break;
		case "King":
			_Sprite.GetComponent<UISprite>().spriteName = "SD009_texiao";
			expLabel.GetComponent<UILabel>().text = "王子归来";
			expLabel.GetComponent<UILabel>().color = new Color(251f/255f,191f/255f,62f/255f);
			_sumLabel.GetComponent<UILabel>().text = "召唤王子，让王子帮你砍掉那些邪恶的糖果。你能召唤它3次。";
			_sumLabel.transform.localScale = new Vector3(22,22,1);
			buyLabel.GetComponent<UILabel>().text = "5000";
			buyButton.GetComponent<GSUIClick>().MethodName = "store_King";
			break;
		case "Life":
			_Sprite.GetComponent<UISprite>().spriteName = "SD017_shengming";
			expLabel.GetComponent<UILabel>().text = "生命礼包";
			expLabel.GetComponent<UILabel>().color = new Color(251f/255f,191f/255f,62f/255f);
			_sumLabel.GetComponent<UILabel>().text = "生命礼包内含3点生命。只有保持健康的生命点数才可以进行游戏。";
			_sumLabel.transform.localScale = new Vector3(22,22,1);
			buyLabel.GetComponent<UILabel>().text = "5000";
			buyButton.GetComponent<GSUIClick>().MethodName = "store_Life";
			break;
			
		}
	}
	public void outPanel()
	{
		GameObject lifeButton = GameObject.Find("buyLifeButton");
		if(lifeButton != null)
		{
			lifeButton.GetComponent<Collider>().enabled = true;
		}
		GameObject outButton = GameObject.Find("OutButton");
		if(outButton != null)
		{
			outButton.GetComponent<Collider>().enabled = true;
		}
		GameObject shareButton = GameObject.Find("shareButton");
		if(shareButton != null)
		{
			shareButton.GetComponent<Collider>().enabled = true;
		}
		// Exits upward to y 627 in 0.3 s, and the "oncomplete" callback runs _destroy on this
		// object once the tween finishes.
		this.gameObject.MoveTo("position", new Vector3(0f, 627f, -300f), "time", 0.3f, "EaseType", iTween.EaseType.linear, "oncomplete", "_destroy", "oncompletetarget", this.gameObject);
	}
	void _destroy()
	{
		// Relies on the _UIController cached in Start, and the panel is destroyed only after these
		// main buttons can take clicks again.
		_UIController.Continue.GetComponent<Collider>().enabled = true;
		_UIController.BottledButton.GetComponent<Collider>().enabled = true;
		_UIController.KingButton.GetComponent<Collider>().enabled = true;
		_UIController.ColorButton.GetComponent<Collider>().enabled = true;
		_UIController.OutLevel.GetComponent<Collider>().enabled = true;
		Destroy(this.gameObject);
		Resources.UnloadUnusedAssets();
	}
	void Update () {
	}
	/// <summary>
	/// Returns the first Transform with the given name in GetComponentsInChildren order, which
	/// includes this object and, with the default argument, only active objects, or null when
	/// nothing matches.
	/// </summary>
	private Transform FindChild( string childName){
          Transform[] childs = this.gameObject.GetComponentsInChildren<Transform>();
          foreach( Transform child in childs)
          {
             if( child.gameObject.name == childName)
               return child;
          }
         
          return null;
     }
}
