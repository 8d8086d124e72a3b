using UnityEngine;

public class GoalTrigger : MonoBehaviour {

	public AudioClip winSound;
	public ParticleSystem[] goalParticles;

	public Transform camPosition;

	void OnTriggerEnter(Collider other){
		if (other.tag == "BodyCar" && 
		    SingletonManager.Instance.levelController.currentLevelState == LevelController.LevelState.playing ) {
			SingletonManager.Instance.levelController.SwitchState(LevelController.LevelState.winGame);

			// Suena el sonido de la meta que se cargo en el inspector
			SingletonManager.Instance.audioManager.Play(winSound,transform.position, false);

			// Activa las particulas de la meta
			for (int i = 0; i < goalParticles.Length; i++){
				goalParticles[i].gameObject.SetActive(true);
			}


		}
	}
}
