/*
 * Drives a physics car from state requests: SwitchCarState turns each request into torque commands
 * on the four WheelController instances, or into torque on the body while all wheels are off the
 * ground. FixedUpdate classifies wheel contact every physics step and applies any active nitro
 * impulse, while Update burns fuel on a timer during play. Start must run after the
 * SingletonManager's upgrade controller exists, because it applies upgrades before fuel and wheels
 * take their values from the public fields. The onLanding and onLoseByFuel events report long
 * jumps and running dry, and Explode turns the wheels into loose physics bodies.
 */
using UnityEngine;

public class CarController : MonoBehaviour {
	public delegate void OnLanding ();
	
	/// <summary>
	/// Raised from SetUpWheelsPlace when contact returns after more than timeBeforeLanding seconds
	/// with all four wheels airborne.
	/// </summary>
	public event OnLanding onLanding;
	public event OnLanding onLoseByFuel;
	
	/// <summary>
	/// Read in SetUpWheels to decide which wheels obey torque and brake commands; the other wheels
	/// are marked not working.
	/// </summary>
	public enum wheelDrive{ back, front, four };
	public wheelDrive carWheelDrive;
	
	/// <summary>
	/// flying means no wheel is grounded, grounded means all four are, and other covers partial
	/// contact.
	/// </summary>
	public enum wheelsPlace{ flying, grounded, other };
	public wheelsPlace currentWheelsPlace;
	
	public enum currentCarState{ accelerate, reverse, braking, outOfControl, idle, broken };
	/// <summary>
	/// Set by the state methods; SubtractFuel reads it to pick the fuel interval and
	/// SoundController reads it to pick the engine pitch.
	/// </summary>
	public currentCarState carState = currentCarState.idle;

	public float maxTorqueAccelerate;
	public float maxTorqueDecelerate;
	public float maxTorqueBreak;
	public float torqueOnAir;
    public float suspension;
    public float wheelReturnSpeed;
	public float maxFuel;
	/// <summary>
	/// Counted in whole units: SubtractFuel removes one per interval, and Start fills it to
	/// maxFuel.
	/// </summary>
	float currentFuel;

    /// <summary>
    /// The motor ramp in Accelerate and Reverse reaches full strength after reacTime / reacSpeed
    /// seconds; with the defaults 5 / 1 that takes 5 seconds.
    /// </summary>
    public float reacTimeAccel = 5.0f;
    public float reacTimeBreak = 5.0f;
    public float reacSpeedAccel = 1.0f;
    public float reacSpeedBreak = 1.0f;

	/// <summary>
	/// Seconds between one-unit fuel deductions; the idle interval applies while outOfControl, and
	/// the moving interval applies in every other state.
	/// </summary>
	public float timeSubFuelIdle;
    public float timeSubFuelMoving;
	float lastTimeSubFuel;

    public WheelController BRWheel;
    public WheelController BLWheel;
    public WheelController FRWheel;
    public WheelController FLWheel;

    [HideInInspector]
    public Rigidbody myRB;

    /// <summary>
    /// Ramp factor shared by Accelerate and Reverse; the accelerating and reversing flags record
    /// which ramp it belongs to, so changing direction restarts it from zero.
    /// </summary>
    private float motor;
    private float startingTime;

    private bool accelerating;
    private bool reversing;

	/// <summary>
	/// Minimum seconds with all wheels airborne before regaining contact counts as a landing.
	/// </summary>
	float timeBeforeLanding = 1.0f;
	
	//Checkear si esta flotando por mas de un tiempo para lanzar evento aterrizaje
	
    void Awake()
    {
        // myRB is not assigned until Start, so the Rigidbody is fetched directly here; the centre
        // of mass is moved 0.9 units below the body's origin.
        GetComponent<Rigidbody>().centerOfMass = new Vector3(0, -0.9f, 0);
    }
	
	// Use this for initialization
	void Start () {
		// ApplyUpgrade runs before fuel is filled and the wheels are configured, so both use the
		// public values as they stand after upgrading.
		SingletonManager.Instance.carController = this;
		
		myRB = gameObject.GetComponent<Rigidbody>();
		myRB.velocity = Vector3.zero;

		SingletonManager.Instance.upgradeController.ApplyUpgrade();

		currentFuel = maxFuel;

        SetUpWheels();
	}
	
	// Update is called once per frame
	void Update () {
		SubtractFuel();
	}

    void FixedUpdate()
    {
        // Contact is classified before the nitro check, and both run at the physics rate, so nitro
        // impulses are applied once per physics step and not once per frame.
        SetUpWheelsPlace();
        CheckNitro();
    }
	
