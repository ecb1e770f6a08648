/*
 * On start, finds the child named LightSprite and pulses its scale between its current size and
 * 1.5 times that size, one second each way.
 */
using UnityEngine;

public class Tunnel_Scripts : MonoBehaviour {

    private Transform LightSprite;

    void Start () {
        LightSprite = FindChild("LightSprite");
        LightSprite.ScaleTo(new object[] { "scale", LightSprite.localScale * 1.5f, "time", 1f, "EaseType", iTween.EaseType.linear, "LoopType", iTween.LoopType.pingPong });
    }
    
    void Update () {

    }

    /// <summary>
    /// Returns the first match, or null if there is none; the search includes this object itself.
    /// </summary>
    Transform FindChild(string childName) {
        Transform[] children = gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform child in children) {
            if (child.gameObject.name == childName) {
                return child;
            }
        }
        return null;
    }
}
