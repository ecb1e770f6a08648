/*
 * Pulses a hint with an endless ping-pong iTween scale, while Update steps the sprite alpha by
 * 0.04 and reverses direction once it leaves about 0.55 to 0.75.
 */
using UnityEngine;

public class DownPrefabs : MonoBehaviour {

	private bool isup = false;
	public UISprite DownPrefabs_spr;
	// Use this for initialization
	void Start () {
		GSTweenExtends.ScaleTo (gameObject, "scale", new Vector3 (1.03f, 1.013f, 1f), "time", 1f, "EaseType", iTween.EaseType.linear, "LoopType", "PingPong");
	
	}
	
	// Update is called once per frame
	void Update () {

		if(!isup){
			// At 60 fps this changes the alpha three times a second.
			if(Time.frameCount % 20 == 0){
				DownPrefabs_spr.alpha-=0.04f;
				if(DownPrefabs_spr.alpha<0.55f){
					isup=true;
				}
			}
		}
		else{
			if(Time.frameCount % 20 == 0){
				DownPrefabs_spr.alpha+=0.04f;
				if(DownPrefabs_spr.alpha>0.75f){
					isup=false;
				}
			}
		}
	}
}
