// Stand-in for the NGUI UI library: UIButton, which tints its widget by state (only the colours are kept).
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public Color defaultColor = Color.white;
	public Color disabledColor = Color.white;
	public Color pressed = Color.white;
	public Color hover = Color.white;
}
