/*
 * Plays one-off sound clips on temporary objects and controls one persistent music source, fading
 * it in or out with coroutines. A single mute flag records whether music was last stopped or
 * paused. StopMusic and PauseMusic act only when it is clear, and every call that changes it first
 * stops any running fade, so two fades never drive the volume at once. Fading out and the instant
 * stop or pause also set the global AudioListener volume to 0, which silences every sound in the
 * scene, and starting music sets it back to 1.
 */
using UnityEngine;
using System.Collections;

public class AudioManager : MonoBehaviour
{
	public AudioSource sourceMusic;
	/// <summary>
	/// Target music volume: Awake applies it at once and fadeIn ramps up to it, so with the default
	/// 0 the music stays silent until it is raised.
	/// </summary>
	public float sourceMusicVolume = 0;
	bool sourceMusicBegan;
	bool mute;

	
    [Range(0,10)]
	public float fadeOutTotalTime = 0.5f;
    [Range(0,10)]
	public float fadeInTotalTime = 3;
    /// <summary>
    /// Time added per frame to a fade while Time.timeScale is 0, when Time.deltaTime would add
    /// nothing; at 0.02 a 3 second fade-in takes 150 frames.
    /// </summary>
    [Range(0,10)]
    public float manualGainTTime = 0.02f;

    void Awake()
	{
		if(sourceMusic == null) //if there is not a source yet!
		{
			sourceMusic = GetComponent<AudioSource>(); //could be missed!
		}
		sourceMusic.volume = sourceMusicVolume;
	}
	
	// Use this for initialization
	void Start ()
	{		
		SingletonManager.Instance.audioManager = this;
		// Keeps this object and its music source alive across scene loads, so the registration
		// made just above stays valid.
		DontDestroyOnLoad(this.gameObject);
	}

	//Spawn one AudioClip at a point and depends of an source
	public AudioSource Play(AudioClip clip, Transform emitter, bool loop = false) {
		return Play (clip, emitter, 1.0F, 1.0F, loop);
	}
	public AudioSource Play(AudioClip clip, Transform emitter, float volume, bool loop = false) {
		return Play (clip, emitter, volume, 1.0F, loop);
	}
	/// <summary>
	/// The temporary object is parented to the emitter, so the sound follows it. A non-looping
	/// object is destroyed after clip.length / pitch, the time the clip plays at that pitch. A
	/// looping one stays until the caller destroys the returned source.
	/// </summary>
	public AudioSource Play(AudioClip clip, Transform emitter, float volume, float pitch, bool loop = false) {
		//Create an empty game object
		GameObject go = new GameObject ("Audio: " + clip.name);
		go.transform.position = emitter.position;
		go.transform.parent = emitter;
		
		//Create the source
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		
		if (loop) {
			source.loop = loop;
		} else {
			Destroy (go, clip.length / pitch);
		}
		source.Play ();
		return source;
	}
	
	//Spawn one AudioClip at a point
	public AudioSource Play(AudioClip clip, Vector3 point, bool loop = false) {
		return Play (clip, point, 1.0F, 1.0F, loop);
	}
	public AudioSource Play(AudioClip clip, Vector3 point, float volume, bool loop = false) {
		return Play (clip, point, volume, 1.0F, loop);
	}
	/// <summary>
	/// Same as the emitter version, but the object stays at a fixed world position and is not
	/// parented, so it does not follow anything.
	/// </summary>
	public AudioSource Play(AudioClip clip, Vector3 point, float volume, float pitch, bool loop = false) {
		//Create an empty game object
		GameObject go = new GameObject ("Audio: " + clip.name);
		go.transform.position = point;
		
		//Create the source
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		
		if (loop) {
			source.loop = loop;
		} else {
			Destroy (go, clip.length / pitch);
		}
		source.Play ();
		return source;
	}
	
	private void DisableAudioListener()
	{
		// AudioListener.volume is static and scales every AudioSource in the scene, including the
		// clips spawned by Play.
		AudioListener.volume = 0;
	}
	
	private void EnableAudioListener()
	{
		AudioListener.volume = 1;
	}
	
	public void SceneNeedsMute()
	{		
		// Reapplies silence only while music is muted; it never turns sound back on.
		if(mute)
		{
			DisableAudioListener();
		}
	}
	
