// Stand-in for the NeuroSky ThinkGear headset plug-in (ThinkGearController), a device that is not here: it
// invents no readings; the host hands it readings and it raises the matching events.
using UnityEngine;

public class ThinkGearController : MonoBehaviour
{
	public delegate void UpdateIntValueDelegate(int value);
	public delegate void UpdateFloatValueDelegate(float value);

	public event UpdateIntValueDelegate UpdateRawdataEvent;
	public event UpdateIntValueDelegate UpdatePoorSignalEvent;
	public event UpdateIntValueDelegate UpdateAttentionEvent;
	public event UpdateIntValueDelegate UpdateMeditationEvent;
	public event UpdateIntValueDelegate UpdateBlinkEvent;
	public event UpdateFloatValueDelegate UpdateDeltaEvent;
	public event UpdateFloatValueDelegate UpdateThetaEvent;
	public event UpdateFloatValueDelegate UpdateLowAlphaEvent;
	public event UpdateFloatValueDelegate UpdateHighAlphaEvent;
	public event UpdateFloatValueDelegate UpdateLowBetaEvent;
	public event UpdateFloatValueDelegate UpdateHighBetaEvent;
	public event UpdateFloatValueDelegate UpdateLowGammaEvent;
	public event UpdateFloatValueDelegate UpdateHighGammaEvent;

	public void Raw(int value) { UpdateRawdataEvent?.Invoke(value); }

	/// <summary>Signal quality: 0 is a good contact, 200 means the headset is off the head.</summary>
	public void PoorSignal(int value) { UpdatePoorSignalEvent?.Invoke(value); }

	public void Attention(int value) { UpdateAttentionEvent?.Invoke(value); }

	public void Meditation(int value) { UpdateMeditationEvent?.Invoke(value); }

	public void Blink(int value) { UpdateBlinkEvent?.Invoke(value); }

	/// <summary>The eight band powers of one reading.</summary>
	public void Bands(float delta, float theta, float lowAlpha, float highAlpha, float lowBeta, float highBeta, float lowGamma, float highGamma)
	{
		UpdateDeltaEvent?.Invoke(delta);
		UpdateThetaEvent?.Invoke(theta);
		UpdateLowAlphaEvent?.Invoke(lowAlpha);
		UpdateHighAlphaEvent?.Invoke(highAlpha);
		UpdateLowBetaEvent?.Invoke(lowBeta);
		UpdateHighBetaEvent?.Invoke(highBeta);
		UpdateLowGammaEvent?.Invoke(lowGamma);
		UpdateHighGammaEvent?.Invoke(highGamma);
	}
}
