using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shares whole textures loaded from Resources: one texture per path while any renderer uses it,
/// unloaded when the last user lets it go.
/// </summary>
public static class WholeTextureManager {

	static List<RuntimeTexture> loaded = new List<RuntimeTexture>();

	public static Texture2D LoadTexture(string path) {
		foreach (RuntimeTexture runtimeTexture in loaded) {
			if (runtimeTexture.path == path) {
				runtimeTexture.usageCount++;
				return runtimeTexture.texture;
			}
		}
		RuntimeTexture newTexture = new RuntimeTexture(path);
		loaded.Add(newTexture);
		return newTexture.texture;
	}

	public static void UnloadTexture(Texture2D tex) {
		RuntimeTexture runtimeTexture = loaded.Find(t => t.texture == tex);
		if (runtimeTexture == null) {
			return;
		}
		runtimeTexture.usageCount--;
		if (runtimeTexture.usageCount <= 0) {
			loaded.Remove(runtimeTexture);
			Resources.UnloadAsset(tex);
		}
	}
}
