using UnityEngine;

/// <summary>
/// All the Unity message handlers here are empty, so this class adds no behaviour of its own.
/// </summary>
public class EffectScriptSample : NcEffectBehaviour
{

	// Use this for initialization
	void Awake ()
	{
	}
	
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void FixedUpdate ()
	{
	}
	
	public void LateUpdate ()
	{
	}

	void OnDrawGizmos ()
	{
	}
}
