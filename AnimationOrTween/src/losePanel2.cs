/*
 * Shows a shorter level-failed panel that has only the level number. It slides to (83, 2, -10) in
 * 0.5 s, writes myglobal.loadBoardNum into the level label in the same pink as losePanel, and
 * starts both buttons pulsing.
 */
using UnityEngine;

public class losePanel2 : MonoBehaviour {
	Transform lose_LevelButton;
	Transform lose_ReturnButton;
	Transform lose_LevelNumLabel;
	int boardNumber;
	void Start () {
		this.gameObject.MoveTo("position", new Vector3(83f, 2f, -10f), "time", 0.5f);
		lose_LevelButton = FindChild("lose_LevelButton");
		lose_ReturnButton = FindChild("lose_ReturnButton");
		lose_LevelNumLabel = FindChild("lose_LevelNumLabel");
		boardNumber = myglobal.loadBoardNum;
		lose_LevelNumLabel.GetComponent<UILabel>().text = boardNumber.ToString();
		lose_LevelNumLabel.GetComponent<UILabel>().color = new Color(239f/255f,76f/255f,145f/255f);
		lose_LevelButton.ScaleTo("scale", new Vector3(0.55f,2.25f,0.3f), "time", 1f, "LoopType", "pingPong", "EaseType", iTween.EaseType.easeInOutSine);
		lose_ReturnButton.ScaleTo("scale", new Vector3(0.145f,0.16f,0.06f), "time", 1f, "LoopType", "pingPong", "EaseType", iTween.EaseType.easeInOutSine);
	}
	/// <summary>
	/// Returns the first active match by name, this object included, or null, so the three children
	/// looked up in Start must be active descendants.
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
