/*
 * Fills one static Hashtable with string year, month and day values, either parsed from the
 * response at timeURL or taken from the local clock. getNetWorkTime and GetTime both clear and
 * return that same instance, so each call overwrites what an earlier caller received.
 */
using UnityEngine;
using System;
using System.Collections;

public class GetNetWorkTime : MonoBehaviour
{
	public static string timeURL="http://www.beijing-time.org/time.asp";
	private static WWW www;
    private static Hashtable time = new Hashtable();
	
	/// <summary>
	/// 游戏初始时
	/// </summary>
    void Start()
    {
    }
    
    /// <summary>
    /// 获取网络时间
    /// </summary>
    public static Hashtable getNetWorkTime()
    {
        Debug.Log("Start get web time");
        if (www != null)
        {
            www.Dispose();
        }
        www = new WWW(GetNetWorkTime.timeURL);
		while (!www.isDone)
        {
			WaitBack();
		}

        SplitString(www);
		
		return time;

    }
    
    /// <summary>
    /// 获取本地时间
    /// </summary>
    public static Hashtable GetTime()
    {
       
        // Clearing first matters because Hashtable.Add throws when a key is already present.
        time.Clear();

        DateTime dt = DateTime.Now;

        time.Add("year", dt.Year.ToString() + "");

        time.Add("month", dt.Month.ToString()+ "");

        time.Add("day", dt.Day.ToString() + "");
       
        return time;
    }
	
	static IEnumerator WaitBack()
    {
		while (!www.isDone)
		{
			yield return www;
		}
	}
	
    /// <summary>
    /// 分割数据
    /// </summary>
    static void SplitString(WWW www)
    {
        time.Clear();
        // On a request error the table is left empty.
        if (www.error == null)
        {

            string[] datasplit;

            // The response is read as segments separated by ';', each split on '='. The piece
            // after nyear, nmonth or nday is stored untrimmed.
            datasplit = www.text.Split(new char[] { ';' });

            for (int i = 0; i < datasplit.Length; i++)
            {
                string[] itemsplit;

                itemsplit = datasplit[i].Split(new char[] { '=' });

                for (int j = 0; j < itemsplit.Length; j++)
                {
                    if (itemsplit[j].Trim().Equals("nyear"))
                    {
                         
                        time.Add("year", itemsplit[j + 1]);

                    }
                    else if (itemsplit[j].Trim().Equals("nmonth"))
                    {
                        
                        time.Add("month", itemsplit[j + 1]);
                        
                    }
                    else if (itemsplit[j].Trim().Equals("nday"))
                    {
                         
                        time.Add("day", itemsplit[j + 1]);

                    }

                }
            }
        }

    }
    
   	/// <summary>
   	/// Writes each table entry to the log as key--&gt;value.
   	/// </summary>
   	static void logTime(){
		foreach( DictionaryEntry Item in time ){
			Debug.Log( Item.Key + "-->" + Item.Value );	
		}
	}	
    
	}
