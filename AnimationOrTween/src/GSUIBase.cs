using UnityEngine;







/****************************************************
* @file GSUIBase.cs
* @brief UI基类脚本
* 
* UI基类脚本
* 
* @version 1.0.0.0
* @date   2012_11_03
****************************************************/


/// <summary>
/// UI基类脚本
/// </summary>
[AddComponentMenu("GameSeed/NGUI/GSUIBase")]
public abstract class GSUIBase : MonoBehaviour
{
    #region 公共属性

    /// <summary>
    /// 方法名称
    /// </summary>
    public string MethodName;

    /// <summary>
    /// 发送方式
    /// </summary>
    public GSSendType SendType;

    #endregion

}
