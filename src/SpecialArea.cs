/*
 * Hands this zone's camera offset to the main camera's CamMovement while a collider tagged
 * MainCamera is inside, and clears the special-area flag when it leaves.
 */
using UnityEngine;

public class SpecialArea : MonoBehaviour {

	public Vector3 camPosition;
	public CamMovement mainCam;
	
	// Use this for initialization
	void Start () {
		mainCam = Camera.main.GetComponent<CamMovement>();
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "MainCamera")
		{
			mainCam.NextPosition = camPosition;
			mainCam.SpecialArea = true;
		}
	}	
	
	void OnTriggerExit(Collider other)
	{
		if(other.tag == "MainCamera")
		{
			mainCam.SpecialArea = false;
		}
	}	
	
}
