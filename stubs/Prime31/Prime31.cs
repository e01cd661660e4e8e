// Stand-in for the Prime31 social plugins: the two members the game names.
using System;

namespace Prime31
{
	public class P31Error
	{
		public string message = "";
		public override string ToString() { return message; }
	}

	public static class Utils
	{
		public static void logObject(object o) { Console.WriteLine(o); }
	}
}
