/*
 * Plays an intro of five backgrounds with typed dialogue, then a star, a white screen and a logo,
 * and finally loads the map scene. Update runs two clocks: bg_time against each background's
 * duration in bg_arr, and _time against the cumulative dialogue times read from XML. Flags set by
 * Invoke and iTween callbacks drive the fades. The closing chain runs _star, then showWhite
 * through the tween's oncomplete, showlogo through Invoke, and loading once the logo's clip has
 * opened. Every fade steps a fixed amount per frame, so how long it lasts depends on frame rate.
 */
using UnityEngine;

public class animation : MonoBehaviour {
	float _time = 0;
	float bg_time = 0;
	float[] time_arr = new float[0];
	string[] Dialogue_arr = new string[0];
	int Dialogue_i = 0;
	string alpha_str = "in";
	
	float logo_clipX;
	public bool bg_over = false;
	/// <summary>
	/// Seconds each background stays up, indexed by bg_i, which add up to 97 s before the star
	/// sequence begins.
	/// </summary>
	float[] bg_arr = {14f,20f,21f,24f,18f};
	public bool show_White = false;
	public bool show_Logo = false;
	bool bg4_Pieces_bool = true;
	public GameObject Dar_Spr;
	public GameObject Dar_Panel;
	public UIPanel Dar_UIPanel;
	bool _stop = false;
	public GameObject MainPanel;
	UISprite MainPanel_UISprite;
	public UIPanel bg_Panel;
	public GameObject Dialogue_Label;
	public GameObject WhiteBg;
	public GameObject logo;
	public GameObject star;
	public GameObject body;
	public GameObject king;
	
	public GameObject bg1;
	public GameObject bg2;
	public GameObject bg2_effect;
	public GameObject bg3;
	public GameObject bg3_1;
	public GameObject bg4;
	public GameObject bg4_Pieces;
	UIPanel bg4_Pieces_UIPanel;
	public GameObject bg5;
	public GameObject bg5_efffect;
	public GameObject bg_sound;
	int bg_i = 0;
	bool bg4_as = false;
	bool isloading = false;
	
	public GameObject Down;
	public GameObject Up;
	UIPanel logo_Panel;
	string dar_alpha_str = string.Empty;
	
	
	void Start () {
		logo_clipX = -532.6f;
		Dar_UIPanel = Dar_Panel.GetComponent<UIPanel>();
		logo_Panel = logo.GetComponent<UIPanel>();
		MainPanel_UISprite = MainPanel.GetComponent<UISprite>();
		bg4_Pieces_UIPanel = bg4_Pieces.GetComponent<UIPanel>();
		// parsexml must fill time_arr and Dialogue_arr before Update runs, because Update reads
		// time_arr[Dialogue_i] every frame and an empty array would throw.
		parsexml();
		bg_sound.GetComponent<AudioSource>().Play();
		Invoke("_stage_t",1.2f);
	}
	
