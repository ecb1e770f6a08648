/*
 * Shows a panel with the current level number and a sprite chosen by level range, plays its sound,
 * slides into view and sets two buttons pulsing. Start stores the object in a static field so the
 * static Move_outPanel can later slide that same panel off the top and destroy it through des.
 * Start must therefore run before Move_outPanel is called.
 */
using UnityEngine;

public class OutPanel : MonoBehaviour {

    public UISprite levelSprite;

    public GameObject back_Game;
    public GameObject OKout;
    public GameObject Level_num;

    /// <summary>
    /// Shared by all instances; it holds whichever panel ran Start last.
    /// </summary>
    private static GameObject outPanel;

    void Start () {

        outPanel = gameObject;

        Level_num.GetComponent<UILabel>().text = myglobal.loadBoardNum.ToString();
        level_sprite();

        outPanel.GetComponent<AudioSource>().Play();

        outPanel.MoveTo(new object[] { "position", new Vector3(68.54f, 54, -48f), "time", 0.4f, "EaseType", iTween.EaseType.easeOutBack });

        back_Game.ScaleTo(new object[] { "scale", new Vector3(0.74f, 0.81f, 1f), "time", 1.6f, "LoopType", "pingPong", "EaseType", iTween.EaseType.linear });
        OKout.ScaleTo(new object[] { "scale", new Vector3(0.74f, 0.81f, 1f), "time", 1.6f, "LoopType", "pingPong", "EaseType", iTween.EaseType.linear });
    }

    /// <summary>
    /// Picks the sprite by level range: 11–20 gives zi002 and 21–35 gives zi003, then each range of
    /// 15 steps up to zi008 for 96 and above. Level 42 gives zi004, and levels up to 10 leave the
    /// sprite unchanged. Scale and position are set whatever the level.
    /// </summary>
    void level_sprite() {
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
        levelSprite.transform.localScale = new Vector3(90.3f, 31.7f, 1f);
        levelSprite.transform.localPosition = new Vector3(-45.63f, 153.4f, -0.85f);
    }

    public static void Move_outPanel() {
        outPanel.MoveTo(new object[] { "position", new Vector3(68.54f, 795f, -48f), "time", 0.4f, "EaseType", iTween.EaseType.easeOutBack, "oncomplete", "des", "oncompletetarget", outPanel });
    }

    void des() {
        Destroy(outPanel);
    }

    Transform FindChild(string childName) {
        Transform[] children = gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform child in children) {
            if (child.gameObject.name == childName) {
                return child;
            }
        }
        return null;
    }
}
