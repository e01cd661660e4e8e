// Stand-in for the TexturePaint asset (TexturePaintScript, TexturePaintInfluenceActor): a real paint
// surface in a render texture, seeded from a starting texture. ForceColorUpdate stamps each actor that is
// adding colour at its position over the object, painting its colour or, while erasing, clearing alpha.
// The stamp radius in texture space is the actor's colorSize divided by uvScaleBias.
using UnityEngine;

public class TexturePaintScript : MonoBehaviour
{
	public string materialTextureSlot = "_MainTex";
	public Texture2D startingColorTextureSource;
	public bool use3DPaint;
	public float uvScaleBias = 1f;
	public int resolution = 512;
	public bool useStartColorTexture;
	public bool syncWithUpdate;
	public float colorUpdateFPS = 30f;
	public RenderTexture colorRenderTextureSource;
	bool erasing;

	void Start() { Surface(); }

	RenderTexture Surface()
	{
		if (colorRenderTextureSource != null) return colorRenderTextureSource;
		colorRenderTextureSource = new RenderTexture(resolution, resolution, 0);
		Color32 blank = new Color32(255, 255, 255, 255);
		for (int y = 0; y < resolution; y++)
			for (int x = 0; x < resolution; x++)
				colorRenderTextureSource.pixels[y * resolution + x] = useStartColorTexture && startingColorTextureSource != null
					? (Color32)startingColorTextureSource.GetPixelBilinear((float)x / resolution, (float)y / resolution) : blank;
		if (renderer != null) renderer.material.SetTexture(materialTextureSlot, colorRenderTextureSource);
		return colorRenderTextureSource;
	}

	public void ToggleErase(bool erase) { erasing = erase; }

	public void ForceColorUpdate()
	{
		RenderTexture surface = Surface();
		Bounds b = renderer != null ? renderer.bounds : new Bounds(transform.position, transform.lossyScale);
		foreach (TexturePaintInfluenceActor actor in FindObjectsOfType<TexturePaintInfluenceActor>())
		{
			TexturePaintInfluenceActor.ColorDetails d = actor.colorDetails;
			if (!d.addColor) continue;
			Vector3 p = actor.transform.position;
			float u = b.size.x > 0 ? (p.x - b.min.x) / b.size.x : 0.5f, v = b.size.y > 0 ? (p.y - b.min.y) / b.size.y : 0.5f;
			float r = d.colorSize / Mathf.Max(uvScaleBias, 1e-4f) * surface.width;
			int cx = (int)(u * surface.width), cy = (int)(v * surface.height);
			Color32 paint = d.colorValue;
			for (int y = Mathf.Max(0, (int)(cy - r)); y <= Mathf.Min(surface.height - 1, (int)(cy + r)); y++)
				for (int x = Mathf.Max(0, (int)(cx - r)); x <= Mathf.Min(surface.width - 1, (int)(cx + r)); x++)
				{
					if ((x - cx) * (x - cx) + (y - cy) * (y - cy) > r * r) continue;
					int i = y * surface.width + x;
					if (erasing) surface.pixels[i].a = 0;
					else surface.pixels[i] = paint;
				}
		}
	}
}
