using UnityEngine;







/****************************************************
* @file GSUIExtend.cs
* @brief UI扩展类
* 
* UI扩展类
* 
* @version 1.0.0.0
* @date   2012_11_05
****************************************************/


/// <summary>
/// UI扩展类
/// </summary>
public static class GSUIExtend
{
    #region 内部接口

    /// <summary>
    /// 添加子物体
    /// </summary>
    /// <param name="c"></param>
    /// <param name="prefab"></param>
    /// <returns></returns>
    public static GameObject AddChild(this Component c, GameObject prefab) { return c.gameObject.AddChild(prefab); }

    /// <summary>
    /// 添加子物体
    /// </summary>
    /// <param name="go"></param>
    /// <param name="prefab"></param>
    /// <returns></returns>
    public static GameObject AddChild(this GameObject go, GameObject prefab) { return go.AddChild(go, prefab); }



    /// <summary>
    /// 添加子物体
    /// </summary>
    /// <param name="c"></param>
    /// <param name="parent"></param>
    /// <param name="prefab"></param>
    /// <returns></returns>
    public static GameObject AddChild(this Component c, GameObject parent, GameObject prefab) { return c.gameObject.AddChild(parent, prefab); }

    /// <summary>
    /// 添加子物体
    /// </summary>
    /// <param name="go"></param>
    /// <param name="parent"></param>
    /// <param name="prefab"></param>
    /// <returns></returns>
    public static GameObject AddChild(this GameObject go, GameObject parent, GameObject prefab) { return NGUITools.AddChild(parent, prefab); }



    /// <summary>
    /// 销毁
    /// </summary>
    /// <param name="c"></param>
    public static void Destroy(this Component c) { c.gameObject.Destroy(); }

    /// <summary>
    /// 销毁
    /// </summary>
    /// <param name="go"></param>
    public static void Destroy(this GameObject go) { NGUITools.Destroy(go); }

    #endregion

}