	public void StopMusic(bool instant = false)
	{
		// Ignored when already muted, so a second stop or pause during a fade-out does not restart
		// it.
		if(!mute)
		{
			mute = true;
			StopAllCoroutines();
			if(instant)
			{
				DisableAudioListener();
				sourceMusic.Stop();
			}
			else
			{
				// true makes fadeOut finish with Stop; PauseMusic passes false so it finishes with
				// Pause.
				StartCoroutine( fadeOut(sourceMusic, true) );
			}
		}
	}

    public void PauseMusic(bool instant = false) 
    {
        if (!mute)
        {
            mute = true;
            StopAllCoroutines();
            if (instant)
            {
                DisableAudioListener();
                sourceMusic.Pause();
            }
            else
            {
                StartCoroutine(fadeOut(sourceMusic, false));
            }
        }
    }

	public void PlayMusic(bool instant = false)
	{
		// Both mute states clear the flag and start music the same way; the instant path sets the
		// target volume at once with no ramp.
		if(mute)
		{
			mute = false;
			StopAllCoroutines();
			if(instant)
			{
				EnableAudioListener();
				sourceMusic.volume = sourceMusicVolume;
				sourceMusic.Play();				
			}
			else
			{
				StartCoroutine( fadeIn(sourceMusic) );	
			}
			
		}
		else //Play it
		{
			mute = false;
			StopAllCoroutines();
			if(instant)
			{
				EnableAudioListener();
				sourceMusic.volume = sourceMusicVolume;
				sourceMusic.Play();				
			}
			else
			{
				StartCoroutine( fadeIn(sourceMusic) );	
			}
		}
	}
	
	IEnumerator fadeIn(AudioSource audioSource)
	{
		float currentTransitionTime = 0;
		bool finished = false;
		
		// Read once at the start, so changing sourceMusicVolume mid-fade does not change this
		// fade's target.
		float finalVolume = sourceMusicVolume;
		
		audioSource.volume = 0;
		
		audioSource.Play();
		EnableAudioListener();
		
		while(!finished)
		{
			// Linear ramp: with fadeInTotalTime 3 and 1.5 s elapsed, the volume is 0.5 ×
			// sourceMusicVolume.
			float currentTimeEvaluate = currentTransitionTime/fadeInTotalTime;
			if( currentTimeEvaluate >= 1.0f)
			{
				finished = true;
				audioSource.volume = finalVolume;
			}
			else
			{
				audioSource.volume = (currentTimeEvaluate)*finalVolume;
	            if (Time.timeScale == 0)
	                currentTransitionTime += manualGainTTime;
	            else
					currentTransitionTime += Time.deltaTime;
				yield return 0;	
			}
		}
	}

	IEnumerator fadeOut(AudioSource audioSource, bool stopIt)
	{
		float currentTransitionTime = 0;
		bool finished = false;
		
		// Starts from whatever volume the source has now, so a fade-out that interrupts a fade-in
		// continues down from the partial level.
		float InitialVolume = audioSource.volume;
		
		while(!finished)
		{
			float currentTimeEvaluate = currentTransitionTime/fadeOutTotalTime;
			if( currentTimeEvaluate >= 1.0f)
			{
				finished = true;
				audioSource.volume = 0;
                if (stopIt)
                    audioSource.Stop();
                else
                    audioSource.Pause();
                DisableAudioListener();
			}
			else
			{
				audioSource.volume = InitialVolume - (currentTimeEvaluate)*InitialVolume;
                if (Time.timeScale == 0)
                    currentTransitionTime += manualGainTTime;
                else
                    currentTransitionTime += Time.deltaTime;
				yield return 0;
			}
		}
	}

	public bool SwitchOnOffMusic(bool stopIt, bool instant)
	{
		// Returns true only when it starts music (muted and not asked to stop); otherwise it stops
		// or pauses and returns false. When already muted and stopIt is true, StopMusic ignores
		// the call, so the source stays as it was.
		if( mute && !stopIt)
		{
			PlayMusic(instant);
			return true;
		}
		else
		{
            if (stopIt)
                StopMusic(instant);
            else
                PauseMusic(instant);
			return false;
		}
	}
	
	public void SwitchSoundSprites(GameObject spriteOn, GameObject spriteOff)
	{		
		// Shows spriteOff while muted and spriteOn otherwise.
		if(mute)
		{
			spriteOn.SetActive(false);
			spriteOff.SetActive(true);
		}
		else
		{	
			spriteOn.SetActive(true);	
			spriteOff.SetActive(false);
		}
		
	}
	
	public bool SourceMusicBegan {
		get { return sourceMusicBegan; }
		set {
			sourceMusicBegan = value;
		}
	}
	
	public bool AudioMute {
		get { return mute;	}
	}
	
}
