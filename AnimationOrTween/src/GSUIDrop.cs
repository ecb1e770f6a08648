using UnityEngine;







/****************************************************
* @file GSUIDrop.cs
* @brief 放置脚本
* 
* 放置脚本
* 
* @version 1.0.0.0
* @date   2012_11_07
****************************************************/


/// <summary>
/// 放置脚本
/// </summary>
[AddComponentMenu("GameSeed/NGUI/GSUIDrop")]
public sealed class GSUIDrop : GSUIBase
{
    #region 内部接口

    /// <summary>
    /// 当放置
    /// </summary>
    /// <param name="target"></param>
    void OnDrop(GameObject target) { this.Send(MethodName, SendType, target); }

    #endregion

}
