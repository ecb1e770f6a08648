using UnityEngine;







/****************************************************
* @file GSUITooltip.cs
* @brief 显示脚本
* 
* 显示脚本
* 
* @version 1.0.0.0
* @date   2012_11_07
****************************************************/


/// <summary>
/// 显示脚本
/// </summary>
[AddComponentMenu("GameSeed/NGUI/GSUITooltip")]
public sealed class GSUITooltip : GSUIBase
{
    #region 内部接口

    /// <summary>
    /// 当显示
    /// </summary>
    /// <param name="show"></param>
    void OnTooltip(bool show) { this.Send(MethodName, SendType, show); }

    #endregion

}
