// The stand-in's core (no Unity counterpart): object registry, scenes, prefabs, messages and the frame loop.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Engine
	{
		internal enum Building { None, Scene, Prefab }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static Building building;
		internal static string sceneName = "";
		internal static string pendingLevel;

		internal static GameObject pointed;
		internal static Vector3 pointedAt;
		static GameObject lastPointed;

		internal static void Register(GameObject go)
		{
			go.prefab = building == Building.Prefab;
			objects.Add(go);
		}

		internal static IEnumerable<GameObject> SceneGameObjects()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.prefab && !go.destroyed) yield return go;
		}

		// ---- components and Awake

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == typeof(Transform)) return go.tf;
			if (type == typeof(RectTransform)) return MakeRect(go);
			if (type.Namespace == "UnityEngine.UI" || type == typeof(Canvas) || type == typeof(CanvasGroup)) MakeRect(go);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(go, c);
			if (building == Building.None && !go.prefab && go.activeInHierarchy) Awake(c);
			return c;
		}

		internal static void Attach(GameObject go, Component c)
		{
			c.go = go;
			go.components.Add(c);
			components.Add(c);
		}

		/// Turns go's Transform into a RectTransform, keeping its place, values and children.
		internal static RectTransform MakeRect(GameObject go)
		{
			if (go.tf is RectTransform r) return r;
			Transform old = go.tf;
			r = new RectTransform { go = go, parentTf = old.parentTf, children = old.children };
			r.localPosition = old.localPosition;
			r.localRotation = old.localRotation;
			if (old.parentTf != null) old.parentTf.children[old.parentTf.children.IndexOf(old)] = r;
			foreach (Transform child in r.children) child.parentTf = r;
			go.components[0] = r;
			go.tf = r;
			return r;
		}

		internal static void Awake(Component c)
		{
			if (c is MonoBehaviour mb && !mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake", null);
			}
		}

		/// Awake for every active, not yet awoken component of the scene, in creation order.
		internal static void AwakeAll()
		{
			foreach (Component c in components.ToArray())
				if (!c.destroyed && !c.go.prefab && c.go.activeInHierarchy) Awake(c);
		}

		internal static void BecameActive(GameObject go)
		{
			if (go.prefab || go.destroyed) return;
			foreach (Component c in go.components.ToArray())
			{
				if (c is Animator a) a.Restart();
				// Only Awake is sent when an object becomes active. OnEnable and OnDisable are
				// never sent in this stub, unlike Unity, which sends OnEnable each time a
				// behaviour becomes active and enabled.
				if (building == Building.None) Awake(c);
			}
		}

		// ---- destroying

		/// As in Unity, the object goes at the end of the frame (a call between frames: at the end of the next one),
		/// so loops over children that destroy them still see them all.
		internal static void Destroy(Object obj)
		{
			if (!Object.Dead(obj)) pendingDestroy.Add(obj);
		}

		/// <summary>
		/// No OnDestroy message is sent to the behaviours removed here, unlike Unity, which calls
		/// OnDestroy on each of them.
		/// </summary>
		static void DestroyNow(Object obj)
		{
			if (Object.Dead(obj)) return;
			if (obj is GameObject go)
			{
				if (go.tf.parentTf != null) go.tf.parentTf.children.RemoveAll(t => ReferenceEquals(t, go.tf));
				MarkTree(go);
			}
			else if (obj is Component c && !(c is Transform))
			{
				c.go.components.RemoveAll(x => ReferenceEquals(x, c));
				c.destroyed = true;
			}
			else if (!(obj is Component)) obj.destroyed = true;
			Sweep();
		}

		static void MarkTree(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.tf.children) MarkTree(child.go);
		}

		static void Sweep()
		{
			objects.RemoveAll(o => o.destroyed);
			components.RemoveAll(c => c.destroyed);
		}

		static void DestroyWhere(Func<GameObject, bool> which)
		{
			foreach (GameObject go in objects)
				if (which(go)) MarkTree(go);
			Sweep();
			pendingDestroy.Clear();
			Physics.contacts.Clear();
			lastPointed = null;
		}

		// ---- scenes and prefabs

		internal static void LoadScene(string name)
		{
			if (!scenes.TryGetValue(name, out Action build)) throw new ArgumentException("No scene registered as " + name);
			DestroyWhere(go => !go.prefab);
			pendingLevel = null;
			sceneName = name;
			Building before = building;
			building = Building.Scene;
			try { build(); }
			finally { building = before; }
			if (building == Building.None) AwakeAll();
		}

		internal static GameObject Prefab(string path, Func<GameObject> build)
		{
			Building before = building;
			building = Building.Prefab;
			GameObject root;
			try { root = build(); }
			finally { building = before; }
			if (path != null) prefabs[path] = root;
			return root;
		}

		internal static void Reset()
		{
			DestroyWhere(go => true);
			scenes.Clear();
			prefabs.Clear();
			building = Building.None;
			sceneName = "";
			pendingLevel = null;
			pointed = null;
			pointedAt = Vector3.zero;
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			Physics.ignored.Clear();
			Resources.Reset();
			Random.Seed(0);
			AstarPath.active = null;
			PlayerPrefs.Reload();
		}

		// ---- messages

		/// The most derived method of that name taking no argument or one (the one-argument form preferred when there is an argument).
		static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			if (methods.TryGetValue((type, name + withArg), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int n = m.GetParameters().Length;
					if (m.Name != name || n > 1) continue;
					if (found == null || n == (withArg ? 1 : 0)) found = m;
				}
			methods[(type, name + withArg)] = found;
			return found;
		}

		/// Calls a message on a behaviour; like Unity, an exception is logged and the frame goes on.
		internal static bool Call(MonoBehaviour mb, string message, object arg)
		{
			MethodInfo m = FindMethod(mb.GetType(), message, arg != null);
			if (m == null) return false;
			try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { LogException(mb.GetType().Name + "." + message, e.InnerException); }
			return true;
		}

		internal static void LogException(string where, Exception e)
		{
			Console.Error.WriteLine("Exception in " + where + ": " + e);
		}

		/// Sends a message to the behaviours of go; returns whether any had a receiver.
		internal static bool Send(GameObject go, string message, object arg, bool enabledOnly)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed && (!enabledOnly || mb.enabled))
					received |= Call(mb, message, arg);
			return received;
		}

		static bool Runs(Behaviour b) { return !b.destroyed && b.enabled && !b.go.prefab && b.go.activeInHierarchy; }

		// ---- the frame

		internal static void Frame(float seconds)
		{
			Time.Begin(seconds);
			Input.BeginFrame();
			StartPending();
			Component[] all = components.ToArray();
			// Update is the only per-frame script message here. FixedUpdate and LateUpdate are
			// never sent, unlike Unity.
			foreach (Component c in all)
				if (c is MonoBehaviour mb && mb.started && Runs(mb)) Call(mb, "Update", null);
			foreach (Component c in all)
				if (c is Behaviour b && !(c is MonoBehaviour) && Runs(b)) b.Tick();
			PointerMessages();
			Physics.Contacts();
			GUI.inOnGUI = true;
			// OnGUI is called once per frame here. Unity calls it at least twice per frame, once
			// for layout and once for repaint, plus once per input event.
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && mb.started && Runs(mb)) Call(mb, "OnGUI", null);
			GUI.inOnGUI = false;
			StartPending(); // what this frame created starts before the player's next input
			foreach (Object o in pendingDestroy.ToArray()) DestroyNow(o);
			pendingDestroy.Clear();
			Input.EndFrame();
			string level = pendingLevel;
			pendingLevel = null;
			if (level != null) LoadScene(level);
		}

		static void StartPending()
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.started && Runs(mb))
				{
					mb.started = true;
					Call(mb, "Start", null);
				}
		}

		static void PointerMessages()
		{
			GameObject over = pointed != null && pointed.activeInHierarchy && !pointed.prefab ? pointed : null;
			if (!ReferenceEquals(over, lastPointed))
			{
				if (lastPointed != null && lastPointed.activeInHierarchy) Send(lastPointed, "OnMouseExit", null, true);
				if (over != null) Send(over, "OnMouseEnter", null, true);
				lastPointed = over;
			}
			if (over != null) Send(over, "OnMouseOver", null, true);
		}
	}
}
