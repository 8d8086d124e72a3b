using UnityEngine;

/// <summary>
/// Reads the player's keys and touches and drives the truck with them.
/// A touch on the right half of the screen accelerates, on the left half it reverses.
/// </summary>
public class InputController : MonoBehaviour
{
	public KeyCode accelerateKey = KeyCode.RightArrow;
	public KeyCode reverseKey = KeyCode.LeftArrow;

	bool isMoving; // accelerate or reverse was held on the last playing frame

	void Start ()
	{
		SingletonManager.Instance.inputController = this;
	}
	
	void Update ()
	{
		// Nothing is driven while the game is paused (the touches belong to the pause menu)
		if (Time.timeScale == 0) {
			return;
		}

		bool accelerate = Input.GetKey(accelerateKey);
		bool reverse = Input.GetKey(reverseKey);

		for (int i = 0; i < Input.touchCount; i++) {
			Touch touch = Input.GetTouch(i);
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
				continue;
			}
			if (touch.position.x > Screen.width/2) {
				accelerate = true;
			}
			else {
				reverse = true;
			}
		}

		LevelController levelController = SingletonManager.Instance.levelController;

		// The first press starts the level (and its timer)
		if ((accelerate || reverse) && levelController.currentLevelState == LevelController.LevelState.starting) {
			levelController.SwitchState(LevelController.LevelState.playing);
		}

		if (levelController.currentLevelState == LevelController.LevelState.playing) {
			if (accelerate) {
				SingletonManager.Instance.carController.SwitchCarState(CarController.currentCarState.accelerate);
				isMoving = true;
			}
			else if (reverse) {
				SingletonManager.Instance.carController.SwitchCarState(CarController.currentCarState.reverse);
				isMoving = true;
			}
			else if (isMoving) {
				SingletonManager.Instance.carController.StopingMovement();
				isMoving = false;
			}
		}
	}
}
