/*
 * Slows the car while it stays inside by clamping its rigidbody's x velocity to ±maxCarVelocity,
 * leaving y and z unchanged.
 */
using UnityEngine;

public class QuickSandTrigger : MonoBehaviour {

	public int maxCarVelocity;
	
	void OnTriggerStay(Collider other){
		if(other.tag == "BodyCar"){
			// For example, with maxCarVelocity 5, an x velocity of 12 becomes 5, -9 becomes -5,
			// and 3 stays 3.
			if (SingletonManager.Instance.carController.myRB.velocity.x > maxCarVelocity) {
				SingletonManager.Instance.carController.myRB.velocity = new Vector3(maxCarVelocity,SingletonManager.Instance.carController.myRB.velocity.y,SingletonManager.Instance.carController.myRB.velocity.z);
			}else if(SingletonManager.Instance.carController.myRB.velocity.x < -maxCarVelocity){
				SingletonManager.Instance.carController.myRB.velocity = new Vector3(-maxCarVelocity,SingletonManager.Instance.carController.myRB.velocity.y,SingletonManager.Instance.carController.myRB.velocity.z);
			}
		}
	}
}
