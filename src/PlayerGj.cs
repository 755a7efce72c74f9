/*
 * Holds one GameObject reference, assigned in the Inspector.
 */
using UnityEngine;

public class PlayerGj : MonoBehaviour 
{
	public GameObject gj;
}
