using UnityEngine;

/// <summary>
/// Lives, kept per account in PlayerPrefs (Account + "life"): at most MAX, and while below it one
/// comes back every LIFE_TIME seconds of server time (Account + "lifetime" holds when the next one
/// is due). A counter object writes the wait into the "leftTime" label while the map is shown.
/// </summary>
public static class lifeCtrl
{
    public const int MAX = 5;
    public const int LIFE_TIME = 10;

    public static bool initflag;
    static bool inLevel;
    static Counter counter;

    class Counter : MonoBehaviour
    {
        void Update()
        {
            GameObject label = GameObject.Find("leftTime");
            if (inLevel || label == null)
            {
                return;
            }
            float left = getleftTime();
            label.GetComponent<UILabel>().text = left < 0 ? "" : string.Format("{0:00}:{1:00}", (int)left / 60, (int)left % 60);
        }
    }

    static string LifeKey
    {
        get { return myglobal.Account + "life"; }
    }

    static string TimeKey
    {
        get { return myglobal.Account + "lifetime"; }
    }

    /// <summary>
    /// 登录后初始化：新帐号满生命，并创建倒计时对象
    /// </summary>
    public static void init()
    {
        if (initflag)
        {
            return;
        }
        initflag = true;
        if (!PlayerPrefs.HasKey(LifeKey))
        {
            PlayerPrefs.SetInt(LifeKey, MAX);
        }
        if (counter == null)
        {
            GameObject go = new GameObject("lifeCtrl");
            Object.DontDestroyOnLoad(go);
            counter = go.AddComponent<Counter>();
        }
    }

    /// <summary>
    /// 进入关卡
    /// </summary>
    public static void lifeenter()
    {
        inLevel = true;
    }

    /// <summary>
    /// 回到地图
    /// </summary>
    public static void lifeexit()
    {
        inLevel = false;
    }

    /// <summary>
    /// Adds the lives whose wait has passed.
    /// </summary>
    static void Regain()
    {
        int life = PlayerPrefs.GetInt(LifeKey);
        int next = PlayerPrefs.GetInt(TimeKey);
        while (life < MAX && next > 0 && myglobal.severTime >= next)
        {
            life++;
            next += LIFE_TIME;
        }
        PlayerPrefs.SetInt(LifeKey, life);
        PlayerPrefs.SetInt(TimeKey, life < MAX ? next : 0);
    }

    public static int getlife()
    {
        Regain();
        return PlayerPrefs.GetInt(LifeKey);
    }

    /// <summary>
    /// 距下一条生命的秒数，生命已满时为-1
    /// </summary>
    public static float getleftTime()
    {
        Regain();
        if (PlayerPrefs.GetInt(LifeKey) >= MAX)
        {
            return -1;
        }
        return PlayerPrefs.GetInt(TimeKey) - myglobal.severTime;
    }

    public static void addlife(int n)
    {
        int life = Mathf.Min(getlife() + n, MAX);
        PlayerPrefs.SetInt(LifeKey, life);
        if (life >= MAX)
        {
            PlayerPrefs.SetInt(TimeKey, 0);
        }
    }

    /// <summary>
    /// 减一条生命；restart为true时下一条生命从现在重新计时
    /// </summary>
    public static void dellife(bool restart)
    {
        int life = getlife();
        if (life <= 0)
        {
            return;
        }
        PlayerPrefs.SetInt(LifeKey, life - 1);
        if (restart || PlayerPrefs.GetInt(TimeKey) == 0)
        {
            PlayerPrefs.SetInt(TimeKey, myglobal.severTime + LIFE_TIME);
        }
    }
}