	#region
	/// <summary>
	/// On the ground, a drive request against motion faster than 0.5 units per second along world X
	/// becomes braking instead; for example, requesting accelerate at velocity.x -2 brakes. In the
	/// air, accelerate and reverse only spin the body about Z with torqueOnAir. A broken request
	/// explodes the car only while fuel remains, so running dry breaks the car without the
	/// explosion.
	/// </summary>
	public void SwitchCarState(currentCarState newState)
	{
        switch (newState)
        {
            case currentCarState.accelerate:
                if (currentWheelsPlace != wheelsPlace.flying)
                {
                    //Evitar que acelere cuando el coche tiene más de 0.5 de velocidad en dirección opuesta
                    if (myRB.velocity.x >= -0.5)
                        Accelerate();
                    else
                        SwitchCarState(currentCarState.braking);
                }else
                    myRB.AddTorque(new Vector3(0, 0, torqueOnAir), ForceMode.Acceleration);

                break;
            case currentCarState.braking:
                Braking();
                break;
            case currentCarState.reverse:
                if (currentWheelsPlace != wheelsPlace.flying)
                {
                    //Evitar que decelere cuando el coche tiene más de 0.5 de velocidad en dirección opuesta
                    if (myRB.velocity.x <= 0.5)
                        Reverse();
                    else
                        SwitchCarState(currentCarState.braking);
                }else
                    myRB.AddTorque(new Vector3(0, 0, -torqueOnAir), ForceMode.Acceleration);

                break;
            case currentCarState.outOfControl:
                carState = currentCarState.outOfControl;
                break;
            // Idle applies the brakes; carState becomes braking unless it was already idle,
            // because Braking never sets idle itself.
            case currentCarState.idle:
                Braking();
                break;
            case currentCarState.broken:
                carState = currentCarState.broken;
                if (currentFuel != 0)
                    Explode();
                break;
            default:
                break;
        }
	}

    /// <summary>
    /// Releases any brake left from braking, then ramps motor from 0 toward 1 by the time since the
    /// ramp started. For example, with reacSpeedAccel 1 and reacTimeAccel 5, after 2.5 seconds
    /// motor is 0.5 and each working wheel gets -0.5 times its acceleration torque. The ramp
    /// restarts whenever the previous drive call was not Accelerate.
    /// </summary>
    public void Accelerate()
    {
        if (carState == currentCarState.braking)
        {
            BRWheel.Braking(true);
            BLWheel.Braking(true);
            FLWheel.Braking(true);
            FRWheel.Braking(true);
        }
        carState = currentCarState.accelerate;

        if (!accelerating)
        {
            startingTime = Time.time;
            motor = 0;
            accelerating = true;
            reversing = false;
        }

        if (motor < 1)
        {
            float time = (Time.time - startingTime) * reacSpeedAccel;
            float lerp = time / reacTimeAccel;
            motor = Mathf.Lerp(0, 1, lerp);
        }

        // The sign flips after the ramp update, so wheels always receive a value in [-1, 0]; on
        // the next call the negative value is below 1, so the ramp recomputes it as positive
        // before flipping it again.
        motor *= -1;    //Cambio de dirección B)

        BRWheel.Accelerate(motor);
        BLWheel.Accelerate(motor);
        FRWheel.Accelerate(motor);
        FLWheel.Accelerate(motor);
	}

    /// <summary>
    /// Applies full brake and cuts motor torque on every working wheel; the state stays idle if it
    /// was idle.
    /// </summary>
    public void Braking()
    {
        if (carState != currentCarState.idle)
            carState = currentCarState.braking;
        
        BRWheel.Braking(false);
        BLWheel.Braking(false);
        FLWheel.Braking(false);
        FRWheel.Braking(false);
	}

    /// <summary>
    /// Mirrors Accelerate using the reverse ramp settings but passes motor without negating it, so
    /// wheels get values in [0, 1]; once the ramp reaches 1 it is no longer recomputed.
    /// </summary>
    public void Reverse()
    {
        if (carState == currentCarState.braking)
        {
            BRWheel.Braking(true);
            BLWheel.Braking(true);
            FLWheel.Braking(true);
            FRWheel.Braking(true);
        }
        carState = currentCarState.reverse;
        
        if (!reversing)
        {
            startingTime = Time.time;
            motor = 0;
            accelerating = false;
            reversing = true;
        }

        if (motor < 1)
        {
            float time = (Time.time - startingTime) * reacSpeedBreak;
            float lerp = time / reacTimeBreak;
            motor = Mathf.Lerp(0, 1, lerp);
        }

        BRWheel.Reverse(motor);
        BLWheel.Reverse(motor);
        FRWheel.Reverse(motor);
        FLWheel.Reverse(motor);
	}

