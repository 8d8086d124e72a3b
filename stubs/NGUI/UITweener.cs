// Stand-in for the NGUI UI library: UITweener, the base of the tweens (a 0..1 factor played forward over duration seconds).
using UnityEngine;

public class UITweener : MonoBehaviour
{
	public float duration = 1f;

	private float factor;
	private bool playing;

	// Goes back to the start value without playing.
	public void ResetToBeginning()
	{
		factor = 0f;
		playing = false;
		OnUpdate(factor);
	}

	// Plays from the current factor towards 1; the start value is applied at once.
	public virtual void PlayForward()
	{
		playing = true;
		enabled = true;
		OnUpdate(factor);
	}

	protected virtual void Update()
	{
		if (!playing)
			return;
		factor = duration > 0f ? Mathf.Clamp01(factor + Time.deltaTime / duration) : 1f;
		OnUpdate(factor);
		if (factor >= 1f)
			playing = false;
	}

	// Applies the tweened value for a factor between 0 and 1.
	protected virtual void OnUpdate(float factor)
	{
	}
}
