/*
 * Holds a texture with its hue and a flag for whether it belongs to the body.
 */
using UnityEngine;

[System.Serializable]
public class UnsavedTexture
{
	public Texture2D tex;
	public float hue;
	public bool isBody;
	public UnsavedTexture(Texture2D tex, float hue, bool isBody)
	{
		this.tex = tex;
		this.hue = hue;
		this.isBody = isBody;
	}
}
