// Stand-in for the game's bridge to its Java plugin (Android.android.Call): prints each call with its
// arguments and answers as the plugin does on a phone with no social accounts: a Facebook or Twitter post
// fails (FacebookPostFailed, TwitterPostFailed). The camera-roll save copies the photo into a CameraRoll
// folder under the data folder and answers PictureSaveSucceeded, or PictureSaveFailed when the photo is
// missing. The answers go to the game's object that holds Sharing, as the plugin's messages do; other
// calls get none.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public class Android
{
	public static readonly Android android = new Android();
	public void Call(string method, params object[] args)
	{
		Console.WriteLine("Android." + method + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a == null ? "null" : a.ToString())) + ")");
		if (method == "ShareWithFacebook") Answer("FacebookPostFailed");
		else if (method == "ShareWithTwitter") Answer("TwitterPostFailed");
		else if (method == "SaveImageToCameraRoll") Answer(SaveToCameraRoll((string)args[0]) ? "PictureSaveSucceeded" : "PictureSaveFailed");
	}

	static bool SaveToCameraRoll(string photo)
	{
		if (!File.Exists(photo)) return false;
		string roll = Path.Combine(Application.persistentDataPath, "CameraRoll");
		Directory.CreateDirectory(roll);
		File.Copy(photo, Path.Combine(roll, Path.GetFileName(photo)), true);
		return true;
	}

	// The plugin's message reaches the game on its main thread, after the call returns.
	static void Answer(string message)
	{
		MonoBehaviour sharing = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(b => b.GetType().Name == "Sharing");
		if (sharing != null) sharing.Invoke(message, 0f);
	}
}
