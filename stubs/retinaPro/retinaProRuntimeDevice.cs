// Stand-in for retinaPro (NGUI add-on for retina atlases): retinaProRuntimeDevice, a device entry of the atlas set-up.
public class retinaProRuntimeDevice
{
	public string name;
	public float pixelSize;
}
