using UnityEngine;

/// <summary>
/// Lives in the LoadingScene; Loading waits on SlowFunction, which loads the AR scene.
/// </summary>
public class YieldableObject : MonoBehaviour {

	public static YieldableObject inst;

	void Awake() {
		inst = this;
	}

	public AsyncOperation SlowFunction() {
		return Application.LoadLevelAsync("ARScene");
	}
}
