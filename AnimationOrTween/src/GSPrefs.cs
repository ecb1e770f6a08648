/*
 * Saves an object as an XML file under Application.persistentDataPath and loads it back, treating
 * the file name as relative to that folder. SaveXML deletes any existing file and writes a fresh
 * one. LoadXML opens the file, creating an empty one if it is missing, and returns the
 * deserialized object or default(T) on any failure.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;







/****************************************************
* @file GSPrefs.cs
* @brief 普通配置管理类
* 
* 普通配置管理类
* 
* @version 1.0.0.0
* @date   2012_10_31
****************************************************/


/// <summary>
/// 普通配置管理类
/// </summary>
public static class GSPrefs
{
    #region 内部接口

    /// <summary>
    /// 保存对象
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="fileName"></param>
    /// <param name="obj"></param>
    public static void SaveXML<T>(string fileName, T obj)
    {
        //创建序列化器
        var xs = new XmlSerializer(obj.GetType());

        // The object is written to memory first, so a serializer failure leaves the old save and
        // opens no file.
        var ms = new MemoryStream();
        xs.Serialize(ms, obj);

        //如果文件已经存在，则删除存档文件
        if (File.Exists(_GetFilePath(fileName))) { File.Delete(_GetFilePath(fileName)); }

        //创建文件
        Stream stream = File.Create(_GetFilePath(fileName));

        //写入对象到存档文件中
        ms.WriteTo(stream);

        //关闭文件流
        stream.Close();
    }

    /// <summary>
    /// 加载对象
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public static T LoadXML<T>(string fileName)
    {
        //序列化器
        var xs = new XmlSerializer(typeof(T));

        //打开指定的存档文件
        Stream stream = File.Open(_GetFilePath(fileName), FileMode.OpenOrCreate);
        // With XmlResolver set to null, no external resources named in the file are fetched. A
        // just-created empty file makes Deserialize throw, and the catch below turns that into
        // default.
        var reader = XmlReader.Create(stream, new XmlReaderSettings() { XmlResolver = null });

        //初始化目标对象
        var result = default(T);

        //尝试将读取的存档序列化到目标对象里
        try { result = (T)xs.Deserialize(reader); }
        catch (Exception) { }

        //关闭存档文件
        stream.Close();

        // default(T) is null for reference types and zero for numbers, so a missing, empty or
        // malformed file all look the same to the caller.
        return result;
    }

    /// <summary>
    /// 判断配置文件是否存在
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    static bool _CheckFilePath(string fileName) { return File.Exists(_GetFilePath(fileName)); }

    /// <summary>
    /// 获得文件目录
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    static string _GetFilePath(string fileName) { return string.Format("{0}/{1}", _GetDirectoryPath(), fileName); }

    /// <summary>
    /// 获得文件夹目录
    /// </summary>
    /// <returns></returns>
    static string _GetDirectoryPath() { return Application.persistentDataPath; }

    #endregion

}
