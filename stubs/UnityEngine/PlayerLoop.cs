// Stand-in for the Unity engine's UnityEngine API (not the engine): MonoBehaviour, coroutines, Time,
// and PlayerLoop, the stand-in's own entry that loads scenes from builders and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, on, started;
		public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartRoutine(this, routine); }
		public void StopAllCoroutines() { PlayerLoop.routines.ForEach(r => { if (r.owner == this) r.done = true; }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			PlayerLoop.invokes.Add(new PlayerLoop.Call { owner = this, name = methodName, next = Time.time + time, rate = repeatRate });
		}
		public void CancelInvoke() { PlayerLoop.invokes.RemoveAll(c => c.owner == this); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int frame;
		internal double until;
		internal bool done;
	}

	public static class Time
	{
		internal static double t;
		internal static int frames;
		public static float time { get { return (float)t; } }
		/// <summary>
		/// Always the fixed step, 0.02 s unless changed, so every frame moves time on by the same
		/// amount; in Unity deltaTime is the measured length of the last frame.
		/// </summary>
		public static float deltaTime { get { return PlayerLoop.step; } }
		/// <summary>
		/// Setting this also changes deltaTime and the length of every frame, since both read the
		/// same step; in Unity the physics step and the frame time are separate values.
		/// </summary>
		public static float fixedDeltaTime { get { return PlayerLoop.step; } set { PlayerLoop.step = value; } }
	}

	public static class PlayerLoop
	{
		public static float step = 0.02f;
		public static string sceneName;
		public static Action<string> onSceneLoaded;
		// Not an engine API: where exceptions thrown by scripts go (the engine logs them and goes on).
		public static Action<Exception> onException = e => Console.Error.WriteLine("Exception: " + e);

		internal class Call { public MonoBehaviour owner; public string name; public double next; public float rate; }
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(Object o, float t)> doomed = new List<(Object, float)>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Call> invokes = new List<Call>();
		internal static bool loading;
		internal static int pending = -1;
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		const double Eps = 1e-5;

		public static void AddScene(string name, Action build)
		{
			int i = SceneIndex(name);
			if (i < 0) scenes.Add((name, build)); else scenes[i] = (name, build);
		}
		internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.name == name); }

		public static void LoadScene(string name)
		{
			int i = SceneIndex(name);
			if (i < 0) Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			else LoadScene(i);
		}
		public static void LoadScene(int index)
		{
			if (index < 0 || index >= scenes.Count) { Debug.LogError("Level " + index + " couldn't be loaded."); return; }
			foreach (var g in objects.ToArray())
				if (!g.destroyed && g.transform.parent == null && !g.ddol) Kill(g);
			objects.RemoveAll(g => g.destroyed);
			sceneName = scenes[index].name;
			Application.loadedLevel = index;
			loading = true;
			try { scenes[index].build(); }
			finally { loading = false; }
			foreach (var m in Behaviours(false))
				if (!m.awoken && m.gameObject.activeInHierarchy && !m.destroyed) { m.awoken = true; Send(m, "Awake"); }
			foreach (var g in Scene()) if (g.transform.parent == null) Sync(g);
			onSceneLoaded?.Invoke(sceneName);
		}

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
		public static void Frame()
		{
			Time.frames++;
			Starts();
			// FixedUpdate runs exactly once per frame here, while Unity runs it as many times as
			// the elapsed time holds fixed steps, which can be none or several.
			foreach (var m in Behaviours(true)) if (m.on && m.started) Send(m, "FixedUpdate");
			Resume(r => r.wait is WaitForFixedUpdate);
			Starts();
			foreach (var m in Behaviours(true)) if (m.on && m.started) Send(m, "Update");
			Resume(r => !(r.wait is YieldInstruction) || (r.wait is WaitForSeconds && Time.t >= r.until - Eps) || (r.wait is Coroutine c && c.done));
			foreach (var c in invokes.ToArray())
			{
				if (c.owner.destroyed) { invokes.Remove(c); continue; }
				if (Time.t < c.next - Eps) continue;
				if (c.rate > 0) c.next += c.rate; else invokes.Remove(c);
				Send(c.owner, c.name, null, false);
			}
			foreach (var m in Behaviours(true)) if (m.on && m.started) Send(m, "LateUpdate");
			Time.t += Time.deltaTime;
			foreach (var d in doomed.ToArray())
				if (Time.t >= d.t - Eps) { doomed.Remove(d); Kill(d.o); }
			objects.RemoveAll(g => g.destroyed);
			Input.EndFrame();
			if (pending >= 0) { int i = pending; pending = -1; LoadScene(i); }
		}

		public static void Quit()
		{
			foreach (var m in Behaviours(false)) Send(m, "OnApplicationQuit");
		}

		public static void Reset()
		{
			foreach (var g in objects) { g.destroyed = true; g.comps.ForEach(c => c.destroyed = true); }
			objects.Clear(); doomed.Clear(); routines.Clear(); invokes.Clear();
			pending = -1; loading = false; sceneName = null;
			Application.loadedLevel = 0;
			Time.t = 0; Time.frames = 0;
			Input.Reset();
			Resources.cache.Clear();
		}

		public static List<GameObject> Roots()
		{
			var r = new List<GameObject>();
			foreach (var g in Scene()) if (g.transform.parent == null) r.Add(g);
			return r;
		}

		public static GameObject Prefab(GameObject go)
		{
			go.prefab = true;
			foreach (Transform k in go.transform) Prefab(k.gameObject);
			return go;
		}

		// live scene objects (not prefabs, not destroyed)
		internal static List<GameObject> Scene() { return objects.FindAll(g => !g.destroyed && !g.prefab); }

		static List<MonoBehaviour> Behaviours(bool activeOnly)
		{
			var r = new List<MonoBehaviour>();
			foreach (var g in Scene())
				if (!activeOnly || g.activeInHierarchy)
					foreach (var c in g.comps) if (c is MonoBehaviour m && !m.destroyed) r.Add(m);
			return r;
		}

		static void Starts()
		{
			foreach (var m in Behaviours(true))
				if (m.on && !m.started) { m.started = true; Send(m, "Start"); }
		}

		internal static void Sync(GameObject g)
		{
			if (loading || g.prefab) return;
			foreach (var c in g.comps.ToArray()) Sync(c);
			foreach (Transform k in g.transform) Sync(k.gameObject);
		}

		internal static void Sync(Component c)
		{
			if (loading || c.destroyed || c.go.prefab || !(c is MonoBehaviour m)) return;
			if (!m.awoken && m.go.activeInHierarchy) { m.awoken = true; Send(m, "Awake"); }
			bool want = m.awoken && m.en && m.go.activeInHierarchy && !m.destroyed;
			if (want && !m.on) { m.on = true; Send(m, "OnEnable"); }
			else if (!want && m.on)
			{
				m.on = false;
				if (!m.go.activeInHierarchy) m.StopAllCoroutines();
				Send(m, "OnDisable");
			}
		}

		internal static void Kill(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				foreach (var c in g.comps.ToArray()) Kill(c);
				foreach (Transform k in g.transform) Kill(k.gameObject);
				g.transform.Attach(null);
				g.destroyed = true;
			}
			else if (o is Component c)
			{
				if (c is MonoBehaviour m && !c.go.prefab)
				{
					if (m.on) { m.on = false; Send(m, "OnDisable"); }
					if (m.awoken) Send(m, "OnDestroy");
					m.StopAllCoroutines();
					m.CancelInvoke();
				}
				c.destroyed = true;
				if (!(c is Transform)) c.go.comps.Remove(c);
			}
			else o.destroyed = true;
		}

		internal static Coroutine StartRoutine(MonoBehaviour m, IEnumerator e)
		{
			if (e == null) return null;
			if (!m.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + m.name + "' is inactive!");
				return null;
			}
			var r = new Coroutine { owner = m };
			r.stack.Push(e);
			routines.Add(r);
			Step(r);
			return r;
		}

		static void Resume(Predicate<Coroutine> ready)
		{
			foreach (var r in routines.ToArray())
				if (!r.done && r.frame < Time.frames && ready(r)) Step(r);
			routines.RemoveAll(r => r.done || r.owner.destroyed);
		}

		static void Step(Coroutine r)
		{
			while (!r.done && !r.owner.destroyed)
			{
				var e = r.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception x) { r.done = true; onException(x); return; }
				if (!more)
				{
					r.stack.Pop();
					if (r.stack.Count == 0) r.done = true;
					continue;
				}
				if (e.Current is IEnumerator sub) { r.stack.Push(sub); continue; }
				r.wait = e.Current;
				r.frame = Time.frames;
				if (r.wait is WaitForSeconds w) r.until = Time.t + w.seconds;
				return;
			}
		}

		// Calls a message by name: lifecycle ones with no argument; SendMessage ones with none or one.
		internal static bool Send(MonoBehaviour m, string name, object arg = null, bool withArg = false)
		{
			var key = (m.GetType(), name);
			if (!methods.TryGetValue(key, out var found))
			{
				var l = new List<MethodInfo>();
				for (var t = m.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.ContainsGenericParameters) l.Add(mi);
				methods[key] = found = l.ToArray();
			}
			MethodInfo pick = null;
			if (withArg && arg != null) pick = Array.Find(found, mi => mi.GetParameters().Length == 1 && mi.GetParameters()[0].ParameterType.IsInstanceOfType(arg));
			pick ??= Array.Find(found, mi => mi.GetParameters().Length == 0);
			if (withArg && arg == null) pick ??= Array.Find(found, mi => !mi.GetParameters()[0].ParameterType.IsValueType);
			if (pick == null) return false;
			try
			{
				var res = pick.Invoke(m, pick.GetParameters().Length == 1 ? new[] { arg } : null);
				if (res is IEnumerator e) m.StartCoroutine(e);
			}
			catch (TargetInvocationException x) { onException(x.InnerException ?? x); }
			return true;
		}
	}
}
