/*
 * Sets up one button on the level-select map. init(n) finds its label and background and picks a
 * background sprite by level range. It loads level n's three target scores from the XML asset
 * "Data/n" and shows a star sprite for the highest target reached by the best score saved in
 * PlayerPrefs under key n. Last, it moves the button to the n-th point of a fixed path. Button 0
 * shows no number or stars and, when clicked, opens the level saved as "player_now"; other buttons
 * open their own level through GameController, guarded by its isClick flag.
 */
using UnityEngine;
using System;
using System.Xml;
using System.IO;

public class Level_button : MonoBehaviour {
	Transform Numlabel;
	Transform Bg;
	public Vector3 _Vector;

	/// <summary>
	/// One local map position per board number, 111 entries for indices 0 to 110; the z values are
	/// unused because init replaces z with -25.
	/// </summary>
	Vector3[] _arr = {
		new Vector3(-392.8302f, -632.8785f),
		new Vector3(-365.9526f, -551.1102f),
		new Vector3(-332.5887f, -485.7971f),
		new Vector3(-271.3286f, -426.9107f),
		new Vector3(-180.9254f, -399.9157f),
		new Vector3(-93.27841f, -419.9583f),
		new Vector3(-20.94936f, -468.6942f),
		new Vector3(35.66739f, -534.4919f),
		new Vector3(88.25003f, -589.8217f),
		new Vector3(158.0681f, -635.2526f),
		new Vector3(242.1958f, -657.5094f),
		new Vector3(335.2974f, -667.5127f),
		new Vector3(423.2653f, -656.8835f),
		new Vector3(516.5067f, -630.8928f),
		new Vector3(569.5565f, -548.1363f),
		new Vector3(576.0751f, -464.7674f),
		new Vector3(543.4568f, -372.9448f),
		new Vector3(457.1703f, -345.0096f),
		new Vector3(356.9782f, -368.9954f),
		new Vector3(276.4586f, -393.1348f),
		new Vector3(181.2474f, -423.803f),
		new Vector3(76.65167f, -422.2028f),
		new Vector3(-19.04721f, -382.5834f),
		new Vector3(-118.4237f, -345.4942f),
		new Vector3(-226.0626f, -343.5899f),
		new Vector3(-334.4174f, -383.2859f),
		new Vector3(-428.9716f, -429.5399f),
		new Vector3(-516.8403f, -425.3933f),
		new Vector3(-583.3459f, -366.8285f),
		new Vector3(-586.821f, -269.7809f),
		new Vector3(-536.2134f, -184.7297f),
		new Vector3(-447.5112f, -142.5452f),
		new Vector3(-337.8885f, -126.8941f),
		new Vector3(-234.4173f, -144.409f),
		new Vector3(-140.9148f, -174.1099f),
		new Vector3(-60.50594f, -216.7147f),
		new Vector3(17.77942f, -258.0403f),
		new Vector3(114.2076f, -291.391f),
		new Vector3(213.0479f, -298.1309f),
		new Vector3(316.2615f, -296.8446f),
		new Vector3(411.9621f, -277.3024f),
		new Vector3(496.3746f, -253.5332f),
		new Vector3(550.043f, -188.8569f),
		new Vector3(568.9197f, -115.8237f),
		new Vector3(554.7674f, -35.75998f),
		new Vector3(490.7453f, -0.3000031f),
		new Vector3(409.6213f, 14.50003f),
		new Vector3(319.3082f, 3.051758E-05f),
		new Vector3(224.5146f, -21.79996f),
		new Vector3(124.9477f, -45.06509f),
		new Vector3(28.59456f, -65.97388f),
		new Vector3(-62.77979f, -75.826f),
		new Vector3(-155.5515f, -81.48376f),
		new Vector3(-252.4969f, -78.37392f),
		new Vector3(-351.2783f, -73.8216f),
		new Vector3(-445.102f, -62.67377f),
		new Vector3(-529.5396f, -36.16081f),
		new Vector3(-586.5875f, 34.16948f),
		new Vector3(-581.982f, 124.2303f),
		new Vector3(-536.6573f, 191.9305f),
		new Vector3(-458.4068f, 228.4219f),
		new Vector3(-363.5148f, 225.9487f),
		new Vector3(-273.3745f, 207.4585f),
		new Vector3(-191.4046f, 174.4015f),
		new Vector3(-106.5736f, 134.3512f),
		new Vector3(-20.20389f, 100.7576f),
		new Vector3(67.79791f, 71.59081f),
		new Vector3(161.5472f, 55.6074f),
		new Vector3(253.118f, 61.14386f),
		new Vector3(335.5724f, 67.60081f),
		new Vector3(426.2147f, 83.97083f),
		new Vector3(502.4438f, 112.0609f),
		new Vector3(565.2477f, 171.6822f),
		new Vector3(577.6154f, 240.9109f),
		new Vector3(542.6281f, 315.099f),
		new Vector3(472.4184f, 354.3035f),
		new Vector3(384.7083f, 366.1896f),
		new Vector3(282.9668f, 356.5896f),
		new Vector3(200.217f, 333.5989f),
		new Vector3(110.3085f, 305.3363f),
		new Vector3(12.60001f, 279.0643f),
		new Vector3(-88.42851f, 269.11f),
		new Vector3(-183.2442f, 270.2716f),
		new Vector3(-275.6668f, 275.2736f),
		new Vector3(-362.4897f, 290.8642f),
		new Vector3(-452.5653f, 309.3455f),
		new Vector3(-542.5938f, 344.3802f),
		new Vector3(-567.5095f, 429.3243f),
		new Vector3(-555.715f, 507.6844f),
		new Vector3(-512.0538f, 571.3284f),
		new Vector3(-437.5053f, 625.406f),
		new Vector3(-346.5568f, 646.4631f),
		new Vector3(-255.0598f, 634.7725f),
		new Vector3(-178.9913f, 593.7285f),
		new Vector3(-106.5241f, 543.7471f),
		new Vector3(-38.64273f, 498.7916f),
		new Vector3(34.46576f, 456.0497f),
		new Vector3(128.5428f, 431.187f),
		new Vector3(223.2254f, 423.0149f),
		new Vector3(320.1141f, 426.2149f),
		new Vector3(412.0671f, 433.0963f),
		new Vector3(500.2254f, 451.0963f),
		new Vector3(560.2139f, 498.2404f),
		new Vector3(565.2751f, 572.7657f),
		new Vector3(539.6266f, 640.8724f),
		new Vector3(466.2524f, 677.9258f),
		new Vector3(375.3497f, 684.9978f),
		new Vector3(278.3141f, 662.4164f),
		new Vector3(202.4112f, 621.8818f),
		new Vector3(114.1286f, 596.7911f),
		new Vector3(9.999985f, 630.6725f)
	};
	/// <summary>
	/// Three thresholds filled by parsexml; if the level file cannot be loaded they keep their
	/// previous values, all zero on a fresh button.
	/// </summary>
	int[] targetScore = new int[3];
	// 关卡号
    private int boardNumber;
    public GameObject star;
    private GameController _GameController;
	
