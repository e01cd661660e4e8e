// Stand-in for the community script JSONObject: hands on to Newtonsoft.Json.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class JSONObject
{
	readonly JToken token;
	public JSONObject(string json, bool strict) { token = string.IsNullOrEmpty(json) ? new JObject() : JToken.Parse(json); }
	public Dictionary<string, string> ToDictionary()
	{
		var d = new Dictionary<string, string>();
		// Non-object JSON gives an empty dictionary; JSONObject itself returns null.
		JObject o = token as JObject;
		if (o != null) foreach (var p in o.Properties()) d[p.Name] = p.Value.ToString();
		return d;
	}
	public override string ToString() { return token.ToString(Newtonsoft.Json.Formatting.None); }
}