    /// <summary>
    /// Leaves every working wheel with no brake or motor torque and marks the car outOfControl;
    /// clearing both flags makes the next Accelerate or Reverse restart its ramp from zero.
    /// </summary>
    public void StopingMovement()
    {
        BRWheel.StopingMovement();
        BLWheel.StopingMovement();
        FRWheel.StopingMovement();
        FLWheel.StopingMovement();

        SwitchCarState(currentCarState.outOfControl);

        accelerating = false;
        reversing = false;
	}
	
	//Se ejecuta cada frame para comprobar en qué posición está el coche
	void SetUpWheelsPlace()
	{
		//Están todas las ruedas en el aire
		if(!BRWheel.IsGrounded && !BLWheel.IsGrounded && !FLWheel.IsGrounded && !FRWheel.IsGrounded){
			// airTime is only measured on later airborne steps; the step that enters flying only
			// records the start time.
			if(currentWheelsPlace == wheelsPlace.flying)
				airTime = Time.time - startAirTime;
			else
			{
				currentWheelsPlace = wheelsPlace.flying;
				startAirTime = Time.time;
			}
		}else if(BRWheel.IsGrounded && BLWheel.IsGrounded && FLWheel.IsGrounded && FRWheel.IsGrounded)//Están todas las ruedas el el suelo
		{
			//Aterriza o no? pues eso...
			
			if(currentWheelsPlace == wheelsPlace.flying && airTime > timeBeforeLanding)
			{
				// With the default timeBeforeLanding of 1, touching down after 1.2 seconds fully
				// airborne raises onLanding, but touching down after 0.8 seconds does not.
				onLanding();
			}
			currentWheelsPlace = wheelsPlace.grounded;
			// Resetting airTime here means the next flight is measured from zero.
			airTime = 0;
		}else{	//Están unas si y otras no
			// Partial contact after a long flight also counts as a landing.
			if(currentWheelsPlace == wheelsPlace.flying && airTime > timeBeforeLanding)
			{
				onLanding();
				currentWheelsPlace = wheelsPlace.other;
			}
			currentWheelsPlace = wheelsPlace.other;
			airTime = 0;
		}
	}
	
    /// <summary>
    /// Every wheel gets the same torque limits, return speed and suspension increase, and the drive
    /// mode then decides which wheels act on commands. WheelController gates braking as well as
    /// motor torque on IsWheelWorking, so wheels outside the drive neither push nor brake.
    /// </summary>
    private void SetUpWheels()
    {
        FRWheel.SetUpWheel(maxTorqueAccelerate, maxTorqueDecelerate, maxTorqueBreak, wheelReturnSpeed, suspension);
        FLWheel.SetUpWheel(maxTorqueAccelerate, maxTorqueDecelerate, maxTorqueBreak, wheelReturnSpeed, suspension);
        BRWheel.SetUpWheel(maxTorqueAccelerate, maxTorqueDecelerate, maxTorqueBreak, wheelReturnSpeed, suspension);
        BLWheel.SetUpWheel(maxTorqueAccelerate, maxTorqueDecelerate, maxTorqueBreak, wheelReturnSpeed, suspension);

        switch (carWheelDrive)
        {
            case wheelDrive.four:
                FRWheel.IsWheelWorking = true;
                FLWheel.IsWheelWorking = true;
                BRWheel.IsWheelWorking = true;
                BLWheel.IsWheelWorking = true;
                break;
            case wheelDrive.front:
                FRWheel.IsWheelWorking = true;
                FLWheel.IsWheelWorking = true;
                BRWheel.IsWheelWorking = false;
                BLWheel.IsWheelWorking = false;
                break;
            case wheelDrive.back:
                FRWheel.IsWheelWorking = false;
                FLWheel.IsWheelWorking = false;
                BRWheel.IsWheelWorking = true;
                BLWheel.IsWheelWorking = true;
                break;
            default:
                break;
        }
    }
	
	/// <summary>
	/// Runs only while the level is playing. lastTimeSubFuel starts at 0, so with timeSubFuelMoving
	/// 2 the first unit goes on the first frame after 2 seconds of game time, and then roughly one
	/// unit every 2 seconds.
	/// </summary>
	void SubtractFuel(){
		if(SingletonManager.Instance.levelController.currentLevelState == LevelController.LevelState.playing)
        {
            //Si le quedaba aún combu
            if (currentFuel > 0)
            {
                // si no está haciendo nada o frenando
                if (carState == currentCarState.outOfControl)
                {
                    if (Time.time > lastTimeSubFuel + timeSubFuelIdle)
                    {
                        currentFuel--;
                        lastTimeSubFuel = Time.time;
                    }
                }
                else //en cualquier otro caso (acelerando o frenando)
                {
                    if (Time.time > lastTimeSubFuel + timeSubFuelMoving)
                    {
                        currentFuel--;
                        lastTimeSubFuel = Time.time;
                    }
                }
            }
            //Si se le acabó la gasolina el coche pierde
            else
            {
                // Fires on every frame of play while fuel is not above zero, until the level
                // leaves the playing state.
                onLoseByFuel();
            }
        }
	}
	
