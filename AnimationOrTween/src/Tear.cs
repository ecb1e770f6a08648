/*
 * Drops the object 250 units down over the given time and destroys it when the move ends. Once it
 * is at or below y -33, its sprite fades by 0.05 alpha each frame.
 */
using UnityEngine;

public class Tear : MonoBehaviour {

    public UISprite Tear_Spr;

	void Start () {

    }

    public void _Move(float _time) {
        gameObject.MoveTo(new object[] { "position", new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y - 250), "time", _time, "EaseType", iTween.EaseType.linear, "oncomplete", "dest_this", "oncompletetarget", gameObject });
    }

    void dest_this() {
        Destroy(gameObject);
    }
    
    // Update is called once per frame
    void Update () {
        if (gameObject.transform.localPosition.y <= -33.0f) {
            Tear_Spr.alpha -= 0.05f;
        }
    }
}
