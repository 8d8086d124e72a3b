/*
 * A ramp zone that pushes the car with nitro on every physics step while its wheels are not
 * flying, and, for a forward ramp, turns off the nitro smoke and sound when the car leaves.
 */
using UnityEngine;

public class NitroRampTrigger : MonoBehaviour {

	public float nitroXForce;
	public bool reverseRamp;

	void OnTriggerStay(Collider other){
		if (other.tag == "BodyCar" && SingletonManager.Instance.carController.currentWheelsPlace != CarController.wheelsPlace.flying) {
			// The direction flag is the inverse of reverseRamp.
			SingletonManager.Instance.carController.ApplyNitro (nitroXForce, !reverseRamp);
		}
	}

	void OnTriggerExit(Collider other){
		if (other.tag == "BodyCar" && !reverseRamp) {
			SingletonManager.Instance.particleSystemController.DisableNitroSmoke ();
			StartCoroutine(SingletonManager.Instance.soundController.DestroyNitroSound(0.0f));
		}
	}

}
