/*
 * Disables every engine AudioSource, then restarts the TweenVolume on the source at indexCar from
 * its beginning; the yaw clip plays through the shared audio manager.
 */
using UnityEngine;

public class MainMenuSoundController : MonoBehaviour
{
	public AudioClip yawSound;
	public AudioSource[] engineSources;
	
	public void ChangeCarEngineSound(int indexCar)
	{
		for(int i = 0; i < engineSources.Length; i++)
		{
			engineSources[i].enabled = false;
		}
		
		TweenVolume tempTV = engineSources[indexCar].GetComponent<TweenVolume>();
		tempTV.ResetToBeginning();
		tempTV.PlayForward();
		
	}
	
	public void PlayYawSound()
	{
		SingletonManager.Instance.audioManager.Play(yawSound, Vector3.zero, false); //sound
	}
}
