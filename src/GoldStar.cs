/*
 * A star pickup that, while the level is playing, counts one more gold star for the level and asks
 * the GUI controller to check the level's stars.
 */
using UnityEngine;

public class GoldStar : PickableItem {

	public override void OnTriggerEnter (Collider other) {
		if (other.tag == "BodyCar" && SingletonManager.Instance.levelController.currentLevelState == LevelController.LevelState.playing) {
			
			base.OnTriggerEnter (other);

			SingletonManager.Instance.levelController.GoldStars++;
			SingletonManager.Instance.guiController.CheckLevelStars();
		}
	}
}
