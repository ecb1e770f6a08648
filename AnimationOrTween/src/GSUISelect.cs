using UnityEngine;







/****************************************************
* @file GSUISelect.cs
* @brief 选择脚本
* 
* 选择脚本
* 
* @version 1.0.0.0
* @date   2012_11_07
****************************************************/


/// <summary>
/// 选择脚本
/// </summary>
[AddComponentMenu("GameSeed/NGUI/GSUISelect")]
public sealed class GSUISelect : GSUIBase
{
    #region 内部接口

    /// <summary>
    /// 当选择
    /// </summary>
    /// <param name="selected"></param>
    void OnSelect(bool selected) { this.Send(MethodName, SendType, selected); }

    #endregion

}
