/*
 * On a mouse press on this object's collider, plays the animated object's "attack" clip with
 * "idle" queued after it, waits 0.4 seconds, then spawns a copy of the effect prefab near the
 * animated object. It also attaches EffectSelfDestruct to that copy, which destroys it once its
 * particle system's duration has passed.
 */
using UnityEngine;
using System.Collections;

public class Button : MonoBehaviour {

    public Transform effectToPlay;
    public Transform objectToAnimate;

	void OnMouseDown () {
	    StartCoroutine(PlayEffect());
	}

    IEnumerator PlayEffect()
    {
        objectToAnimate.GetComponent<Animation>().Play("attack");
        objectToAnimate.GetComponent<Animation>().PlayQueued("idle");
        yield return new WaitForSeconds(0.4f);

        float distance = -10.0f;
        Vector3 effectPos = objectToAnimate.TransformPoint(Vector3.forward * distance);
        effectPos.y = effectPos.y + 1.2f;
        effectPos.x = effectPos.x - 1.5f;
        Transform effect = Transform.Instantiate(effectToPlay, effectPos, Quaternion.identity);
        effect.gameObject.AddComponent<EffectSelfDestruct>();
    }

}



public class EffectSelfDestruct : MonoBehaviour{
    void Start()
    {
        ParticleSystem ps = (ParticleSystem)gameObject.GetComponent("ParticleSystem");
        Destroy(gameObject, ps.duration);
    }
}
