/*
 * Scrolls every cloud along world x at speed units per second, and once a cloud comes within
 * cloudsOffset of finishPoint on x it snaps back to initPoint's x, keeping y and z.
 */
using UnityEngine;

public class CloudsManager : MonoBehaviour
{
	public float speed;
	public Transform[] clouds;
	public Transform initPoint;
	public Transform finishPoint;
	public int cloudsOffset = 5;
	
	// Use this for initialization
	void Start ()
	{
		// With negative speed the two points swap roles, so clouds reset to the point that was set
		// as finishPoint.
		if(speed < 0)
		{
			Transform backup = initPoint;
			initPoint = finishPoint;
			finishPoint = backup;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		for(int i = 0; i < clouds.Length; i++)
		{
			if(Mathf.Abs(finishPoint.position.x - clouds[i].position.x) > cloudsOffset)
			{
				clouds[i].Translate(new Vector3(speed*Time.deltaTime, 0, 0), Space.World);
			}
			else if(Mathf.Abs(finishPoint.position.x - clouds[i].position.x) < cloudsOffset)
			{
				clouds[i].position = new Vector3(initPoint.position.x, clouds[i].position.y, clouds[i].position.z);
			}
		}
	}
}
