/*
 * Chooses the texture shown by a UITexture from the active device and screen reported by the atlas
 * controller. It can also resize the widget each frame to match the device's pixel size.
 */
using UnityEngine;

public class GUITextureResolution : MonoBehaviour {
	
	public bool calculatePixelSize;
    public Texture2D texIphone960X2;
    public Texture2D texIphone1136X2;
    public Texture2D texIpad;
    public Texture2D texIpadX2;

    private UITexture texture;

    private retinaProRuntimeDevice device;
    private retinaProRuntimeScreen screen;
	
	void Start () {
		
        texture = transform.GetComponent<UITexture>();
		retinaProAtlasController.sharedInstance.getActiveDevice(out device);
		retinaProAtlasController.sharedInstance.getActiveScreen(out screen);
        if (device != null)
        {
            // Unknown device names, and iPhone@2x screens other than 960 or 1136 wide, leave the
            // texture as set in the scene.
            switch (device.name)
            {
                case "iPad@2x":
                    texture.mainTexture = texIpadX2;
                    break;
                case "iPad":
                    texture.mainTexture = texIpad;
                    break;
                case "iPhone@2x":
                    if (screen != null)
                    {
                        if (screen.width == 960)
                        {
                            texture.mainTexture = texIphone960X2;
                        }
                        else
                            if (screen.width == 1136)
                            {
                                texture.mainTexture = texIphone1136X2;
                            }
                    }
                    break;
            }
        }
        else
        {
            // With no active device, the iPad@2x texture is used.
            texture.mainTexture = texIpadX2;
        }
        
		if (calculatePixelSize)
			CalculatePixelSize();
    }
	
	void Update()
	{
		if (calculatePixelSize)
			CalculatePixelSize();
	}
	
	void CalculatePixelSize()
	{
		if (device != null)
		{
			Debug.Log ("Name: " + device.name + "PixelSize: " + device.pixelSize);
		    // Scales by the device pixel size and truncates: a 512 pixel wide texture at pixelSize
		    // 0.5 gives width 256.
		    texture.width = (int) (texture.mainTexture.width * device.pixelSize);
		    texture.height = (int) (texture.mainTexture.height * device.pixelSize);
		}
        int number = 0;
         
		GetDebugNumber (out number);
		print (number);
    }
    
    void GetDebugNumber(out int number)
    {
        number = 10;
    }
}
