using UnityEngine;








/****************************************************
* @file GSUIInput.cs
* @brief 输入脚本
* 
* 输入脚本
* 
* @version 1.0.0.0
* @date   2012_11_07
****************************************************/


/// <summary>
/// 输入脚本
/// </summary>
[AddComponentMenu("GameSeed/NGUI/GSUIInput")]
public sealed class GSUIInput : GSUIBase
{
    #region 内部接口

    /// <summary>
    /// 当输入
    /// </summary>
    /// <param name="text"></param>
    void OnInput(string text) { this.Send(MethodName, SendType, text); }

    #endregion

}
