using UnityEngine;

public class SwipeController : MonoBehaviour
{	
	private float startPos;
	private float endPos;
	
	public int minDist = 200;
	
	// Update is called once per frame
	void Update ()
	{
		CheckTouch();	
	}
	
	/**
	 * Avance y retroceso de swipe horizontal dedo
	 * Setea los valores de la posición inicial de la cámara y la posición final de la misma
	*/
	void CheckTouch()
	{			
		if(SingletonManager.Instance.mainMenu.CanMove)
		{
			if(Input.touchCount == 1)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Began)
			   	{
					startPos = 0;
					endPos = 0;
					startPos = Input.GetTouch(0).position.x;
			   	}
			}
			if(Input.touchCount == 1)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Ended)
			  	{
					endPos = Input.GetTouch(0).position.x;
					if(endPos < startPos && Mathf.Abs(endPos - startPos) > minDist)
					{
						SingletonManager.Instance.mainMenu.PreviusCar();
					}
					else if(endPos > startPos && Mathf.Abs(endPos - startPos) > minDist)
					{
						SingletonManager.Instance.mainMenu.NextCar();
					}
			   	}
			}
			if(Input.touchCount == 0 || Input.touchCount >= 2)
			{
				startPos = 0;
				endPos = 0;
			}
		}
		else
		{
			startPos = 0;
			endPos = 0;
		}
	}
}
