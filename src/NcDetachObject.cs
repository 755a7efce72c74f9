/*
 * Attaches a component to a parent object that remembers a linked object and forwards effect speed
 * changes to it.
 */
using UnityEngine;

public class NcDetachObject : NcEffectBehaviour
{
	public GameObject m_LinkGameObject = null;

	static public NcDetachObject Create (GameObject parentObj, GameObject linkObject)
	{
		NcDetachObject ncDetachObject = parentObj.AddComponent < NcDetachObject> ();
		ncDetachObject.m_LinkGameObject = linkObject;
		return ncDetachObject;
	}

	public override void OnUpdateEffectSpeed (float fSpeedRate, bool bRuntime)
	{
		// Speed changes are forwarded only when applied at runtime.
		if (bRuntime) {
			NcEffectBehaviour.AdjustSpeedRuntime (m_LinkGameObject, fSpeedRate);
		}
	}
}
