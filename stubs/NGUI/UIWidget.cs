// Stand-in for the NGUI UI library: UIWidget, the base of every drawn widget (nothing is drawn here).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	// NGUI resizes the widget to its source pixels; there are no pixels here, so this does nothing.
	public virtual void MakePixelPerfect()
	{
	}
}
