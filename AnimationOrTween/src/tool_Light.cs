/*
 * Cycles a sprite through texiao01, texiao02 and texiao03 as a light effect, and on two exact
 * screen sizes sets a fixed x scale.
 */
using UnityEngine;

public class tool_Light : MonoBehaviour {
	
	private float _time;
	public UISprite tool_Light_Spr;
	float change_time = 0.02F;
	
	// Use this for initialization
	void Start () {
		if(Screen.width == 640 && Screen.height == 960){
			transform.localScale = new Vector3(534,this.gameObject.transform.localScale.y,1);
		} else if(Screen.width == 768 && Screen.height == 1024){
			transform.localScale = new Vector3(602,this.gameObject.transform.localScale.y,1);
		}
	}
	
	// Update is called once per frame
	void Update () {
		_time += Time.deltaTime;
		// Steps at most one frame per Update once 0.02 s has built up, so low frame rates slow the
		// cycle. Any other sprite name restarts the cycle at texiao01.
		if(_time >= change_time){
			_time = 0F;
			if(tool_Light_Spr.spriteName == "texiao01"){
				tool_Light_Spr.spriteName = "texiao02";
			}else if(tool_Light_Spr.spriteName == "texiao02"){
				tool_Light_Spr.spriteName = "texiao03";
			}else{
				tool_Light_Spr.spriteName = "texiao01";
			}
		}
	}
}
