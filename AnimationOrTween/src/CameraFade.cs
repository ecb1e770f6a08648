using UnityEngine;

public class CameraFade : MonoBehaviour {

	public float _Time = 1.5f;
	// Use this for initialization
	void Start () {
		// Fades this object to fully transparent over _Time seconds, once.
		iTween.FadeTo(gameObject,iTween.Hash("alpha",0,"time",_Time,"EaseType",iTween.EaseType.linear));
	}

	// Update is called once per frame
	void Update () {

	}
}
