/*
 * On start, writes zero defaults for item counts, coins and level progress into PlayerPrefs, then
 * sets initNum so later launches keep the saved values.
 */
using UnityEngine;

public class InitPlayerPrefsData : MonoBehaviour {

	// Use this for initialization
	void Start () {

	    InitData();
	}

    void InitData()
    {
        // GetInt yields 0 for a missing key, so a fresh install passes; initNum is written last,
        // after every default.
        if (PlayerPrefs.GetInt("initNum") != 1)
        {
            PlayerPrefs.SetInt("Color_num", 0);
            PlayerPrefs.SetInt("Bomb_num", 0);
            PlayerPrefs.SetInt("Brush_num", 0);
            PlayerPrefs.SetInt("Exchange_num", 0);
            PlayerPrefs.SetInt("addMove_num", 0);
            PlayerPrefs.SetInt("King_num", 0);
            PlayerPrefs.SetInt("Bottled_num", 0);
            PlayerPrefs.SetInt("coinNum", 0);
            PlayerPrefs.SetInt("one_over_Bomb", 0);
            PlayerPrefs.SetInt("LevelOK", 0);
            PlayerPrefs.SetInt("player_now", 0);
            PlayerPrefs.SetInt("open_over",0);
            PlayerPrefs.SetInt("initNum", 1);
        }
    }
}
