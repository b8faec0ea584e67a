// Stands in for UnityEngine.GameObject: components, tag, layer, active state, Find, SendMessage.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform tf;
		internal bool active = true;
		internal bool prefab;
		internal Collider rayCollider;

		public GameObject()
		{
			name = "New Game Object";
			tf = new Transform();
			tf.go = this;
			components.Add(tf);
			Engine.Register(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return tf; } }
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && (tf.parentTf == null || tf.parentTf.go.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value == active) return;
			var wasInactive = new List<GameObject>();
			if (value) Collect(this, wasInactive);
			active = value;
			foreach (GameObject go in wasInactive)
				if (go.activeInHierarchy) Engine.BecameActive(go);
		}

		static void Collect(GameObject go, List<GameObject> inactive)
		{
			if (!go.activeInHierarchy) inactive.Add(go);
			foreach (Transform child in go.tf.children) Collect(child.go, inactive);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t) return t;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			var found = new List<T>();
			foreach (Component c in components)
				if (c is T t) found.Add(t);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default(T);
			T mine = GetComponent<T>();
			if (mine != null) return mine;
			foreach (Transform child in tf.children)
			{
				T found = child.go.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		internal void ComponentsInChildren<T>(List<T> found)
		{
			if (!activeInHierarchy) return;
			foreach (Component c in components)
				if (c is T t) found.Add(t);
			foreach (Transform child in tf.children) child.go.ComponentsInChildren(found);
		}

		public void SendMessage(string methodName)
		{
			// Throws when no receiver is found, unlike Unity, which logs an error and carries on.
			if (!Engine.Send(this, methodName, null, false))
				throw new System.MissingMethodException("SendMessage " + methodName + " has no receiver on " + name);
		}

		/// Active scene objects only; "a/b" matches an object b whose parent is a; a leading "/" means a root.
		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = (rooted ? name.Substring(1) : name).Split('/');
			foreach (GameObject go in Engine.SceneGameObjects())
				if (go.activeInHierarchy && Matches(go, parts, rooted)) return go;
			return null;
		}

		static bool Matches(GameObject go, string[] parts, bool rooted)
		{
			Transform t = go.tf;
			for (int i = parts.Length - 1; i >= 0; i--)
			{
				if (t == null || t.go.name != parts[i]) return false;
				t = t.parentTf;
			}
			return !rooted || t == null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that was never defined gives an empty array in this stub, unlike Unity, which
			// throws.
			var found = new List<GameObject>();
			foreach (GameObject go in Engine.SceneGameObjects())
				if (go.activeInHierarchy && go.tag == tag) found.Add(go);
			return found.ToArray();
		}
	}
}
