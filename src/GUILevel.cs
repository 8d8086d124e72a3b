//Script POCO que almacena los elementos de UI que deben ser actualizados en la escena del mapa, en la zona superior derecha

using UnityEngine;

[System.Serializable]
public class GUILevel
{
	public UISprite levelButton;
	public GameObject padlock;
	public GameObject leftStar_Gold;
	public GameObject leftStar_Empty;
	public GameObject centerStar_Gold;
	public GameObject centerStar_Empty;
	public GameObject rightStar_Gold;
	public GameObject rightStar_Empty;
}
