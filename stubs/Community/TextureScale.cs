// Stand-in for the community script TextureScale: resizes a texture in place with bilinear filtering.
using UnityEngine;

public static class TextureScale
{
	public static void Bilinear(Texture2D tex, int width, int height)
	{
		Color[] src = tex.GetPixels();
		int w = tex.width, h = tex.height;
		Color[] dst = new Color[width * height];
		for (int y = 0; y < height; y++)
			for (int x = 0; x < width; x++)
			{
				float fx = width > 1 ? (float)x * (w - 1) / (width - 1) : 0, fy = height > 1 ? (float)y * (h - 1) / (height - 1) : 0;
				int x0 = (int)fx, y0 = (int)fy, x1 = Mathf.Min(x0 + 1, w - 1), y1 = Mathf.Min(y0 + 1, h - 1);
				float tx = fx - x0, ty = fy - y0;
				Color top = Color.Lerp(src[y0 * w + x0], src[y0 * w + x1], tx), bottom = Color.Lerp(src[y1 * w + x0], src[y1 * w + x1], tx);
				dst[y * width + x] = Color.Lerp(top, bottom, ty);
			}
		tex.Resize(width, height);
		tex.SetPixels(dst);
		tex.Apply();
	}
}
