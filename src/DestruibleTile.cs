/*
 * A breakable tile: when the car body enters, it plays a sound and an animation, then after
 * timeBeforeDestroy seconds it stops the animator and releases each piece as a physics body with a
 * random push.
 */
using UnityEngine;

[RequireComponent (typeof (Animator))]
public class DestruibleTile : MonoBehaviour {

	Animator myAnim;
	bool triggered = false;
	public float timeBeforeDestroy;
	float totalTimeDestroy;

	public Transform[] pieces;

	public AudioClip destroySound;

	void Start () {
		myAnim = transform.GetComponent<Animator> ();
	}

	void Update () {
		// This runs once per trigger, because triggered is cleared at the end and a later entry
		// arms it again.
		if (Time.time > totalTimeDestroy && triggered) {
			myAnim.SetBool ("Anim", false);
			myAnim.enabled = false;
			for (int i = 0; i < pieces.Length; i++) {
				Rigidbody rb = pieces[i].GetComponent<Rigidbody>();
				rb.isKinematic = false;
				// The int Range excludes its maximum, so x is -100..99 and y is 74..199; the
				// two-argument Vector3 leaves z at 0.
				rb.AddForce(new Vector3(Random.Range(-100,100),Random.Range(74,200)),ForceMode.Acceleration);
			}
			triggered = false;		
		}
	}

	void OnTriggerEnter(Collider other){
		if (other.tag == "BodyCar" && !triggered) {

			SingletonManager.Instance.audioManager.Play(destroySound,transform.position, false);

			myAnim.SetBool ("Anim", true);
			// This is the absolute time at which Update releases the pieces.
			totalTimeDestroy = timeBeforeDestroy + Time.time;
			
			triggered = true;
		}
	}
}
