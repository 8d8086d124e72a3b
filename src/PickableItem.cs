/*
 * Base for pickups: on trigger entry it plays its sound at the main camera with the current volume
 * and pitch, hides the item and disables its collider and animator, plays its particle, and
 * destroys the object after the particle's duration or after 0.5 s. Subclasses check who picked it
 * up and the level state, then call this handler.
 */
using UnityEngine;

public class PickableItem : MonoBehaviour {

    public bool useHalo;
	Transform halo;

    public ParticleSystem particle;
    public float particleDuration;

    public AudioClip soundClip;
    public float soundVolume = 1;
    protected float soundPitch = 1;

	protected virtual void Start () {
		if (useHalo) {
			// Only the first direct child named "Halo" is used; with useHalo set and no such
			// child, halo stays null.
			foreach (Transform child in transform) {
				if (child.name == "Halo"){
					halo = child;	
					break;
				}
			}
		}	

		if (particle != null) {
			// This overwrites the inspector value with the particle system's duration.
			particleDuration = particle.duration;
		}
	}

	public virtual void OnTriggerEnter(Collider other){

		if (soundClip) {
			SingletonManager.Instance.audioManager.Play(soundClip,Camera.main.transform.position, soundVolume, soundPitch, false);
		}
		// The object needs a Renderer, a Collider and an Animator; disabling the collider stops a
		// second pickup during the destroy delay.
		renderer.enabled = false;
		collider.enabled = false;
		GetComponent<Animator> ().enabled = false;


		if (particle != null) {
			particle.Play ();
			Destroy (this.gameObject, particleDuration);
		}
		else {
			Destroy (this.gameObject, 0.5f);
		}


		if (useHalo) {
			halo.renderer.enabled = false;
		}
	}




}
