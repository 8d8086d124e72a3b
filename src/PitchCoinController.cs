/*
 * Raises the coin pickup pitch in steps while pickups come quickly, and resets it once
 * timeAfterPick seconds pass without a pickup.
 */
using UnityEngine;

public class PitchCoinController : MonoBehaviour {

	public float initPitchValue = 0.75f;
	public float maxPitchValue = 1.5f;
	public float pitchIncrement = 0.1f;
	public float timeAfterPick = 1;
	
	float currPitchValue;
	float timeWhenPick;

	void Start () {
		currPitchValue = initPitchValue;
	}
	
	void Update () {
		if (currPitchValue > initPitchValue && Time.time - timeWhenPick > timeAfterPick) {
			currPitchValue = initPitchValue;
		}
	}

	public float IncreasePitch () {
		timeWhenPick	= Time.time;

		// From 0.75 in steps of 0.1 the pitch climbs 0.85, 0.95 … 1.45, takes one more step to
		// about 1.55, and then stays there.
		if (currPitchValue < maxPitchValue) {
			currPitchValue += pitchIncrement;
		}
		return currPitchValue;
	}

}
