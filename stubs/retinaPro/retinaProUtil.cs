// Stand-in for retinaPro (NGUI add-on for retina atlases): retinaProUtil, widget helpers.
using UnityEngine;

public class retinaProUtil
{
	private static readonly retinaProUtil instance = new retinaProUtil();

	public static retinaProUtil sharedInstance
	{
		get { return instance; }
	}

	// Makes every widget under root pixel perfect, inactive ones included.
	public void refreshAllWidgetsPixelPerfect(GameObject root)
	{
		if (root == null)
			return;
		foreach (UIWidget widget in root.GetComponentsInChildren<UIWidget>())
			widget.MakePixelPerfect();
	}
}
