/*
 * Plays a short vanish effect: the sprite grows to 1.1 times Board.candyScale over 0.35 s while
 * fading, and iTween's completion callback then destroys the object.
 */
using UnityEngine;

public class Destroy_Pieces_xin : MonoBehaviour {

	private UISprite Destroy_Pieces_xin_Spr;
	private float _time;

	private float start_time = 0.05f;
	// Use this for initialization
	void Start () {
		Destroy_Pieces_xin_Spr = gameObject.GetComponent<UISprite> ();
		iTween.ScaleTo (gameObject, iTween.Hash ("scale", Board.candyScale * 1.1f, "time", 0.35f, "EaseType",
		         iTween.EaseType.linear,"oncomplete","des_","oncompletetarget",gameObject));
	}
	
	// Update is called once per frame
	void Update () {
		_time += Time.deltaTime;
		// Resetting to zero drops leftover time, so at most 11 fades of 0.08 fit in the 0.35 s.
		if(_time >= 0.03f)
		{
			_time = 0;
			Destroy_Pieces_xin_Spr.alpha -= 0.08f;
		}
	}

	private void des_()
	{
		Destroy (gameObject);
	}
}
