using UnityEngine;

public class Aperture_Scripts : MonoBehaviour {

	private UISprite Aperture_Spr;

	private float _num = 71f;
	private float _time = 0.5f;
	private float _alp = 0.005f;

	// Use this for initialization
	void Start () {
		Aperture_Spr = gameObject.GetComponent<UISprite> ();
		gameObject.transform.localScale = new Vector3(10f,10f,1f);
		// Loops from scale 10 up to _num; MoveNum only changes fields, so it takes effect only if
		// called before Start runs.
		iTween.ScaleTo (gameObject, iTween.Hash ("scale", new Vector3 (_num, _num, 1f), "time", _time, "LoopType", "loop", "EaseType", iTween.EaseType.linear));
	}

	public void MoveNum()
	{
		_num = 50f;
		_time = 1.5f;
		_alp = 0.007f;
	}
	// Update is called once per frame
	void Update () {
		// At the start of each loop (scale at most 11) the sprite turns opaque again, then fades
		// by _alp per frame.
		if (gameObject.transform.localScale.x <= 11f) {
			Aperture_Spr.alpha = 1f;
		} else {
			Aperture_Spr.alpha -= _alp;
		}
	}
}