	/// <summary>
	/// 初始化
	/// </summary>
	public void init (int _boardNumber) {
		Numlabel = FindChild("level_NumLabel");
		Bg = FindChild("Background");
		// Uses the parameter directly, since boardNumber is not yet assigned at this point.
		ChangeBg(_boardNumber);
		boardNumber = _boardNumber;
        _GameController = GameObject.Find("GameController").GetComponent<GameController>();
		if (_boardNumber != 0) {
			Numlabel.GetComponent<UILabel>().text = _boardNumber.ToString();
			// PlayerPrefs.GetInt returns 0 for a missing key, so a level never played counts as a
			// best score of 0.
			int bestScore=PlayerPrefs.GetInt(_boardNumber.ToString());
			parsexml(_boardNumber);
			// Checked from the highest target down so only one sprite is applied; for example
			// targets 1000/2000/3000 with a best of 2500 fail the first test, pass the second and
			// get "xing03". Below every target, the star is left as it was.
			if (bestScore >= targetScore[2]) {
				star.SetActive(true);
				star.GetComponent<UISprite>().spriteName = "xing04";
			} else if (bestScore >= targetScore[1]) {
				star.SetActive(true);
				star.GetComponent<UISprite>().spriteName = "xing03";
			} else if (bestScore >= targetScore[0]) {
				star.SetActive(true);
				star.GetComponent<UISprite>().spriteName = "xing02";
			} 
		} else {
			// Button 0 gets no number text; only its label scale is changed.
			Numlabel.GetComponent<UILabel>().transform.localScale = new Vector3(14f, 14f, 1.042033f);
		}
		// The board number is used as the index, so it must lie in 0 to 110.
		_Vector = _arr[_boardNumber];
		gameObject.transform.localPosition = new Vector3(_Vector.x, _Vector.y, -25f);
	}

	
	/// <summary>
	/// 读关通过状态.
	/// </summary>
	void OnClick() {
        // Ignores multi-touch taps and any tap while the shared isClick flag is set; setting the
        // flag before calling Levels drops repeat taps for as long as it stays set.
        if (Input.touchCount > 1 || _GameController.isClick) return;
        _GameController.isClick = true;
		if (boardNumber == 0) {
            _GameController.Levels(PlayerPrefs.GetInt("player_now"));
		} else {
			_GameController.Levels(boardNumber);
		}
	}

