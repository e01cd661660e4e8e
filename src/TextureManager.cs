/// <summary>
/// Because the texture is set on sharedMaterial, every renderer sharing that material changes.
/// Textures are loaded on enable and unloaded on disable.
/// </summary>
public class TextureManager : UnityEngine.MonoBehaviour
{
	private bool textureLoaded;

	/// <summary>
	/// This field hides Behaviour.enabled. ToggleEnabled changes only this flag.
	/// </summary>
	private bool enabled = true;

	private string texName = "_MainTex";

	public string texturePath = string.Empty;

	private void OnEnable()
	{
		if (enabled && !textureLoaded && texturePath != string.Empty)
		{
			renderer.sharedMaterial.SetTexture(texName, WholeTextureManager.LoadTexture(texturePath));
			textureLoaded = true;
		}
	}

	private void OnDisable()
	{
		if (enabled && textureLoaded)
		{
			textureLoaded = false;
			if (renderer.sharedMaterial.GetTexture(texName) != null)
			{
				WholeTextureManager.UnloadTexture(renderer.sharedMaterial.GetTexture(texName) as UnityEngine.Texture2D);
				renderer.sharedMaterial.SetTexture(texName, null);
			}
		}
	}

	public void ToggleEnabled(bool isEnabled)
	{
		enabled = isEnabled;
	}

	/// <summary>
	/// The texture reloads only when the path changes or nothing is loaded, and the old one is
	/// unloaded first. The property resets to _MainTex.
	/// </summary>
	public void SetNewTexture(string newPath)
	{
		if (!(texturePath == newPath) || !textureLoaded)
		{
			texturePath = newPath;
			texName = "_MainTex";
			if (textureLoaded)
			{
				OnDisable();
			}
			OnEnable();
		}
	}

	public void SetNewTexture(string newPath, string texName)
	{
		if (!(texturePath == newPath) || !textureLoaded)
		{
			texturePath = newPath;
			this.texName = texName;
			if (textureLoaded)
			{
				OnDisable();
			}
			OnEnable();
		}
	}
}
