// Stand-in for the NGUI UI library: UITexture, a widget that shows a whole texture.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public int width;
	public int height;
}
