using UnityEngine;

/// <summary>
/// The runner's face expressions: one object per expression, shown one at a time by raceAnimator and raceManager.
/// </summary>
public class ExpressinManager : MonoBehaviour {

	public GameObject[] ep;
}
