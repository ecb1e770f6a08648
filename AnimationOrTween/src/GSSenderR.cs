/*
 * Sends a GSSender message after a delay, once or repeatedly, using Unity's Invoke timers. Each
 * SendR call adds a new GSSenderR to the GameObject, stores the message data in it and starts the
 * timer. When the timer fires, _RepeatSend passes the data to the Send extension, so delivery and
 * the recorded sender follow GSSender's rules; the recorded sender is the object's GSSender, not
 * this component. The returned component is the handle for stopping a repeat with
 * CancelRepeatSend.
 */
using UnityEngine;







/****************************************************
* @file GSSenderR.cs
* @brief 延迟/重复通知组件
* 
* 延迟/重复通知组件
* 最后发送的GameObject作为静态变量保存
* 允许根据方式发送
* 
* @version 1.0.0.0
* @date   2012_11_08
****************************************************/


/// <summary>
/// 延迟通知组件
/// </summary>
[AddComponentMenu("GameSeed/Core/GSSenderR")]
public sealed class GSSenderR : MonoBehaviour
{
    #region 变量

    /// <summary>
    /// 重复通知方法名称
    /// </summary>
    const string REPEAT_SEND_INVOKE_METHOD_NAME = "_RepeatSend";

    #endregion



    #region 公共属性

    /// <summary>
    /// 通知数据
    /// </summary>
    public GSSendData SendData { get; private set; }

    /// <summary>
    /// 间隔时间
    /// </summary>
    public float Time { get; private set; }

    /// <summary>
    /// 重复率
    /// </summary>
    public float RepeatRate { get; private set; }

    #endregion



    #region 回调

    /// <summary>
    /// Clears the stored message data when the component is destroyed.
    /// </summary>
    void OnDestroy() { SendData = null; }

    #endregion



    #region 内部接口

    /// <summary>
    /// 延迟/重复通知
    /// </summary>
    public void RepeatSend(GSSendData sendData, float time, float repeatRate)
    {
        // The data must be stored before the timer starts, because _RepeatSend reads SendData when
        // it fires. With repeatRate above zero, the first send comes after time seconds and then
        // every repeatRate seconds: time 1 with rate 0.5 fires at 1, 1.5, 2 and so on. A zero or
        // negative rate gives a single send after time seconds. Calling this again on the same
        // component replaces the data that every pending timer will use.
        SendData = sendData;
        Time = time;
        RepeatRate = repeatRate;
        
        // 定时器设置
        if (repeatRate > 0) { InvokeRepeating(REPEAT_SEND_INVOKE_METHOD_NAME, time, repeatRate); }
        else { Invoke(REPEAT_SEND_INVOKE_METHOD_NAME, time); }
    }

    /// <summary>
    /// 取消通知
    /// </summary>
    public void CancelRepeatSend() { if (IsInvoking(REPEAT_SEND_INVOKE_METHOD_NAME)) { CancelInvoke(REPEAT_SEND_INVOKE_METHOD_NAME); } }

    /// <summary>
    /// 延迟/重复通知
    /// </summary>
    // A single send removes its component once it has fired.
    void _RepeatSend() { this.Send(SendData.MethodName, SendData.SendType, SendData.Parameter); if (RepeatRate <= 0) { Destroy(this); } }

    #endregion

}




// ***********************************************************************
// 扩展
// ***********************************************************************


public static class GSSenderRExtend
{
    #region 内部接口

    /// <summary>
    /// 延迟/重复通知
    /// </summary>
    public static GSSenderR SendR(this Component c, string methodName, float time) { return c.gameObject.SendR(methodName, time); }

    /// <summary>
    /// 延迟/重复通知
    /// </summary>
    public static GSSenderR SendR(this GameObject go, string methodName, float time) { return go.SendR(methodName, GSSendType.Self, null, time); }



    /// <summary>
    /// 延迟/重复通知
    /// </summary>
    public static GSSenderR SendR(this Component c, string methodName, GSSendType sendType, float time) { return c.gameObject.SendR(methodName, sendType, time); }

    /// <summary>
    /// 延迟/重复通知
    /// </summary>
    public static GSSenderR SendR(this GameObject go, string methodName, GSSendType sendType, float time) { return go.SendR(methodName, sendType, null, time); }



    /// <summary>
    /// 延迟/重复通知
    /// </summary>
    public static GSSenderR SendR(this Component c, string methodName, GSSendType sendType, object parameter, float time) { return c.gameObject.SendR(methodName, sendType, parameter, time); }

    /// <summary>
    /// 延迟/重复通知
    /// </summary>
    public static GSSenderR SendR(this GameObject go, string methodName, GSSendType sendType, object parameter, float time) { return go.SendR(methodName, sendType, parameter, time, 0.0f); }



    /// <summary>
    /// 延迟/重复通知
    /// </summary>
    public static GSSenderR SendR(this Component c, string methodName, float time, float repeatRate) { return c.gameObject.SendR(methodName, time, repeatRate); }

    /// <summary>
    /// 延迟/重复通知
    /// </summary>
    public static GSSenderR SendR(this GameObject go, string methodName, float time, float repeatRate) { return go.SendR(methodName, GSSendType.Self, null, time, repeatRate); }



    /// <summary>
    /// 延迟/重复通知
    /// </summary>
    public static GSSenderR SendR(this Component c, string methodName, GSSendType sendType, float time, float repeatRate) { return c.gameObject.SendR(methodName, sendType, time, repeatRate); }

    /// <summary>
    /// 延迟/重复通知
    /// </summary>
    public static GSSenderR SendR(this GameObject go, string methodName, GSSendType sendType, float time, float repeatRate) { return go.SendR(methodName, sendType, null, time, repeatRate); }



    /// <summary>
    /// 延迟/重复通知
    /// </summary>
    public static GSSenderR SendR(this Component c, string methodName, GSSendType sendType, object parameter, float time, float repeatRate) { return c.gameObject.SendR(methodName, sendType, parameter, time, repeatRate); }

    /// <summary>
    /// 延迟/重复通知
    /// </summary>
    public static GSSenderR SendR(this GameObject go, string methodName, GSSendType sendType, object parameter, float time, float repeatRate)
    {
        // A new component is added on every call and never reused, so separate SendR calls keep
        // their own data and timers and can be cancelled one by one.
        var senderR = go.AddComponent<GSSenderR>();
        var sendData = new GSSendData() { MethodName = methodName, Parameter = parameter, SendType = sendType };

        senderR.RepeatSend(sendData, time, repeatRate);

        // The caller keeps this reference to cancel the repeat or destroy the component.
        return senderR;
    }

    #endregion

}
