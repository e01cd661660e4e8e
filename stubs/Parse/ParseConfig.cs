// Stand-in for the Parse SDK's remote config (Parse.ParseConfig): there is no Parse server, so a fetch
// fails and the cached config is empty; getters fall back to their defaults.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseConfig
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static ParseConfig CurrentConfig { get { return new ParseConfig(); } }
		public static Task<ParseConfig> GetAsync()
		{
			return Task.FromException<ParseConfig>(new InvalidOperationException("no Parse server reachable"));
		}
		public bool TryGetValue<T>(string key, out T result)
		{
			object v;
			if (values.TryGetValue(key, out v) && v is T) { result = (T)v; return true; }
			result = default(T);
			return false;
		}
		public T Get<T>(string key) { T v; if (!TryGetValue(key, out v)) throw new KeyNotFoundException(key); return v; }
	}
}
