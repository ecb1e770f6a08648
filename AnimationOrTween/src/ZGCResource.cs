/*
 * Loads a text resource by path, copies out its text and unloads the asset.
 */
using UnityEngine;

public class ZGCResource : MonoBehaviour {
		
	/// <summary>
	/// 从资源目录获得文本文件
	/// </summary>
	public static string GetTextFile(string key){
		TextAsset asset = GetTextFileAssetByResource(key);
		string content = asset.text;
		Resources.UnloadAsset (asset);
		return content;
	}
	
	/// <summary>
	/// 从Resource文件夹获取Asset文本文件
	/// </summary>
	/// <returns>返回文本对象</returns>
	private static TextAsset GetTextFileAssetByResource(string path){
		// A missing path makes the as-cast yield null, so reading text in GetTextFile throws.
		return Resources.Load (path, typeof(TextAsset)) as TextAsset;
	}
}
