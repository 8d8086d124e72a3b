// Stand-in for the NGUI UI library: UILabel, a widget that shows a text.
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = "";
}
