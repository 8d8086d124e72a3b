/*
 * Keeps a wheel's visible transform matched to its WheelCollider and passes torque commands on to
 * the collider. Each frame the wheel spins by the collider's rpm and is placed on ground found by
 * a downward raycast; with no ground, it glides in FixedUpdate to full suspension extension and
 * then stays there. IsGrounded is cached from the collider each physics step, and IsWheelWorking
 * gates every torque command.
 */
using UnityEngine;

public class WheelController : MonoBehaviour {

    public WheelCollider wheelColl;

    float maxTorqueAcc;
    float maxTorqueDec;
    float maxTorqueBrake;
    float wheelReturnSpeed;

    private bool isWorking = true;

    private bool isGrounded;

    private bool isPlacing;
    private bool isPlaced;
    private Vector3 finalPosition;
    private float totalDistance;
    private float startTime;

    [HideInInspector]
    public Rigidbody wheelRigidBody;
    [HideInInspector]
    public SphereCollider wheelMesh;

    void Start()
    {
        GetWheelComponents();
    }

    void FixedUpdate()
    {
        // The glide lerps from the current position rather than the start, with a growing
        // fraction, so it eases in and then snaps into place once within 0.1 units.
        if (isPlacing)
        {
            if (Vector3.Distance(transform.position, finalPosition) > 0.1f)
            {
                float distCovered = (Time.time - startTime) * wheelReturnSpeed;
                float fracJourney = distCovered / totalDistance;
                transform.position = Vector3.Lerp(transform.position, finalPosition, fracJourney);
            }
            else
            {
                isPlacing = false;
                transform.position = finalPosition;
                isPlaced = true;
            }
        }

        isGrounded = wheelColl.isGrounded;
    }

    void Update()
    {
        // rpm / 60 gives turns per second, and times 360 gives degrees per second; at 60 rpm and
        // 0.02 seconds per frame the wheel turns 7.2 degrees.
        transform.Rotate(wheelColl.rpm / 60 * 360 * Time.deltaTime, 0, 0);
        WheelPosition();
    }
    
    void WheelPosition()
    {
        RaycastHit hit = new RaycastHit();
        Vector3 wheelPos = Vector3.zero;
        // Mask 1 selects layer 0 only.
        int layerMask = 1;

        if (Physics.Raycast(wheelColl.transform.position, -wheelColl.transform.up, out hit, 
            wheelColl.radius + wheelColl.suspensionDistance, layerMask)){
            
            isPlacing = false;
            isPlaced = false;

            // With ground found, the wheel centre sits one radius above the hit point and any
            // glide is cancelled.
            wheelPos = hit.point + wheelColl.transform.up * wheelColl.radius;
            transform.position = wheelPos;
        }
        else
        {
            // With no ground, the target is the collider position lowered by the full suspension
            // distance. A glide starts once, and after it finishes the wheel is pinned to the
            // target each frame until ground returns.
            finalPosition = wheelColl.transform.position - wheelColl.transform.up * wheelColl.suspensionDistance;
            
            if(!isPlacing && !isPlaced)
            {
                isPlacing = true;
                startTime = Time.time;
                totalDistance = Vector3.Distance(wheelColl.transform.position, finalPosition);
            }else if(!isPlacing && isPlaced)
            {
                transform.position = finalPosition;
            }
        }
    }

    #region PropiedadesPrivadas
    public bool IsWheelWorking
    {
        get
        {
            return isWorking;
        }
        set
        {
            isWorking = value;
        }
    }

    public bool IsGrounded
    {
        get
        {
            return isGrounded;
        }
    }
    #endregion

    public void SetUpWheel(float _maxTorqueAcc, float _maxTorqueDecc, float _maxTorqueBrake, float _wheelReturnSpeed, float _suspension)
    {
        maxTorqueAcc = _maxTorqueAcc;
        maxTorqueDec = _maxTorqueDecc;
        maxTorqueBrake = _maxTorqueBrake;
        wheelReturnSpeed = _wheelReturnSpeed;

        // Adds to the collider's suspension distance instead of replacing it, so each call
        // increases it again.
        wheelColl.suspensionDistance += _suspension;
        
    }

    public void Accelerate(float motor)
    {
        if (isWorking)
        {
            wheelColl.motorTorque = maxTorqueAcc * motor;
        }
    }

    /// <summary>
    /// false applies full brake and cuts motor torque; true only releases the brake and leaves
    /// motor torque as it was.
    /// </summary>
    public void Braking(bool finishing)
    {
        if (isWorking)
        {
            if (!finishing)
            {
                wheelColl.brakeTorque = maxTorqueBrake;
                wheelColl.motorTorque = 0;
            }
            else
            {
                wheelColl.brakeTorque = 0;
            }
        }
    }

    public void Reverse(float motor)
    {
        if (isWorking)
        {
            wheelColl.motorTorque = maxTorqueDec * motor;
        }
    }

    public void StopingMovement()
    {
        if (isWorking)
        {
            wheelColl.brakeTorque = 0;
            wheelColl.motorTorque = 0;
        }
    }

    void GetWheelComponents()
    {
        // GetComponentInChildren also checks this object itself; a missing part only logs a
        // warning and leaves the field unassigned.
        Rigidbody r = GetComponentInChildren<Rigidbody>();
        if (r != null)
            wheelRigidBody = r;
        else
            Debug.LogWarning("La rueda necesita un RigidBody");

        SphereCollider sp = GetComponentInChildren<SphereCollider>();
        if (sp != null)
            wheelMesh = sp;
        else
            Debug.LogWarning("La rueda necesita un Collider");
    }
}
