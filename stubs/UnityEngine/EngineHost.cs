// Stand-in for the Unity engine's player loop, and the host's part of it: the only stand-in-only
// API. The host (example/ or a test) gives the build list of scene names, registers how a scene is
// built, makes prefabs, sets the keys held and steps frames of 1/60 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<Object, float>> delayedDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<AsyncOperation> loadOperations = new List<AsyncOperation>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		internal static readonly List<string> buildScenes = new List<string>();
		internal static HashSet<KeyCode> heldKeys = new HashSet<KeyCode>(), currentKeys = new HashSet<KeyCode>(), previousKeys = new HashSet<KeyCode>();
		internal static bool firstSceneLoaded;
		internal static int activeScene = -1, pendingScene = -1;
		internal static float time, fixedTime, deltaTime, realtime, timeSinceLevelLoad, timeScale = 1f;
		internal static bool inFixedStep;
		public const float FrameTime = 1f / 60f;

		/// <summary>Frames stepped since the last Reset.</summary>
		public static int frameCount { get; private set; }
		/// <summary>Set by Application.Quit.</summary>
		public static bool quitRequested { get; internal set; }
		/// <summary>Exceptions thrown by scripts; Unity logs them and goes on, and so does this loop.</summary>
		public static readonly List<Exception> exceptions = new List<Exception>();
		/// <summary>Called with the scene's name after each scene load.</summary>
		public static event Action<string> sceneLoaded;

		/// <summary>Destroys every object and restores the engine's state, for a new run or test.</summary>
		public static void Reset()
		{
			foreach (var go in objects.ToArray()) DestroyNow(go);
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); pendingDestroy.Clear(); delayedDestroy.Clear();
			loadOperations.Clear(); builders.Clear(); buildScenes.Clear(); exceptions.Clear();
			heldKeys = new HashSet<KeyCode>(); currentKeys = new HashSet<KeyCode>(); previousKeys = new HashSet<KeyCode>();
			firstSceneLoaded = false; quitRequested = false; activeScene = -1; pendingScene = -1; frameCount = 0;
			time = fixedTime = deltaTime = realtime = timeSinceLevelLoad = 0f; timeScale = 1f;
			sceneLoaded = null;
			// Seeds the random generator with 0 on every reset, so runs repeat; Unity seeds it
			// differently at each start.
			Random.InitState(0);
			Physics2D.ResetSettings();
			AudioListener.pause = false;
			Screen.SetResolution(1280, 720, false);
		}

		public static void SetBuildScenes(params string[] names) { buildScenes.Clear(); buildScenes.AddRange(names); }
		public static void RegisterScene(string name, Action build) { builders[name] = build; }

		/// <summary>Loads the first scene, running the [RuntimeInitializeOnLoadMethod] methods around it.</summary>
		public static void LoadFirstScene(string name)
		{
			bool first = !firstSceneLoaded;
			firstSceneLoaded = true;
			if (first) RunInitializeMethods(RuntimeInitializeLoadType.BeforeSceneLoad);
			LoadNow(buildScenes.IndexOf(name));
			if (first) RunInitializeMethods(RuntimeInitializeLoadType.AfterSceneLoad);
		}

		/// <summary>Makes a GameObject kept as a prefab: outside every scene, it gets no messages.</summary>
		public static GameObject Prefab(string name) { return new GameObject(name, true); }

		/// <summary>The keys held from the next frame on.</summary>
		public static void Hold(params KeyCode[] keys) { heldKeys = new HashSet<KeyCode>(keys); }

		/// <summary>Holds a key for one frame, then releases it for one.</summary>
		public static void Tap(KeyCode key) { Hold(key); Step(); Hold(); Step(); }

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		static void Frame()
		{
			frameCount++;
			previousKeys = currentKeys;
			currentKeys = new HashSet<KeyCode>(heldKeys);
			// Every frame lasts exactly 1/60 s of real time here, whatever the wall clock does; in
			// Unity realtimeSinceStartup and deltaTime follow the actual elapsed time. With
			// timeScale 0.5, time and timeSinceLevelLoad gain 1/120 s a frame while realtime still
			// gains 1/60 s.
			realtime += FrameTime;
			deltaTime = FrameTime * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
			RunStarts();
			while (timeScale > 0f && fixedTime + Time.fixedDeltaTime <= time + 1e-5f)
			{
				fixedTime += Time.fixedDeltaTime;
				inFixedStep = true;
				Broadcast("FixedUpdate");
				Physics2D.Simulate(Time.fixedDeltaTime);
				foreach (var c in coroutines.ToArray())
					if (c.waitFixed && !c.done) Advance(c);
				inFixedStep = false;
			}
			Broadcast("Update");
			ResumeCoroutines();
			RunStarts();
			Broadcast("LateUpdate");
			// OnGUI is sent once per frame here; Unity calls it once for each GUI event, at least
			// layout and repaint, so it usually runs more than once a frame.
			Broadcast("OnGUI");
			UpdateVisibility();
			foreach (var d in delayedDestroy.ToArray())
				if (time >= d.Value) { delayedDestroy.Remove(d); Destroy(d.Key, 0f); }
			while (pendingDestroy.Count > 0)
			{
				var list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (var o in list) DestroyNow(o);
			}
			foreach (var op in loadOperations.ToArray())
			{
				// An async load reaches 0.9 one frame after the request and, if
				// allowSceneActivation is set by then, finishes in the next frame by loading
				// through pendingScene; Unity's progress climbs over the real loading time
				// instead.
				if (op.progress < 0.9f) op.progress = 0.9f;
				else if (op.allowSceneActivation) { loadOperations.Remove(op); pendingScene = op.sceneIndex; op.progress = 1f; op.isDone = true; }
			}
			if (pendingScene >= 0)
			{
				int scene = pendingScene;
				pendingScene = -1;
				LoadNow(scene);
			}
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				var pending = behaviours.Where(b => !b.started && b.awoken && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy).ToArray();
				if (pending.Length == 0) return;
				foreach (var b in pending)
				{
					if (b.started || b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy) continue;
					b.started = true;
					Message(b, "Start");
				}
			}
		}

		static void Broadcast(string message)
		{
			foreach (var b in behaviours.ToArray())
				if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
					Message(b, message);
		}

		static void UpdateVisibility()
		{
			var camera = Camera.main;
			foreach (var go in objects.ToArray())
				foreach (var r in go.components.OfType<Renderer>().ToArray())
				{
					bool visible = camera != null && r.isVisible;
					// Only OnBecameInvisible is sent, on a change from seen to unseen while the
					// object is active; Unity also sends OnBecameVisible, which this loop never
					// does.
					if (r.wasVisible && !visible && go.activeInHierarchy)
						SendMessage(go, "OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
					r.wasVisible = visible;
				}
		}

		// ---- objects ----

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => !g.destroyed).ToArray(); }

		internal static List<Object> FindObjects(Type type)
		{
			var found = new List<Object>();
			foreach (var go in objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (var c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			return found;
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.owner = go;
			FillSerializedFields(c);
			go.components.Add(c);
			if (c is MonoBehaviour mb) behaviours.Add(mb);
			if (go.activeInHierarchy) Awaken(c);
			return c;
		}

		static void Awaken(Component c)
		{
			if (!(c is Behaviour b) || b.awoken || b.destroyed) return;
			b.awoken = true;
			Message(b, "Awake");
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Message(b, "OnEnable");
		}

		// Unity's serializer gives fields of serializable types empty values, never null.
		static void FillSerializedFields(Component c)
		{
			foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.IsInitOnly || f.GetValue(c) != null) continue;
				var t = f.FieldType;
				if (t == typeof(string)) f.SetValue(c, "");
				else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
				else if (t == typeof(Events.UnityEvent) || t == typeof(AnimationCurve) || t == typeof(GUIStyle)) f.SetValue(c, Activator.CreateInstance(t));
			}
		}

		internal static void HierarchyActivationChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			Activate(go, now);
		}

		static void Activate(GameObject go, bool on)
		{
			if (!go.active) return;
			foreach (var c in go.components.ToArray())
			{
				if (c.destroyed || !(c is Behaviour b)) continue;
				if (on)
				{
					if (!b.awoken) Awaken(b);
					else if (b.enabled) Message(b, "OnEnable");
				}
				else
				{
					if (b.awoken && b.enabled) Message(b, "OnDisable");
					if (b is MonoBehaviour mb) StopCoroutines(mb, x => true);
				}
			}
			foreach (var child in go.transform.children.ToArray()) Activate(child.gameObject, on);
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (obj == null) return;
			if (delay > 0f) delayedDestroy.Add(new KeyValuePair<Object, float>(obj, time + delay));
			else if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				bool active = go.activeInHierarchy;
				foreach (var c in go.components.ToArray()) DestroyComponent(c, active);
				go.destroyed = true;
				go.transform.DetachRaw();
				objects.Remove(go);
			}
			else if (obj is Component c && !(c is Transform)) DestroyComponent(c, c.gameObject.activeInHierarchy);
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c.destroyed) return;
			if (c is Behaviour b && b.awoken)
			{
				if (active && b.enabled) Message(b, "OnDisable");
				Message(b, "OnDestroy");
			}
			if (c is MonoBehaviour mb) { StopCoroutines(mb, x => true); behaviours.Remove(mb); }
			c.destroyed = true;
			if (!(c is Transform)) c.owner.components.Remove(c);
		}

		// ---- Instantiate: copies the hierarchy and each component's fields ----

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is Material m) return new Material(m);
			var go = original as GameObject ?? (original as Component)?.gameObject;
			// Objects that are neither GameObjects nor components are copied member by member, so
			// reference fields stay shared with the original; Unity copies their serialized data
			// instead.
			if (go == null) { var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null); copy.destroyed = false; return copy; }

			var map = new Dictionary<object, object>();
			var root = CopyObject(go, map);
			root.name = go.name + "(Clone)";
			foreach (var pair in map.ToArray())
				if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
			root.transform.localPosition = go.transform.position;
			root.transform.localRotation = go.transform.rotation;
			if (parent != null) root.transform.SetParent(parent, position.HasValue);
			if (position.HasValue) { root.transform.position = position.Value; root.transform.rotation = rotation.Value; }
			foreach (var pair in map.ToArray())
				if (pair.Key is GameObject && ((GameObject)pair.Value).activeInHierarchy)
					foreach (var c in ((GameObject)pair.Value).components.ToArray()) Awaken(c);
			return original is Component comp ? (Object)map[comp] : root;
		}

		static GameObject CopyObject(GameObject src, Dictionary<object, object> map)
		{
			var dst = new GameObject(src.name, false) { layer = src.layer, tag = src.tag };
			dst.active = src.active;
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			foreach (var c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.owner = dst;
				if (c is Behaviour b) ((Behaviour)copy).SetEnabledRaw(b.enabled);
				dst.components.Add(copy);
				if (copy is MonoBehaviour mb) behaviours.Add(mb);
				map[c] = copy;
			}
			foreach (var child in src.transform.children)
				CopyObject(child.gameObject, map).transform.AttachRaw(dst.transform);
			return dst;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			bool standIn = IsStandIn(src.GetType());
			for (var t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (standIn || (f.IsPublic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))))
						f.SetValue(dst, Remap(f.GetValue(src), map));
		}

		static bool IsStandIn(Type t)
		{
			var n = t.Assembly.GetName().Name;
			return n == "UnityEngine" || n == "Plugins";
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string) return value;
			if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
			if (value is Array a)
			{
				var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			var t = value.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (var item in (IList)value) list.Add(Remap(item, map));
				return list;
			}
			return value;
		}

		// ---- messages ----

		static MethodInfo[] Methods(Type type, string name)
		{
			if (!methodCache.TryGetValue(type, out var byName)) methodCache[type] = byName = new Dictionary<string, MethodInfo[]>();
			if (byName.TryGetValue(name, out var found)) return found;
			found = new MethodInfo[0];
			for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
			{
				var declared = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name).ToArray();
				if (declared.Length > 0) { found = declared; break; }
			}
			return byName[name] = found;
		}

		static MethodInfo Fit(MethodInfo[] methods, object value, bool hasValue)
		{
			MethodInfo none = null, one = null;
			foreach (var m in methods)
			{
				var ps = m.GetParameters();
				if (ps.Length == 0) none = none ?? m;
				else if (hasValue && (ps.Length == 1 || ps.Skip(1).All(p => p.IsOptional)) &&
					(value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
					one = one ?? m;
				else if (!hasValue && ps.All(p => p.IsOptional)) none = none ?? m;
			}
			return hasValue && value != null ? one ?? none : none ?? one;
		}

		static object[] Arguments(MethodInfo m, object value)
		{
			var ps = m.GetParameters();
			var args = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++) args[i] = i == 0 && value != null ? value : ps[i].IsOptional ? ps[i].DefaultValue : null;
			return args;
		}

		/// <summary>Calls a message by name on one component; true when a method fitted.</summary>
		internal static bool Message(Component c, string name, object value = null, bool hasValue = false)
		{
			var m = Fit(Methods(c.GetType(), name), value, hasValue || value != null);
			if (m == null) return false;
			object result = Invoke(m, c, Arguments(m, value));
			if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine, name);
			return true;
		}

		static object Invoke(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Report(e.InnerException); return null; }
		}

		internal static void Report(Exception e)
		{
			exceptions.Add(e);
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static bool SendMessage(GameObject go, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy)
				foreach (var c in go.components.ToArray())
					if (c is MonoBehaviour && !c.destroyed) received |= Message(c, name, value, value != null);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
			return received;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine, methodName = name };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, string name, object value)
		{
			var m = Fit(Methods(owner.GetType(), name), value, value != null);
			if (m == null) { Debug.LogError("Coroutine '" + name + "' couldn't be started!"); return null; }
			return StartCoroutine(owner, Invoke(m, owner, Arguments(m, value)) as IEnumerator, name);
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (var c in coroutines.ToArray())
				if (c.owner == (object)owner && which(c)) { c.done = true; coroutines.Remove(c); }
		}

		static void Advance(Coroutine co)
		{
			if (co.done) return;
			co.step = frameCount; co.waitingOn = null; co.waitFixed = false; co.resumeAt = -1f;
			bool moved;
			try { moved = co.routine.MoveNext(); }
			catch (Exception e) { Report(e); moved = false; }
			if (co.done) return;
			if (!moved)
			{
				co.done = true;
				coroutines.Remove(co);
				foreach (var waiter in coroutines.Where(w => w.waitingOn == co).ToArray()) Advance(waiter);
				return;
			}
			// Only a Coroutine, WaitForSeconds or WaitForFixedUpdate makes the routine wait; any
			// other yielded value, null included, lets it resume in the next frame's Update. Unity
			// also waits on an AsyncOperation until it is done and on a CustomYieldInstruction
			// until keepWaiting is false, and resumes WaitForEndOfFrame in the same frame.
			switch (co.routine.Current)
			{
				case Coroutine inner: if (!inner.done) co.waitingOn = inner; break;
				case WaitForSeconds wait: co.resumeAt = time + wait.seconds; break;
				case WaitForFixedUpdate _: co.waitFixed = true; break;
			}
		}

		static void ResumeCoroutines()
		{
			foreach (var co in coroutines.ToArray())
			{
				if (co.done || co.step >= frameCount || co.waitingOn != null || co.waitFixed) continue;
				if (co.resumeAt < 0f || time >= co.resumeAt - 1e-5f) Advance(co);
			}
		}

		// ---- scenes ----

		internal static void RequestLoad(int index)
		{
			if (index < 0 || index >= buildScenes.Count) { Debug.LogError("Scene " + index + " couldn't be loaded because it has not been added to the build settings"); return; }
			pendingScene = index;
		}

		internal static AsyncOperation RequestLoadAsync(int index)
		{
			var op = new AsyncOperation { sceneIndex = index };
			if (index < 0) { Debug.LogError("Scene couldn't be loaded because it has not been added to the build settings"); op.isDone = true; return op; }
			loadOperations.Add(op);
			return op;
		}

		static void LoadNow(int index)
		{
			var survivors = objects.Where(g => !g.destroyed && (g.transform.root.gameObject.keptOnLoad || g.inPrefab)).ToList();
			foreach (var go in objects.Where(g => g.transform.parent == null && !survivors.Contains(g)).ToArray()) DestroyNow(go);
			activeScene = index;
			timeSinceLevelLoad = 0f;
			string name = buildScenes[index];
			if (builders.TryGetValue(name, out var build)) build();
			foreach (var b in behaviours.ToArray())
				if (survivors.Contains(b.gameObject) && b.awoken && b.gameObject.activeInHierarchy && !b.destroyed)
					Message(b, "OnLevelWasLoaded", index, true);
			sceneLoaded?.Invoke(name);
		}

		// Scripts are the assemblies built against this engine.
		static void RunInitializeMethods(RuntimeInitializeLoadType type)
		{
			string engine = typeof(EngineHost).Assembly.GetName().Name;
			var assemblies = AppDomain.CurrentDomain.GetAssemblies().ToList();
			foreach (var a in assemblies.ToArray())
				foreach (var r in a.GetReferencedAssemblies())
					if (!assemblies.Any(x => x.FullName == r.FullName))
						try { assemblies.Add(Assembly.Load(r)); } catch (Exception) { }
			foreach (var a in assemblies.Where(x => x.GetReferencedAssemblies().Any(r => r.Name == engine)).Distinct())
				foreach (var t in a.GetTypes())
					foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						var attribute = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
						if (attribute != null && attribute.loadType == type) Invoke(m, null, new object[0]);
					}
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done, waitFixed;
		internal float resumeAt = -1f;
		internal int step;
		internal Coroutine waitingOn;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }

	[AttributeUsage(AttributeTargets.Method)]
	public class RuntimeInitializeOnLoadMethodAttribute : Attribute
	{
		public RuntimeInitializeLoadType loadType { get; private set; }
		public RuntimeInitializeOnLoadMethodAttribute() : this(RuntimeInitializeLoadType.AfterSceneLoad) { }
		public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { this.loadType = loadType; }
	}
}
