/*
 * Builds the tool buttons from a saved int array: an entry i set to 1 enables tool i + 1.
 * position_num counts the enabled tools, and _position places each new button in the next of three
 * slots along one row.
 */
using UnityEngine;

public class ToolPanel : MonoBehaviour {

    public GameObject BombButton;
    public GameObject BrushButton;

    /// <summary>
    /// Never reset, so running init_Tool twice keeps counting slots from where it stopped.
    /// </summary>
    private int position_num;

	public void init_Tool() {

        int[] toolBar = PlayerPrefsX.GetIntArray("toolBar");

        // Example: toolBar {1, 1, 0} puts the bomb button in slot 1 at x -148 and the brush button
        // in slot 2 at x -60. Ids other than 1 and 2 still take a slot but add no button.
        for (int i = 0; i < toolBar.Length - 1; i++) {
            if (toolBar[i] == 1) {
                position_num++;
                addTool(i + 1);
            }
         }
	}

    void addTool(int toolId) {
        switch (toolId) {
            case 1:

                BombButton = (GameObject)Instantiate(Resources.Load("BombButton"));
                BombButton.transform.parent = GameObject.Find("ToolPanel").transform;
                BombButton.transform.localScale = new Vector3(1, 1, 1);
                _position(BombButton);
                break;
            case 2:

                BrushButton = (GameObject)Instantiate(Resources.Load("BrushButton"));
                BrushButton.transform.parent = GameObject.Find("ToolPanel").transform;
                BrushButton.transform.localScale = new Vector3(1, 1, 1);
                _position(BrushButton);

                GameObject brushLabel = GameObject.Find("BrushLabel");
                brushLabel.GetComponent<UILabel>().text = PlayerPrefs.GetInt("Brush_num").ToString();
                break;
        }
    }

    void _position(GameObject button) {
        switch (position_num) {
            case 1:
                button.transform.localPosition = new Vector3(-148.0f, 358.1958f, 0);
                break;
            case 2:
                button.transform.localPosition = new Vector3(-60.0f, 358.1958f, 0);
                break;
            case 3:
                button.transform.localPosition = new Vector3(28.0f, 358.1958f, 0);
                break;
        }
    }
}
