// Stand-in for retinaPro (NGUI add-on for retina atlases): retinaProRuntimeScreen, one screen size of a device (landscape).
public class retinaProRuntimeScreen
{
	public int width;
}
