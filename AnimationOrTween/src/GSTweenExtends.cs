/*
 * Wraps iTween calls so callers pass tween options as alternating name and value arguments instead
 * of building a Hashtable. Every method converts the arguments with ConvertArgs and hands the
 * table to the matching iTween call. MoveTo also forces local-space movement.
 */
using System.Collections;
using UnityEngine;







/****************************************************
* @file GSTween.cs
* @brief Tween相关类
* 
* 根据需要设置需要的扩展方法
* 
* @version 1.0.0.0
* @date   2012_11_25
****************************************************/


/// <summary>
/// Tween动作
/// </summary>
public static class GSTweenExtends
{
    #region 内部接口

    /// <summary>
    /// 移动
    /// </summary>
    /// <param name="c"></param>
    /// <param name="args"></param>
    public static void MoveTo(this Component c, params object[] args) { c.gameObject.MoveTo(args); }

    /// <summary>
    /// 移动
    /// </summary>
    /// <param name="target"></param>
    /// <param name="args"></param>
    public static void MoveTo(this GameObject target, params object[] args)
    {
        var tweenArgs = ConvertArgs(args);
        // Hashtable.Add throws on a duplicate key, so a caller that passes "islocal" to MoveTo
        // gets an ArgumentException.
        tweenArgs.Add("islocal", true);
        iTween.MoveTo(target, tweenArgs);
    }

    /// <summary>
    /// 缩放
    /// </summary>
    /// <param name="c"></param>
    /// <param name="args"></param>
    public static void ScaleTo(this Component c, params object[] args) { c.gameObject.ScaleTo(args); }

    /// <summary>
    /// 缩放
    /// </summary>
    /// <param name="target"></param>
    /// <param name="args"></param>
    public static void ScaleTo(this GameObject target, params object[] args) { iTween.ScaleTo(target, ConvertArgs(args)); }

    /// <summary>
    /// 旋转
    /// </summary>
    /// <param name="c"></param>
    /// <param name="args"></param>
    public static void RotateTo(this Component c, params object[] args) { c.gameObject.RotateTo(args); }

    /// <summary>
    /// 旋转
    /// </summary>
    /// <param name="target"></param>
    /// <param name="args"></param>
    public static void RotateTo(this GameObject target, params object[] args) { iTween.RotateTo(target, ConvertArgs(args)); }

    /// <summary>
    /// 值替换
    /// </summary>
    /// <param name="c"></param>
    /// <param name="args"></param>
    public static void ValueTo(this Component c, params object[] args) { c.gameObject.ValueTo(args); }

    /// <summary>
    /// 值替换
    /// </summary>
    /// <param name="target"></param>
    /// <param name="args"></param>
    public static void ValueTo(this GameObject target, params object[] args) { iTween.ValueTo(target, ConvertArgs(args)); }


    /// <summary>
    /// 动作参数转换
    /// </summary>
    /// <param name="args"></param>
    /// <returns></returns>
    public static Hashtable ConvertArgs(params object[] args)
    {
        var result = new Hashtable();

        // Arguments are read as key and value pairs, with each key turned into a string: ("x", 5,
        // "time", 1f) gives {x: 5, time: 1}. A null array or an odd count yields an empty table,
        // silently dropping every option. A repeated key makes Add throw.
        if (args != null && args.Length % 2 == 0) { for (int i = 0; i < args.Length; i += 2) { result.Add(args[i].ToString(), args[i + 1]); } }

        return result;
    }

    #endregion

}
