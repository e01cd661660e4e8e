// Stand-in for the game's bridge to its Java plugin (Android.android.Call): prints each call with its
// arguments; nothing calls back.
using System;
using System.Linq;

public class Android
{
	public static readonly Android android = new Android();
	public void Call(string method, params object[] args)
	{
		Console.WriteLine("Android." + method + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a == null ? "null" : a.ToString())) + ")");
	}
}
