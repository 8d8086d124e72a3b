// Stand-in for the NGUI UI library: UISprite, a widget that shows an atlas sprite.
using UnityEngine;

public class UISprite : UIWidget
{
}
