using UnityEngine;





/****************************************************
* @file GSUIDrag.cs
* @brief 拖拽脚本
* 
* 拖拽脚本
* 
* @version 1.0.0.0
* @date   2012_11_07
****************************************************/


/// <summary>
/// 拖拽脚本
/// </summary>
[AddComponentMenu("GameSeed/NGUI/GSUIDrag")]
public sealed class GSUIDrag : GSUIBase
{
    #region 内部接口

    /// <summary>
    /// 当拖拽
    /// </summary>
    /// <param name="delta"></param>
    void OnDrag(Vector2 delta) { this.Send(MethodName, SendType, delta); }

    #endregion

}
