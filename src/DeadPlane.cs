/*
 * A kill zone: the car body entering it triggers death and disables this trigger, and any object
 * with a rigidbody that enters is deactivated.
 */
using UnityEngine;

public class DeadPlane : MonoBehaviour {

	void OnTriggerEnter(Collider other){
		if (other.tag == "BodyCar") {
			SingletonManager.Instance.healthController.Die ();
			collider.enabled = false;
		}

		if (other.GetComponent<Rigidbody>()) {
			other.gameObject.SetActive (false);
		}
	}

}
