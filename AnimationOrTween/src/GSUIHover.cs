using UnityEngine;







/****************************************************
* @file GSUIHover.cs
* @brief 悬浮脚本
* 
* 悬浮脚本
* 
* @version 1.0.0.0
* @date   2012_11_07
****************************************************/


/// <summary>
/// 悬浮脚本
/// </summary>
[AddComponentMenu("GameSeed/NGUI/GSUIHover")]
public sealed class GSUIHover : GSUIBase
{
    #region 内部接口

    /// <summary>
    /// 当悬浮
    /// </summary>
    /// <param name="isOver"></param>
    void OnHover(bool isOver) { this.Send(MethodName, SendType, isOver); }

    #endregion

}
