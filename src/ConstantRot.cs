/*
 * Spins the object each frame while CanRotate is true, either by writing all three local Euler
 * angles directly or by calling Transform.Rotate about one chosen local axis.
 */
using UnityEngine;

public class ConstantRot : MonoBehaviour {

	public enum rotType
	{
		localEulerAngles,
		rotate
	}
	public rotType rType;

	public enum rotateForce
	{
		forward,
		right,
		up
	}
	public rotateForce rForce;
	/// <summary>
	/// Used only in localEulerAngles mode, where they hold the angles written on the previous
	/// frame.
	/// </summary>
	public float rotX = 30;
	public float rotY = 30;
	public float rotZ = 30;
	public float rotateSpeed = 1f;

	public bool lockX;
	public bool lockY;
	public bool lockZ;

	private bool _CanRotate = true;
	
	void Update ()
	{
		// A locked axis copies its current local angle back each frame, so it stays put. Each free
		// axis drops by rotateSpeed degrees per second.
		if (_CanRotate && rType == rotType.localEulerAngles)
		{
			if (lockX) 
			{
				rotX = transform.localEulerAngles.x;
			}else
			{
				rotX-= rotateSpeed * Time.deltaTime;
			}
			if (lockY) 
			{
				rotY = transform.localEulerAngles.y;
			}else
			{
				rotY-= rotateSpeed * Time.deltaTime;
			}
			if (lockZ) 
			{
				rotZ = transform.localEulerAngles.z;
			}else
			{
				rotZ-= rotateSpeed * Time.deltaTime;
			}

			transform.localEulerAngles = new Vector3 (rotX, rotY, rotZ);
			
		} else if (_CanRotate && rType == rotType.rotate)
		{
			// rForce picks exactly one axis, and rotateSpeed is degrees per second about it. For
			// example, 90 turns the object a quarter turn each second.
			if (rForce == rotateForce.forward) 
			{
				transform.Rotate (Vector3.forward * Time.deltaTime * rotateSpeed);
			} 
			if (rForce == rotateForce.right) 
			{
				transform.Rotate (Vector3.right * Time.deltaTime * rotateSpeed);
			} 
			if (rForce == rotateForce.up) 
			{
				transform.Rotate (Vector3.up * Time.deltaTime * rotateSpeed);
			} 
		}
	}
	public bool CanRotate {
		get { return _CanRotate; }

		set { _CanRotate = value; }
		}



}
