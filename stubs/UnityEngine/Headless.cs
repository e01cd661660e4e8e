// Stand-in for the Unity player loop, headless: scenes built from a registry that the start program fills,
// blank placeholders for missing scene content, the MonoBehaviour life cycle, coroutines, deferred Destroy
// and Instantiate. One frame is 1/30 s of game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Headless
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> running = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, GameObject> foundPlaceholders = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> messages = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		static List<Component> deferred;
		static string pendingLevel;
		static AsyncOperation pendingOperation;
		public static string loadedLevelName = "";
		public static int loadedLevel = -1;
		public static readonly List<string> levels = new List<string>();
		public const float FrameTime = 1f / 30f;
		static int nextId = 1;
		internal static int NextId() { return nextId++; }
		static Collider pressed;

		// Registers what a scene holds: the action builds its objects; placeholders fill the rest.
		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
			if (!levels.Contains(name)) levels.Add(name);
		}

		public static void LoadLevel(string name) { pendingLevel = name; }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			pendingLevel = name;
			return pendingOperation = new AsyncOperation();
		}

		// Builds a scene now: destroys what was not kept, runs the builder, fills placeholders, then runs
		// every Awake and OnEnable of the scene before any Start.
		public static void LoadSceneNow(string name)
		{
			if (!scenes.ContainsKey(name)) { Debug.LogError("Level '" + name + "' is not registered"); return; }
			foreach (GameObject go in objects.ToArray())
				if (Object.Alive(go) && go.transform.parent == null && !go.keep) DestroyNow(go);
			loadedLevelName = name;
			loadedLevel = levels.IndexOf(name);
			var list = new List<Component>();
			deferred = list;
			try
			{
				scenes[name]();
				// A name Find stood in for now has real scene content: the stand-in goes.
				foreach (var found in foundPlaceholders.ToList())
					if (objects.Any(g => Object.Alive(g) && !g.placeholder && g.name == found.Key))
					{
						DestroyNow(found.Value);
						foundPlaceholders.Remove(found.Key);
					}
				for (int i = 0; i < list.Count; i++) FillPlaceholders(list[i], list, 0);
			}
			finally { deferred = null; }
			Wake(list);
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (Object.Alive(b) && b.awoken) Call(b, "OnLevelWasLoaded", loadedLevel);
		}

		static void Wake(List<Component> list)
		{
			foreach (Component c in list)
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && Object.Alive(b) && !b.awoken && b.gameObject.activeInHierarchy) Awaken(b);
			}
		}

		static void Awaken(MonoBehaviour b)
		{
			b.awoken = true;
			Call(b, "Awake");
			if (b.enabled && Object.Alive(b) && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			behaviours.Add(b);
			if (deferred != null) deferred.Add(c);
			else if (c.gameObject.activeInHierarchy) Awaken(b);
		}

		internal static void ActivationChanged(GameObject go, bool now)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || !Object.Alive(b)) continue;
				if (now)
				{
					if (deferred != null) { if (!deferred.Contains(b)) deferred.Add(b); }
					else if (!b.awoken) Awaken(b);
					else if (b.enabled) Call(b, "OnEnable");
				}
				else
				{
					if (b.awoken && b.enabled) Call(b, "OnDisable");
					foreach (Coroutine co in b.coroutines.ToArray()) StopCoroutine(co);
				}
			}
			foreach (Transform t in go.transform.children.ToArray())
				if (Object.Alive(t) && t.gameObject.activeSelf) ActivationChanged(t.gameObject, now);
		}

		internal static void EnabledChanged(Behaviour c, bool now)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || !b.awoken || !b.gameObject.activeInHierarchy) return;
			Call(b, now ? "OnEnable" : "OnDisable");
		}

		// Calls a message method if the behaviour has one; exceptions are printed as Unity prints them.
		internal static object Call(MonoBehaviour b, string method, params object[] args)
		{
			var key = new KeyValuePair<Type, string>(b.GetType(), method);
			MethodInfo m;
			if (!messages.TryGetValue(key, out m)) messages[key] = m = b.FindMethod(method);
			if (m == null) return null;
			try
			{
				// Any message whose method returns an IEnumerator runs as a coroutine here, Awake
				// and Update included; Unity rejects Awake or Update as a coroutine.
				object r = m.Invoke(b, m.GetParameters().Length == 0 ? null : args.Take(m.GetParameters().Length).ToArray());
				if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r, method);
				return r;
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return null;
		}

		// One frame: input messages, Start, Update, coroutines, engine components, LateUpdate, destroys, level load.
		public static void Frame()
		{
			// No FixedUpdate, physics step, collision or trigger message, and no OnGUI, runs in
			// this frame, unlike Unity's player loop.
			Time.Advance();
			Input.BeginFrame();
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (Object.Alive(b) && b.awoken && !b.started && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (Object.Alive(b) && b.started && b.isActiveAndEnabled) Call(b, "Update");
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (Object.Alive(b) && b.invokes.Count > 0) RunInvokes(b);
			ResumeCoroutines(false);
			foreach (GameObject go in objects.ToArray())
				if (Object.Alive(go) && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray()) if (c is ITicking && Object.Alive(c)) ((ITicking)c).Tick(Time.deltaTime);
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (Object.Alive(b) && b.started && b.isActiveAndEnabled) Call(b, "LateUpdate");
			ResumeCoroutines(true);
			foreach (var d in doomed.ToArray())
				if (d.Value <= Time.time) { doomed.Remove(d); if (Object.Alive(d.Key)) DestroyNow(d.Key); }
			behaviours.RemoveAll(b => !Object.Alive(b));
			objects.RemoveAll(g => !Object.Alive(g));
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				AsyncOperation op = pendingOperation;
				pendingLevel = null; pendingOperation = null;
				LoadSceneNow(level);
				if (op != null) op.isDone = true;
			}
		}

		static void RunInvokes(MonoBehaviour b)
		{
			foreach (var i in b.invokes.ToArray())
				if (i.Value <= Time.time) { b.invokes.Remove(i); Call(b, i.Key); }
		}

		public static void Run(float seconds)
		{
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime));
			for (int i = 0; i < frames; i++) Frame();
		}

		// Every application message (OnApplicationPause, OnApplicationQuit) to every live behaviour.
		public static void Broadcast(string method, params object[] args)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (Object.Alive(b) && b.awoken && b.isActiveAndEnabled) Call(b, method, args);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			// The routine runs to its first yield even when the owner's object is inactive, and
			// ResumeCoroutines stops it on its next pass. Unity refuses to start a coroutine on an
			// inactive object and logs an error.
			if (routine == null) return null;
			Coroutine c = new Coroutine { owner = owner, root = routine, methodName = name };
			c.stack.Push(routine);
			owner.coroutines.Add(c);
			running.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutine(Coroutine c)
		{
			c.done = true;
			running.Remove(c);
			if (c.owner != null) c.owner.coroutines.Remove(c);
		}

		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); StopCoroutine(c); return; }
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { StopCoroutine(c); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				c.waiting = y;
				c.resumeFrame = Time.frameCount + 1;
				if (y is WaitForSeconds) c.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			object y = c.waiting;
			if (y is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (y is WaitForSeconds) return Time.time >= c.waitUntil - 1e-5f;
			if (y is Coroutine) return ((Coroutine)y).done;
			if (y is WWW) return ((WWW)y).WaitDone();
			if (y is AsyncOperation) return ((AsyncOperation)y).isDone;
			return Time.frameCount >= c.resumeFrame;
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.done) continue;
				if (!Object.Alive(c.owner) || !c.owner.gameObject.activeInHierarchy) { StopCoroutine(c); continue; }
				if (Ready(c, endOfFrame)) Step(c);
			}
		}

		// OnMouseDown, OnMouseDrag and OnMouseUp(AsButton) to the collider under the first finger.
		internal static void MouseMessages(Touch t)
		{
			// Only press, drag and release are sent; Unity also sends OnMouseEnter, OnMouseOver
			// and OnMouseExit.
			if (t.phase == TouchPhase.Began)
			{
				Camera cam = Camera.main;
				RaycastHit hit;
				pressed = cam != null && Physics.Raycast(cam.ScreenPointToRay(t.position), out hit) ? hit.collider : null;
				if (pressed != null) pressed.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
			}
			else if (!Object.Alive(pressed)) return;
			else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
			{
				Collider c = pressed;
				pressed = null;
				c.gameObject.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
				// OnMouseUpAsButton goes to the pressed collider wherever the finger lifts; Unity
				// sends it only when the release is over that same collider.
				c.gameObject.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
			}
			else pressed.gameObject.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
		}

		internal static void ScheduleDestroy(Object o, float t) { doomed.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }

		internal static void DestroyNow(Object o)
		{
			if (!Object.Alive(o)) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				foreach (Transform t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
				bool active = go.activeInHierarchy;
				// Every script hears OnDisable and OnDestroy while all of the object's components still exist.
				foreach (Component c in go.components.ToArray()) Remove(c, active, false);
				foreach (Component c in go.components.ToArray()) c.destroyed = true;
				go.destroyed = true;
				Transform p = go.transform.parentT;
				if (p != null) p.children.Remove(go.transform);
				return;
			}
			Component comp = o as Component;
			if (comp != null)
			{
				// Destroying a Transform destroys its whole object here, where Unity refuses and
				// logs an error telling the caller to destroy the GameObject instead.
				if (comp is Transform) { DestroyNow(comp.gameObject); return; }
				Remove(comp, comp.gameObject.activeInHierarchy);
				comp.gameObject.components.Remove(comp);
				return;
			}
			o.destroyed = true;
		}

		static void Remove(Component c, bool active, bool gone = true)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && b.awoken)
			{
				if (active && b.enabled) Call(b, "OnDisable");
				Call(b, "OnDestroy");
			}
			if (b != null) foreach (Coroutine co in b.coroutines.ToArray()) StopCoroutine(co);
			c.destroyed = gone;
		}

		internal static Type FindType(string name)
		{
			Type t;
			if (types.TryGetValue(name, out t)) return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] all;
				try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
				t = all.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
				if (t != null) break;
			}
			return types[name] = t;
		}

		internal static GameObject FindActive(string path)
		{
			string[] parts = path.TrimStart('/').Split('/');
			foreach (bool placeholders in new[] { false, true })
				foreach (GameObject go in objects)
				{
					if (!Object.Alive(go) || go.placeholder != placeholders || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
					Transform t = go.transform;
					bool match = true;
					for (int i = parts.Length - 2; i >= 0 && match; i--)
					{
						t = t.parent;
						match = t != null && t.name == parts[i];
					}
					if (match && (!path.StartsWith("/") || t.parent == null)) return go;
				}
			return null;
		}

		// A blank object standing in for missing scene content: renderer, material and box collider.
		public static GameObject Blank(string name, bool placeholder = true)
		{
			GameObject go = new GameObject(name);
			go.placeholder = placeholder;
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse")) { name = name };
			go.AddComponent<BoxCollider>();
			return go;
		}

		public static bool IsPlaceholder(GameObject go) { return go.placeholder; }

		internal static GameObject FindPlaceholder(string path)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			GameObject go;
			if (foundPlaceholders.TryGetValue(name, out go) && Object.Alive(go))
			{
				go.SetActive(true);
				return go;
			}
			go = Blank(name);
			go.keep = true;
			return foundPlaceholders[name] = go;
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		internal static IEnumerable<FieldInfo> Fields(Type t, Type stop)
		{
			for (; t != null && t != stop && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		static bool IsGameType(Type t) { return t.Assembly != typeof(Headless).Assembly; }

		// Loads serialized fields the way a scene would: strings as "", lists and arrays empty, serializable
		// classes constructed, and null object references as blank placeholders named after the field.
		static void FillPlaceholders(object target, List<Component> scene, int depth)
		{
			Component owner = target as Component;
			if (depth > 6 || (owner != null && !IsGameType(owner.GetType()))) return;
			foreach (FieldInfo f in Fields(target.GetType(), typeof(MonoBehaviour)))
			{
				if (!IsSerialized(f)) continue;
				Type ft = f.FieldType;
				object v = f.GetValue(target);
				if (v is Object && Object.Alive((Object)v)) continue;
				if (v != null && !(v is Object))
				{
					if (ft.IsClass && ft.IsSerializable && IsGameType(ft) && !(v is IEnumerable)) FillPlaceholders(v, scene, depth + 1);
					continue;
				}
				if (ft == typeof(string)) f.SetValue(target, "");
				else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
				else if (typeof(Object).IsAssignableFrom(ft)) f.SetValue(target, MakePlaceholder(f.Name, ft, owner, scene));
				else if (ft.IsClass && ft.IsSerializable && IsGameType(ft))
				{
					object o = ft.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(ft)
						: System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(ft);
					f.SetValue(target, o);
					FillPlaceholders(o, scene, depth + 1);
				}
			}
		}

		static Object MakePlaceholder(string name, Type t, Component owner, List<Component> scene)
		{
			if (t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t)))
			{
				// Scene content that the builder made under this name, or a component of this type it holds.
				GameObject named = objects.FirstOrDefault(g => Object.Alive(g) && !g.placeholder && g.name == name);
				if (named != null && (t == typeof(GameObject) || named.GetComponent(t) != null))
					return t == typeof(GameObject) ? (Object)named : named.GetComponent(t);
				if (typeof(MonoBehaviour).IsAssignableFrom(t))
				{
					// The one component of this type in the game (a manager); with several, the field gets its own.
					var existing = scene.Where(c => Object.Alive(c) && t.IsInstanceOfType(c))
						.Concat(objects.Where(g => Object.Alive(g)).Select(g => g.GetComponent(t)).Where(c => c != null)).Distinct().ToList();
					if (existing.Count == 1) return existing[0];
				}
				GameObject go = Blank(name);
				if (owner != null) go.transform.SetParent(owner.transform, false);
				if (t == typeof(GameObject)) return go;
				Component c = go.GetComponent(t) ?? go.AddComponent(t);
				if (c is MonoBehaviour) FillPlaceholders(c, scene, 1);
				return c;
			}
			return Resources.Blank(t, name);
		}

		// Instantiate: copies the object tree and its components' serialized fields, pointing references
		// inside the tree at their copies; the clone wakes like a freshly loaded object.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
			if (srcRoot == null) return ((Object)original).CloneAsset();
			var map = new Dictionary<Object, Object>();
			var list = new List<Component>();
			var outer = deferred;
			deferred = list;
			GameObject root;
			try
			{
				root = CloneTree(srcRoot, map);
				foreach (var pair in map.ToArray())
					if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
			}
			finally { deferred = outer; }
			root.name = srcRoot.name + "(Clone)";
			Transform rt = root.transform, st = srcRoot.transform;
			rt.localPosition = position ?? st.position;
			rt.localRotation = rotation ?? st.rotation;
			rt.localScale = st.localScale;
			if (deferred != null) deferred.AddRange(list); else Wake(list);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name);
			dst.tag = src.tag; dst.layer = src.layer; dst.placeholder = src.placeholder;
			dst.SetActive(src.activeSelf);
			map[src] = dst;
			map[src.transform] = dst.transform;
			foreach (Component c in src.components)
			{
				if (c is Transform || !Object.Alive(c)) continue;
				Component d = (Component)Activator.CreateInstance(c.GetType(), true);
				d.go = dst;
				dst.components.Add(d);
				if (d is MonoBehaviour) { behaviours.Add((MonoBehaviour)d); deferred.Add(d); }
				map[c] = d;
			}
			foreach (Transform child in src.transform.children.ToArray())
			{
				if (!Object.Alive(child)) continue;
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.parentT = dst.transform;
				dst.transform.children.Add(cc.transform);
			}
			return dst;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in Fields(src.GetType(), typeof(Object)))
			{
				bool game = IsGameType(f.DeclaringType);
				if (f.IsStatic || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
				if (game && !IsSerialized(f)) continue;
				object v = f.GetValue(src), c;
				if (TryCopy(v, f.FieldType, map, depth, !game, out c)) f.SetValue(dst, c);
			}
			if (src is ICloned) ((ICloned)dst).Cloned((ICloned)src);
		}

		static bool TryCopy(object v, Type ft, Dictionary<Object, Object> map, int depth, bool engine, out object copy)
		{
			copy = v;
			if (v == null || v is string || ft.IsValueType) return true;
			Object o = v as Object;
			if (o != null) { Object m; copy = map.TryGetValue(o, out m) ? m : o; return true; }
			Array a = v as Array;
			if (a != null)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object e; if (TryCopy(a.GetValue(i), a.GetType().GetElementType(), map, depth + 1, engine, out e)) n.SetValue(e, i); }
				copy = n; return true;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				Type et = t.GetGenericArguments()[0];
				foreach (object item in (IList)v) { object e; TryCopy(item, et, map, depth + 1, engine, out e); n.Add(e); }
				copy = n; return true;
			}
			if (t.IsSerializable && IsGameType(t) && depth < 7 && !(v is Delegate))
			{
				object n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				ConstructorInfo ctor = t.GetConstructor(Type.EmptyTypes);
				if (ctor != null) n = ctor.Invoke(null);
				CopyFields(v, n, map, depth + 1);
				copy = n; return true;
			}
			return engine;
		}
	}

	// Engine components that move on by themselves each frame (animation, sound, particles).
	internal interface ITicking { void Tick(float dt); }
	// Engine components whose private state needs its own copy when instantiated.
	internal interface ICloned { void Cloned(ICloned original); }
}