	#region NITRO
    /// <summary>
    /// hasNitro, nitroDuration and nitroXForce are shared by ApplyNitro and CheckNitro; airTime and
    /// startAirTime belong to SetUpWheelsPlace.
    /// </summary>
    bool hasNitro;
    float nitroDuration;
    float nitroXForce;
	float airTime;
	float startAirTime;
	
	/// <summary>
	/// The public setter lets other code change fuel directly; SubtractFuel works from whatever
	/// value is left.
	/// </summary>
	public float CurrentFuel{
		get{
			return currentFuel;
		}
		set{
			currentFuel = value;
		}
	}
	
	public bool HasNitro{
		get{
			return hasNitro;
			
		}
	}

    /// <summary>
    /// Aplica al coche una materialización de la fuerza X impulsando el coche
    /// </summary>
    /// <param name="_nitroXForce">Fuerza que impulsa al coche.</param>
    public void ApplyNitro(float _nitroDuration, float _nitroXForce, bool playParticles = true)
    {
        // Stores the end time, not the length: with a duration of 2 at time 10, CheckNitro pushes
        // until time 12. A new call replaces the end time and force of any running boost.
        nitroDuration = _nitroDuration + Time.time;
        nitroXForce = _nitroXForce;
        hasNitro = true;

        if (playParticles)
        {
            SingletonManager.Instance.particleSystemController.EnableNitro(_nitroDuration);
            SingletonManager.Instance.soundController.PlayNitroSound(_nitroDuration);
        }
    }

    /// <summary>
    /// A short burst that sets the end time 0.1 seconds ahead, so repeated calls keep the boost
    /// alive; effects start without a duration.
    /// </summary>
    public void ApplyNitro(float _nitroXForce, bool playParticles = true)
    {
        nitroDuration = Time.time + 0.1f;
        nitroXForce = _nitroXForce;
        hasNitro = true;

        if (playParticles)
        {
            SingletonManager.Instance.particleSystemController.EnableNitro();
            SingletonManager.Instance.soundController.PlayNitroSound();
        }
    }

    /// <summary>
    /// Before the end time, each physics step applies nitroXForce as an impulse along the body's
    /// forward axis, so the total push grows with the number of steps; the flag clears on the first
    /// step at or past the end time.
    /// </summary>
    void CheckNitro()
    {
        if (hasNitro)
        {
            if (Time.time < nitroDuration)
            {
                myRB.AddForce(transform.forward * nitroXForce, ForceMode.Impulse);
            }
            else
                hasNitro = false;
        }
    }
	#endregion
	
	/// <summary>
	/// Releases all Rigidbody constraints and, for each wheel, disables the collider and controller
	/// and detaches it from the car; it then makes the wheel's own rigidbody dynamic with gravity
	/// and enables its sphere collider so the wheel falls loose.
	/// </summary>
	public void Explode(){
		SingletonManager.Instance.particleSystemController.Explode();

		myRB.constraints = RigidbodyConstraints.None;
		FRWheel.wheelColl.enabled = false;
        FLWheel.wheelColl.enabled = false;
        BRWheel.wheelColl.enabled = false;
        BLWheel.wheelColl.enabled = false;
        FRWheel.enabled = false;
        FLWheel.enabled = false;
        BRWheel.enabled = false;
        BLWheel.enabled = false;
        FRWheel.transform.parent = null;
        FLWheel.transform.parent = null;
        BRWheel.transform.parent = null;
        BLWheel.transform.parent = null;

        FRWheel.wheelRigidBody.isKinematic = false;
        FRWheel.wheelRigidBody.useGravity = true;
        FRWheel.wheelMesh.enabled = true;
        FLWheel.wheelRigidBody.isKinematic = false;
        FLWheel.wheelRigidBody.useGravity = true;
        FLWheel.wheelMesh.enabled = true;
        BRWheel.wheelRigidBody.isKinematic = false;
        BRWheel.wheelRigidBody.useGravity = true;
        BRWheel.wheelMesh.enabled = true;
        BLWheel.wheelRigidBody.isKinematic = false;
        BLWheel.wheelRigidBody.useGravity = true;
        BLWheel.wheelMesh.enabled = true;
    }
	#endregion
}
