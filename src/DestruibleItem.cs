/*
 * A knockable obstacle that, on contact with the player, plays a hit sound once and pushes itself
 * by an amount scaled by the car's clamped x velocity.
 */
using UnityEngine;

public class DestruibleItem : MonoBehaviour {

	public int XForce;
	public int ZForce;
	public float minClamp;
	public float maxClamp;
	
	int maxNumHits = 1;
	int currNumHits;


	public AudioClip hitSound;

	void OnTriggerEnter(Collider other){
		if (other.tag == "Player") {
			
			// maxNumHits is 1, so only the first contact plays the sound, while every contact
			// still pushes.
			if (currNumHits < maxNumHits) {
				SingletonManager.Instance.audioManager.Play(hitSound,transform.position, false);
			}
			currNumHits++;

			
			// For example, a car x velocity of 30 with a clamp of 0 to 10 gives 10, so the x force
			// is 10 * XForce.
			float velocity = Mathf.Clamp (SingletonManager.Instance.carController.myRB.velocity.x, minClamp, maxClamp);

			// If this object is ahead of the other in z it is pushed toward +z, otherwise toward
			// -z.
			if (transform.position.z > other.transform.position.z) {
				rigidbody.AddForce (new Vector3 (velocity * XForce, 0, velocity * ZForce), ForceMode.Acceleration);
			}else if (transform.position.z <= other.transform.position.z) {
				rigidbody.AddForce (new Vector3 (velocity * XForce, 0, velocity * -ZForce), ForceMode.Acceleration);
			}
		}
	}
}
