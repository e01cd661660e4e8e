using UnityEngine;
using System.IO;

/// <summary>
/// Takes the pictures other scripts ask for by raising a flag; each is captured at the end of the
/// frame from the main camera: the save-slot mugshot (into TempVariables.saveImages, written while
/// idle), the share screenshot for Home or AR (saved to Sharing.screenshotFilename on request), the
/// order pose picture (also written as HighResScreenshot.png) and the sweepstakes image.
/// </summary>
public class ScreenshotTaker : MonoBehaviour {

	public static ScreenshotTaker Instance;

	[HideInInspector] public bool toTakeARScreenshot = false;
	[HideInInspector] public bool toTakeHomeScreenshot = false;
	[HideInInspector] public bool toTakePoseScreenshot = false;
	[HideInInspector] public bool toSaveMugshot = false;
	[HideInInspector] public bool presentMugshot = false;
	[HideInInspector] public bool toSaveSweepstakesImage = false;
	[HideInInspector] public bool hasSavedThisScreenshot = false;
	[HideInInspector] public string savePath = string.Empty;
	[HideInInspector] public Texture2D poseScreenshot = null;

	private Texture2D screenshot = null;

	void Awake() {
		Instance = this;
	}

	void LateUpdate() {
		if (toSaveMugshot) {
			toSaveMugshot = false;
			int slot = MonsterObject.Instance.currentSaveFileIndex - 1;
			if (slot >= 0 && slot < TempVariables.Instance.saveImages.Count) {
				Texture2D mugshot = Capture(Screen.width / 2, Screen.width / 2);
				TempVariables.Instance.saveImages[slot] = mugshot;
				TempVariables.Instance.saveImagesChanged[slot] = true;
				if (presentMugshot && HomeGUI.Instance != null) {
					HomeGUI.Instance.StartSaveSequence(mugshot);
				}
			}
			presentMugshot = false;
		}
		if (toTakeHomeScreenshot || toTakeARScreenshot) {
			DeleteTexture();
			screenshot = Capture(Screen.width, Screen.height);
			savePath = Path.Combine(Application.persistentDataPath, Sharing.screenshotFilename);
			hasSavedThisScreenshot = false;
			if (toTakeHomeScreenshot) {
				HomeGUI.Instance.PullUpScreenshot(screenshot);
			} else {
				ARGUI.Instance.PullUpScreenshot(screenshot);
			}
			toTakeHomeScreenshot = toTakeARScreenshot = false;
		}
		if (toTakePoseScreenshot) {
			toTakePoseScreenshot = false;
			poseScreenshot = Capture(Screen.width, Screen.width);
			File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "HighResScreenshot.png"), poseScreenshot.EncodeToPNG());
		}
		if (toSaveSweepstakesImage) {
			toSaveSweepstakesImage = false;
			Texture2D sweepstakes = Capture(Screen.width, Screen.height);
			File.WriteAllBytes(Path.Combine(Application.persistentDataPath, Sharing.screenshotFilename), sweepstakes.EncodeToJPG());
			Destroy(sweepstakes);
		}
	}

	// Renders the main camera and reads the centre of the picture, width by height pixels.
	Texture2D Capture(int width, int height) {
		Camera cam = Camera.main;
		RenderTexture target = new RenderTexture(Screen.width, Screen.height, 24);
		cam.targetTexture = target;
		cam.Render();
		RenderTexture.active = target;
		Texture2D picture = new Texture2D(width, height, TextureFormat.ARGB32, false);
		picture.ReadPixels(new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height), 0, 0);
		picture.Apply();
		RenderTexture.active = null;
		cam.targetTexture = null;
		return picture;
	}

	public void SaveScreenshot() {
		if (screenshot == null || savePath == string.Empty) {
			return;
		}
		File.WriteAllBytes(savePath, screenshot.EncodeToJPG());
		hasSavedThisScreenshot = true;
	}

	public void DeleteTexture() {
		if (screenshot != null) {
			Destroy(screenshot);
			screenshot = null;
		}
	}
}
