/*
 * Runs coroutines strictly one after another on a GameObject. The extension adds a fresh GSFlow,
 * which drives the list and then removes itself. Each call gets its own component, so several
 * flows on one object run side by side.
 */
using System.Collections;
using UnityEngine;






/****************************************************
* @file GSFlow.cs
* @brief 顺序管理组件
* 
* 顺序管理组件
* 
* @version 1.0.0.0
* @date   2012_11_05
****************************************************/


/// <summary>
/// 顺序管理组件
/// </summary>
[AddComponentMenu("GameSeed/Core/GSFlow")]
public sealed class GSFlow : MonoBehaviour
{
    #region 内部接口

    /// <summary>
    /// 开始顺序执行
    /// </summary>
    /// <param name="routines"></param>
    public void StartFlow(params IEnumerator[] routines) { StartCoroutine(StartFlowBegin(routines)); }

    /// <summary>
    /// 开始顺序执行
    /// </summary>
    /// <param name="routines"></param>
    /// <returns></returns>
    IEnumerator StartFlowBegin(IEnumerator[] routines)
    {
        // Yielding the coroutine from StartCoroutine suspends the driver until that routine ends.
        // The routines belong to this component, so destroying it early stops the whole flow.
        foreach (var item in routines) { yield return StartCoroutine(item); }

        // Destroy(this) removes only this component, not its GameObject. With an empty list the
        // loop is skipped and removal is requested at once.
        StartFlowEnd();
    }

    /// <summary>
    /// 开始顺序执行
    /// </summary>
    void StartFlowEnd() { Destroy(this); }


    #endregion

}




// ***********************************************************************
// 扩展
// ***********************************************************************


public static class GSFlowExtend
{
    /// <summary>
    /// 开始顺序执行
    /// </summary>
    /// <param name="go"></param>
    /// <param name="routines"></param>
    public static GSFlow StartFlow(this Component c, params IEnumerator[] routines) { return c.gameObject.StartFlow(routines); }

    /// <summary>
    /// 开始顺序执行
    /// </summary>
    /// <param name="go"></param>
    /// <param name="routines"></param>
    public static GSFlow StartFlow(this GameObject go, params IEnumerator[] routines)
    {
        var gsFlow = go.AddComponent<GSFlow>();
        gsFlow.StartFlow(routines);
        return gsFlow;
    }
}
