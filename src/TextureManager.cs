/// <summary>
/// Because the texture is set on sharedMaterial, every renderer sharing that material changes.
/// Textures are loaded on enable and unloaded on disable.
/// </summary>
public class TextureManager : UnityEngine.MonoBehaviour
{
	private bool textureLoaded;

	/// <summary>
	/// This field hides Behaviour.enabled. ToggleEnabled changes only this flag, which stops loading;
	/// a texture already loaded is still unloaded on disable.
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
		if (textureLoaded)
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
	/// unloaded first, from the property it was loaded into. The property resets to _MainTex.
	/// </summary>
	public void SetNewTexture(string newPath)
	{
		if (!(texturePath == newPath) || !textureLoaded)
		{
			texturePath = newPath;
			if (textureLoaded)
			{
				OnDisable();
			}
			texName = "_MainTex";
			OnEnable();
		}
	}

	public void SetNewTexture(string newPath, string texName)
	{
		if (!(texturePath == newPath) || !textureLoaded)
		{
			texturePath = newPath;
			if (textureLoaded)
			{
				OnDisable();
			}
			this.texName = texName;
			OnEnable();
		}
	}
}
