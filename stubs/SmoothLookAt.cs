// Stand-in for Unity's standard asset SmoothLookAt: each LateUpdate turns its transform part of the way
// (damping per second) toward the target.
using System;
using UnityEngine;

public class SmoothLookAt : MonoBehaviour
{
	public Transform target;
	public float damping = 6f;

	void LateUpdate()
	{
		if (target == null) return;
		Vector3 d = target.position - transform.position;
		float yaw = (float)(Math.Atan2(d.x, d.z) * 180.0 / Math.PI);
		float pitch = (float)(Math.Atan2(-d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180.0 / Math.PI);
		float t = Mathf.Clamp01(Time.deltaTime * damping);
		Vector3 e = transform.eulerAngles;
		transform.eulerAngles = new Vector3(LerpAngle(e.x, pitch, t), LerpAngle(e.y, yaw, t), LerpAngle(e.z, 0f, t));
	}

	static float LerpAngle(float a, float b, float t) { return a + (((b - a) % 360f + 540f) % 360f - 180f) * t; }
}
