/*
 * Records a linked GameObject on a parent. Runtime effect-speed changes reaching the parent are
 * forwarded to the linked object through AdjustSpeedRuntime, and non-runtime updates are ignored.
 */
using UnityEngine;

public class NcDetachObject : NcEffectBehaviour
{
	public GameObject m_LinkGameObject = null;

	public static void Create( GameObject parentObj, GameObject linkObject )
	{
		NcDetachObject script = parentObj.AddComponent<NcDetachObject>();
		script.m_LinkGameObject = linkObject;
	}

	public override void OnUpdateEffectSpeed( float fSpeedRate, bool bRuntime )
	{
		if( true == bRuntime )
			NcEffectBehaviour.AdjustSpeedRuntime( m_LinkGameObject, fSpeedRate );
	}
}
