using UnityEngine;
using System.IO;

/// <summary>
/// Paints on the monster's body. While painting, a drag over the monster window stamps the chosen
/// brush shape in the chosen colour (or erases) into the body's "_PaintTex", at the place on the body
/// the finger is over; two fingers rotate the monster instead. Leaving the painting state saves the
/// paint as CustomTexture0.png, the file MonsterObject reads back.
/// </summary>
public class PaintManager : MonoBehaviour {

	public static PaintManager Inst;

	public const int paintResolution = 1024;

	[HideInInspector] public bool isPainting = false;
	[HideInInspector] public bool isRotating = false;
	[HideInInspector] public bool GoBackToHome = false;
	[HideInInspector] public int brushShapeIndex = 0;
	[HideInInspector] public int brushColorIndex = 1;
	[HideInInspector] public float brushSize = 0.5f;
	[HideInInspector] public float colorTint = 0.5f;

	private Texture2D brushShape;
	private Color brushColor = new Color(235f / 255f, 18f / 255f, 18f / 255f);
	private bool erasing = false;
	private Texture2D paintTexture;

	void Awake() {
		Inst = this;
	}

	public void ChangePaintShape(string brushTexName, int index) {
		brushShapeIndex = index;
		brushShape = Resources.Load("_Project/Textures/FX/BrushShapes/" + brushTexName, typeof(Texture2D)) as Texture2D;
	}

	public void ChangePaintColor(Vector3 rgb255, int index) {
		brushColorIndex = index;
		brushColor = new Color(rgb255.x / 255f, rgb255.y / 255f, rgb255.z / 255f);
		erasing = false;
	}

	public void ToggleErase(bool erase) {
		erasing = erase;
		if (erase) {
			brushColorIndex = 0;
		}
	}

	public void EnterPaitingState() {
		isPainting = true;
		GoBackToHome = false;
		paintTexture = new Texture2D(paintResolution, paintResolution, TextureFormat.ARGB32, false);
		string path = PaintPath();
		if (!File.Exists(path) || !paintTexture.LoadImage(File.ReadAllBytes(path))) {
			Clear(paintTexture);
		}
		MonsterObject.Instance.customTexture = paintTexture;
		MonsterObject.Instance.body.renderer.sharedMaterial.SetTexture("_PaintTex", paintTexture);
	}

	public void ExitPaintingState() {
		if (!isPainting) {
			return;
		}
		isPainting = false;
		isRotating = false;
		SavePaint();
		if (GoBackToHome) {
			GoBackToHome = false;
			TopMenu.inst.SwitchRoom(Room.Home);
		}
	}

	public void ClearAllPaint() {
		if (paintTexture != null) {
			Clear(paintTexture);
		}
		SavePaint();
	}

	void Update() {
		if (!isPainting || TempVariables.Instance.currentState != CurrentState.PAINTING) {
			return;
		}
		isRotating = TouchManager.Inst.touchPos.Count > 1;
		if (!isRotating && TouchManager.Inst.isTouching() && TouchManager.Inst.isObjectTouched("MonsterWindow")) {
			Stamp(TouchManager.Inst.touchPos[0]);
		}
	}

	// Maps the screen point into the body's screen rectangle, then stamps there.
	void Stamp(Vector3 screenPoint) {
		Bounds bounds = MonsterObject.Instance.body.renderer.bounds;
		Vector3 low = Camera.main.WorldToScreenPoint(bounds.min), high = Camera.main.WorldToScreenPoint(bounds.max);
		if (Mathf.Abs(high.x - low.x) < 1f || Mathf.Abs(high.y - low.y) < 1f) {
			return;
		}
		float u = (screenPoint.x - low.x) / (high.x - low.x), v = (screenPoint.y - low.y) / (high.y - low.y);
		if (u < 0f || u > 1f || v < 0f || v > 1f) {
			return;
		}
		int radius = Mathf.Max(1, Mathf.RoundToInt(Mathf.Lerp(4f, 64f, brushSize)));
		Color color = Color.Lerp(Color.black, Color.Lerp(brushColor, Color.white, Mathf.Clamp01(colorTint * 2f - 1f)), Mathf.Clamp01(colorTint * 2f));
		color.a = 1f;
		int cx = (int)(u * paintTexture.width), cy = (int)(v * paintTexture.height);
		for (int y = -radius; y <= radius; y++) {
			for (int x = -radius; x <= radius; x++) {
				if (!InBrush(x, y, radius)) {
					continue;
				}
				paintTexture.SetPixel(cx + x, cy + y, erasing ? Color.clear : color);
			}
		}
		paintTexture.Apply();
	}

	// The brush shape's alpha decides which texels a stamp covers; without a shape it is round.
	bool InBrush(int x, int y, int radius) {
		if (brushShape == null) {
			return x * x + y * y <= radius * radius;
		}
		float u = (x + radius) / (2f * radius), v = (y + radius) / (2f * radius);
		return brushShape.GetPixelBilinear(u, v).a > 0.5f;
	}

	void SavePaint() {
		if (paintTexture == null) {
			return;
		}
		File.WriteAllBytes(PaintPath(), paintTexture.EncodeToPNG());
		MonsterObject.Instance.usingCustomTexture = true;
		TempVariables.Instance.changedCustomPaintedSkin = true;
	}

	static void Clear(Texture2D texture) {
		Color32[] clear = new Color32[texture.width * texture.height];
		texture.SetPixels32(clear);
		texture.Apply();
	}

	static string PaintPath() {
		return Path.Combine(Application.persistentDataPath, "CustomTexture0.png");
	}
}
