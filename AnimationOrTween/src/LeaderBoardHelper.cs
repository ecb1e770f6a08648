/*
 * Holds only the leaderboard screen's state: the grid and panel the rows go into, the row count,
 * height and total, the loading, share and error widgets, the share text, player IDs and profiles,
 * and flags for each loading step.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeaderBoardHelper : MonoBehaviour {
    public UIGrid grid;
    /// <summary>
    /// Static, like finishEffect and hasShare, so every instance shares a single value.
    /// </summary>
    public static int count = 0;
    public GameObject itemPanelObj;
    private List<GameObject> playerInfo = new List<GameObject>();
    private UIDraggablePanel dragPanel;
    private UIPanel uiPanelScript;

    public int itemCount = 10;
    public float itemHeight = 30;
    public int itemMax = 100;//总人数
    private int rank;

    public GameObject loading;
    public GameObject[] shareLoading;
    public GameObject[] shareButton;
    public GameObject errorTip;//用于显示分享的错误信息

    private static string contents = "炫耀吧，亲爱的小伙伴！";
    private static string imagePath;
    private int level;
    private int score;
    private string levelName;

    public static bool finishEffect = false;//是否完成了增加数字的动画效果
    private bool hasAddItem = false;//是否创建了item
    private bool hasShoot = false;//是否拍摄了截图
    private bool hasCollider = false;
    private bool IsLoadOver = false;//玩家ID是否头像都获取完毕
    public static bool hasShare = false;

    private List<string> idList = new List<string>();
    private UnityEngine.SocialPlatforms.IUserProfile[] playerProfileList;
    private bool loadedPlayerIcon = false;

    private ItemHandler itemHandler;
}
