using UnityEngine;

public class Aperture_Scripts : MonoBehaviour {

	private UISprite Aperture_Spr;

	private float maxScale = 71f;
	private float loopTime = 0.5f;
	private float fadeStep = 0.005f;

	// Use this for initialization
	void Start () {
		Aperture_Spr = gameObject.GetComponent<UISprite> ();
		gameObject.transform.localScale = new Vector3(10f,10f,1f);
		// Loops from scale 10 up to maxScale; MoveNum only changes fields, so it takes effect only if
		// called before Start runs.
		iTween.ScaleTo (gameObject, iTween.Hash ("scale", new Vector3 (maxScale, maxScale, 1f), "time", loopTime, "LoopType", "loop", "EaseType", iTween.EaseType.linear));
	}

	public void MoveNum()
	{
		maxScale = 50f;
		loopTime = 1.5f;
		fadeStep = 0.007f;
	}
	// Update is called once per frame
	void Update () {
		// At the start of each loop (scale at most 11) the sprite turns opaque again, then fades
		// by fadeStep per frame.
		if (gameObject.transform.localScale.x <= 11f) {
			Aperture_Spr.alpha = 1f;
		} else {
			Aperture_Spr.alpha -= fadeStep;
		}
	}
}
