/*
 * Builds a lose-screen panel once, in Start, from the current game state. It finds its child
 * widgets by name and writes the level number from myglobal.loadBoardNum. It picks a level-range
 * sprite, starts looping scale tweens on the two buttons and slides the panel to a fixed position.
 * It then fills up to three goal rows according to Board.levelStyle. Values come from static Board
 * and ScoresManager fields and from the Board component on the "board01" object, and each goal
 * that is met has its mark sprite swapped and resized.
 */
using UnityEngine;

public class HexLosePanel : MonoBehaviour {
	private Transform return_Button;
	private Transform Out_Button;
	
	private Transform hex_one_Label;
	private Transform hex_one_sp;
	private Transform hex_one_box;
	private Transform hex_one_true;
	
	private Transform hex_two_Label;
	private Transform hex_two_sp;
	private Transform hex_two_box;
	private Transform hex_two_true;
	
	private Transform hex_three_Label;
	private Transform hex_three_sp;
	private Transform hex_three_box;
	private Transform hex_three_true;

	public UISprite levelSprite;
    private Transform LevelNum;
	/// <summary>
	/// Count of ice cells still on the board, filled only by the deletepass branch of Start; it
	/// starts at 0 and Start runs once, so it is never counted twice.
	/// </summary>
	private int _IceNum  = 0;
	/// <summary>
	///		初始化
	/// </summary>
	void Start () {
		return_Button = FindChild("return_Button");
		Out_Button = FindChild("Out_Button");
		
		// 冰冻块算法 start
		//	初级目标
		hex_one_Label = FindChild("hex_one_Label");
		hex_one_sp = FindChild("hex_one_sp");
		hex_one_true = FindChild("hex_one_true");
		//	中级目标
		hex_two_Label = FindChild("hex_two_Label");
		hex_two_sp = FindChild("hex_two_sp");
		hex_two_true = FindChild("hex_two_true");
		//	高级目标
		hex_three_Label = FindChild("hex_three_Label");
		hex_three_sp = FindChild("hex_three_sp");
		// 冰冻块算法 end
        LevelNum = FindChild("LevelLabel");
		
		//比第几关
        LevelNum.GetComponent<UILabel>().text = myglobal.loadBoardNum.ToString();
		
		//关数图片
		level_sprite();
		
		//滑动动画 start
		GSTweenExtends.ScaleTo(return_Button,"scale", new Vector3(0.79f, 0.82f, 1f), "time", 1.6f, "LoopType", "pingPong", "EaseType", iTween.EaseType.linear);
		GSTweenExtends.ScaleTo(Out_Button,"scale", new Vector3(0.79f, 0.82f, 1f), "time", 1.6f, "LoopType", "pingPong", "EaseType", iTween.EaseType.linear); 
		// Slides the whole panel to a fixed local-space target over half a second; unlike the
		// button tweens this one does not loop.
		GSTweenExtends.MoveTo(this.gameObject, "position", new Vector3(64.38f, -11.7f, -300f), "time", 0.5f);
		//滑动动画 end

		// 通用块算法 start
		GameObject _Board01 = GameObject.Find("board01");
		
		// 冰冻块算法 start
		switch (Board.levelStyle) {
		case LevelType.collectpass:
			//关卡类型为收集通关
			//	初级目标
			hex_one_Label.GetComponent<UILabel>().text = ScoresManager.CurrentPoints + "/" + Board.targetScore[0];
			// The mark is changed only when the target is reached; for example 1200 points against
			// a target of 1000 shows "1200/1000" and swaps the mark, while 900 leaves it as
			// authored.
			if (ScoresManager.CurrentPoints >= Board.targetScore[0]) {
				hex_one_true.GetComponent<UISprite>().spriteName = "fenshu4";
				hex_one_true.transform.localScale = new Vector3(290f, 44.76f, 1f);
			}
			// 中级目标
			hex_two_Label.GetComponent<UILabel>().text = string.Format(_Board01.GetComponent<Board>().hex_oneStr, _Board01.GetComponent<Board>().hexapod_one_start - _Board01.GetComponent<Board>().hexapod_oneNum);
			if (_Board01.GetComponent<Board>().hexapod_oneNum == 0) {
				// The second row is marked only when the first piece type is fully collected and
				// the second type either does not exist on this level (start is 0) or is also
				// fully collected.
				if (_Board01.GetComponent<Board>().hexapod_two_start == 0 || (_Board01.GetComponent<Board>().hexapod_two_start != 0 && _Board01.GetComponent<Board>().hexapod_twoNum == 0)) {
					hex_two_true.GetComponent<UISprite>().spriteName = "fenshu4";
					hex_two_true.transform.localScale = new Vector3(290f, 44.76f, 1f);
				}
			}
			// 高级目标
			if (_Board01.GetComponent<Board>().hexapod_two_start != 0) {
				hex_three_Label.GetComponent<UILabel>().text = string.Format(_Board01.GetComponent<Board>().hex_twoStr, _Board01.GetComponent<Board>().hexapod_two_start - _Board01.GetComponent<Board>().hexapod_twoNum);
			} else {
				GSExtends.SetActive(hex_three_Label, false);
				GSExtends.SetActive(hex_three_sp, false);
			}
			break;
		case LevelType.deletepass:
			// 计算当前冰冻块数
			int rows = Board.rows;
			int columns = Board.columns;
			for (int i = 0; i < rows; i++) {
				for (int j = 0; j < columns; j++) {
					// gdesc is indexed [column, row]; a cell counts once if it holds any of the
					// three ice states, so a 9x9 board with 4 such cells gives 4.
					if (Board.gdesc[j, i] == GameDesc.IceOne || Board.gdesc[j, i] == GameDesc.IceTwo || Board.gdesc[j, i] == GameDesc.IceThree) {	
						_IceNum++;
					}
				}
			}
			
			//关卡类型为冰冻通关
			//	初级目标
			hex_one_Label.GetComponent<UILabel>().text = ScoresManager.CurrentPoints + "/" + Board.targetScore[0];
			if (ScoresManager.CurrentPoints >= Board.targetScore[0]) {
				hex_one_true.GetComponent<UISprite>().spriteName = "fenshu4";
				hex_one_true.transform.localScale = new Vector3(290f, 44.76f, 1f);
			}
			// 中级目标
			hex_two_Label.GetComponent<UILabel>().text = (_Board01.GetComponent<Board>().IceNum - _IceNum) + "/" + _Board01.GetComponent<Board>().IceNum.ToString();
			hex_two_sp.GetComponent<UISprite>().spriteName = "bing2";
			hex_two_sp.transform.localScale = new Vector3(25.5f,25.5f,1f);
			if (_IceNum == 0) {
				hex_two_true.GetComponent<UISprite>().spriteName = "fenshu4";
				hex_two_true.transform.localScale = new Vector3(290f, 44.76f, 1f);
			}
			// 高级目标
			GSExtends.SetActive(hex_three_Label, false);
			GSExtends.SetActive(hex_three_sp, false);
            break;
		// Every other level type, the step-based one included, keeps only the score row; the
		// row-two mark is hidden along with its label and icon.
		default://步数通关
			//	初级目标
			hex_one_Label.GetComponent<UILabel>().text = ScoresManager.CurrentPoints + "/" + Board.targetScore[0];

			GSExtends.SetActive(hex_three_Label, false);
			GSExtends.SetActive(hex_three_sp, false);
			GSExtends.SetActive(hex_two_Label, false);
			GSExtends.SetActive(hex_two_sp, false);
			GSExtends.SetActive(hex_two_true, false);
            break;
		}
		// 冰冻块算法 end
		// 通用块算法 end
	}
	
