/*
 * Plays the car's sounds: a looping engine clip whose pitch eases toward a target chosen from the
 * car's state, and one-shot clips for hits, explosion, landing and nitro played through the shared
 * audio manager. Start hooks into the level, car and GUI controllers: losing mutes the engine,
 * landing plays the ground clip, and pausing or showing the score stops engine updates until
 * unpause.
 */
using UnityEngine;
using System.Collections;

public class SoundController : MonoBehaviour
{

    bool isActive;

    #region NitroVariables
    // Nitro
    public AudioClip nitroEffect;
	/// <summary>
	/// True while the looping nitro sound exists; it prevents a second loop from starting.
	/// </summary>
	private bool hasNitro = false;
    private AudioSource nitroAudioSource;
	// Explode
	public AudioClip nitroExplode;	
	#endregion

	#region ExplodeCarVariables
	//Sonido de explosion al perder choque con otro objeto
	public AudioClip explodeClip; 
	public float explodeVolume;
	#endregion
	
	#region HitCarVariables
	//Sonido de impacto con otro objeto
	public AudioClip hitClip;
	public float hitVolume;
	#endregion
	
	#region LandingVariables
	//Sonido de aterrizaje de vuelo
	public AudioClip groundClip;
	public float groundVolume;
	#endregion

	#region EngineVariables
	//Instancia clip del motor
	public AudioClip engineClip;
	public float engineVolume;
	AudioSource engineAudioSource;
	
	//Piches del sonido del motor
	public float idlePitch;
	public float accPitch;
	public float reverPitch;
	public float brakePitch;

	public float accPitchSpeed;
	public float idlePitchSpeed;
	public float brakingPitchSpeed;
	public float reversePitchSpeed;
	/// <summary>
	/// Rate at which currTime grows, chosen together with the target pitch.
	/// </summary>
	float pitchSpeed;

	float currentPitch;
	float nextPitch;
	
	float currTime; //Variando de 0 a 1, se usa igual que lerp
	#endregion
	
	#region Generic methods
	
	// Use this for initialization
	void Start () 
	{
        SingletonManager.Instance.soundController = this;

        isActive = true;

        engineAudioSource = SingletonManager.Instance.audioManager.Play(engineClip, transform, engineVolume, true);
		currentPitch = idlePitch;
		nextPitch = idlePitch;

		//Matar si pierde
		LevelController levelController = FindObjectOfType<LevelController>();
		levelController.onLoseGame += DestroySoundEngine;

		//Suscribir a eventos
		CarController carController = GetComponent<CarController>();
		// GetComponent searches only this GameObject, so CarController must be on the same object.
		carController.onLanding += PlayLandingSound;

        GUIController guiController = FindObjectOfType<GUIController>();
        guiController.pauseAction += PauseSound;
        guiController.enableScore += PauseSound;
        guiController.unPauseAction += RestartSound;
    }
	
	// Update is called once per frame
	void Update () 
	{
        // While active, the engine is restarted if it has stopped and its pitch is updated; while
        // paused, it is paused every frame.
        if (isActive)
        {
            if (engineAudioSource != null)
                if (!engineAudioSource.isPlaying)
                    engineAudioSource.Play();

            CheckCarState();
        }
        else
        {
            if (engineAudioSource != null)
                engineAudioSource.Pause();
        }
	}
	
	#endregion
	
	#region Private functions
	
	void CheckCarState()
	{
		// broken falls to the default case, which keeps the previous target pitch and speed.
		switch(SingletonManager.Instance.carController.carState)
		{
            case CarController.currentCarState.outOfControl:
                nextPitch = idlePitch;
                pitchSpeed = idlePitchSpeed;
                break;
            case CarController.currentCarState.idle:
                nextPitch = idlePitch;
                pitchSpeed = idlePitchSpeed;
                break;
            case CarController.currentCarState.accelerate:
                nextPitch = accPitch;
				pitchSpeed = accPitchSpeed;
                break;
            case CarController.currentCarState.braking:
                nextPitch = brakePitch;
				pitchSpeed = brakingPitchSpeed;
				break;
            case CarController.currentCarState.reverse:
                nextPitch = reverPitch;
				pitchSpeed = reversePitchSpeed;
                break;
            default:
                break;
		}
			
		// currTime grows each frame while the pitch is more than 0.01 from its target, and Lerp
		// starts from the already moved pitch, so the approach speeds up. For example, moving from
		// 1 toward 2 with speed 1 at 60 frames per second, the first frame leaves the pitch at 1
		// and sets currTime to about 0.017; the next frame gives about 1.017. Once near the
		// target, currTime resets to 0.
		if(Mathf.Abs(nextPitch - currentPitch) > 0.01f)
		{
			currentPitch = Mathf.Lerp(currentPitch, nextPitch, currTime);
			currTime += Time.deltaTime * pitchSpeed;
		}else{
			currTime = 0;
		}
			
		if(engineAudioSource)
		{
			engineAudioSource.pitch = currentPitch;
		}
	}
	
	void PlayLandingSound()
	{
		if(SingletonManager.Instance.levelController.currentLevelState == LevelController.LevelState.playing){
            SingletonManager.Instance.audioManager.Play(groundClip, transform.position, groundVolume, false);
		}
	}

	/// <summary>
	/// Only mutes the engine; Update can still keep it playing.
	/// </summary>
	void DestroySoundEngine()
	{
		engineAudioSource.volume = 0;
	}
	#endregion
	
	#region Public functions
	public void PlayExplodeCar(){
        SingletonManager.Instance.audioManager.Play(explodeClip, transform.position, explodeVolume, false);
	}
	
	public void PlayHitCar()
	{
        if (isActive)
        {
            SingletonManager.Instance.audioManager.Play(hitClip, transform.position, hitVolume, false);
        }
	}

    /// <summary>
    /// Destruye el sonido de activar el nitro tras duration segundos
    /// </summary>
    /// <param name="duration">Tiempo hasta destruir el sonido del gameObject.</param>
    public void PlayNitroSound(float duration = 0)
    {
        if (duration > 0)
        {
            SingletonManager.Instance.audioManager.Play(nitroExplode, transform.position, false);
            // Stopping by name works because the coroutine is also started by name; the old timer
            // is cancelled before the new one starts.
            StopCoroutine("DestroyNitroSound");
            StartCoroutine("DestroyNitroSound", duration);
        }
        else if (!hasNitro)
        {
            SingletonManager.Instance.audioManager.Play(nitroExplode, transform.position, false);
        }

        if (!hasNitro)
            nitroAudioSource = SingletonManager.Instance.audioManager.Play(nitroEffect, transform.position, true);
        hasNitro = true;
    }

    public IEnumerator DestroyNitroSound(float duration = 0)
    {
        yield return new WaitForSeconds(duration);
        // Destroys the looping source's whole GameObject and clears hasNitro, so the next call
        // starts a new loop.
        DestroyImmediate(nitroAudioSource.gameObject);
        hasNitro = false;
    }

    void RestartSound()
    {
        isActive = true;
    }

    void PauseSound()
    {
        isActive = false;
    }

    #endregion
}
