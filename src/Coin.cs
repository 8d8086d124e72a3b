/*
 * A coin pickup that, while the level is playing, plays its sound at a rising pitch and adds its
 * value to the level's coin count.
 */
using UnityEngine;

public class Coin : PickableItem {
	
	public int value;
	
	PitchCoinController pitchController; 

	protected override void Start () {
		pitchController = FindObjectOfType<PitchCoinController> ();
		base.Start ();
	}

	public override void OnTriggerEnter(Collider other){
		if (other.tag == "BodyCar" && SingletonManager.Instance.levelController.currentLevelState == LevelController.LevelState.playing ){
			// The pitch is set before the base handler runs, because the base handler plays the
			// clip with soundPitch.
			soundPitch = pitchController.IncreasePitch();
			base.OnTriggerEnter (other);
			
			// For example, value 5 with X2Multiplier 2 adds 10 coins.
			SingletonManager.Instance.levelController.Coins += value * SingletonManager.Instance.X2Multiplier ;
		}
	}
}
