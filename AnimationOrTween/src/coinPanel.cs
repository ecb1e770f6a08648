/*
 * Pops up a coin display and then removes it. Start stretches x by 10/8 (40 becomes 50) and sets y
 * to _y over 0.4 s with an overshoot. Then _up rises by up_y in one second, moveOver plays
 * sound_LootCoinSmall if it exists and drops the display to y -50 linearly, and des_ destroys the
 * object.
 */
using UnityEngine;

public class coinPanel : MonoBehaviour {
	private float _time;
	public float _y = 166f;
	public float up_y = 10f;
	void Start(){
		iTween.ScaleTo(this.gameObject,iTween.Hash("scale", new Vector3(this.gameObject.transform.localScale.x / 8f * 10f,_y,1),"time",0.4f,"EaseType",iTween.EaseType.easeOutBack, "oncomplete", "_up", "oncompletetarget", this.gameObject));
	}
	void _up(){
		this.gameObject.MoveTo("position", new Vector3(this.gameObject.transform.localPosition.x, this.gameObject.transform.localPosition.y + up_y ,this.gameObject.transform.localPosition.z), "time", 1f, "oncomplete", "moveOver", "oncompletetarget", this.gameObject);
	}
	void Update () {
	}
	void moveOver(){
		GameObject _sound = GameObject.Find("sound_LootCoinSmall");
		if(_sound != null)
		{
			_sound.GetComponent<AudioSource>().Play();
		}
		this.gameObject.MoveTo("position", new Vector3(this.gameObject.transform.localPosition.x, -50f,this.gameObject.transform.localPosition.z), "EaseType", iTween.EaseType.linear, "time", 1f, "oncomplete", "des_", "oncompletetarget", this.gameObject);
	}
	void des_()
	{
		Destroy(this.gameObject);
	}
}
