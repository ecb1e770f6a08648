/*
 * On start, switches the first child sprite to soundOff when the global listener volume is zero.
 */
using UnityEngine;

public class InitSoundButtonState : MonoBehaviour {

	private UISprite sprite;
	// Use this for initialization
	void Start () {
		sprite = GetComponentInChildren<UISprite>();
		if(AudioListener.volume == 0)
		{
			sprite.spriteName = "soundOff";
		}
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
