/*
 * Shows one of three boosters on a button and lets the player toggle it for the next level. _name
 * picks the booster: 1 is Bomb, 2 Brush and 3 Color, each tied to a PlayerPrefs count and a
 * LevelDataPanel flag. Start looks up the child objects by name and fills in the icon and count.
 * Each click then alternates between selecting and deselecting. Any other _name value shows
 * nothing, and clicks on it do nothing.
 */
using UnityEngine;

public class toolButton : MonoBehaviour {
	public int _name;
	Transform ButtonBg;
	Transform NumSprite;
	Transform Num;
	
	/// <summary>
	/// True while the booster is not selected; it flips only when a click succeeds.
	/// </summary>
	bool isOpen = true;
	
	// Use this for initialization
	void Start () {
		ButtonBg = FindChild("Background");
		NumSprite = FindChild("NumSprite");
		Num = FindChild("Num");
		showBooster();
	}
	void OnClick(){
		if(isOpen){
			openTrue();
		}else{
			openFalse();
		}
	}
	void openTrue(){
		switch (_name) {
			case 1:
				// Selecting needs a nonzero count. With zero, the click changes nothing and isOpen
				// stays true.
				if(PlayerPrefs.GetInt("Bomb_num") != 0){
					NumSprite.GetComponent<UISprite>().spriteName = "true";
					Num.GetComponent<UILabel>().text = "";
					LevelDataPanel.isBomb = 1;
					isOpen = false;
				}
				break;
			case 2:
				if(PlayerPrefs.GetInt("Brush_num") != 0){
					NumSprite.GetComponent<UISprite>().spriteName = "true";
					Num.GetComponent<UILabel>().text = "";
					LevelDataPanel.isBrush = 1;
					isOpen = false;
				}
				break;
			case 3:
				if(PlayerPrefs.GetInt("Color_num") != 0){
					NumSprite.GetComponent<UISprite>().spriteName = "true";
					Num.GetComponent<UILabel>().text = "";
					LevelDataPanel.isColor = 1;
					isOpen = false;
				}
				break;
		}
	}
	void openFalse(){
		switch (_name) {
			case 1:
				// Deselecting always succeeds; it restores the stored count text and the number
				// badge.
				NumSprite.GetComponent<UISprite>().spriteName = "shuzi0";
				Num.GetComponent<UILabel>().text = PlayerPrefs.GetInt("Bomb_num").ToString();
				LevelDataPanel.isBomb = 0;
				isOpen = true;
				break;
			case 2:
				NumSprite.GetComponent<UISprite>().spriteName = "shuzi0";
				Num.GetComponent<UILabel>().text = PlayerPrefs.GetInt("Brush_num").ToString();
				LevelDataPanel.isBrush = 0;
				isOpen = true;
				break;
			case 3:
				NumSprite.GetComponent<UISprite>().spriteName = "shuzi0";
				Num.GetComponent<UILabel>().text = PlayerPrefs.GetInt("Color_num").ToString();
				LevelDataPanel.isColor = 0;
				isOpen = true;
				break;
		}
	}
	void showBooster(){
		switch (_name) {
			case 1:
				ButtonBg.GetComponent<UISprite>().spriteName = "Bomb";
				Num.GetComponent<UILabel>().text = PlayerPrefs.GetInt("Bomb_num").ToString();
				break;
			case 2:
				ButtonBg.GetComponent<UISprite>().spriteName = "Brush";
				Num.GetComponent<UILabel>().text = PlayerPrefs.GetInt("Brush_num").ToString();
				break;
			case 3:
				ButtonBg.GetComponent<UISprite>().spriteName = "Color";
				Num.GetComponent<UILabel>().text = PlayerPrefs.GetInt("Color_num").ToString();
				break;
		}
	}
	/// <summary>
	/// Searches this object and its active descendants and returns the first one with that exact
	/// name, or null.
	/// </summary>
	Transform FindChild(string childName)
	{
		Transform[] objs=this.gameObject.GetComponentsInChildren<Transform>();
		foreach(Transform obj in objs)
		{
			if(obj.gameObject.name == childName)
				return obj;
		}
		return null;
	}
}