	/// <summary>
	/// 更换背景图
	/// </summary>
	/// <param name="_boardNumber">Board number.</param>
	void ChangeBg(int _boardNumber) {
		// Ranges match the lose panel's level sprite, with an upper bound of 110; levels 0 to 10,
		// and those above 110, keep the sprite already on the background.
		if (_boardNumber > 10 && _boardNumber < 21) {
            Bg.GetComponent<UISprite>().spriteName = "02";
		} else if (_boardNumber > 20 && _boardNumber < 36) {
            Bg.GetComponent<UISprite>().spriteName = "03";
		} else if (_boardNumber > 35 && _boardNumber < 51) {
            Bg.GetComponent<UISprite>().spriteName = "04";
		} else if (_boardNumber > 50 && _boardNumber < 66) {
            Bg.GetComponent<UISprite>().spriteName = "05";
		} else if (_boardNumber > 65 && _boardNumber < 81) {
            Bg.GetComponent<UISprite>().spriteName = "06";
		} else if (_boardNumber > 80 && _boardNumber < 96) {
            Bg.GetComponent<UISprite>().spriteName = "07";
		} else if (_boardNumber > 95 && _boardNumber < 111) {
            Bg.GetComponent<UISprite>().spriteName = "08";
		}
	}

	/// <summary>
	/// Reads the TextAsset "Data/&lt;n&gt;" from Resources, parses it with external resolution
	/// turned off, and looks at each child of the "datas" root. From a "level" element it splits
	/// the targetscore attribute on ';' and drops empty parts, so "1000;2000;;3000" gives 1000,
	/// 2000 and 3000; any entries past the third are ignored.
	/// </summary>
	void parsexml(int boardNumber){
		string strs = string.Empty;
		string[] s;
		TextAsset txt;
		txt = Resources.Load("Data/" + boardNumber.ToString()) as TextAsset;
		if (null == txt)
		{
			Debug.LogError("Failed to load the board file!");
			return;
		}
		
		StringReader reader = new StringReader(txt.text);
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.Load(reader);
		XmlNode root = doc.SelectSingleNode("datas");                               
		if (root != null)
		{
			//装载XML的内容
			XmlNodeList conList = root.ChildNodes;
			foreach (XmlNode con in conList)
			{
				XmlElement e=(XmlElement)con;
				switch (e.Name){
				case "level":
						strs=e.GetAttribute("targetscore");
						s=strs.Split(new Char []{';'},StringSplitOptions.RemoveEmptyEntries);
						targetScore[0]=int.Parse(s[0]);
						targetScore[1]=int.Parse(s[1]);
						targetScore[2]=int.Parse(s[2]);
						break;
				}
			}
		}
		
		txt=null;
		reader=null;
	}

	/// <summary>
	/// 查找
	/// </summary>
	Transform FindChild(string childName) {
		Transform[] allChild = gameObject.GetComponentsInChildren <Transform>();
		foreach (Transform mychild in allChild) {
			if (mychild.gameObject.name == childName) {
				return mychild;
			}
		}
		return null;
	}
}
