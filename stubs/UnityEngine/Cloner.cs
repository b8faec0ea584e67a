// Stands in for Unity's Instantiate copy (no Unity counterpart as a type): deep clone of a hierarchy via reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// The clone owns copies of lists, arrays and [Serializable] objects; references to objects of the copied
	/// hierarchy point at the copies; other engine objects (assets, outside objects) are shared; fields of
	/// other types (dictionaries, delegates, plain non-serializable classes) keep the new component's initial value.
	static class Cloner
	{
		/// <summary>
		/// Private fields are copied here too, and so are fields marked [NonSerialized]; only
		/// [NoClone] ones are skipped. Unity's Instantiate copies only serialized fields, so its
		/// private fields without [SerializeField] keep the new component's initial value.
		/// </summary>
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Vector3? position = null, Quaternion? rotation = null)
		{
			if (Object.Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject root = original as GameObject ?? (original as Component)?.go;
			if (root == null) return original.Copy();

			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component from, Component to)>();
			GameObject copy = CopyObjects(root, null, map, pairs);
			foreach (var p in pairs) CopyFields(p.from, p.to, p.from.GetType(), map);
			foreach (var p in pairs) p.to.Cloned(p.from);
			copy.name = root.name + "(Clone)";
			copy.tf.localPosition = position ?? root.tf.position;
			copy.tf.rotation = rotation ?? root.tf.rotation;
			if (Engine.building == Engine.Building.None && !copy.prefab)
				foreach (var p in pairs)
					if (!p.to.destroyed && p.to.go.activeInHierarchy) Engine.Awake(p.to);
			return (Object)map[original];
		}

		static GameObject CopyObjects(GameObject o, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var c = new GameObject();
			c.name = o.name;
			c.tag = o.tag;
			c.layer = o.layer;
			c.active = o.active;
			if (o.tf is RectTransform) Engine.MakeRect(c);
			map[o] = c;
			if (parent != null)
			{
				c.tf.parentTf = parent;
				parent.children.Add(c.tf);
			}
			foreach (Component oc in o.components)
			{
				Component cc = oc is Transform ? c.tf : (Component)Activator.CreateInstance(oc.GetType(), true);
				if (!(oc is Transform)) Engine.Attach(c, cc);
				map[oc] = cc;
				pairs.Add((oc, cc));
			}
			foreach (Transform child in o.tf.children) CopyObjects(child.go, c.tf, map, pairs);
			return c;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				if (t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object))
					foreach (FieldInfo f in t.GetFields(Fields))
						if (!f.IsDefined(typeof(NoCloneAttribute)) && TryCopy(f.GetValue(from), map, out object value))
							f.SetValue(to, value);
		}

		static object CopyElement(object value, Dictionary<object, object> map)
		{
			return TryCopy(value, map, out object copy) ? copy : value;
		}

		static bool TryCopy(object value, Dictionary<object, object> map, out object copy)
		{
			copy = value;
			if (value == null || value is string || value is Object && !map.ContainsKey(value)) return true;
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is decimal) return true;
			if (map.TryGetValue(value, out copy)) return true;
			if (t.IsArray)
			{
				var a = (Array)value;
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				map[value] = na;
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyElement(a.GetValue(i), map), i);
				copy = na;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				map[value] = list;
				foreach (object e in (IList)value) list.Add(CopyElement(e, map));
				copy = list;
				return true;
			}
			bool system = t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System."));
			if (t.IsValueType)
			{
				copy = value;
				if (!system && t.Namespace != "UnityEngine") CopyFields(value, copy, t, map);
				return true;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !system && !typeof(Delegate).IsAssignableFrom(t))
			{
				copy = RuntimeHelpers.GetUninitializedObject(t);
				// The copy is recorded before its fields are filled, so two fields that point at
				// one [Serializable] object end up sharing a single copy. Unity serializes such
				// objects by value and would give each field a separate copy.
				map[value] = copy;
				CopyFields(value, copy, t, map);
				return true;
			}
			copy = null;
			return false;
		}
	}

	/// Marks engine bookkeeping fields that Instantiate must not copy.
	[AttributeUsage(AttributeTargets.Field)]
	sealed class NoCloneAttribute : Attribute { }
}
