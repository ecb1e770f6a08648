/*
 * Extension methods for two jobs: converting between strings, UTF-8 bytes, streams and XML, and
 * applying GameObject operations across whole arrays. The XML pair builds on the string and stream
 * helpers. Deserialize turns the text into a UTF-8 MemoryStream before XmlSerializer reads it, and
 * Serialize reads the written stream back through ConvertToString. The Component array overloads
 * first map each element to its GameObject with GetGO, then call the GameObject array overload,
 * which loops with the single-object operation. Every array result keeps the input's length and
 * order.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;


public static class GSExtends
{
    #region 字符串扩展


    /// <summary>
    /// 合并多个字符串
    /// </summary>
    /// <param name="strList"></param>
    /// <returns></returns>
    public static string MergeStringList(this List<string> strList) { return strList.ToArray().MergeStringList(); }
    
    /// <summary>
    /// 合并多个字符串
    /// </summary>
    /// <param name="strList"></param>
    /// <returns></returns>
    public static string MergeStringList(this string[] strList)
    {
        // Each entry is followed by a semicolon and the count comes last, so {"a","b"} gives "a;b;
        // Count:2;" and an empty array gives " Count:0;". A null entry appends nothing but its
        // semicolon.
        var sb = new StringBuilder();
        foreach (var str in strList)
        {
            sb.Append(str).Append(";");
        }

        sb.Append(string.Format(" Count:{0};", strList.Length));

        return sb.ToString();
    }

    /// <summary>
    /// 返回UTF8编码Bytes
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static byte[] GetUTF8Bytes(this string str) { return Encoding.UTF8.GetBytes(str); }

    /// <summary>
    /// 将UTF8编码Bytes转换成String 
    /// </summary>
    /// <param name="bytes"></param>
    /// <returns></returns>
    public static string GetUTF8String(this byte[] bytes) { return Encoding.UTF8.GetString(bytes); }

    /// <summary>
    /// 将UTF8 编码字符串转换成Stream
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static Stream ConvertToStream(this string str) { return new MemoryStream(str.GetUTF8Bytes()); }

    /// <summary>
    /// 将Stream转换成字符串
    /// </summary>
    public static string ConvertToString(this Stream stream)
    {
        // Reads from the stream's current position to its end. Closing the reader also closes the
        // stream, so the caller cannot use the stream afterwards.
        var sr = new StreamReader(stream);
        var str = sr.ReadToEnd();
        sr.Close();
        return str;
    }

    /// <summary>
    /// 将XML字符串反序列化成对象
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="str"></param>
    /// <returns></returns>
    public static T Deserialize<T>(this string str)
    {
        var xs = new XmlSerializer(typeof(T));
        var t = default(T);
        // With XmlResolver set to null, the reader fetches no external resources named in the
        // text. The MemoryStream is disposed once the object is built, and text that is not valid
        // XML for T makes XmlSerializer throw InvalidOperationException.
        using (var ms = str.ConvertToStream()) { t = (T)xs.Deserialize(XmlReader.Create(ms, new XmlReaderSettings() { XmlResolver = null })); }

        return t;
    }

    /// <summary>
    /// 将对象序列化成XML字符串
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="t"></param>
    /// <returns></returns>
    public static string Serialize<T>(this T t)
    {
        var xs = new XmlSerializer(typeof(T));
        var result = string.Empty;

        // The stream is rewound so ConvertToString reads what was written. ConvertToString closes
        // the MemoryStream inside the using block, so the later Dispose acts on an already closed
        // stream.
        using (Stream ms = new MemoryStream()) { xs.Serialize(ms, t); ms.Position = 0; result = ms.ConvertToString(); }

        return result;
    }

    #endregion

    #region GameObject组件扩展

    /// <summary>
    /// Component转换为GameObject列表
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    public static GameObject[] GetGO(this Component[] c)
    {
        var goList = new List<GameObject>();

        // Yields one GameObject per component in the same order, so two components on one object
        // give that object twice.
        foreach (var item in c) { goList.Add(item.gameObject); }

        return goList.ToArray();
    }

    /// <summary>
    /// 添加组件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="c"></param>
    /// <returns></returns>
    public static T AddC<T>(this Component c) where T : Component { return c.gameObject.AddComponent<T>(); }
    
    /// <summary>
    /// 添加组件列表
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="c"></param>
    /// <returns></returns>
    public static T[] AddC<T>(this Component[] c) where T : Component { return c.GetGO().AddC<T>(); }

    /// <summary>
    /// 添加组件列表
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="go"></param>
    /// <returns></returns>
    public static T[] AddC<T>(this GameObject[] go) where T : Component
    {
        var cList = new List<T>();

        // AddComponent runs on every object whether or not it already holds a T, so this can stack
        // a second T on an object.
        foreach (var item in go) { cList.Add(item.AddComponent<T>()); }

        return cList.ToArray();
    }

    /// <summary>
    /// 获得组件列表
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="c"></param>
    /// <returns></returns>
    public static T[] GetC<T>(this Component[] c) where T : Component { return c.GetGO().GetC<T>(); }

    /// <summary>
    /// 获得组件列表
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="go"></param>
    /// <returns></returns>
    public static T[] GetC<T>(this GameObject[] go) where T : Component
    {
        var cList = new List<T>();

        // An object without a T contributes a null entry rather than being skipped, so index i of
        // the result still matches index i of the input.
        foreach (var item in go) { cList.Add(item.GetComponent<T>()); }

        return cList.ToArray();
    }

    /// <summary>
    /// 获得组件。没有则添加组件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="c"></param>
    /// <returns></returns>
    public static T GetOrAddC<T>(this Component c) where T : Component { return c.gameObject.GetOrAddC<T>(); }

    /// <summary>
    /// 获得组件。没有则添加组件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="go"></param>
    /// <returns></returns>
    public static T GetOrAddC<T>(this GameObject go) where T : Component
    {
        var c = go.GetComponent<T>();

        // A T is added only when GetComponent finds none; an existing T is returned unchanged and
        // never duplicated.
        if (c == null) { c = go.AddComponent<T>(); }

        return c;
    }

    /// <summary>
    /// 获得组件列表。没有则添加组件 (只会添加第一次查找结果中 没有叫做相应名字脚本的GameObject)
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="c"></param>
    /// <returns></returns>
    public static T[] GetOrAddC<T>(this Component[] c) where T : Component { return c.GetGO().GetOrAddC<T>(); }

    /// <summary>
    /// 获得组件列表。没有则添加组件 (只会添加第一次查找结果中 没有叫做相应名字脚本的GameObject)
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="go"></param>
    /// <returns></returns>
    public static T[] GetOrAddC<T>(this GameObject[] go) where T : Component
    {
        var cList = new List<T>();

        // Objects are handled in turn, so if one GameObject appears twice, the first pass adds T
        // and the second finds it. The result then holds that same component twice.
        foreach (var item in go) { cList.Add(item.GetOrAddC<T>()); }

        return cList.ToArray();
    }

    /// <summary>
    /// 设置GameObject激活状态
    /// </summary>
    /// <param name="c"></param>
    /// <param name="active"></param>
    public static void SetActive(this Component c, bool active) { c.gameObject.SetActive(active); }
    
    /// <summary>
    /// 设置GameObject列表激活状态
    /// </summary>
    /// <param name="c"></param>
    /// <param name="active"></param>
    public static void SetActive(this Component[] c, bool active) { c.GetGO().SetActive(active); }
    
    /// <summary>
    /// 设置GameObject列表激活状态
    /// </summary>
    /// <param name="go"></param>
    /// <param name="active"></param>
    public static void SetActive(this GameObject[] go, bool active) { foreach (var item in go) { item.SetActive(active); } }
    
    /// <summary>
    /// 设置GameObject列表激活状态
    /// </summary>
    /// <param name="active"></param>
    /// <param name="c"></param>
    public static void SetActive(bool active, params Component[] c) { c.SetActive(active); }
    
    /// <summary>
    /// 设置GameObject列表激活状态
    /// </summary>
    /// <param name="go"></param>
    /// <param name="active"></param>
    public static void SetActive(bool active, params GameObject[] go) { go.SetActive(active); }


    #endregion

}
