/*
 * Schedules local notifications when the app is paused and cancels the repeating one when it
 * resumes. On pause, Count reads the current life count and the remaining regeneration time from
 * lifeCtrl. It walks through the missing lives to find when they refill and passes each chosen
 * delay to SendLocalNottification, which picks the message and calls ELANManager. The daily
 * sign-in reminder is scheduled on every pause, even when the time read is negative.
 */
using UnityEngine;

public class AndroidNotification : MonoBehaviour
{
    public enum NotificationMode
    {
        sign_in = 1,
        full_lift,
        one_lift,
    }
   
    public int maxLift = 5;
    
    // Use this for initialization
    void Start()
    {
    
        // Keeps this component alive across scene loads so that pause and resume callbacks still
        // reach it.
        DontDestroyOnLoad (this);
    }
    
    private void Count()
    {
   	    Debug.Log ("Send");
   	    int life = lifeCtrl.getlife ();
        float timeleft = lifeCtrl.getleftTime ();
        if (timeleft >= 0)
        {
   	        // Each step adds one life's refill time. For example, with life 3, maxLift 5, timeleft
   	        // 100 and LIFE_TIME 600, i=3 sends nothing and i=4 sends full_lift at 700. No step
   	        // runs when life is already at or above maxLift.
   	        for (int i = life; i < maxLift; i++)
   	        {
              	 
				if (i == maxLift - 1)
                {
                    SendLocalNottification(NotificationMode.full_lift,timeleft);
                }
                else if(i==0)
				{
					// Reached only when life is 0, so the one-life reminder comes at the first
					// refill.
					SendLocalNottification(NotificationMode.one_lift,timeleft);
				}
                timeleft = timeleft+lifeCtrl.LIFE_TIME;
           	 
       		 }
		}
		// The timeleft passed here is ignored because the sign_in case works out its own delay.
		SendLocalNottification(NotificationMode.sign_in,timeleft);
    }
    
    /// <summary>
    /// 发送本地通知
    /// </summary>
    /// <param name="mode">Mode.</param>
    /// <param name="time">Time.</param>
    private void SendLocalNottification(NotificationMode mode,float time)
    {
        int interval = 0;
        int delay = 0;//Must be an integer.
        string title;
        string message;
        #region title
        title = "炸弹糖";
        #endregion
        #region message
        message = "Enter message";
        #region switch
        switch (mode)
        {
        case NotificationMode.sign_in:
            interval = 86400;//60 sec * 60 min * 24 hour,every day same hour do it
                System.DateTime now = System.DateTime.Now;
                // Targets the next 9:00 local time: at 10:30 it moves to tomorrow, giving 81000
                // seconds, and at 8:00 it gives 3600.
                System.DateTime todayH9 = new System.DateTime(System.DateTime.Now.Year,System.DateTime.Now.Month,System.DateTime.Now.Day).AddHours(9);
                if (System.DateTime.Now.Hour >= 9)
                    todayH9 = todayH9.AddDays(1);
                time = (float)todayH9.Subtract(now).TotalSeconds;
            message = "新的一天开始啦！我们准备了丰富的礼物给你！小伙伴，等你回来！";
                break;
		case NotificationMode.full_lift:
			message = "小伙伴，你的生命已经全满，我们该出发了！";
			break;
		case NotificationMode.one_lift:
			message = "不知不觉时间过的真快！小伙伴，你的生命点数增加了1点，我们是不是该去看看了？";
			break;
		default:
			break;

        }
        #endregion
        #endregion
        #region delay
        // Drops fractional seconds. Only sign_in sets an interval above zero, which selects the
        // repeating schedule.
        delay = (int)time;
        if (interval > 0)
        {
            ELANManager.ScheduleRepeatingNotification(title, message, delay,interval);
        }
        else
        {
            ELANManager.SendNotification(title, message, delay);
        }
        #endregion
    }
    
    
    
    /// <summary>
    /// 清理本地通知选项
    /// </summary>
    private void Clear()
    {
   	    Debug.Log ("Clear");
        ELANManager.CancelRepeatingNotification();
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // Unity passes true when the app goes to the background and false when it comes back.
        if(pauseStatus)
            Count();
        else
            Clear();
    }
}
