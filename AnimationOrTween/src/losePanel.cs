/*
 * Fills in and shows a level-failed panel. Start looks up named children and writes
 * myglobal.loadBoardNum into the level label in pink and Board.targetScore[0] into the score label
 * in black. It then slides the panel to a fixed position over 0.5 s and makes both buttons pulse
 * with ping-pong scaling.
 */
using UnityEngine;

public class losePanel : MonoBehaviour {
	Transform lose_LevelButton;
	Transform lose_ReturnButton;
	Transform lose_LevelNumLabel;
	Transform lose_over_Score;
	int target_score;
	int boardNumber;
	void Start () {
		lose_LevelButton = FindChild("lose_LevelButton");
		lose_ReturnButton = FindChild("lose_ReturnButton");
		lose_LevelNumLabel = FindChild("lose_LevelNumLabel");
		lose_over_Score = FindChild("lose_ScoreLabel");
		boardNumber = myglobal.loadBoardNum;
		target_score = Board.targetScore[0];
		lose_LevelNumLabel.GetComponent<UILabel>().text = boardNumber.ToString();
		// 239, 76, 145 out of 255 is about (0.94, 0.30, 0.57).
		lose_LevelNumLabel.GetComponent<UILabel>().color = new Color(239f/255f,76f/255f,145f/255f);
		lose_over_Score.GetComponent<UILabel>().text = Board.targetScore[0].ToString();
		lose_over_Score.GetComponent<UILabel>().color = new Color(0f,0f,0f);
		this.gameObject.MoveTo("position", new Vector3(68.54f, -152.5177f, -300), "time", 0.5f);
		lose_LevelButton.ScaleTo("scale", new Vector3(0.55f,2.25f,0.3f), "time", 1f, "LoopType", "pingPong", "EaseType", iTween.EaseType.easeInOutSine);
		lose_ReturnButton.ScaleTo("scale", new Vector3(0.12f,0.144f,0.06f), "time", 1f, "LoopType", "pingPong", "EaseType", iTween.EaseType.easeInOutSine);
	}
	/// <summary>
	/// Returns the first active object with the given name, this one included, or null when nothing
	/// matches, so Start needs all four children present.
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
