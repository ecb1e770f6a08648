/*
 * Sends a named message from a GameObject to itself, its ancestors or its descendants, and records
 * which sender fired last. The extension methods fill a GSSendData with the method name, optional
 * parameter and send type, defaulting to Self with no parameter. They pass it to the object's
 * single GSSender, which is added on first use. Receivers can ask GetSender for the GameObject
 * whose GSSender sent most recently.
 */
using UnityEngine;







/****************************************************
* @file GSSender.cs
* @brief 通知组件
* 
* 通知组件
* 最后发送的GameObject作为静态变量保存
* 允许根据方式发送
* 
* @version 1.0.0.0
* @date   2012_11_08
****************************************************/


/// <summary>
/// 通知组件
/// </summary>
[AddComponentMenu("GameSeed/Core/GSSender")]
public sealed class GSSender : MonoBehaviour
{
    #region 公共属性

    /// <summary>
    /// 发送者
    /// </summary>
    public static GSSender Sender { get; private set; }

    #endregion



    #region 内部接口

    /// <summary>
    /// 发送
    /// </summary>
    /// <param name="sendData"></param>
    public void Send(GSSendData sendData)
    {
        // Sender is static and set before dispatch, so a receiver calling GetSender inside its
        // handler sees this object. It is shared by all GameObjects and keeps its value until the
        // next Send anywhere, including a nested Send from inside a handler.
        Sender = this;

        // Self reaches every component on this GameObject, Upwards reaches this GameObject and
        // each ancestor, and Broadcast reaches this GameObject and all descendants.
        // DontRequireReceiver means a missing method is not an error.
        switch (sendData.SendType)
        {
            case GSSendType.Self:
                SendMessage(sendData.MethodName, sendData.Parameter, SendMessageOptions.DontRequireReceiver);
                break;

            case GSSendType.Upwards:
                SendMessageUpwards(sendData.MethodName, sendData.Parameter, SendMessageOptions.DontRequireReceiver);
                break;

            case GSSendType.Broadcast:
                BroadcastMessage(sendData.MethodName, sendData.Parameter, SendMessageOptions.DontRequireReceiver);
                break;

            // A value outside the three cases sends nothing, though Sender has already been
            // updated.
            default:
                break;
        }
    }

    #endregion

}





/// <summary>
/// 发送数据
/// </summary>
public sealed class GSSendData
{
    #region 公共属性

    /// <summary>
    /// 方法名称
    /// </summary>
    public string MethodName { get; set; }

    /// <summary>
    /// 参数
    /// </summary>
    public object Parameter { get; set; }

    /// <summary>
    /// 发送类型
    /// </summary>
    public GSSendType SendType { get; set; }

    #endregion

}




// ***********************************************************************
// 扩展
// ***********************************************************************


public static class GSSenderExtend
{
    #region 内部接口

    /// <summary>
    /// 发送
    /// </summary>
    /// <param name="methodName"></param>
    public static void Send(this Component c, string methodName) { c.gameObject.Send(methodName); }

    /// <summary>
    /// 发送
    /// </summary>
    /// <param name="methodName"></param>
    public static void Send(this GameObject go, string methodName) { go.Send(methodName, GSSendType.Self, null); }


    /// <summary>
    /// 发送
    /// </summary>
    /// <param name="methodName"></param>
    /// <param name="sendType"></param>
    public static void Send(this Component c, string methodName, GSSendType sendType) { c.gameObject.Send(methodName, sendType); }

    /// <summary>
    /// 发送
    /// </summary>
    /// <param name="methodName"></param>
    /// <param name="sendType"></param>
    public static void Send(this GameObject go, string methodName, GSSendType sendType) { go.Send(methodName, sendType, null); }


    /// <summary>
    /// 发送
    /// </summary>
    /// <param name="methodName"></param>
    /// <param name="sendType"></param>
    /// <param name="parameter"></param>
    public static void Send(this Component c, string methodName, GSSendType sendType, object parameter) { c.gameObject.Send(methodName, sendType, parameter); }

    /// <summary>
    /// 发送
    /// </summary>
    /// <param name="methodName"></param>
    /// <param name="sendType"></param>
    /// <param name="parameter"></param>
    public static void Send(this GameObject go, string methodName, GSSendType sendType, object parameter)
    {
        var sendData = new GSSendData() { MethodName = methodName, Parameter = parameter, SendType = sendType };
        // GetOrAddC reuses the object's GSSender, so repeated sends never stack components.
        go.GetOrAddC<GSSender>().Send(sendData);
    }



    /// <summary>
    /// 返回发送者的GameObject
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    public static GameObject GetSender(this Component c) { return c.gameObject.GetSender(); }

    /// <summary>
    /// 返回发送者的GameObject
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    public static GameObject GetSender(this GameObject go) { return GSSender.Sender.gameObject; }

    /// <summary>
    /// 返回发送者的GameObject上的指定类型的组件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="c"></param>
    /// <returns></returns>
    public static T GetSender<T>(this Component c) where T : Component { return c.gameObject.GetSender<T>(); }

    /// <summary>
    /// 返回发送者的GameObject上的指定类型的组件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="c"></param>
    /// <returns></returns>
    public static T GetSender<T>(this GameObject go) where T : Component { return go.GetSender().GetComponent<T>(); }


    #endregion

}
