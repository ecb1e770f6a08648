/*
 * Hands out one hidden GameObject per component type and returns the T component on it, adding T
 * on first request. The objects are cached in a static table keyed by a name built from the type's
 * name.
 */
using System.Collections;
using UnityEngine;





/****************************************************
* @file GSSingletion.cs
* @brief 单例管理类
* 
* 单例管理类
* 
* @version 1.0.0.0
* @date   2012_11_01
****************************************************/


/// <summary>
/// 单例管理类
/// </summary>
public static class GSSingletion
{
    #region 变量

    /// <summary>
    /// DontDestroyGameObject名称格式
    /// </summary>
    const string SINGLETION_GAMEOBJECT_NAME_FORMAT = "GSSingletion_{0}";

    /// <summary>
    /// 单例列表
    /// </summary>
    static Hashtable _SingletionList = new Hashtable();

    #endregion



    #region 内部接口

    /// <summary>
    /// 获得单例
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static T GetSingletion<T>() where T : Component { return GetSingletion<T>(true); }

    /// <summary>
    /// 获得单例
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static T GetSingletion<T>(bool dontDestroyOnLoad) where T : Component
    {
        // Only the short type name is used, so two types with the same name in different
        // namespaces share one GameObject and both components end up on it.
        var goName = string.Format(SINGLETION_GAMEOBJECT_NAME_FORMAT, typeof(T).Name);
        var go = default(GameObject);

        // 单例已存在
        if (_SingletionList.Contains(goName)) { go = _SingletionList[goName] as GameObject; }
        // 单例不存在
        else
        {
            // 创建单例GameObject
            go = new GameObject(goName);
            // HideAndDontSave keeps the object out of the hierarchy view and out of saved scenes.
            go.hideFlags = HideFlags.HideAndDontSave;

            // 跳转地图不允许销毁
            if (dontDestroyOnLoad) { Object.DontDestroyOnLoad(go); }

            // 将GameObject增加到单例列表中
            _SingletionList.Add(goName, go);
        }

        // dontDestroyOnLoad matters only on the call that creates the object. A cached object that
        // has since been destroyed compares equal to null under Unity's equality, and the method
        // then returns null for that type.
        return (go != null) ? go.GetOrAddC<T>() : default(T);
    }

    #endregion
}
