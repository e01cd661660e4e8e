// Stand-in for the TexturePaint asset's brush (TexturePaintInfluenceActor): where it is, it paints the
// colour details it holds into a TexturePaintScript surface (see TexturePaintScript.cs).
using System;
using UnityEngine;

public class TexturePaintInfluenceActor : MonoBehaviour
{
	[Serializable]
	public class ColorDetails
	{
		public Color colorValue = Color.white;
		public Texture2D colorMaskTexture;
		public float colorSize = 0.05f;
		public bool addColor;
	}

	public ColorDetails colorDetails = new ColorDetails();
}
