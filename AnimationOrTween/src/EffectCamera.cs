/*
 * Every fifteenth frame, disables an enabled NsRenderManager on the same object, so it is switched
 * off again if something re-enables it.
 */
using UnityEngine;

public class EffectCamera : MonoBehaviour {

	// Use this for initialization
	void Start () {
         
	}
	
	// Update is called once per frame
	void Update () {
	     if(Time.frameCount%15 == 0 )
            {
                NsRenderManager rm = transform.GetComponent<NsRenderManager>();
				if(rm != null && rm.enabled)
				{
					rm.enabled = false;
				}
            }
	}
}
