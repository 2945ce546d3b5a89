/*
 * Each frame, copies a source texture, draws red lines across it at the edges of a UV rectangle
 * and puts the copy on a renderer's material; TextureBoundsPixel turns the 0..1 bounds into pixel
 * indices.
 */
using UnityEngine;

public class TextureTest : MonoBehaviour {

	public Renderer r1;
	public Texture2D TTexture;
	public TextureBoundsUV TBounds;

	private Texture2D tex;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Destroying last frame's copy first keeps only one copy alive at a time.
		if (tex!=null)
			Destroy (tex);
		tex = Instantiate(TTexture) as Texture2D;
		Color[] pixels = tex.GetPixels(0,0,tex.width,tex.height);
		Color color = new Color(1,0,0,1);
		TextureBoundsPixel bounds = new TextureBoundsPixel(TBounds, tex);

		// The first two lines are vertical at the X bounds over the full height; the next two are
		// horizontal at the Y bounds.
		TextureUtils.DrawLine(pixels, tex.width, bounds.XMin, 0, bounds.XMin, tex.height-1, color);
		TextureUtils.DrawLine(pixels, tex.width, bounds.XMax, 0, bounds.XMax, tex.height-1, color);
		TextureUtils.DrawLine(pixels, tex.width, 0, bounds.YMin, tex.width-1, bounds.YMin, color);
		TextureUtils.DrawLine(pixels, tex.width, 0, bounds.YMax, tex.width-1, bounds.YMax, color);
		tex.SetPixels (pixels);
		// The edited pixels only reach the renderer after Apply uploads them.
		tex.Apply();
		r1.material.mainTexture = tex;
	}
}

[System.Serializable]
public class TextureBoundsUV{
	public float XMin;
	public float XMax;
	public float YMin;
	public float YMax;
}

public class TextureBoundsPixel{
	public int XMin;
	public int XMax;
	public int YMin;
	public int YMax;

	public TextureBoundsPixel (TextureBoundsUV uv, Texture2D tex)
	{
		// Clamping keeps indices inside the texture: width 256, XMin 0.5 gives (int)(0.5*255) =
		// 127, and XMin 1.4 gives 255.
		XMin = (int)(Mathf.Clamp (uv.XMin, 0f, 1f) * (tex.width - 1));
		XMax = (int)(Mathf.Clamp (uv.XMax, 0f, 1f) * (tex.width - 1));
		YMin = (int)(Mathf.Clamp (uv.YMin, 0f, 1f) * (tex.height - 1));
		YMax = (int)(Mathf.Clamp (uv.YMax, 0f, 1f) * (tex.height - 1));
	}
}
