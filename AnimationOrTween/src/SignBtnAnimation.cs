/*
 * Loops the object's scale to (50, 28, 1) and back with sine easing.
 */
using UnityEngine;

public class SignBtnAnimation : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GSTweenExtends.ScaleTo(gameObject, "scale", new Vector3(50, 28f, 1),
			"time", 1f, "LoopType", "pingPong",
			"EaseType", iTween.EaseType.easeInOutSine);
	}

}
