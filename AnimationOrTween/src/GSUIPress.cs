using UnityEngine;







/****************************************************
* @file GSUIPress.cs
* @brief 按下脚本
* 
* 按下脚本
* 
* @version 1.0.0.0
* @date   2012_11_07
****************************************************/


/// <summary>
/// 按下脚本
/// </summary>
[AddComponentMenu("GameSeed/NGUI/GSUIPress")]
public sealed class GSUIPress : GSUIBase
{
    #region 内部接口

    /// <summary>
    /// 当按下
    /// </summary>
    /// <param name="isDown"></param>
    void OnPress(bool isDown) { this.Send(MethodName, SendType, isDown); }

    #endregion

}
