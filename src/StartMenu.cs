using UnityEngine;

/// <summary>
/// The boot script of the "StartMenu" scene: fetches the remote config, starts the unlock manager and
/// the PSDK, then loads the home scene.
/// </summary>
public class StartMenu : MonoBehaviour {

	void Start() {
		ParseManager.FetchConfig();
		UnlockManager.Inst.Init();
		TempVariables.InitPSDK();
		Application.LoadLevel("HomeMenu");
	}
}