	// Update is called once per frame
	void Update () {
		_time += Time.deltaTime;
		bg_time += Time.deltaTime;
		// && binds tighter than ||, so nothing fades while bg_time is between 10 s and two seconds
		// before the background ends, unless bg_over is set.
		if(bg_time > 10f && bg_time < bg_arr[bg_i] - 2f || bg_over)
		{
			if(bg_over)
			{
				
				bg_Panel.alpha -= 0.008f;
				Dialogue_Label.GetComponent<UILabel>().alpha -= 0.003f;
			}
		}
		else
		{
			// For a 14 s background, the first 10 s fade with "in", 10 to 12 s hold, and from 12 s
			// on "out" applies because that is past duration minus 3; the second background (bg_i
			// 1) never switches to "out".
			if(bg_time <= 10f)
			{
				alpha_str = "in";
			}
			else if(bg_time >= bg_arr[bg_i] - 3f && bg_i != 1)
			{
				alpha_str = "out";
			}
			if(bg_i == 4 && bg_time < 2f){}
			else{
				if(bg_i == 4 && alpha_str == "in")
					bg5_efffect.SetActive(true);
				if(bg_i == 4 && alpha_str == "out")
					bg5_efffect.SetActive(false);
				alpha_Panel();
			}
			
		}
		
		// After the last background, bg_i stays at 4, and bg_over starts the closing fade and the
		// star.
		if(bg_time >= bg_arr[bg_i])
		{
			if(bg_i + 1 < bg_arr.Length)
			{
				bg_i += 1;
			}
			else
			{
				bg_over = true;
				bg5_efffect.SetActive(false);
				_star();
			}
			bg_time = 0;
			if(bg_i == 1)
			{
				bg1.SetActive(false);
				bg2.SetActive(true);
				body.SetActive(false);
			}
			else if(bg_i == 2)
			{
				bg2_effect.SetActive(false);
				Invoke("bg2_Active",6);
				bg3.SetActive(true);
				bg3_1.SetActive(true);
			}
			else if(bg_i == 3)
			{
				bg3.SetActive(false);
				bg3_1.SetActive(false);
				bg4.SetActive(true);
				king.SetActive(true);
				// Both delays count from this switch, so the pieces appear 10 s into the 24 s
				// fourth background and the body appears 22.3 s in.
				Invoke("bg4_Pieces_",10f);
				Invoke("body_",22.3f);
				
			}
			else if(bg_i == 4)
			{
				bg4_as = true;
				bg4.SetActive(false);
				bg4_Pieces_UIPanel.SetActive(false);
				king.SetActive(false);
				bg5.SetActive(true);
			}
		}
		// Dialogue_i stops at the last index; the final line's time starts no further line, so the
		// final line is shown once and finishes typing.
		if(_time >= time_arr[Dialogue_i] && Dialogue_i + 1 < time_arr.Length)
		{
			Dialogue_i += 1;
			// The old TypewriterEffect is removed and the label hidden before _stage_t adds a new
			// one with the next line.
			if(Dialogue_Label.GetComponent<TypewriterEffect>() != null)
				Destroy(Dialogue_Label.GetComponent<TypewriterEffect>());
			Dialogue_Label.SetActive(false);
			_stage_t();
			
		}
		if(show_White)
		{
			WhiteBg.GetComponent<UISprite>().alpha += 0.008f;
		}
		if(show_Logo)
		{
			// The clip centre moves 4 units a frame from -532.6 and passes -41 after 123 frames,
			// at -40.6.
			if(logo_Panel.clipRange.x < -41)
			{
				logo_clipX = logo_clipX + 4;
				logo_Panel.clipRange = new Vector4(logo_clipX,0,872.9f);
			}
		}
		if(show_Logo)
		{
			if(logo_Panel.clipRange.x >= -41 && !isloading)
			{
				isloading = true;
				Invoke("loading",4);
			}
		}
		if(bg4_as)
		{
			if(MainPanel_UISprite.alpha >= 0.9f)
			{
				bg4_as = false;
			}
		}
		// Dar_UIPanel fades by 0.06 a frame in the direction set by re_loading or outPanel, so
		// going from 0 to 1 takes 17 frames, and the fade stops at the limit.
		if(dar_fading)
		{
			if(dar_alpha_str == "in")
			{
				Dar_UIPanel.alpha += 0.06f;
				if(Dar_UIPanel.alpha >= 1)
				{
					dar_alpha_str = string.Empty;
					dar_fading = false;
				}
			}
			else if(dar_alpha_str == "out")
			{
				Dar_UIPanel.alpha -= 0.06f;
				if(Dar_UIPanel.alpha <= 0)
				{
					dar_alpha_str = string.Empty;
					dar_fading = false;
				}
			}
		}
	}
	bool dar_fading = false;
	void _stage_t()
	{
		Dialogue_Label.AddComponent<TypewriterEffect>().charsPerSecond = 7;
		Dialogue_Label.GetComponent<UILabel>().text = Dialogue_arr[Dialogue_i];
		Dialogue_Label.SetActive(true);
	}
	void alpha_Panel()
	{
		// "in" lowers the MainPanel sprite's alpha by 0.006 a frame, about 167 frames from 1 to 0;
		// otherwise alpha rises by 0.005 a frame while it is below 1.
		if(alpha_str == "in" && MainPanel_UISprite.alpha > 0)
		{
			MainPanel_UISprite.alpha -= 0.006f;
		}
		else if(MainPanel_UISprite.alpha < 1f)
		{
			MainPanel_UISprite.alpha += 0.005f;
			if(bg_i == 3)
			{
				bg4_Pieces_UIPanel.SetActive(false);
			}
			if(bg_i == 5)
			{
				bg_Panel.alpha -= 0.008f;
			}
		}
	}
	//最后星光闪烁动画
	void _star()
	{
		star.SetActive(true);
		bg_Panel.GetComponent<UIPanel>().alpha = 0;
		MainPanel_UISprite.alpha = 0;
		Vector3[] path = new Vector3[]{new Vector3(-0.529653f, -0.8643932f, 0f),new Vector3(0.7950436f, -0.2849699f, 0f),new Vector3(0.6889801f, 0.4665989f, 0f),new Vector3(-0.06779557f, 0.554133f, 0f),new Vector3(-0.6437283f, 0f, 0f),new Vector3(-0.03090882f, -0.5127039f, 0f),new Vector3(0.6737746f, -0.1373581f, 0f),new Vector3(0.3773207f, 0.413747f, 0f),new Vector3(0.001801193f, 0.2755694f, 0f),new Vector3(0.1321832f, 0.00312826f, 0f),};
		// The star follows the ten-point path in 3.5 s, and the tween's oncomplete then calls
		// showWhite on this object.
		iTween.MoveTo(star,iTween.Hash("path",path,"movetopath",true,"time",3.5f,"easetype","linear","oncomplete","showWhite","oncompletetarget",gameObject));
		GameObject.Find("sound2").GetComponent<AudioSource>().Play();
	}
	//闪过后出现白色背景及其logo
	void showWhite()
	{
		show_White = true;
		Destroy(star);
		GameObject.Find("sound2").GetComponent<AudioSource>().Stop();
		Invoke("showlogo",0.5f);
	}
	void showlogo()
	{
		logo.SetActive(true);
		logo_Panel = logo.GetComponent<UIPanel>();
		show_Logo = true;
	}
	//加载
	void loading()
	{
		// Both branches reset Map_loading.waitSecond and load Scenes.loadMap; they differ only in
		// the value written to myglobal.loadScenes, 0 or myglobal.fromScenes.
		if(myglobal.isOneAnimation)
		{
			myglobal.loadScenes = 0;
			Map_loading.waitSecond = 0;
			Application.LoadLevelAsync(Scenes.loadMap);
		}
		else
		{
			myglobal.loadScenes = myglobal.fromScenes;
			Map_loading.waitSecond = 0;
			Application.LoadLevelAsync(Scenes.loadMap);
		}
	
	}
	//加载渐变点击效果
	void re_loading()
	{
		Dar_Spr.SetActive(true);
		dar_fading = true;
		dar_alpha_str = "in";
	}
	void out_loading()
	{
		outPanel();
	}
	void outPanel()
	{
		Dar_Spr.SetActive(false);
		dar_fading = true;
		dar_alpha_str = "out";
	}
	void bg2_Active()
	{
		bg2.SetActive(false);
	}
	void body_()
	{
		body.SetActive(true);
	}
	void bg4_Pieces_()
	{
		bg4_Pieces_UIPanel.SetActive(true);
		GameObject.Find("sound3").GetComponent<AudioSource>().Play();
	}
	//xml
	void parsexml()
	{
		string temp=string.Empty;
		string[] arr;
		TextAsset _xml=(TextAsset)Resources.Load("Data/animation");
		// Only logged; a missing file still throws on _xml.text.
		if(_xml==null)
		{
			Debug.LogError("Failed to load the board file!");
		}
		System.IO.StringReader reader=new System.IO.StringReader(_xml.text);
		// 创建xml文档
		System.Xml.XmlDocument xmldoc =new System.Xml.XmlDocument();
		xmldoc.XmlResolver = null;
		xmldoc.Load(reader);
		System.Xml.XmlNode root=xmldoc.SelectSingleNode("datas");
		if(root!=null)
		{
			System.Xml.XmlNodeList conList=root.ChildNodes;
			foreach(System.Xml.XmlNode no in conList)
			{
				System.Xml.XmlElement xe=(System.Xml.XmlElement)no;
				if(xe.Name=="animation")
				{ 
					temp=xe.GetAttribute("time");
					// Both attributes are semicolon lists paired by index. With time="3;8" and
					// data="a;b", "a" is shown from 1.2 s and replaced by "b" when _time reaches
					// 3. Empty entries are dropped, which shifts the pairing.
					arr=temp.Split(new char[]{';'}, System.StringSplitOptions.RemoveEmptyEntries);
					// Each <animation> element replaces both arrays, so the last one wins.
					time_arr = new float[arr.Length];
					int num = 0;
					foreach(string s in arr)
					{
						time_arr[num]=float.Parse(s);
						num++;
					}
					temp=xe.GetAttribute("data");
					Dialogue_arr =temp.Split(new char[]{';'}, System.StringSplitOptions.RemoveEmptyEntries);
				}
				
			}
		}
		_xml = null;
		reader = null;
	}
}
