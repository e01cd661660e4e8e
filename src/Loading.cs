/*
 * When the object starts, it runs a coroutine that yields on YieldableObject.inst.SlowFunction()
 * and ends when that finishes.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour
{
	private AsyncOperation AO = null;
	[SerializeField]
	private GameObject eyes;
	[SerializeField]
	private Texture2D eyeTex1;
	[SerializeField]
	private Texture2D eyeTex2;
	[SerializeField]
	private GameObject loading;
	[SerializeField]
	private Texture2D loadingTex1;
	[SerializeField]
	private Texture2D loadingTex2;
	

	private void Start()
	{
		StartCoroutine(LoadCoroutine());	
	}

	private IEnumerator LoadCoroutine()
	{		
		yield return YieldableObject.inst.SlowFunction();
	}
}
