// Stand-in for the NGUI UI library: TweenVolume, which tweens the volume of the AudioSource on its GameObject.
using UnityEngine;

public class TweenVolume : UITweener
{
	public float from = 0f;
	public float to = 1f;

	// Turns the source back on and starts it again before the volume rises.
	public override void PlayForward()
	{
		AudioSource source = GetComponent<AudioSource>();
		if (source != null)
		{
			source.enabled = true;
			source.Play();
		}
		else
		{
			Debug.LogWarning("TweenVolume on " + name + " has no AudioSource");
		}
		base.PlayForward();
	}

	protected override void OnUpdate(float factor)
	{
		AudioSource source = GetComponent<AudioSource>();
		if (source != null)
			source.volume = Mathf.Lerp(from, to, factor);
	}
}
