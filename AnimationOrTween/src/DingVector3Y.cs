/*
 * While the panel's world y is below zero, eases its clip-range y toward -35 and its local
 * position toward (x, 0, 0) each frame, at a rate set by speed.
 */
using UnityEngine;

public class DingVector3Y : MonoBehaviour {
    public UIPanel panel;
    public float speed = 10f;
	// Use this for initialization
	void Start () {
        // This overrides any value set in the inspector, so the component must sit on the
        // UIPanel's own object.
        panel = GetComponent<UIPanel>();
	}
	
	// Update is called once per frame
	void Update () {
        if (panel.transform.position.y < 0)
        {
            panel.clipRange = Vector4.Lerp(panel.clipRange, new Vector4(panel.clipRange.x, -35, panel.clipRange.z, panel.clipRange.w), speed * Time.deltaTime);
            panel.transform.localPosition = Vector3.Lerp(panel.transform.localPosition, new Vector3(panel.transform.localPosition.x, 0, 0), speed * Time.deltaTime);
        }
	}
}
