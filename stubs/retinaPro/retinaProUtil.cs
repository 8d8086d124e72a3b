// Stand-in for retinaPro (NGUI add-on for retina atlases): retinaProUtil, widget helpers.
using UnityEngine;

public class retinaProUtil
{
	public static readonly retinaProUtil sharedInstance = new retinaProUtil();

	// Makes every widget under root pixel perfect, inactive ones included.
	public void refreshAllWidgetsPixelPerfect(GameObject root)
	{
		foreach (UIWidget widget in root.GetComponentsInChildren<UIWidget>())
			widget.MakePixelPerfect();
	}
}
