/*
 * Instantiates copies of Prefab through GSUIExtend.AddChild, under Parent when it is set or under
 * this object otherwise, and keeps them in a table keyed by object name. Each creator registers
 * itself by Key in the static Creators table during Awake, so Key must be set before Awake and
 * must differ between live creators. GetCrtr later finds a creator by that key alone. Start
 * creates objects on its own only for the AfterStart moment. Every Add broadcasts a create message
 * upwards carrying the new object, and OnDestroy removes the creator from the registry.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 創建器.
/// 用來創建指定物件, 可以一次創建一個或多個
/// </summary>
public class ZGCCreator : MonoBehaviour
{
    ////////////////////////////////////////////////////////////////////////////////

    #region 內部常數

    private const string CREATE_METHOD_NAME_FORMAT_BY_EMPTY_KEY = "OnCreate";
    /// <summary>
    /// With a Key of "Slot", the create message sent upwards is named OnSlotCreate.
    /// </summary>
    private const string CREATE_METHOD_NAME_FORMAT = "On{0}Create";
    /// <summary>
    /// Produces Key, a dash, then the zero-padded index, as in Slot-0003.
    /// </summary>
    private const string GAMEOBJECT_NAME_FORMAT_STRING = "{0}-{1}";

    #endregion

    ////////////////////////////////////////////////////////////////////////////////

    #region 共有屬性

    /// <summary>
    /// 創建器的快取集
    /// </summary>
    public static Hashtable Creators = new Hashtable();

    #endregion

    ////////////////////////////////////////////////////////////////////////////////

    #region 共有欄位

    /// <summary>
    /// 創建器的定義鍵值
    /// 若沒有指定則會被自動指定為guidID
    /// </summary>
    public string Key;

    /// <summary>
    /// 創建的物件
    /// </summary>
    public GameObject Prefab;

    /// <summary>
    /// 創建的父層物件
    /// </summary>
    public GameObject Parent;

    /// <summary>
    /// 創建時機點
    /// </summary>
    public GSUICrtrMoment Moment;

    /// <summary>
    /// 創建後的自定義物件名稱
    /// </summary>
    public string[] Names;

    #endregion

    ////////////////////////////////////////////////////////////////////////////////

    #region 內部欄位

    /// <summary>
    /// 校驗名稱鍵是否為空鍵
    /// </summary>
    private bool _IsEmptyKey = false;

    /// <summary>
    /// 創建後的自定義物件集
    /// </summary>
    private Hashtable _GameObjects = new Hashtable();

    #endregion

    ////////////////////////////////////////////////////////////////////////////////
    // 生命週期

    #region 生命週期

    private void Awake()
    {
        // 設定創建器KEY
        if (String.IsNullOrEmpty(Key))
        {
            // Remembers that the key was generated, so Add sends the plain OnCreate message
            // instead of one built from a guid.
            _IsEmptyKey = true;
            // A fresh guid keeps generated keys from colliding, because Creators.Add below throws
            // on a key already present.
            Key = Guid.NewGuid().ToString();
        }

        // 記錄創建器
        Creators.Add(Key, this);
    }

    /// <summary>
    /// Other Moment values create nothing here and leave creation to explicit Add calls. With Names
    /// set, one object is made per name; otherwise exactly one is made.
    /// </summary>
    private void Start()
    {
        // 執行創建的時機點
        if (Moment == GSUICrtrMoment.AfterStart)
        {
            if (Names != null && Names.Length > 0)
            {
                for (int i = 0; i < Names.Length; i++)
                {
                    // Each Add takes the name at the current table count, so the loop uses Names
                    // in order.
                    Add();
                }
            }
            else
            {
                Add();
            }
        }
    }

    /// <summary>
    /// Dropping the registry entry keeps GetCrtr from returning a destroyed creator; the created
    /// objects are only dereferenced here, not destroyed.
    /// </summary>
    private void OnDestroy()
    {
        //清理
        Creators.Remove(Key);
        Key = null;
        Prefab = null;
        Parent = null;
        Names = null;
        _GameObjects = null;
    }

    #endregion

    ////////////////////////////////////////////////////////////////////////////////

    #region 公用方法

    /// <summary>
    /// 添加創建資訊
    /// </summary>
    /// <param name="param">如果要在創建物件時，修改它的屬性。可以在這邊設定。格式「"欄位名稱", 欄位值, ...」</param>
    public void Add(params object[] param)
    {
        //根據創建器父物件不為空來決定要使用那一種創建方式
        GameObject go = Parent == null ? GSUIExtend.AddChild(this, Prefab) : GSUIExtend.AddChild(this, Parent, Prefab);

        //檢查自定義名稱
        if (Names != null && Names.Length > _GameObjects.Count)
        {
            // The object made at count n takes Names[n]. The name is also the table key, so a
            // repeated name makes the Add into the table throw.
            go.name = Names[_GameObjects.Count];
        }
        else
        {
            go.name = _GenerateGameObjectName();
        }

        //修改屬性
        if (param != null && param.Length % 2 == 0)
        {
            // Entries pair up as a name and then a value, e.g. Add("depth", 3) sets depth to 3; a
            // list of odd length is skipped entirely.
            for (int i = 0; i < param.Length; i += 2)
            {
                go.SetProp(param[i].ToString(), param[i + 1]);
            }
        }

        // 存進容器
        _GameObjects.Add(go.name, go);

        // 發送創建通知
        if (_IsEmptyKey)
        {
            // The message travels upwards with the new object as its argument.
            this.Send(CREATE_METHOD_NAME_FORMAT_BY_EMPTY_KEY, GSSendType.Upwards, go);
        }
        else
        {
            this.Send(String.Format(CREATE_METHOD_NAME_FORMAT, Key), GSSendType.Upwards, go);
        }
    }

    #endregion

    #region 私有方法

    /// <summary>
    /// 產生名稱
    /// </summary>
    /// <returns>回應產生的名稱</returns>
    private string _GenerateGameObjectName()
    {
        //此創建器的游標

        int index = _GameObjects.Count;

        // The index is the count before insertion, so the first object gets 0000. An index of 42
        // becomes 0042, and from 1000 on no padding is added.
        if (index < 10)
        {
            return String.Format(GAMEOBJECT_NAME_FORMAT_STRING, Key, String.Format("000{0}", _GameObjects.Count));
        }
        else if (index < 100)
        {
            return String.Format(GAMEOBJECT_NAME_FORMAT_STRING, Key, String.Format("00{0}", _GameObjects.Count));
        }
        else if (index < 1000)
        {
            return String.Format(GAMEOBJECT_NAME_FORMAT_STRING, Key, String.Format("0{0}", _GameObjects.Count));
        }
        else
        {
            return String.Format(GAMEOBJECT_NAME_FORMAT_STRING, Key, _GameObjects.Count);
        }
    }

    #endregion

    ////////////////////////////////////////////////////////////////////////////////

    #region 物件管理

    /// <summary>
    /// 取出創建的第一個物件
    /// </summary>
    /// <returns>傳回物件</returns>
    public GameObject Get()
    {
        // Hashtable enumeration order is not insertion order, so this returns whichever stored
        // object the table yields first, or null when the table is empty.
        GameObject go = null;
        foreach (object obj in _GameObjects.Values)
        {
            go = (GameObject)obj;
            break;
        }
        return go;
    }

    /// <summary>
    /// 根據物件名稱取出創建的物件
    /// </summary>
    /// <param name="name">物件的名稱</param>
    /// <returns>傳回物件</returns>
    public GameObject Get(string name)
    {
        // An unknown name yields null, since the Hashtable indexer returns null for a missing key.
        return (GameObject)_GameObjects[name];
    }

    /// <summary>
    /// 取出所有創建的物件
    /// </summary>
    public List<GameObject> GetAll()
    {
        List<GameObject> list = new List<GameObject>();
        foreach (object obj in _GameObjects.Values)
        {
            list.Add((GameObject)obj);
        }
        return list;
    }

    /// <summary>
    /// 根據物件名稱移除創建的物件
    /// </summary>
    /// <param name="name">需移除物件的名稱</param>
    public void Remove(string name)
    {
        GSUIExtend.Destroy((GameObject)_GameObjects[name]);
        _GameObjects.Remove(name);
    }

    /// <summary>
    /// 移除所有物件
    /// </summary>
    public void RemoveAll()
    {
        foreach (object obj in _GameObjects.Values)
        {
            GSUIExtend.Destroy((GameObject)obj);
        }

        _GameObjects.Clear();
    }

    #endregion

    ////////////////////////////////////////////////////////////////////////////////
}

////////////////////////////////////////////////////////////////////////////////

/// <summary>
/// 創建器擴充
/// </summary>
public static class ZGCCreatorExtend
{
    /// <summary>
    /// 取出創建器
    /// </summary>
    /// <param name="key">創建器的key, 游標</param>
    /// <returns>回應ZGCCreator物件</returns>
    public static ZGCCreator GetCrtr(this Component c, string key)
    {
        // Works for any component, because the lookup below ignores the object and uses only the
        // static registry.
        return c.gameObject.GetCrtr(key);
    }

    /// <summary>
    /// 取出創建器
    /// </summary>
    /// <param name="key">創建器的key, 游標</param>
    /// <returns>回應ZGCCreator物件</returns>
    public static ZGCCreator GetCrtr(this GameObject go, string key)
    {
        // Returns null for a key that no live creator registered.
        return (ZGCCreator)ZGCCreator.Creators[key];
    }
}
