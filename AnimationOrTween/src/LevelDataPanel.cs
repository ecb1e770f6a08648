/*
 * Spawns three "toolButton" prefabs under the "DataPanel" object in Start, places them in a row at
 * fixed x positions and tags each with its index 1 to 3 through _name. Static counters hold bought
 * tool counts that setTool writes to PlayerPrefs.
 */
using UnityEngine;

public class LevelDataPanel : MonoBehaviour {
	int _Num = 0;
    /// <summary>
    /// 记录锤子购买数量.
    /// </summary>
	public static int isBomb = 0;

    //记录画刷购买数量
	public static int isBrush = 0;

	public static int isColor = 0;
	GameObject toolButtons;

	// Use this for initialization
	void Start () {
		for (int i = 0; i < 3; i++) {
			Toolbar();
		}
	}

	void Toolbar() {
		toolButtons = (GameObject)Instantiate(Resources.Load("toolButton"));
		toolButtons.transform.parent = GameObject.Find("DataPanel").transform;
		toolButtons.transform.localScale = new Vector3(1f, 1f, 1f);
		// Incremented before _position runs, so the first button gets case 1 and the third gets
		// case 3; any further call would match no case and stay unplaced.
		_Num ++;
		_position();
	}

	void _position() {
		switch (_Num) {
		case 1:
			toolButtons.transform.localPosition = new Vector3(-164.3348f, -356.4642f, 0f);
			toolButtons.GetComponent<toolButton>()._name = _Num;
			break;
		case 2:
			toolButtons.transform.localPosition = new Vector3(-54.33459f, -356.4642f, 0f);
			toolButtons.GetComponent<toolButton>()._name = _Num;
			break;
		case 3:
			toolButtons.transform.localPosition = new Vector3(55.66525f, -356.4642f, 0f);
			toolButtons.GetComponent<toolButton>()._name = _Num;
			break;
		}
	}

    public static void setTool()
    {
		// Five slots are stored: bomb count at index 0, brush at 1, color at 4, and slots 2 and 3
		// are always 0.
		int[] arr = { isBomb, isBrush, 0, 0, isColor };
        PlayerPrefs.DeleteKey("toolBar");
        PlayerPrefsX.SetIntArray("toolBar", arr);

    }
}
