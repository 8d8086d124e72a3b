/*
 * Keeps the camera at an offset from the car and eases that offset between preset positions as the
 * car's state changes or as the camera enters a special area. Update first picks the camera state
 * from the specialArea flag, resetting the lerp start time and start offset on each change. Action
 * then eases currentPos toward the target offset. LateUpdate adds currentPos to the car position
 * and moves a focus point the camera can look at. The lerp factor is elapsed time over
 * lerpDuration, clamped by Vector3.Lerp, so each transition completes after lerpDuration seconds.
 */
using UnityEngine;

public class CamMovement : MonoBehaviour
{
	#region Camera variables
	
	public Transform carTransform;
	
	Vector3 currentPos;
	Vector3 lastPosition;
	
	public Vector3 idlePos;
	public Vector3 accePos;
	public Vector3 reversePos;
	
	public float lerpDuration;
	float lerpInitTime;
	public camState currentCamState;
	public camState previousCamState;
	Vector3 nextPosition;
	CarController.currentCarState previousCarState;
	/// <summary>
	/// Set from the SpecialArea trigger through the SpecialArea property; Next reads it each frame.
	/// </summary>
	bool specialArea = false;
	public Transform specialAreaActivator;
	
	public enum camState{
		normal,
		specialArea,
		finishGame
	};
	#endregion
	
	#region Camera focus
	[Range(0.0f,20.0f)] public float cameraFocusSpeed = 4;
	
	Vector3 nextCamFocPos;
	public Transform cameraFocusParent;
	public Transform cameraFocus;
	public Transform idleCamFocTr;
	public Transform acceCamFocTr;
	public Transform reverseCamFocTr;
	
	public bool lookAtCar = false;
	#endregion
	
	void Start()
	{
		carTransform = SingletonManager.Instance.carController.GetComponent<Transform>();
		
		currentPos = idlePos;

		//Put the camera look at the car, setting a child and moving it to a center position and after add an offset!
		cameraFocusParent.SetParent(carTransform);
		// The focus parent now follows the car at a fixed local offset of (3, 4, 2).
		cameraFocusParent.localPosition = Vector3.zero + new Vector3(3.0f, 4.0f, 2.0f);
		specialAreaActivator.gameObject.SetActive(true);
	}
	
	void LateUpdate()
	{
		// During a lost game the camera stops following and stays where it was.
		if(SingletonManager.Instance.levelController.currentLevelState != LevelController.LevelState.loseGame)
		{
			this.transform.position = new Vector3(carTransform.position.x + currentPos.x, carTransform.position.y + currentPos.y, carTransform.position.z + currentPos.z);

			MoveCameraFocus();
		}
	}
	
	void Update()
	{
		currentCamState = Next();
		Action();
	}
	//To change a current camera state in the current position!
	private camState Next()
	{
		if(specialArea)
		{
			if(previousCamState != camState.specialArea)
			{
				lerpInitTime = Time.time;
				lastPosition = currentPos;
			}
			
			return camState.specialArea;
		}
		else
		{
			// Leaving a special area restarts the lerp from the current offset. previousCarState
			// is unchanged, so Action eases straight back to the offset for the car's current
			// state.
			if(previousCamState != camState.normal)
			{
				lerpInitTime = Time.time;
				lastPosition = currentPos;
				return camState.normal;
			}
			else return camState.normal;
		}
	}
	void Action()
	{
		switch(currentCamState)
		{
		case camState.normal:
			
			if(SingletonManager.Instance.carController.carState == CarController.currentCarState.accelerate)
			{
				// The first frame in a new car state only records the start time and offset; later
				// frames lerp. With lerpDuration 2, one second in gives the midpoint between
				// lastPosition and accePos.
				if(previousCarState == CarController.currentCarState.accelerate)
				{
					float timeSinceStarted = Time.time - lerpInitTime;
					float percentageComplete = timeSinceStarted / lerpDuration;
					currentPos = Vector3.Lerp(lastPosition, accePos, percentageComplete);
				}
				else
				{
					previousCarState = CarController.currentCarState.accelerate;
					lerpInitTime = Time.time;
					lastPosition = currentPos;
				}
			}
			else if(SingletonManager.Instance.carController.carState == CarController.currentCarState.reverse)
			{
				if(previousCarState == CarController.currentCarState.reverse)
				{
					float timeSinceStarted = Time.time - lerpInitTime;
					float percentageComplete = timeSinceStarted / lerpDuration;
					currentPos = Vector3.Lerp (lastPosition, reversePos, percentageComplete);
				}
				else
				{
					previousCarState = CarController.currentCarState.reverse;
					lerpInitTime = Time.time;
					lastPosition = currentPos;
				}
			}
			else if(SingletonManager.Instance.carController.carState == CarController.currentCarState.outOfControl ||
			        SingletonManager.Instance.carController.carState == CarController.currentCarState.braking)
			{
				// Braking and out-of-control share one record and both ease back to idlePos. An
				// idle car matches no branch, so currentPos keeps its last value.
				if(previousCarState == CarController.currentCarState.outOfControl)
				{
					float timeSinceStarted = Time.time - lerpInitTime;
					float percentageComplete = timeSinceStarted / lerpDuration;
					currentPos = Vector3.Lerp (lastPosition, idlePos, percentageComplete);
				}
				else
				{
					previousCarState = CarController.currentCarState.outOfControl;
					lerpInitTime = Time.time;
					lastPosition = currentPos;
				}
			}
			
			
		break;	
		
		case camState.specialArea:
			float timeSinceStartedSA = Time.time - lerpInitTime;
			float percentageCompleteSA = timeSinceStartedSA / lerpDuration;
			currentPos = Vector3.Lerp (lastPosition, nextPosition, percentageCompleteSA);
		break;	
		}
		
		previousCamState = currentCamState;
	}
	
	void MoveCameraFocus()
	{
		// Braking matches no case, so the focus keeps heading toward its previous target.
		switch(SingletonManager.Instance.carController.carState)
		{
			case CarController.currentCarState.accelerate:
				nextCamFocPos = acceCamFocTr.localPosition;
				break;
			case CarController.currentCarState.outOfControl:
				nextCamFocPos = idleCamFocTr.localPosition;
				break;
			case CarController.currentCarState.idle:
				nextCamFocPos = idleCamFocTr.localPosition;
				break;
			case CarController.currentCarState.reverse:
				nextCamFocPos = reverseCamFocTr.localPosition;
				break;
		}	
		
		//Move the focus towards the next focus position
			Vector3 direction = nextCamFocPos-cameraFocus.localPosition;
		
		// Moves at cameraFocusSpeed units per second in local x and y, forces z to 0, and stops
		// once within 0.1 units of the target.
		if(direction.magnitude > 0.1f )
		{
			direction = direction.normalized;
			cameraFocus.localPosition = new Vector3(cameraFocus.localPosition.x + direction.x * (Time.deltaTime*cameraFocusSpeed), cameraFocus.localPosition.y + direction.y * (Time.deltaTime*cameraFocusSpeed), 0);
		}
		if(lookAtCar)
		{
			// Aims at the focus point's horizontal position but at the focus parent's height.
			Vector3 dir = new Vector3(cameraFocus.position.x, cameraFocusParent.position.y, cameraFocus.position.z);
			this.transform.LookAt(dir);
		}
	}
	
	public bool SpecialArea
	{
		get{return specialArea;}
		set{
			specialArea = value;
		}
	}
	
	public Vector3 NextPosition
	{
		get{return nextPosition;}
		set{nextPosition = value;}
	}
}
