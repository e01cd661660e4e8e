/*
 * Holds three splash textures and keeps its object alive across scene loads once it wakes.
 */
using UnityEngine;
using Holoville.HOTween;

public class SplashScreen : MonoBehaviour {


	[SerializeField] private Texture2D iPhone4Tex = null;
	[SerializeField] private Texture2D iPhone5Tex = null;
	[SerializeField] private Texture2D iPadTex = null;

	private bool isEnabled = false;

	void Awake () {
		DontDestroyOnLoad (this);
		
	}

}
