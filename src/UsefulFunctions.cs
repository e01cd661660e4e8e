/*
 * Static helpers for Unity scenes that gather a GameObject hierarchy, tint or fade its materials,
 * swap textures, convert positions between transform spaces, wrap text and drive HOTween scale and
 * position animations. Several position and text helpers get their answer by briefly reparenting
 * or moving a transform, reading a value Unity computes, and then putting the transform back. The
 * Vector3 position overload borrows the transform of the one UsefulFunctions instance set in
 * Awake, so a component of this class must be in the scene before that overload is called. The
 * animation helpers chain tweens through OnComplete callbacks, so each stage starts only when the
 * previous one finishes.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

public class UsefulFunctions : MonoBehaviour {
	/// <summary>
	/// Set by Awake, so if several instances exist the last one to wake is the one used; it stays
	/// null until some instance has woken.
	/// </summary>
	private static UsefulFunctions inst;
	void Awake() {
		inst = this;
	}

	public static void LogVector(string vectorName, Vector3 logVector) {
		Debug.Log(vectorName + " = x:"+logVector.x+"  y:"+logVector.y+"  z:"+logVector.z);
	}

	/// <summary>
	/// Builds a depth-first, parent-before-children list: each child and all its descendants are
	/// added before the next sibling is visited. A null or destroyed root gives an empty list, and
	/// includeTop false leaves out only the root, since the recursive calls always pass true.
	/// </summary>
	public static List<GameObject> GetAllGameObjectsInFamilyTree(GameObject gameObject, bool includeTop) {
		List<GameObject> gameObjects = new List<GameObject>();
		if (gameObject) {
			if (includeTop) gameObjects.Add(gameObject);
			foreach (Transform child in gameObject.transform) {
				foreach(GameObject thisChild in GetAllGameObjectsInFamilyTree(child.gameObject, true)) {
					gameObjects.Add(thisChild);
				}
			}
		}
		return gameObjects;
	}

	//Applies a hue shift to all materials of given gameobject and its children, except materials named BodyTex_
	//Assumes hueValue [0,1]
	public static void SetHueOnObjectMaterials(GameObject gameObject, float hueValue) {
		foreach (GameObject myObject in UsefulFunctions.GetAllGameObjectsInFamilyTree(gameObject, true)) {
			if (myObject.renderer) {
				for (int i=0; i<myObject.renderer.sharedMaterials.Length; i++) {
					if (!myObject.renderer.sharedMaterials[i].name.Contains("BodyTex_")) {
						// The shader receives degrees, so a hueValue of 0.25 becomes 90. Writing
						// to sharedMaterials changes the material assets, so every renderer using
						// those materials is shifted too.
						myObject.renderer.sharedMaterials[i].SetFloat("_HueShift", hueValue*360);
					}
				}
			}
		}
	}

	//shared is used for figuring things like emotion expressions that need to share the same texture as the rest of the object
	//assumes alphaValue [0,1]
	public static void SetAlphaOnObjectMaterials(GameObject gameObject, float alphaValue, bool shared) {
		foreach (GameObject myObject in UsefulFunctions.GetAllGameObjectsInFamilyTree(gameObject, true)) {
			if (myObject.renderer) {
				// The shared path edits the material assets and keeps only r, g and b. The other
				// path goes through renderer.materials, which gives this renderer its own material
				// copies, so other objects keep their alpha.
				if (shared) {
					for (int i=0; i<myObject.renderer.sharedMaterials.Length; i++) {
						myObject.renderer.sharedMaterials[i].color = new Color(myObject.renderer.sharedMaterials[i].color.r, myObject.renderer.sharedMaterials[i].color.g, myObject.renderer.sharedMaterials[i].color.b, alphaValue);
					}
				}
				else {
					for (int i=0; i<myObject.renderer.materials.Length; i++) {
						// The color property reads and writes _Color, so materials whose shader
						// lacks it are skipped instead of being written.
						if (myObject.renderer.materials[i] != null && myObject.renderer.materials[i].HasProperty("_Color")) {
							myObject.renderer.materials[i].color = new Color(myObject.renderer.materials[i].color.r, myObject.renderer.materials[i].color.g, myObject.renderer.materials[i].color.b, alphaValue);
						}
					}
				}
			}
		}
	}

	//Gets position relative to another transform
	public static Vector3 GetLocalPositionRelativeTo(GameObject myObject, GameObject relative) {
		Transform originalParent = null;
		// The original parent is remembered so the object can be put back under it after the
		// measurement.
		if (myObject.transform.parent != null) {
			originalParent = myObject.transform.parent.transform;
		}

		if (relative == null) { //if given null parent, the position is in world space
			myObject.transform.parent = null;
		}
		else {
			// Setting parent keeps the object's world position, so the localPosition read next is
			// that same point expressed in relative's space.
			myObject.transform.parent = relative.transform;
		}
		
		Vector3 localPosRelativeToOtherTransform = myObject.transform.localPosition;
		// Putting the object back under its original parent again keeps its world position, so the
		// object ends where it started.
		myObject.transform.parent = originalParent;

		return localPosRelativeToOtherTransform;
	}

	//used when the object you need the position of is far away, outside of it's family tree
	public static Vector3 GetLocalPositionRelativeTo(Vector3 position, GameObject relative) {
		// Needs inst to be set. The helper object's world position, local rotation and local scale
		// are saved because it is moved to the given point and reparented to do the conversion.
		Vector3 originalPosition = inst.transform.position;
		Quaternion originalRotation = inst.transform.localRotation;
		Vector3 originalScale = inst.transform.localScale;

		inst.transform.position = position;
		if (relative == null) { //if given null parent, the position is in world space
			inst.transform.parent = null;
		}
		else {
			inst.transform.parent = relative.transform;
		}

		Vector3 localPosRelativeToOtherTransform = inst.transform.localPosition;
		// The helper is detached to the root, not returned to any earlier parent, before its saved
		// position, rotation and scale are written back.
		inst.transform.parent = null;
		
		inst.transform.position = originalPosition;
		inst.transform.localRotation = originalRotation;
		inst.transform.localScale = originalScale;
		
		return localPosRelativeToOtherTransform;
	}
	
	//Sets position relative to another transform
	public static void SetLocalPositionRelativeTo(GameObject myObject, Vector3 position, GameObject relative) {
		Transform originalParent = null;
		if (myObject.transform.parent != null) {
			originalParent = myObject.transform.parent.transform;
		}
		
		if (relative == null) { //if given null parent, the position is in world space
			myObject.transform.parent = null;
		}
		else {
			myObject.transform.parent = relative.transform;
		}
		
		// The position is applied while the object is under relative, so it is read in relative's
		// space. The world result is then kept when the object goes back to its original parent.
		myObject.transform.localPosition = position;
		myObject.transform.parent = originalParent;
	}

	//text: original text without \n characters
	private static string GetWrappedText2(string text, int maxChar){
	   
	    // Greedily packs space-separated words into lines of at most maxChar characters. For "the
	    // quick fox" with maxChar 9: "the", then 3+1+5=9 is not over 9 so the line is "the quick",
	    // then 9+1+3 is over 9 so the result is "the quick\nfox".
	    var Result = "";
	    var TextArray = text.Split( new [] { " " }, System.StringSplitOptions.None );
	     
	    var CurrentLine = "";
	    foreach(string word in TextArray) {
	        if(CurrentLine == "") {
	            // Only a word that starts a new line is hyphenated. With maxChar 5, "abcdefgh"
	            // gives "abcd-\n" and the line continues with "efgh", which is not split again. A
	            // long word that follows other words moves to a new line whole.
	            if(word.Length > maxChar){
	                Result += word.Substring(0, maxChar-1) + "-\n";
	                CurrentLine = word.Substring(maxChar-1);
	            }
	            else {
	                CurrentLine = word;
	            }
	        }
	        else if((CurrentLine.Length + 1 + word.Length) > maxChar)
	        {
	            Result += CurrentLine + "\n";
	            CurrentLine = word;
	        }
	        else
	        {
	            CurrentLine += " " + word;
	        }
	    }
	     
	    Result += CurrentLine;
	    return Result;
	}
	
	public static string GetWrappedText(string text, int maxChar) {
		// Existing line breaks are kept by wrapping each paragraph on its own and joining them
		// with "\n", with none added after the last one.
		string[] paragraphs = text.Split(new char[]{'\n'});
		string result = string.Empty;
		for (var i = 0; i<paragraphs.Length; i++) {
			result += GetWrappedText2(paragraphs[i], maxChar);
			if (i != paragraphs.Length-1) result += "\n";
		}
		return result;
	}

	//if you want to change the texture for an object (not shared) that already have a changeable texture in code
	//Assumes textures(s) are in the Resources folder
	public static void SetNewTexture(GameObject gameObject, string texturePath) {
		if (gameObject != null) {
			// A TextureManager on the object handles the swap. Otherwise the current main texture
			// is unloaded and the new one is loaded from Resources into the shared material, which
			// affects every renderer using that material.
			if (gameObject.renderer != null && gameObject.GetComponent<TextureManager>() != null) {
				gameObject.GetComponent<TextureManager>().SetNewTexture(texturePath);
			}
			else {
				Debug.Log(gameObject.name + " is missing the TextureManager script");
				Resources.UnloadAsset(gameObject.renderer.sharedMaterial.mainTexture);
				gameObject.renderer.sharedMaterial.mainTexture = Resources.Load(texturePath) as Texture2D;
			}
		}
	}
	
	//Same as above, just allows user to specify texture name other than _MainTex (like _BumpMap)
	public static void SetNewTexture(GameObject gameObject, string texturePath, string texName) {
		if (gameObject.renderer != null && gameObject.GetComponent<TextureManager>() != null) {
			gameObject.GetComponent<TextureManager>().SetNewTexture(texturePath, texName);
		}
		else {
			Debug.Log(gameObject.name + " is missing the TextureManager script");
			// Same fallback as the main-texture overload, but for the texture slot named texName.
			Resources.UnloadAsset(gameObject.renderer.sharedMaterial.GetTexture(texName));
			gameObject.renderer.sharedMaterial.SetTexture(texName, Resources.Load(texturePath) as Texture2D);
		}
	}

	public static float PopOpen(GameObject gameObject, Vector3 endingScale) {
		// The defaults bulge to 1.4 times the end scale over 0.32 seconds with no delay.
		return PopOpen (gameObject, endingScale, 1.4f, 0.32f, 0f);
	}

	//returns total time for animation
	public static float PopOpen(GameObject gameObject, Vector3 endingScale, float bulgeAmount, float totalTime, float delay = 0f) {
		// The time is split 50/25/25. With totalTime 0.32 the bulge takes 0.16 seconds, the dip to
		// 0.9 of the end scale takes 0.08, and the settle to endingScale takes 0.08.
		float shrinkAmount = 0.9f;
		float bulgeTime = totalTime*0.5f;
		float shrinkTime = totalTime*0.25f;
		float backToNormalTime = totalTime*0.25f;
		
		Vector3 bulge = new Vector3(endingScale.x*bulgeAmount, endingScale.y*bulgeAmount, endingScale.z*bulgeAmount);
		// Each tween starts from whatever localScale the transform has when it begins, so only the
		// delay comes before the first stage, and each later stage is started by the previous
		// one's completion.
		HOTween.To(gameObject.transform, bulgeTime, new TweenParms().Prop("localScale",bulge)
		           .Ease(EaseType.EaseOutQuad)
		           .Delay(delay)
		           .OnComplete(delegate(TweenEvent o) {
			
			Vector3 shrink = new Vector3(endingScale.x*shrinkAmount, endingScale.y*shrinkAmount, endingScale.z*shrinkAmount);
			HOTween.To(gameObject.transform, shrinkTime, new TweenParms().Prop("localScale",shrink)
			           .Ease(EaseType.EaseOutQuad)
			           .OnComplete(delegate(TweenEvent i) {
				
				HOTween.To(gameObject.transform, backToNormalTime, new TweenParms().Prop("localScale",endingScale)
				           .Ease(EaseType.EaseOutQuad));
				
			}));
		}));

		// The return value is the full span from the call until the last stage ends, which lets
		// callers schedule what follows.
		return totalTime + delay;
	}

	public static float PopClose(GameObject gameObject, TweenDelegate.TweenCallbackWParms callback) {
		return PopClose (gameObject, 1.2f, 0.25f, callback);
	}
	
	public static float PopClose(GameObject gameObject) {
		return PopClose (gameObject, 1.2f, 0.25f, null);
	}
	
	public static float PopClose(GameObject gameObject, float bulgeAmount, float totalTime, TweenDelegate.TweenCallbackWParms callback) {
		// The time is split 40/60. With the default 0.25 seconds the object grows to 1.2 times its
		// current scale over 0.1 seconds, then shrinks to zero over 0.15 seconds.
		float bulgeTime = totalTime*0.4f;
		float backToNormalTime = totalTime*0.6f;
		
		Vector3 currentScale = gameObject.transform.localScale;
		Vector3 bulge = new Vector3(currentScale.x*bulgeAmount, currentScale.y*bulgeAmount, currentScale.z*bulgeAmount);
		HOTween.To(gameObject.transform, bulgeTime, new TweenParms().Prop("localScale",bulge)
		           .Ease(EaseType.EaseOutQuad)
		           .OnComplete(delegate(TweenEvent o) {
			// The callback, when given, is attached only to the final shrink, so it runs after the
			// object has reached zero scale.
			if (callback == null) {
				HOTween.To(gameObject.transform, backToNormalTime, new TweenParms().Prop("localScale",Vector3.zero)
			           .Ease(EaseType.EaseOutQuad));
			}
			else {
				HOTween.To(gameObject.transform, backToNormalTime, new TweenParms().Prop("localScale",Vector3.zero)
			           .Ease(EaseType.EaseOutQuad)
			           .OnComplete(callback));
			}
		}));
		return totalTime;
	}

	public static void BounceIntoPosition(GameObject gameObject, Vector3 destination, float squishPercent) {
		// The scale is captured before moving so the squash and the restore use the size the
		// object had at the call.
		Vector3 scale = gameObject.transform.localScale;
		HOTween.To(gameObject.transform, 1.1f, new TweenParms().Prop("localPosition", destination)
		           .Ease(EaseType.EaseInCirc)
		           .OnComplete(delegate(TweenEvent o) {
			// Only y is squashed. For example, with y at 2 and squishPercent 0.8, y drops to 1.6
			// in 0.075 seconds, then returns to 2 in 0.15 seconds.
			HOTween.To(gameObject.transform, 0.075f, new TweenParms().Prop("localScale", new Vector3(scale.x, scale.y*squishPercent, scale.z))
			           .Ease(EaseType.EaseOutCirc)
			           .OnComplete(delegate(TweenEvent p) {
				HOTween.To(gameObject.transform, 0.15f, new TweenParms().Prop("localScale", scale)
				           .Ease(EaseType.EaseInQuad));
			}));
		}));
	}

	/// <summary>
	/// This reverses BounceIntoPosition: it squashes for 0.15 seconds, restores the scale in 0.1
	/// seconds, and only then moves to the destination over 1 second.
	/// </summary>
	public static void BounceOutOfPosition(GameObject gameObject, Vector3 destination, float squishPercent) {
		Vector3 scale = gameObject.transform.localScale;
		HOTween.To(gameObject.transform, 0.15f, new TweenParms().Prop("localScale", new Vector3(scale.x, scale.y*squishPercent, scale.z))
		           .Ease(EaseType.EaseInQuad)
		           .OnComplete(delegate(TweenEvent p) {
			HOTween.To(gameObject.transform, 0.1f, new TweenParms().Prop("localScale", scale)
			           .Ease(EaseType.EaseInCirc)
			           .OnComplete(delegate(TweenEvent o) {
				HOTween.To(gameObject.transform, 1f, new TweenParms().Prop("localPosition", destination)
				           .Ease(EaseType.EaseOutCirc));
			}));
		}));
	}

	public static void ShrinkTextToFit(TextMesh textMesh, float originalCharacterSize, float maxBounding) {
		Transform originalParent = textMesh.transform.parent;
		Vector3 originalLocalPosition = textMesh.transform.localPosition;
		Vector3 originalLocalScale = textMesh.transform.localScale;
		Quaternion originalLocalRotation = textMesh.transform.localRotation;
		
		// Detaching the text and placing it at the world origin with no rotation makes
		// renderer.bounds, an axis-aligned world box, measure the text's own width.
		textMesh.transform.parent = null;
		textMesh.transform.position = Vector3.zero;
		textMesh.transform.rotation = Quaternion.identity;
		
		textMesh.characterSize = originalCharacterSize;
		// The loop steps characterSize down by 0.005 until the width is no more than maxBounding.
		// It always starts from originalCharacterSize, so repeated calls do not keep shrinking the
		// text.
		while(textMesh.renderer.bounds.size.x > maxBounding) {
			textMesh.characterSize -= 0.005f;
		}
		
		// Reparenting first and then writing the saved local values returns the text to its exact
		// earlier placement.
		textMesh.transform.parent = originalParent;
		textMesh.transform.localPosition = originalLocalPosition;
		textMesh.transform.localRotation = originalLocalRotation;
		textMesh.transform.localScale = originalLocalScale;
	}

	public static Bounds GetTextMeshBounds(TextMesh textMesh) {
		Transform originalParent = textMesh.transform.parent;
		Vector3 originalLocalPosition = textMesh.transform.localPosition;
		Vector3 originalLocalScale = textMesh.transform.localScale;
		Quaternion originalLocalRotation = textMesh.transform.localRotation;
		
		textMesh.transform.parent = null;
		textMesh.transform.position = Vector3.zero;
		textMesh.transform.rotation = Quaternion.identity;
		// Because the transform sits at the origin without rotation, the bounds' center gives the
		// text's offset from its own pivot and its size gives unrotated extents.
		Bounds renderBounds = textMesh.renderer.bounds;

		textMesh.transform.parent = originalParent;
		textMesh.transform.localPosition = originalLocalPosition;
		textMesh.transform.localScale = originalLocalScale;
		textMesh.transform.localRotation = originalLocalRotation;
		return renderBounds;
	}
}

/// <summary>
/// Pairs a texture loaded from Resources with its path and a usage count.
/// </summary>
public class RuntimeTexture 
{

	public Texture2D texture;
	public string path;
	public int usageCount;
	
	public RuntimeTexture(string newPath)
	{

		texture = (Resources.Load(newPath) as Texture2D);
		path = newPath;
		// The count starts at 0, so a new instance records one use.
		usageCount++;
	}
}
