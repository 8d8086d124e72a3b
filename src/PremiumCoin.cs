/*
 * A premium pickup that, while the level is playing, runs the shared pickup handling and adds one
 * to the level's premium coin count.
 */
using UnityEngine;

public class PremiumCoin : PickableItem {
	
	public override void OnTriggerEnter(Collider other){
		
		if (other.tag == "BodyCar" && SingletonManager.Instance.levelController.currentLevelState == LevelController.LevelState.playing ){			
			base.OnTriggerEnter (other)	;
			SingletonManager.Instance.levelController.PremiumCoins  ++;
		}
	}
}
