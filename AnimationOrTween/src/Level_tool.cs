/*
 * On click, it writes an XML file named level_pos.txt under Application.dataPath/Resources/Data.
 * The file has a datas root holding one level_pos element. Its data attribute lists the local x
 * and y position of every object in the UIController's Level_arr.
 */
using UnityEngine;
using System.Xml;
using System.IO;
public class Level_tool : MonoBehaviour
{
    private float _time;
    private float stop_time = 10f;

    public GameObject _UIco;
    // Use this for initialization
    void Start()
    {

    }
	
    // Update is called once per frame
    void Update()
    {

    }
    void OnClick()
    {
        writeXML();
    }

    private void writeXML()
    {
        //--文件路径
        string path = Application.dataPath + "/Resources/Data";

        string _value = string.Empty;
 
        XmlDocument xml = new XmlDocument();
        xml.AppendChild(xml.CreateNode(XmlNodeType.XmlDeclaration, string.Empty, string.Empty));
 
        //------------------------------根节点
        XmlElement data = xml.CreateElement("datas");
        xml.AppendChild(data);
 
        //-----------------------------------第二根节点
        XmlElement guanqia = xml.CreateElement("level_pos");
 
        _value = string.Empty;
        for (int j = 0; j < _UIco.GetComponent<UIController>().Level_arr.Count; j++)
        {
            // Each entry becomes C# source text such as "new Vector3(12.5f, -40f), ". The comma
            // and space also follow the last entry.
            _value = _value + "new Vector3(" + _UIco.GetComponent<UIController>().Level_arr[j].transform.localPosition.x + "f, "+ _UIco.GetComponent<UIController>().Level_arr[j].transform.localPosition.y +"f)" + ", ";
        }
        guanqia.SetAttribute("data", _value);
        data.AppendChild(guanqia);
 
        // The Data folder must already exist. An existing file with this name is replaced.
        xml.Save(Path.Combine(path, "level_pos.txt"));
    }


}
