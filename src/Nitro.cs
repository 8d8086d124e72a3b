/*
 * A nitro pickup that, when the car body enters, runs the shared pickup handling and gives the car
 * a nitro boost lasting timeDuration.
 */
using UnityEngine;

public class Nitro : PickableItem {
	
	public float timeDuration;
	public float nitroXForce;
	
	public override void OnTriggerEnter(Collider other){
		if (other.tag == "BodyCar") {
			base.OnTriggerEnter (other);
			SingletonManager.Instance.carController.ApplyNitro(timeDuration, nitroXForce, true);
		}
	}
}
