/*
 * A swinging hazard that loops a movement sound, pausing it on the GUI's pause and score events
 * and resuming it on unpause, and that pushes the car along z and damages it from the top on
 * contact.
 */
using UnityEngine;

public class PendulumTrigger : MonoBehaviour {

	public AudioClip movingSound;
	AudioSource aSource;

	void Start(){
		aSource = GetComponent<AudioSource> ();

		GUIController findScript = FindObjectOfType<GUIController>();

		// A GUIController must exist in the scene; both pausing and showing the score stop the
		// sound.
		findScript.pauseAction += PauseSound;
		findScript.enableScore += PauseSound;

		findScript.unPauseAction += RestartSound;
	}

	void PlaySound(){
		aSource.clip = movingSound;
		aSource.loop = true;
		aSource.PlayDelayed (0.5f);	
	}

	void RestartSound(){
		// With no clip assigned yet, PlaySound sets movingSound and starts it looping after 0.5 s;
		// otherwise the existing clip resumes.
		if (aSource.clip != null) {
			aSource.Play ();
		} else {
			PlaySound();
		}
	}

	void PauseSound(){
		aSource.Pause ();
	}

	void OnTriggerEnter(Collider other){
		if (other.tag == "BodyCar") {
			// The car is pushed away from the pendulum along z; at equal z there is no push, but
			// damage still applies.
			if(transform.position.z > other.transform.position.z){
				SingletonManager.Instance.carController.myRB.AddForce(new Vector3(0,0,-100),ForceMode.Acceleration);
			}else if(transform.position.z < other.transform.position.z){
				SingletonManager.Instance.carController.myRB.AddForce(new Vector3(0,0,100),ForceMode.Acceleration);
			}

			SingletonManager.Instance.healthController.RecieveDamage(CollisionDetection.Colliders.Top);
		}	
	}
}
