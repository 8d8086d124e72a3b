/*
 * Reports the car body's entry into this trigger to the shared checkpoint controller, and can
 * switch on every barricade in its list.
 */
using UnityEngine;

public class CheckPointTrigger : MonoBehaviour {

	public Transform reStartTransform;
	public Transform[] barricades;

	public void OnTriggerEnter (Collider other) {
		// The isCPReached check means only the first entry after the checkpoint is cleared reports
		// it.
		if (other.tag == "BodyCar" && !SingletonManager.Instance.checkPointController.isCPReached) {
			SingletonManager.Instance.checkPointController.CheckPointReached ();
		}
	}

	public void ChangeVisibility () {
		for (int i = 0; i < barricades.Length; i++) {
			barricades[i].gameObject.SetActive (true);
		}
	}
}
