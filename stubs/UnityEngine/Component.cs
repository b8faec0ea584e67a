// Stands in for UnityEngine.Component, Behaviour and MonoBehaviour.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.tf; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }

		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			go.ComponentsInChildren(found);
			return found.ToArray();
		}

		/// Called on a clone after its fields were copied from the original (engine components fix up here).
		internal virtual void Cloned(Component original) { }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }

		/// The engine's own per-frame work (Animator, AudioSource), run after the scripts' Update.
		internal virtual void Tick() { }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
	}
}
