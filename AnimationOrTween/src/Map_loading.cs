using UnityEngine;
using System.Collections;

public class Map_loading : MonoBehaviour {

	AsyncOperation async;//异步对象
    public UIPanel loadingPanel;
    float _time = 0;
	///等待时间
	public static int waitSecond = 1;
	float s_time = 0;
	bool in_ = false;
	bool out_ = false;
	
	// Use this for initialization
	void Start () {
		// Frees assets and memory left behind by the previous scene before the next load.
		Resources.UnloadUnusedAssets();
		//清除缓冲
		System.GC.Collect();
		waitSecond = 1;
	}
	
	// Update is called once per frame
	void Update () {
		_time += Time.deltaTime;
		// Fades the loading panel in by 0.1 alpha every 0.05 s or more, so it takes about half a
		// second to go from 0 to 1.
		if (_time >= 0.05f && loadingPanel.alpha < 1f && !in_) {
			loadingPanel.alpha+=0.1f;
			_time = 0;
		}

	}
	/// <summary>
	/// 协程
	/// </summary> 
	IEnumerator wait() {
		yield return new WaitForSeconds(waitSecond);
		async = Application.LoadLevelAsync(myglobal.loadScenes);//加载资源
	}

	/// <summary>
	/// 读条完成直接载入场景
	/// </summary>
	public void loading(){
		async = Application.LoadLevelAsync(myglobal.loadScenes);//加载资源
	}
}
