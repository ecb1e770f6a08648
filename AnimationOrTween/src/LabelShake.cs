/*
 * Plays a three-step scale shake when _Shake is called: it grows by 20 over 0.2 s, drops to 10
 * below rest over 0.1 s, then returns to rest over 0.3 s. Each step starts the next through
 * iTween's oncomplete callback, which names the method. The rest scale is captured once in Start.
 */
using UnityEngine;

public class LabelShake : MonoBehaviour {
	float _time;
	bool openShake = false;
	Vector3 restScale;

	void Start () {
		restScale = gameObject.transform.localScale;
	}

    public void _Shake()
    {

        GSTweenExtends.ScaleTo(
            gameObject,
            "scale", new Vector3(restScale.x + 20, restScale.y + 20, 1),
            "time", 0.2f,
            "EaseType", iTween.EaseType.linear,
            "oncomplete", "_Shake1",
            "oncompletetarget", gameObject
            );
        openShake = true;
    }

	/// <summary>
	/// Called only by name through oncomplete, so renaming it breaks the chain.
	/// </summary>
	void _Shake1() {
		GSTweenExtends.ScaleTo(
			gameObject,
			"scale", new Vector3(restScale.x - 10, restScale.y - 10, 1),
			"time", 0.1f,
			"EaseType", iTween.EaseType.linear,
			"oncomplete", "_Shake2",
			"oncompletetarget", gameObject
		);
	}
	void _Shake2()
	{
		GSTweenExtends.ScaleTo(gameObject, "scale", new Vector3(restScale.x, restScale.y, 1), "time", 0.3f, "EaseType", iTween.EaseType.linear);
	}
	
	void Update () {

	}
}
