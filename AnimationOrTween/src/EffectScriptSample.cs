/*
 * Provides an effect component skeleton whose Unity callbacks are all declared but left empty, so
 * it does nothing.
 */
using UnityEngine;

// Effect Script Sample Code
public class EffectScriptSample : NcEffectBehaviour
{
	void Awake () 
	{
		
	}
	
	void Start ()
	{
		
	}
	
	void Update ()
	{	
		
	}
	
	void FixedUpdate ()
	{
		
	}

	public void LateUpdate ()
	{
	
	}

	void OnDrawGizmos()
	{
	
	}
}
