using System;
using UnityEngine;







/****************************************************
* @file GSUIRoot.cs
* @brief UI根节点脚本
* 
* UI根节点脚本
* 
* @version 1.0.0.0
* @date   2012_11_22
****************************************************/


/// <summary>
/// UI根节点脚本
/// </summary>
[RequireComponent(typeof(UIRoot))]
[AddComponentMenu("GameSeed/NGUI/GSUIRoot")]
public class GSUIRoot : MonoBehaviour
{
    #region 变量

    /// <summary>
    /// UI根节点
    /// </summary>
    UIRoot _UIRoot;

    /// <summary>
    /// UI使用的宽度
    /// </summary>
    public int ManualWidth = 640;

    /// <summary>
    /// UI使用的长度
    /// </summary>
    public int ManualHeight = 960;

    #endregion



    #region 回调

    /// <summary>
    /// 当被加载时
    /// </summary>
    void Awake() { _UIRoot = GetComponent<UIRoot>(); }

    /// <summary>
    /// 每帧刷新后
    /// </summary>
    void FixedUpdate()
    {
        // 当屏幕分辨率比值大于ManualWidth:ManualHeight的时候 用ManualWidth计算 否则用ManualHeight计算
        if (Convert.ToSingle(Screen.height) / Screen.width > Convert.ToSingle(ManualHeight) / ManualWidth) { _UIRoot.manualHeight = Mathf.RoundToInt((float)ManualWidth / Screen.width * Screen.height); }
        else { _UIRoot.manualHeight = ManualHeight; }
    }

    #endregion

}
