// The stand-in engine's own entry points for the host and the tests (no Unity counterpart; src never uses it).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class StandIn
	{
		/// build() creates the scene's objects; LoadScene and Application.LoadLevel run it.
		public static void RegisterScene(string name, Action build) { Engine.scenes[name] = build; }

		/// Builds an asset outside any scene (no Awake, Update or Find; survives scene loads);
		/// registered for Resources.Load(path) when path is not null. Returns the root.
		public static GameObject Prefab(string path, Func<GameObject> build) { return Engine.Prefab(path, build); }

		/// AddComponent&lt;RectTransform&gt; turns go.transform into a RectTransform. During a scene build Awake waits
		/// until build() returns; otherwise an active object's component gets Awake at once (prefabs never).
		public static T AddComponent<T>(GameObject go) where T : Component { return (T)Engine.AddComponent(go, typeof(T)); }

		public static Component AddComponent(GameObject go, Type t) { return Engine.AddComponent(go, t); }

		public static string ResourcesFolder { get { return Resources.folder; } set { Resources.folder = value; } }

		/// The file PlayerPrefs are loaded from and saved to (null: memory only); setting it reloads.
		public static string PlayerPrefsFile
		{
			get { return PlayerPrefs.file; }
			set { PlayerPrefs.file = value; PlayerPrefs.Reload(); }
		}

		public static void Seed(int seed) { Random.Seed(seed); }

		/// Loads now: destroys the current scene's objects, builds the registered scene, then Awake.
		public static void LoadScene(string name) { Engine.LoadScene(name); }

		public static string SceneName { get { return Engine.sceneName; } }

		/// One frame: Start/Update, animators and audio, pointer messages, trigger contacts, OnGUI,
		/// then pending Destroy and a pending LoadLevel.
		public static void Frame(float seconds = 1f / 30) { Engine.Frame(seconds); }

		/// Frames of 1/30 s for that long.
		public static void Run(float seconds)
		{
			for (int i = 0, n = (int)Math.Round(seconds * 30); i < n; i++) Engine.Frame(1f / 30);
		}

		/// The pointer is over that object (null: over nothing), at that world point (default its position).
		public static void Point(GameObject over, Vector3? point = null)
		{
			Engine.pointed = over;
			Engine.pointedAt = point ?? (over != null ? over.transform.position : Vector3.zero);
		}

		/// The left button goes down during the next frame and up the frame after.
		public static void Click() { Input.clickPending = true; }

		public static void PressKey(KeyCode key) { Input.pendingKeys.Add(key); }

		/// The mouse wheel turns by that amount (Input.GetAxis("Mouse ScrollWheel")) during the next frame.
		public static void Scroll(float amount) { Input.pendingScroll = amount; }

		/// GUI.Button with this text returns true during the next frame's OnGUI.
		public static void ClickGui(string label) { GUI.pendingLabel = label; }

		/// Destroys everything (prefabs too) and clears the registries, time, input and pointer.
		/// PlayerPrefs are read again from PlayerPrefsFile on next use.
		public static void Reset() { Engine.Reset(); }

		/// Every live object of the current scene, inactive ones too.
		public static IEnumerable<GameObject> SceneObjects { get { return Engine.SceneGameObjects(); } }

		public static Sprite BlankSprite() { return Resources.BlankSprite("Blank"); }

		/// Declares a state: after `length` seconds (scaled time) in it the animator goes to `next`;
		/// leaving it calls OnStateExit on `behaviours`.
		public static void AnimatorState(Animator a, string state, float length = 0, string next = null, params StateMachineBehaviour[] behaviours)
		{
			a.states[state] = new Animator.State { length = length, next = next, behaviours = behaviours };
		}

		/// While in `from` (null: any state), SetTrigger(trigger) leads to `to` on the animator's next update; the trigger is used up.
		public static void AnimatorTrigger(Animator a, string from, string trigger, string to) { a.transitions.Add((from, trigger, to)); }

		/// The state the animator starts in and returns to when its object is activated again; entered now.
		public static void AnimatorDefault(Animator a, string state) { a.SetDefault(state); }
	}
}
