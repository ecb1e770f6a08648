// Replacement for FX Maker's base scripts NcEffectBehaviour and NsRenderManager (the effect
// scripts built on them are in the game): speed changes reach every effect script of an object.
using UnityEngine;

/// <summary>Base of the effect scripts.</summary>
public class NcEffectBehaviour : MonoBehaviour
{
    /// <summary>The effect's speed changed to fSpeedRate; bRuntime while it plays.</summary>
    public virtual void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime)
    {
    }

    /// <summary>Tells every effect script on target and its children, inactive ones too, of the new speed while playing.</summary>
    public static void AdjustSpeedRuntime(GameObject target, float fSpeedRate)
    {
        if (target == null)
        {
            return;
        }
        foreach (NcEffectBehaviour effect in target.GetComponentsInChildren<NcEffectBehaviour>(true))
        {
            effect.OnUpdateEffectSpeed(fSpeedRate, true);
        }
    }
}

/// <summary>FX Maker's render manager on the effect camera; here only a component to switch on and off.</summary>
public class NsRenderManager : MonoBehaviour
{
}
