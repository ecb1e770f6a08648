using UnityEngine;







/****************************************************
* @file GSUIScroll.cs
* @brief 滚动脚本
* 
* 滚动脚本
* 
* @version 1.0.0.0
* @date   2012_11_07
****************************************************/


/// <summary>
/// 滚动脚本
/// </summary>
[AddComponentMenu("GameSeed/NGUI/GSUIScroll")]
public sealed class GSUIScroll : GSUIBase
{
    #region 内部接口

    /// <summary>
    /// 当滚动
    /// </summary>
    /// <param name="delta"></param>
    void OnScroll(float delta) { this.Send(MethodName, SendType, delta); }

    #endregion

}
