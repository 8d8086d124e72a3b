/*
 * Reports hits from objects tagged Enemy to the health controller, naming which part of the car
 * was struck, and plays this part's hit particles. After each hit the part ignores enemies for
 * timeBetweenHits seconds.
 */
using UnityEngine;

public class CollisionDetection : MonoBehaviour {
	public enum Colliders{Front, Back, Top}
	public Colliders thisCollider;

	public ParticleSystem hitParticleSystem;

	[Range(0,10)]
	public float timeBetweenHits;
	float timeWhenHit;
	
	bool canRecieveDamage = true;
	
	// Update is called once per frame
	void Update () {
		if(!canRecieveDamage && Time.timeSinceLevelLoad > timeWhenHit + timeBetweenHits)
			canRecieveDamage = true;
	}
	
	void OnTriggerEnter(Collider other){
		if(other.tag == "Enemy" && canRecieveDamage){
			timeWhenHit = Time.timeSinceLevelLoad;
			canRecieveDamage = false;
			SingletonManager.Instance.healthController.RecieveDamage(thisCollider);
			SingletonManager.Instance.particleSystemController.PlayHitParticleSystem(hitParticleSystem);
		}
	}
}
