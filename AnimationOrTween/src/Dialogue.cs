/*
 * Plays a level's intro dialogue between two speakers. Start reads that level's entry from the
 * Dialogue XML resource, and show_next then shows the first line. Each line slides its speaker in
 * and puts the text on the shared label. After change_time seconds, or on a click, the speaker
 * slides out and the label is cleared. The out method then calls show_next again. When the order
 * list runs out, the MainPanel's UIControllerGame is told to close the dialogue.
 */
using UnityEngine;
using System.Xml;
using System.IO;
public class Dialogue : MonoBehaviour {

	private float _time;

	public GameObject Dialogue_label;
	public GameObject King_sprite;
	public GameObject Monsters_sprite;

	public GameObject bg;

	private float change_time = 4f;

	private int[] sequence_arr = new int[0];
	private int sequence_i;

	/// <summary>
	/// Each speaker's lines are used in order by its own index, not by position in the order list;
	/// e.g. order "1;2;1" reads King_arr[0], Monsters_arr[0], King_arr[1].
	/// </summary>
	private string[] King_arr = new string[0];
	private int King_i;

	private string[] Monsters_arr = new string[0];
	private int Monsters_i;

	private bool _king;
	private bool _monsters;
	// Use this for initialization
	void Start () {
		this.parsexml (myglobal.loadBoardNum);
		this.show_next ();
	}
	
	// Update is called once per frame
	void Update () {

		// The timer runs only while a speaker is shown. At most one flag is set, because each out
		// method clears its flag before show_next sets the next one.
		if (_king || _monsters) 
		{
			_time += Time.deltaTime;
			if(_time >= change_time)
			{
				if(_king)
				{
					king_out();
				}
				else if(_monsters)
				{
					monsters_out();
				}
				_time = 0;
			}
		}
	}
	/// <summary>
	/// A click ends the current line early, just as the timer would. Resetting _time gives the next
	/// line a full change_time.
	/// </summary>
	void OnClick()
	{
		if(_king)
		{
			king_out();
		}
		else if(_monsters)
		{
			monsters_out();
		}
		_time = 0;
	}
	private void show_next()
	{
		// This is checked before indexing, so a level with no matching entry or an empty order
		// list closes the dialogue at once.
		if (sequence_i == sequence_arr.Length) {
			GameObject.Find("MainPanel").GetComponent<UIControllerGame>().out_Dialogue();
			return;
		}
		if (sequence_arr [sequence_i] == 1) {
			king ();
		} else {
			monsters ();
		} 
		sequence_i += 1;
	}

	private void king()
	{
		GSTweenExtends.MoveTo (King_sprite, new object[]{"position", new Vector3(-88.5f, -268f, -15f), "time", 0.5f, "EaseType", iTween.EaseType.linear});
		Dialogue_label.GetComponent<UILabel> ().text = King_arr [King_i];
		Dialogue_label.transform.localPosition = new Vector3 (-25, -284, -1.29f);
		Dialogue_label.transform.localScale = new Vector3 (24f, 24f, 1f);
		_king = true;
		King_i += 1;
	}

	/// <summary>
	/// Because this calls show_next, the next speaker is shown in the same frame. No frame passes
	/// with both flags clear unless the dialogue has ended.
	/// </summary>
	private void king_out()
	{
		GSTweenExtends.MoveTo (King_sprite, new object[]{"position", new Vector3(-412f, -268f, -15f), "time", 0.3f, "EaseType", iTween.EaseType.linear});
		Dialogue_label.GetComponent<UILabel> ().text = " ";
		Dialogue_label.transform.localPosition = new Vector3 (-25, -284, -1.29f);
		Dialogue_label.transform.localScale = new Vector3 (24f, 24f, 1f);
		_king = false;
		show_next ();
	}

	private void monsters()
	{
		GSTweenExtends.MoveTo (Monsters_sprite, new object[]{"position", new Vector3(227f, -268f, -15f), "time", 0.5f, "EaseType", iTween.EaseType.linear});
		Dialogue_label.GetComponent<UILabel> ().text = Monsters_arr [Monsters_i];
		Dialogue_label.transform.localPosition = new Vector3 (-131, -284, -1.29f);
		Dialogue_label.transform.localScale = new Vector3 (24f, 24f, 1f);
		_monsters = true;
		Monsters_i += 1;
	}

	private void monsters_out()
	{
		GSTweenExtends.MoveTo (Monsters_sprite, new object[]{"position", new Vector3(529f, -268f, -15f), "time", 0.3f, "EaseType", iTween.EaseType.linear});
		Dialogue_label.GetComponent<UILabel> ().text = " ";
		Dialogue_label.transform.localPosition = new Vector3 (-131, -284, -1.29f);
		Dialogue_label.transform.localScale = new Vector3 (24f, 24f, 1f);
		_monsters = false;
		show_next ();
	}

	private void parsexml(int level)
	{
		string _value = string.Empty;
		string[] _Split;

		TextAsset bindata= Resources.Load("Data/Dialogue") as TextAsset;
		
		if(bindata == null)
		{
			Debug.LogError("Failed to load the board file!");
		}
		
		StringReader sr = new StringReader(bindata.text);

		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.Load(sr);

		XmlNode xn = xmlDoc.SelectSingleNode("datas"); //读取节点内容
		if (xn != null)
		{
			XmlNodeList levelList = xn.ChildNodes;
			foreach (XmlNode xNode in levelList)
			{
				XmlElement xe = (XmlElement)xNode;
				// The element name is "L" plus the level number, e.g. level 3 reads the L3
				// element. If several elements match, the last one read wins.
				if ((xe.Name == ("L" + level)))
				{
					_value = xe.GetAttribute("sequence");
					// RemoveEmptyEntries ignores a trailing ";". Every remaining entry must parse
					// as an int.
					_Split = _value.Split(new char[]{';'},System.StringSplitOptions.RemoveEmptyEntries);
					sequence_arr = new int[_Split.Length];
					int j = 0;
					foreach(string entry in _Split)
					{
						sequence_arr[j] = int.Parse(entry);
						j += 1;
					}

					_value = xe.GetAttribute("King");
					// Lines are split on ";", so no single line of text can contain one.
					King_arr = _value.Split(new char[]{';'},System.StringSplitOptions.RemoveEmptyEntries);

					_value = xe.GetAttribute("Monsters");
					Monsters_arr = _value.Split(new char[]{';'},System.StringSplitOptions.RemoveEmptyEntries);
				}
			}
		}
		bindata = null;
		sr = null;
	}
}
