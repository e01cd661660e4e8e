/*
 * Lets the player wipe a cover off the screen by dragging: Update paints at the touch and at
 * points along the drag by raycasting each onto the surface, and starts a check that fades the
 * cover once most sampled pixels are clear. Setup configures the brush and arms the first check.
 */
using UnityEngine;
using System.Collections;

public class PukeCleaning : MonoBehaviour {
	
	private Ray ray;
	private RaycastHit hit;
	private bool isErasing = false;
	private bool readyToCheckIfClean = false;
	[SerializeField] private GameObject screenCover;
	
	[SerializeField] private TexturePaintInfluenceActor paintBrush;

	public void Setup () {
		paintBrush.colorDetails.colorValue = new Color(183.0f / 255.0f, 205.0f / 255.0f, 153.0f / 255.0f);
		paintBrush.colorDetails.colorMaskTexture = Resources.Load("_Project/Textures/FX/BrushShapes/Brush_Circle_Swatch", typeof(Texture2D)) as Texture2D;
		paintBrush.colorDetails.colorSize = 0.025f;
		isErasing = false;
		readyToCheckIfClean = true;
	}
	
	
	// Update is called once per frame
	void Update () {
		if (TouchManager.Inst.isTouching() && TempVariables.Instance.currentState == CurrentState.CLEANING_PUKE) {
			if (!isErasing)
				screenCover.GetComponent<TexturePaintScript>().ToggleErase(true);	
			
			if (TouchManager.Inst.isTouched()) {
				Vector3 delta = TouchManager.Inst.touchPos[0] - TouchManager.Inst.touchedPos[0];
				// Example: a 100-pixel drag gives floor(100/33) = 3 extra points at 0, 1/3 and 2/3
				// of the way, so fast swipes leave no gaps.
				int numBetweenPoints = (int)Mathf.Floor(delta.magnitude / 33);
				for (int i = 0; i < numBetweenPoints; i++) {
					Vector3 tempPoint = TouchManager.Inst.touchedPos[0] + delta * ((float)i / numBetweenPoints);
					DrawAtPoint(tempPoint);
				}
			}
			
			DrawAtPoint(TouchManager.Inst.touchPos[0]);
			
			if (readyToCheckIfClean) {
				StartCoroutine(QuitIfClean());
			}
		}
	}
	
	private IEnumerator QuitIfClean() {
		// Cleared first so Update starts no second check while this one spans several frames; it
		// is set again at the end.
		readyToCheckIfClean = false;
		RenderTexture mainTex = screenCover.GetComponent<TexturePaintScript>().colorRenderTextureSource;
		RenderTexture.active = mainTex;
		Texture2D tex = new Texture2D(mainTex.width, mainTex.height, TextureFormat.ARGB32, false);      
		tex.ReadPixels(new Rect(0, 0, mainTex.width, mainTex.height), 0, 0);
		RenderTexture.active = null;
		yield return null;
		TextureScale.Bilinear(tex, 100, 100);
		yield return null;
		Color32[] pixels = tex.GetPixels32();
		Destroy(tex);
		yield return null;
		
		float countCleaned = 0;
		float countTotal = 0;
		
		// After scaling to 100 by 100 there are 10,000 pixels; stepping by 75 samples 134 of them,
		// and alpha under 51 counts as cleaned.
		for (int i = 0; i < pixels.Length; i += 75) {
			if (pixels[i].a < 51) {
				countCleaned++;
			}
			countTotal++;
		}
		
		if (countCleaned / countTotal > 0.7f) {
			MonsterAnimator.Instance.StartFadeOutOfScreenCover();
		}
		
		
		readyToCheckIfClean = true;
	}
	
	private void DrawAtPoint(Vector3 point) {
		
		ray = Camera.main.ScreenPointToRay(point);
		
				
		if (Physics.Raycast(ray, out hit)) {
			transform.position = hit.point;
			transform.rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
		}
		if (hit.transform && hit.transform.GetComponent<TexturePaintScript>() != null) {
			// addColor is on only around ForceColorUpdate, so the brush adds colour just for that
			// message.
			paintBrush.colorDetails.addColor = true;
			hit.transform.gameObject.SendMessage("ForceColorUpdate");
			paintBrush.colorDetails.addColor = false;
		}
	}
	
}
