using UnityEngine;

public class TouchController : MonoBehaviour
{
	public Camera rayCamera;
	private Collider rayCollider;
	private Ray ray;
	private RaycastHit hit;
	
	// Update is called once per frame
	void Update ()
	{
		CheckTouch();	
	}
	
	/**
	 * Si no está sobre alguna opcion UI en la escena entonces evalúa la presión en dos
	 * partes de la pantalla, con objeto de manipular la dirección de la cámara según 
	 * el toque del usuario
	*/
	void CheckTouch()
	{
		ray = rayCamera.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y));
		if(Physics.Raycast(ray.origin, ray.direction * 10, out hit))
		{
			rayCollider = hit.collider;
		}
		else
		{
			rayCollider = null;
		}
		
		if(SingletonManager.Instance.mainMenu.CanMove && rayCollider == null)
		{
			if(Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetMouseButtonDown(0))
			{
				if(Input.mousePosition.x > 0 && Input.mousePosition.x < Screen.width/2)
				{
					SingletonManager.Instance.mainMenu.NextCar();
				}else if(Input.mousePosition.x > Screen.width/2 && Input.mousePosition.x < Screen.width)
				{
					SingletonManager.Instance.mainMenu.PreviusCar();
				}
			}
		}
	}
}
