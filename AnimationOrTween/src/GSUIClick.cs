using UnityEngine;







/****************************************************
* @file GSUIClick.cs
* @brief 触发脚本
* 
* 触发脚本
* 
* @version 1.0.0.0
* @date   2012_11_07
****************************************************/


/// <summary>
/// 触发脚本
/// </summary>
[AddComponentMenu("GameSeed/NGUI/GSUIClick")]
public sealed class GSUIClick : GSUIBase
{
    #region 内部接口

    /// <summary>
    /// 当触发
    /// </summary>
    void OnClick() { this.Send(MethodName, SendType, null); }

    /// <summary>
    /// 当触发
    /// </summary>
    public void Click() { OnClick(); }

    #endregion

}
