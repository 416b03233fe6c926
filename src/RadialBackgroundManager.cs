using UnityEngine;
using UnityEngine.UI;

public class RadialBackgroundManager : MonoBehaviour
{
    private Texture2D mask;
    private float maskThreshold = 2.0f;
    public float d;

	public int r = 44;
	public int g = 65;
	public int b = 78;

	/// <summary>
	/// Field initialisers read Screen size at construction; inspector values replace them.
	/// </summary>
	public int width = Screen.width; // Use the width of screen as default
	public int height = Screen.height; // Use the height of screen as default
    
    public int mwidth = Screen.width;   // Use the width of screen as default
    public int mheight = Screen.height;  // Use the height of screen as default

    void Start()
    {
        mask = new Texture2D(width, height, TextureFormat.RGBA32, true);
        Vector2 maskCentre = new Vector2((float)(mwidth * 0.5), (float)(mheight * 0.5));
        GetComponent<Image>().material.mainTexture = mask;

        for (int y = 0; y < mask.height; ++y)
        {
            for (int x = 0; x < mask.width; ++x)
            {
                float distance = Vector2.Distance(maskCentre, new Vector2(x, y));
                float val = 1.0f;
                // Alpha falls linearly with distance from the centre and drops to 0 once below the
                // threshold d.
                if (1 - (distance / width) >= d)
                {
                    val = 1 - (distance / width);
                }
                else
                {
                    val = 0.0f;
                }
                // Color expects 0 to 1 channels, so the 0..255 values are scaled down.
                Color col = new Color(r / 255f, g / 255f, b / 255f, val);

                mask.SetPixel(x, y, col);
            }
        }
        mask.Apply();
    }
}
