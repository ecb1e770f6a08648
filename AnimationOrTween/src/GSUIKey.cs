using UnityEngine;







/****************************************************
* @file GSUIKey.cs
* @brief 按键脚本
* 
* 按键脚本
* 
* @version 1.0.0.0
* @date   2012_11_07
****************************************************/


/// <summary>
/// 按键脚本
/// </summary>
[AddComponentMenu("GameSeed/NGUI/GSUIKey")]
public sealed class GSUIKey : GSUIBase
{
    #region 内部接口

    /// <summary>
    /// 当按键
    /// </summary>
    /// <param name="keyCode"></param>
    void OnKey(KeyCode keyCode) { this.Send(MethodName, SendType, keyCode); }

    #endregion

}
