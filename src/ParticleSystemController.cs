/*
 * Drives the car's particle effects. Wheel particles follow the car's X velocity each frame, nitro
 * sparks and smoke start on demand and stop on timers, and explosion and hit bursts play when
 * requested. It reads the car through SingletonManager, so the car controller must be registered
 * before this component's first Update.
 */
using UnityEngine;
using System.Collections;

public class ParticleSystemController : MonoBehaviour {

    public ParticleSystem[] wheelsParticles;

    public float velMinParticle;

    public ParticleSystem[] nitroSparks;
    public ParticleSystem[] nitroSmoke;

    public ParticleSystem explodeParticles;
    
    void Start()
    {
        SingletonManager.Instance.particleSystemController = this;
    }
	
	// Update is called once per frame
	void Update () {
        // Emission is on only while grounded and while X speed exceeds velMinParticle. When moving
        // toward positive X the emitters face opposite this object's forward axis, and when moving
        // toward negative X they face along it.
        if (SingletonManager.Instance.carController.myRB.velocity.x > velMinParticle &&
            SingletonManager.Instance.carController.currentWheelsPlace == CarController.wheelsPlace.grounded)
        {
            for (int i = 0; i < wheelsParticles.Length; i++)
            {
                wheelsParticles[i].transform.rotation = Quaternion.LookRotation(-transform.forward);
                wheelsParticles[i].enableEmission = true;
            }
        }
        else if (SingletonManager.Instance.carController.myRB.velocity.x < -velMinParticle &&
            SingletonManager.Instance.carController.currentWheelsPlace == CarController.wheelsPlace.grounded)
        {
            for (int i = 0; i < wheelsParticles.Length; i++)
            {
                wheelsParticles[i].transform.rotation = Quaternion.LookRotation(transform.forward);
                wheelsParticles[i].enableEmission = true;
            }
        }
        else
        {
            for (int i = 0; i < wheelsParticles.Length; i++)
            {
                wheelsParticles[i].enableEmission = false;
            }
        }
	}

    /// <summary>
    /// A positive duration first clears any running effects so they restart. The first smoke
    /// emitter decides whether effects are already on, so both arrays need at least one element.
    /// Sparks stop after their own duration; smoke stops after duration only when it is positive,
    /// and otherwise stays on until DisableNitroSmoke is called.
    /// </summary>
    public void EnableNitro(float duration = 0)
    {
        if (duration > 0)
        {
            DisableNitroSparks();
            DisableNitroSmoke();
        }

        if (nitroSmoke[0].enableEmission == false)
        {
            for (int i = 0; i < nitroSparks.Length; i++)
            {
                nitroSparks[i].gameObject.SetActive(true);
            }
            for (int i = 0; i < nitroSmoke.Length; i++)
            {
                nitroSmoke[i].enableEmission = true;
            }

            Invoke("DisableNitroSparks", nitroSparks[0].duration);

            if (duration > 0)
            {
                Invoke("DisableNitroSmoke", duration);
            }
        }
    }


    void DisableNitroSparks()
    {
        for (int i = 0; i < nitroSparks.Length; i++)
        {
            nitroSparks[i].Stop();
            nitroSparks[i].gameObject.SetActive(false);
        }
    }

    public void DisableNitroSmoke()
    {
        for (int i = 0; i < nitroSmoke.Length; i++)
            nitroSmoke[i].enableEmission = false;
    }

    public void Explode()
    {
        explodeParticles.Play();
    }

    public void PlayHitParticleSystem(ParticleSystem ps)
    {
        ps.gameObject.SetActive(true);
        StartCoroutine(StopParticleSystem(ps));
    }

    /// <summary>
    /// Deactivates the object once the system's configured duration has passed.
    /// </summary>
    IEnumerator StopParticleSystem(ParticleSystem ps)
    {
        yield return new WaitForSeconds(ps.duration);
        ps.gameObject.SetActive(false);
    }
}
