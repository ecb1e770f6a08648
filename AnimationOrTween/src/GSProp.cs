/*
 * Keeps named, untyped property values on a GameObject and sends a notification message each time
 * one is set. GSProp holds two tables keyed by property name: one for the value and one for the
 * method name to call, which defaults to "On" + name + "Change". The extensions fetch or add the
 * GameObject's single GSProp and forward to it. SetProp notifies through the Send extension, so
 * the message reaches every component on the same GameObject.
 */
using System.Collections;
using UnityEngine;







/****************************************************
* @file GSProp.cs
* @brief 属性管理组件
* 
* 增加属性值改变方法
* 属性改变方法名称的规则:
* "On" + 属性名称 + "Change"
* 
* @version 1.0.0.0
* @date   2012_11_14
****************************************************/




/// <summary>
/// 属性管理组件
/// </summary>
[AddComponentMenu("GameSeed/Core/GSProperty")]
public sealed class GSProp : MonoBehaviour
{
    #region 变量

    /// <summary>
    /// 属性值改变方法名称格式
    /// </summary>
    const string PROP_CHANGE_METHOD_NAME_FORMAT = "On{0}Change";

    /// <summary>
    /// 属性值列表
    /// </summary>
    Hashtable _PropValueList = new Hashtable();

    /// <summary>
    /// 属性值改变方法名称列表
    /// </summary>
    Hashtable _PropChangeMethodNameList = new Hashtable();

    #endregion



    #region 回调

    /// <summary>
    /// Releases both tables when the component is destroyed.
    /// </summary>
    void OnDestroy()
    {
        _PropChangeMethodNameList = null;
        _PropValueList = null;
    }

    #endregion



    #region 内部接口

    /// <summary>
    /// 增加属性
    /// </summary>
    /// <param name="propName"></param>
    public void AddProp(string propName, string propChangeMethodName)
    {
        //没有发送属性值改变方法名称的情况下 根据格式自动设置属性值改变方法名称
        if (string.IsNullOrEmpty(propChangeMethodName)) { propChangeMethodName = string.Format(PROP_CHANGE_METHOD_NAME_FORMAT, propName); }

        // Hashtable.Add throws ArgumentException for a name already present, so adding an existing
        // property fails; SetProp avoids this by checking IsProp first. A new property starts with
        // a null value.
        _PropValueList.Add(propName, null);
        _PropChangeMethodNameList.Add(propName, propChangeMethodName);
    }

    /// <summary>
    /// 删除属性
    /// </summary>
    /// <param name="propName"></param>
    public void RemoveProp(string propName)
    {
        // Hashtable.Remove ignores a missing key, so removing an unknown property does nothing.
        _PropValueList.Remove(propName);
        _PropChangeMethodNameList.Remove(propName);
    }

    /// <summary>
    /// 获得属性值
    /// </summary>
    /// <param name="propName"></param>
    /// <returns></returns>
    public object GetProp(string propName) { return IsProp(propName) ? _PropValueList[propName] : null; }

    /// <summary>
    /// 获得属性值
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="propName"></param>
    /// <returns></returns>
    public T GetProp<T>(string propName)
    {
        var obj = GetProp(propName);

        // A missing property and one holding null both yield default(T), for example 0 for int.
        // Otherwise the unboxing cast must match exactly, so a boxed int read as long throws
        // InvalidCastException.
        return (obj == null) ? default(T) : (T)obj;
    }

    /// <summary>
    /// 设置属性值
    /// </summary>
    /// <param name="propName"></param>
    public void SetProp(string propName, object value)
    {
        //不存在的情况下自动添加属性
        if (!IsProp(propName)) { AddProp(propName, null); }

        // The value is stored before the message goes out, so a handler that calls GetProp sees
        // the new value. The message is sent on every call, even when the value is unchanged, and
        // carries no parameter. For example, SetProp("HP", 5) on a new property sends
        // "OnHPChange".
        _PropValueList[propName] = value;
        this.Send((string)_PropChangeMethodNameList[propName]);
    }

    /// <summary>
    /// 判断属性是否存在
    /// </summary>
    /// <param name="propName"></param>
    /// <returns></returns>
    public bool IsProp(string propName) { return _PropValueList.Contains(propName); }

    #endregion

}




// ***********************************************************************
// 扩展
// ***********************************************************************


public static class GSPropExtend
{
    #region 内部接口

    /// <summary>
    /// 增加属性
    /// </summary>
    /// <param name="c"></param>
    /// <param name="propName"></param>
    public static void AddProp(this Component c, string propName, string propChangeMethodName) { c.gameObject.AddProp(propName, propChangeMethodName); }

    /// <summary>
    /// 增加属性
    /// </summary>
    /// <param name="c"></param>
    /// <param name="propName"></param>
    public static void AddProp(this GameObject go, string propName, string propChangeMethodName) { go.GetOrAddC<GSProp>().AddProp(propName, propChangeMethodName); }



    /// <summary>
    /// 删除属性
    /// </summary>
    /// <param name="c"></param>
    /// <param name="propName"></param>
    public static void RemoveProp(this Component c, string propName) { c.gameObject.RemoveProp(propName); }

    /// <summary>
    /// 删除属性
    /// </summary>
    /// <param name="c"></param>
    /// <param name="propName"></param>
    public static void RemoveProp(this GameObject go, string propName) { go.GetOrAddC<GSProp>().RemoveProp(propName); }



    public static object GetProp(this Component c, string propName) { return c.gameObject.GetProp(propName); }

    /// <summary>
    /// Every GameObject extension goes through GetOrAddC, including the read-only GetProp and
    /// IsProp, so merely querying an object attaches a GSProp to it.
    /// </summary>
    public static object GetProp(this GameObject go, string propName) { return go.GetOrAddC<GSProp>().GetProp(propName); }



    public static T GetProp<T>(this Component c, string propName) { return c.gameObject.GetProp<T>(propName); }

    public static T GetProp<T>(this GameObject go, string propName) { return go.GetOrAddC<GSProp>().GetProp<T>(propName); }



    public static void SetProp(this Component c, string propName, object value) { c.gameObject.SetProp(propName, value); }

    public static void SetProp(this GameObject go, string propName, object value) { go.GetOrAddC<GSProp>().SetProp(propName, value); }



    public static bool IsProp(this Component c, string propName) { return c.gameObject.IsProp(propName); }

    public static bool IsProp(this GameObject go, string propName) { return go.GetOrAddC<GSProp>().IsProp(propName); }


    #endregion

}
