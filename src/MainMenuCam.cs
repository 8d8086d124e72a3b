using UnityEngine;

public class MainMenuCam : MonoBehaviour
{
		public Transform[] cameraPositions;
		
		// Use this for initialization
		void Start ()
		{
				transform.position = cameraPositions[0].position;
		}
}
