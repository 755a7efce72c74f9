// Stand-in for FXMaker's NcEffectBehaviour, the base class of the effect scripts: effect speed changes.
using UnityEngine;

public class NcEffectBehaviour : MonoBehaviour
{
	public virtual void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime) { }

	/// <summary>Hands the new speed rate to every NcEffectBehaviour of target and its children.</summary>
	public static void AdjustSpeedRuntime(GameObject target, float fSpeedRate)
	{
		Adjust(target.transform, fSpeedRate);
	}

	static void Adjust(Transform t, float fSpeedRate)
	{
		foreach (NcEffectBehaviour effect in t.GetComponents<NcEffectBehaviour>())
			effect.OnUpdateEffectSpeed(fSpeedRate, true);
		for (int i = 0; i < t.childCount; i++)
			Adjust(t.GetChild(i), fSpeedRate);
	}
}
