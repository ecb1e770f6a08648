/*
 * Keeps, as static fields with no instance, the state every screen reads and writes. severTime
 * holds Unix seconds; GetSeverTime, the month's length and the weekday of the month's first day
 * are recomputed from it on each read. Account forwards Recieve.account, which lifeCtrl prepends
 * to its PlayerPrefs keys so each account keeps its own lives. The helpers wrap Unity logging,
 * network reachability, the screen's proportions and LitJson key checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// State shared by every screen: the account, the level being played, the server's time and
/// sign-in list, and small helpers for logging, alerts and the screen's shape.
/// </summary>
public static class myglobal
{
    public static int loadBoardNum;         //当前关卡
    public static int loadScenes;           //Map_loading要载入的场景
    public static int fromScenes;           //从哪个场景进入动画
    public static int maxLevel;             //最大关卡，由Data/planePos读出
    public static int success_sign;         //连续签到天数
    public static int severTime;            //服务器时间(秒)，RequestServer每秒加一
    public static float debugTime;
    public static float mUIFactor = 1f;     //界面缩放
    public static bool isSign;              //今天是否已签到
    public static bool isInitSuccess;
    public static bool isSwitchAccount;
    public static bool isOneAnimation;
    public static bool openNext;
    public static bool openNext_2;
    public static bool openTest;
    public static int[] Tool_arr;           //进入关卡时选的道具
    /// <summary>
    /// Starts as 31 zeros, the length of the longest month, so every day has an entry before
    /// sign-in data fills it.
    /// </summary>
    public static List<int> signList = new List<int>(new int[31]);     //本月每天是否签到，1已签
    public static List<Vector3> posList = new List<Vector3>();          //地图上关卡的位置

    /// <summary>
    /// 登录的帐号
    /// </summary>
    public static string Account
    {
        get { return Recieve.account; }
    }

    public static DateTime GetSeverTime
    {
        // Each read converts the Unix seconds to the device's local time.
        get { return DateTimeOffset.FromUnixTimeSeconds(severTime).LocalDateTime; }
    }

    public static int GetDaysInMonth
    {
        get { return DateTime.DaysInMonth(GetSeverTime.Year, GetSeverTime.Month); }
    }

    /// <summary>
    /// 本月一号是星期几(0为星期日)，日历从这一格开始
    /// </summary>
    public static int GetDayOfWeek
    {
        get { return (int)new DateTime(GetSeverTime.Year, GetSeverTime.Month, 1).DayOfWeek; }
    }

    public static void GLlog(string msg)
    {
        Debug.Log(msg);
    }

    public static void GLlogError(object msg)
    {
        Debug.LogError(msg);
    }

    /// <summary>
    /// 在MainPanel下(x, y)处显示提示文字，2秒后消失；同一tag的提示只留最新一条
    /// </summary>
    public static void Alert(string text, float x, float y, string tag)
    {
        Transform main = GameObject.Find("MainPanel").transform;
        Transform old = main.Find(tag);
        if (old != null)
        {
            Object.Destroy(old.gameObject);
        }
        GameObject alert = new GameObject(tag);
        alert.transform.parent = main;
        alert.transform.localPosition = new Vector3(x, y, -200f);
        alert.transform.localScale = Vector3.one;
        alert.AddComponent<UILabel>().text = text;
        Object.Destroy(alert, 2f);
    }

    /// <summary>
    /// 帐号只能由字母、数字和下划线组成，含其他字符时返回true
    /// </summary>
    public static bool ComperaWord(string text)
    {
        // All is true on an empty string, so an empty account gives false; IsLetterOrDigit also
        // accepts non-ASCII letters and digits.
        return !text.All(c => char.IsLetterOrDigit(c) || c == '_');
    }

    public static bool isNetworkReachable()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    /// <summary>
    /// 屏幕长宽比超过2:1时按刘海屏处理
    /// </summary>
    public static bool IsIPhoneX()
    {
        // The float cast stops integer division: 2436/1125 is about 2.17, so true, while 1920/1080
        // is 1.78, so false.
        return (float)Screen.height / Screen.width > 2f;
    }

    /// <summary>
    /// 刘海屏上界面要让出的高度：1为底部道具栏，2为顶部
    /// </summary>
    public static float GetIphoneXOffect(int kind)
    {
        if (!IsIPhoneX())
        {
            return 0f;
        }
        // Any kind other than 1 gets the top's 30.
        return kind == 1 ? 60f : 30f;
    }

    public static bool JsonDataContainsKey(JsonData data, string key)
    {
        // IsObject is tested first, so an array or a plain value gives false without ContainsKey
        // being called.
        return data.IsObject && data.ContainsKey(key);
    }
}
