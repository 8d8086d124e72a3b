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
		source.enabled = true;
		source.Play();
		base.PlayForward();
	}

	protected override void OnUpdate(float factor)
	{
		GetComponent<AudioSource>().volume = Mathf.Lerp(from, to, factor);
	}
}
