/*
 * Moves the object back and forth between two points, easing toward the current target and
 * swapping targets when it is within 0.5 units; ExecuteInEditMode makes it run in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Elevator : MonoBehaviour {

	public float speed;
	
	public Transform startPoint;
	public Transform finishPoint;
	Transform nextPoint;
	
	float startTime;
	float totalDistance;

	void Start () {
		nextPoint = startPoint;
		ChangePoint();
	}

	void Update () {
		
		if (Vector3.Distance (transform.position, nextPoint.position) > 0.5f) {
			
			// Progress grows with the time since the last swap relative to that leg's length and
			// is scaled again by deltaTime in the Lerp, so motion speeds up over each leg.
			float timeModified = ((Time.time - startTime) * speed);
			float pregress = timeModified / totalDistance;
			
			transform.position = Vector3.Lerp (transform.position, nextPoint.position , pregress * Time.deltaTime);
		}else{
			ChangePoint();
		}

	}
	
	void ChangePoint () {
		// Start sets nextPoint to startPoint, so the first call here heads to finishPoint.
		if (nextPoint == startPoint) {
			nextPoint = finishPoint;
		}else{
			nextPoint = startPoint;
		}
		
		startTime = Time.time;
		totalDistance = Vector3.Distance(transform.position , nextPoint.position);
	}
}
