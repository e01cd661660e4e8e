/*
 * Builds a child plane textured from pulsingTextureLoc that starts invisible and renders just
 * after its parent; Disable clears the active flag and hides that plane.
 */
using UnityEngine;

public class PulsingItem : MonoBehaviour
{
		public bool active = true;
		private GameObject pulser;
		public string pulsingTextureLoc;

		private void Create ()
		{
				this.pulser = GameObject.CreatePrimitive (PrimitiveType.Plane);
				this.pulser.name = this.gameObject.name + "_Pulser";
				this.pulser.transform.parent = this.transform;
				this.pulser.AddComponent<TextureManager> ();
				UsefulFunctions.SetNewTexture (this.pulser, this.pulsingTextureLoc);
				this.pulser.transform.localPosition = Vector3.zero;
				this.pulser.transform.localEulerAngles = Vector3.zero;
				// Zero scale and the zero alpha below keep the plane unseen until something grows
				// or fades it.
				this.pulser.transform.localScale = Vector3.zero;
				this.pulser.renderer.material.shader = Shader.Find ("Unlit/CustomTransparent");
				this.pulser.renderer.material.color = new Color (1, 1, 1, 0);
				// One above the parent's queue, so this plane draws after the parent, on top of
				// it.
				this.pulser.renderer.material.renderQueue = this.renderer.material.renderQueue + 1;
		}

		public void Disable ()
		{
				this.active = false;
				this.pulser.SetActive (false);
		}
}
