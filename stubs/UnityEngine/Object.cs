// Stands in for UnityEngine.Object: fake null, names, instance ids, Instantiate, Destroy, FindObjectsOfType.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		int id = ++lastId;
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public int GetInstanceID() { return id; }

		/// A shallow copy of an asset (Instantiate of a non-GameObject), as a new object.
		internal Object Copy()
		{
			var copy = (Object)MemberwiseClone();
			copy.id = ++lastId;
			copy.name = name + "(Clone)";
			return copy;
		}

		internal static bool Dead(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aDead = Dead(a), bDead = Dead(b);
			if (aDead || bDead) return aDead && bDead;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !Dead(o); }

		public override bool Equals(object other)
		{
			if (other == null) return Dead(this);
			return other is Object o && this == o;
		}

		public override int GetHashCode() { return id; }

		public static Object Instantiate(Object original) { return Cloner.Clone(original); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloner.Clone(original, position, rotation);
		}

		public static void Destroy(Object obj) { Engine.Destroy(obj); }

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			// Only components are searched, so FindObjectsOfType<GameObject>() gives an empty
			// array here, unlike Unity, which returns the active GameObjects.
			var found = new List<T>();
			foreach (GameObject go in Engine.SceneGameObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T t) found.Add(t);
			return found.ToArray();
		}
	}
}
