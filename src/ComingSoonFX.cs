using UnityEngine;

/// <summary>
/// The "coming soon" overlay for features that are not in this version; it pops open like PoseFX and
/// CoinFX and closes on request. Close does nothing while it is closed.
/// </summary>
public class ComingSoonFX : BaseFX {

	public static ComingSoonFX inst;

	void Awake() {
		inst = this;
		gameObject.transform.localScale = Vector3.zero;
	}

	public void Open() {
		if (active) {
			return;
		}
		active = true;
		SoundManager.Instance.PlaySound("PopupOpen");
		UsefulFunctions.PopOpen(gameObject, Vector3.one);
	}

	public void Close() {
		if (!active) {
			return;
		}
		active = false;
		UsefulFunctions.PopClose(gameObject);
	}
}