	/// <summary>
	///		关数图片VS关数 
	/// </summary>
	void level_sprite(){
		// Shadows the LevelNum field. Levels 11 to 20 get "zi002", then ranges of 15 step up to
		// "zi008" for 96 and above; level 37, for example, falls in 36 to 50 and gets "zi004".
		// Levels 10 and below keep the sprite set on the widget, and scale and position are set
		// for every level.
		int LevelNum = myglobal.loadBoardNum;
		if (LevelNum > 10 && LevelNum < 21) {
			levelSprite.spriteName = "zi002";
		} else if (LevelNum > 20 && LevelNum < 36) {
			levelSprite.spriteName = "zi003";
		} else if (LevelNum > 35 && LevelNum < 51) {
			levelSprite.spriteName = "zi004";
		} else if (LevelNum > 50 && LevelNum < 66) {
			levelSprite.spriteName = "zi005";
		} else if (LevelNum > 65 && LevelNum < 81) {
			levelSprite.spriteName = "zi006";
		} else if (LevelNum > 80 && LevelNum < 96) {
			levelSprite.spriteName = "zi007";
		} else if (LevelNum > 95) {
			levelSprite.spriteName = "zi008";
		}
		
		levelSprite.transform.localScale = new Vector3(90.1f, 31.6f, 1f);
		levelSprite.transform.localPosition = new Vector3(-43.5f, 243.8f, -1f);
	}

	/// <summary>
	/// Searches this object and its active descendants in hierarchy order and returns the first
	/// exact name match, or null; every name looked up in Start has to exist as an active child,
	/// because each result is dereferenced without a check.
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
