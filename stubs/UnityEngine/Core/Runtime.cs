// Stand-in for the Unity 4 engine's player loop: lifecycle messages, coroutines, Invoke, Destroy, Instantiate and scenes, driven by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The host calls Step once per frame. Each Step runs Start, fixed steps with physics, Update,
	/// due Invoke calls, coroutine resumes, LateUpdate and OnGUI. It then carries out the destroys
	/// and scene loads queued during the frame. All state is static, so Reset clears it between
	/// runs.
	/// </summary>
	public static class Runtime
	{
		public static TextWriter Out = Console.Out;
		public static bool quitRequested;
		internal static int building;
		static bool loading; // a load asked for while a scene is built and woken waits for the frame's end
		internal static bool inFrame;
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<float, Object>> timedDestroy = new List<KeyValuePair<float, Object>>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<SceneLoad> pendingLoads = new List<SceneLoad>();
		static readonly List<KeyValuePair<int, Action>> later = new List<KeyValuePair<int, Action>>();
		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
		static float fixedAccumulator;

		class Invocation { public MonoBehaviour owner; public string method; public float due; }
		class SceneLoad { public string name; public bool additive; public AsyncOperation op; public int frame; }
		sealed class NextFrame { public int frame; }
		sealed class Until { public float time; }
		static readonly object FixedMarker = new object(), EndOfFrameMarker = new object();

		// Scenes: the host registers a builder per scene name.
		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
			scenes[name] = build;
		}
		public static bool HasScene(string name) { return scenes.ContainsKey(name); }
		internal static string SceneName(int index) { return index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : null; }

		/// A prefab template: never awake, never found, copied by Instantiate.
		public static GameObject Prefab(string name)
		{
			BeginBuild();
			var go = new GameObject(name);
			go.prefab = true;
			EndBuild();
			return go;
		}

		// While building, objects wait for their Awake until the whole build is wired.
		public static void BeginBuild() { building++; }
		public static void EndBuild()
		{
			if (--building > 0) return;
			foreach (GameObject go in GameObject.all.ToList())
				if (!go.destroyed && go.transform.parent == null) SyncActivity(go);
		}

		internal static AsyncOperation RequestLoad(string name, bool additive, bool async)
		{
			var load = new SceneLoad { name = name, additive = additive, op = new AsyncOperation(), frame = async ? Time.frameCount + 1 : Time.frameCount };
			if (inFrame || async || loading) pendingLoads.Add(load);
			else LoadNow(load);
			return load.op;
		}

		static void LoadNow(SceneLoad load)
		{
			Action build;
			if (!scenes.TryGetValue(load.name, out build))
			{
				Debug.LogError("Level '" + load.name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				load.op.finished = true;
				return;
			}
			if (!load.additive)
			{
				foreach (GameObject go in GameObject.all.ToList())
					if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad && !go.prefab) DestroyNow(go);
				Application.loadedLevelName = load.name;
			}
			loading = true;
			BeginBuild();
			try { build(); }
			finally { EndBuild(); loading = false; }
			load.op.finished = true;
		}

		// Lifecycle.
		internal static void SyncActivity(GameObject go)
		{
			if (building > 0 || go.destroyed) return;
			bool now = go.activeInHierarchy;
			if (now != go.live)
			{
				go.live = now;
				foreach (Component c in go.components.ToList())
				{
					if (c.destroyed) continue;
					if (now) Wake(c);
					else if (c is MonoBehaviour)
					{
						var mb = (MonoBehaviour)c;
						if (mb.awoken && mb.enabled) Message(mb, "OnDisable", null);
						StopCoroutines(mb, null);
					}
					if (go.live != now) return;
				}
			}
			foreach (Transform child in go.transform.children.ToList()) SyncActivity(child.gameObject);
		}

		internal static void Wake(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb == null) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Message(mb, "Awake", null);
			}
			if (mb.enabled && mb.gameObject.live && !mb.destroyed) Message(mb, "OnEnable", null);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			var mb = b as MonoBehaviour;
			if (mb == null || !mb.awoken || !mb.gameObject.live) return;
			Message(mb, b.enabled ? "OnEnable" : "OnDisable", null);
		}

		// Messages by reflection, as Unity finds them: any visibility, the most derived first.
		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo[] found;
			if (!methodCache.TryGetValue(key, out found))
			{
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod));
				methodCache[key] = found = list.ToArray();
			}
			return found;
		}
		internal static bool Has(Component c, string name) { return Methods(c.GetType(), name).Length > 0; }

		internal static object Call(Component c, string name, object arg)
		{
			MethodInfo[] methods = Methods(c.GetType(), name);
			if (methods.Length == 0) return null;
			MethodInfo m = methods.FirstOrDefault(x => x.GetParameters().Length == (arg == null ? 0 : 1)
				&& (arg == null || x.GetParameters()[0].ParameterType.IsInstanceOfType(arg))) ?? methods[0];
			try
			{
				return m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static bool Message(MonoBehaviour mb, string name, object arg)
		{
			if (!Has(mb, name)) return false;
			var routine = Call(mb, name, arg) as IEnumerator;
			if (routine != null && !mb.destroyed) StartCoroutine(mb, routine, name);
			return true;
		}

		internal static bool Send(GameObject go, string name, object arg)
		{
			if (!go.activeInHierarchy) return false;
			bool received = false;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
				if (!mb.destroyed) received |= Message(mb, name, arg);
			return received;
		}

		static List<MonoBehaviour> LiveBehaviours(string method)
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in GameObject.all.ToList())
				if (go.live && !go.destroyed)
					foreach (Component c in go.components)
						if (c is MonoBehaviour && !c.destroyed && Has(c, method)) list.Add((MonoBehaviour)c);
			return list;
		}

		static void Each(string method, bool needStarted)
		{
			foreach (MonoBehaviour mb in LiveBehaviours(method))
				if (!mb.destroyed && mb.gameObject.live && mb.enabled && (mb.started || !needStarted)) Message(mb, method, null);
		}

		static void RunStarts()
		{
			foreach (GameObject go in GameObject.all.ToList())
				if (go.live && !go.destroyed)
					foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
						if (!mb.started && mb.enabled && !mb.destroyed && mb.gameObject.live)
						{
							mb.started = true;
							Message(mb, "Start", null);
						}
		}

		/// Sends a message such as OnApplicationPause to every live script.
		public static void Broadcast(string method, object arg)
		{
			foreach (MonoBehaviour mb in LiveBehaviours(method)) if (!mb.destroyed) Message(mb, method, arg);
		}

		// The frame loop.
		public static void Step(float dt)
		{
			inFrame = true;
			Time.BeginFrame(dt);
			RunStarts();
			fixedAccumulator += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			while (Time.timeScale > 0f && fixedAccumulator >= Time.fixedDeltaTime)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate", true);
				Physics.Step(Time.fixedDeltaTime);
				Resume(w => w == FixedMarker);
			}
			Time.deltaTime = frameDelta;
			RunStarts();
			Each("Update", true);
			while (later.Count > 0 && later[0].Key < Time.frameCount)
			{
				Action action = later[0].Value;
				later.RemoveAt(0);
				action();
			}
			foreach (Invocation inv in invokes.ToList())
			{
				if (inv.due > Time.time || !invokes.Contains(inv)) continue;
				invokes.Remove(inv);
				// A name with no matching method is skipped silently; Unity reports a failed
				// Invoke in the log.
				if (inv.owner) Call(inv.owner, inv.method, null);
			}
			Resume(Ready);
			Each("LateUpdate", true);
			// OnGUI runs once per frame here; Unity calls it once per GUI event, several times a
			// frame.
			Each("OnGUI", true);
			Resume(w => w == EndOfFrameMarker);
			foreach (var pair in timedDestroy.ToList())
				if (pair.Key <= Time.time) { timedDestroy.Remove(pair); pendingDestroy.Add(pair.Value); }
			while (pendingDestroy.Count > 0)
			{
				Object o = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				DestroyNow(o);
			}
			foreach (SceneLoad load in pendingLoads.ToList())
				if (load.frame <= Time.frameCount && load.op.allowSceneActivation)
				{
					pendingLoads.Remove(load);
					LoadNow(load);
				}
			Input.EndFrame();
			GUI.EndFrame();
			inFrame = false;
		}

		/// Runs frames of dt seconds until the given simulated time has passed.
		public static void Run(float seconds, float dt = 1f / 30f)
		{
			for (float t = 0f; t < seconds - 1e-6f; t += dt) Step(dt);
		}

		/// Ends every object and pending work; tests call it between runs.
		public static void Reset()
		{
			foreach (GameObject go in GameObject.all.ToList()) if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
			GameObject.all.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingDestroy.Clear();
			timedDestroy.Clear();
			pendingLoads.Clear();
			later.Clear();
			building = 0;
			fixedAccumulator = 0f;
			quitRequested = false;
			Time.Reset();
			Physics.Reset();
		}

		/// Runs an action on a later frame, as a plug-in's native side answers; the library stand-ins use it.
		public static void Later(Action action) { later.Add(new KeyValuePair<int, Action>(Time.frameCount, action)); }

		// Destroy.
		internal static void DestroyLater(Object obj, float time) { timedDestroy.Add(new KeyValuePair<float, Object>(time, obj)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			var go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToList()) EndComponent(c);
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
				go.live = false;
				if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
				GameObject.all.Remove(go);
				return;
			}
			var comp = obj as Component;
			// A Transform is skipped silently; Unity also refuses to destroy one, but it logs an
			// error.
			if (comp != null && !(comp is Transform))
			{
				EndComponent(comp);
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
			}
			else if (comp == null) obj.destroyed = true;
		}

		static void EndComponent(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb != null && mb.awoken)
			{
				if (mb.enabled && mb.gameObject.live) Message(mb, "OnDisable", null);
				Message(mb, "OnDestroy", null);
				StopCoroutines(mb, null);
				CancelInvoke(mb, null);
			}
		}

		// Coroutines.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (!owner.gameObject.live)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, methodName = name, root = routine };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, object which)
		{
			foreach (Coroutine co in coroutines.ToList())
				if (co.owner == (object)owner && (which == null || Equals(which, co.methodName) || which == co.root))
				{
					co.done = true;
					coroutines.Remove(co);
				}
		}

		static bool Ready(object w)
		{
			if (w is NextFrame) return ((NextFrame)w).frame < Time.frameCount;
			if (w is Until) return ((Until)w).time <= Time.time;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w == FixedMarker || w == EndOfFrameMarker) return false;
			PropertyInfo done = w.GetType().GetProperty("isDone");
			return done == null || (bool)done.GetValue(w, null);
		}

		static void Resume(Func<object, bool> ready)
		{
			foreach (Coroutine co in coroutines.ToList())
				if (!co.done && coroutines.Contains(co) && ready(co.waitingOn)) Advance(co);
		}

		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				if (!co.owner || !co.owner.gameObject.live) { Finish(co); return; }
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Finish(co); return; }
				if (co.done) return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) co.waitingOn = new Until { time = Time.time + ((WaitForSeconds)y).seconds };
				else if (y is WaitForFixedUpdate) co.waitingOn = FixedMarker;
				else if (y is WaitForEndOfFrame) co.waitingOn = EndOfFrameMarker;
				else if (y == null || !(y is YieldInstruction || y.GetType().GetProperty("isDone") != null)) co.waitingOn = new NextFrame { frame = Time.frameCount };
				else co.waitingOn = y;
				if (co.waitingOn is Coroutine && ((Coroutine)co.waitingOn).done) continue;
				return;
			}
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
		}

		// Invoke.
		internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
		{
			invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + delay });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		// Instantiate: the hierarchy is copied, references into it point at the copies.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!(original is GameObject) && !(original is Component))
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				// Copies every field, private ones included, while Unity's Instantiate copies only
				// serialized fields.
				CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), true);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			BeginBuild();
			GameObject root;
			try
			{
				root = CopyTree(source, map);
				foreach (var pair in map.ToList())
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields(pair.Key, pair.Value, map, pair.Key.GetType().Assembly == typeof(Runtime).Assembly);
				root.name = source.name + "(Clone)";
				if (position.HasValue) { root.transform.localPosition = position.Value; root.transform.localRotation = rotation.Value; }
			}
			finally { building--; }
			if (building == 0) SyncActivity(root);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name);
			go.activeFlag = source.activeFlag;
			go.layer = source.layer;
			go.tag = source.tag;
			map[source] = go;
			Transform st = source.transform, t = go.transform;
			map[st] = t;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.owner = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in st.children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.parentTransform = t;
				t.children.Add(childCopy.transform);
			}
			return go;
		}

		static void CopyFields(object source, object target, Dictionary<object, object> map, bool allFields)
		{
			for (Type type = source.GetType(); type != null && type != typeof(Component) && type != typeof(Object) && type != typeof(object); type = type.BaseType)
			{
				if (type == typeof(MonoBehaviour)) continue;
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool own = allFields || type.Assembly == typeof(Runtime).Assembly;
					bool serialized = (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false)) || f.IsDefined(typeof(SerializeField), false);
					if (f.IsInitOnly || (!own && !serialized) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(target, Remap(f.GetValue(source), map));
				}
			}
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			// A null field stays null; Unity's serializer fills a null field of a serializable
			// class with a new instance.
			if (value == null || value is string || value.GetType().IsValueType) return value;
			object mapped;
			if (map.TryGetValue(value, out mapped)) return mapped;
			if (value is Object) return value;
			var array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				map[value] = copy;
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				map[value] = list;
				foreach (object item in (IList)value) list.Add(Remap(item, map));
				return list;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false))
			{
				object copy = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				// Through the map, fields that shared one object share one copy; Unity's
				// serializer writes such objects inline, so each field gets its own copy.
				map[value] = copy;
				CopyFields(value, copy, map, false);
				return copy;
			}
			// Any other reference type is shared with the original; Unity leaves fields of types
			// it cannot serialize at the copy's own initial values.
			return value;
		}
	}
}
