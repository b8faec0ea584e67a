// Stands in for UnityEngine.Physics, RaycastHit and Collider: rays hit the object the host points at; colliders touch by distance.
using System.Collections.Generic;

namespace UnityEngine
{
	/// A sphere of this radius around its object's position; two touch when at least one is a trigger.
	public class Collider : Component
	{
		public float radius = 0.5f;
		public bool isTrigger;
	}

	public struct RaycastHit
	{
		internal RaycastHit(Collider collider, Vector3 point) { this.collider = collider; this.point = point; }

		public Collider collider { get; }
		public Transform transform { get { return collider.transform; } }
		public Vector3 point { get; }
	}

	public static class Physics
	{
		internal static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
		internal static Dictionary<(int, int), (Collider a, Collider b)> contacts = new Dictionary<(int, int), (Collider, Collider)>();

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, -1); }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			GameObject go = Engine.pointed;
			hitInfo = default(RaycastHit);
			if (go == null || go.prefab || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) return false;
			Collider c = go.GetComponent<Collider>();
			if (c == null)
			{
				if (go.rayCollider == null) go.rayCollider = new Collider { go = go };
				c = go.rayCollider;
			}
			hitInfo = new RaycastHit(c, Engine.pointedAt);
			return true;
		}

		public static RaycastHit[] RaycastAll(Ray ray)
		{
			return Raycast(ray, out RaycastHit hit) ? new[] { hit } : new RaycastHit[0];
		}

		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
			ignored.Add((System.Math.Min(layer1, layer2), System.Math.Max(layer1, layer2)));
		}

		static bool Related(GameObject a, GameObject b)
		{
			for (Transform t = a.tf; t != null; t = t.parentTf) if (ReferenceEquals(t.go, b)) return true;
			for (Transform t = b.tf; t != null; t = t.parentTf) if (ReferenceEquals(t.go, a)) return true;
			return false;
		}

		/// One frame of trigger contacts between colliders within the sum of their radii (at least one a trigger): Enter on first touch, Stay while touching, Exit on separation
		/// (also when one side is gone or inactive). Colliders of one object or of one branch never touch.
		internal static void Contacts()
		{
			var cols = new List<Collider>();
			foreach (Component c in Engine.components.ToArray())
				if (c is Collider col && !col.destroyed && !col.go.prefab && col.go.activeInHierarchy) cols.Add(col);
			var now = new Dictionary<(int, int), (Collider a, Collider b)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					int la = a.go.layer, lb = b.go.layer;
					if (!a.isTrigger && !b.isTrigger || Related(a.go, b.go) || ignored.Contains((System.Math.Min(la, lb), System.Math.Max(la, lb)))) continue;
					if (Vector3.Distance(a.transform.position, b.transform.position) <= a.radius + b.radius)
						now[(a.GetInstanceID(), b.GetInstanceID())] = (a, b);
				}
			var before = contacts;
			contacts = now;
			foreach (var pair in now)
			{
				string message = before.ContainsKey(pair.Key) ? "OnTriggerStay" : "OnTriggerEnter";
				Tell(pair.Value.a, pair.Value.b, message);
				Tell(pair.Value.b, pair.Value.a, message);
			}
			foreach (var pair in before)
				if (!now.ContainsKey(pair.Key))
				{
					Tell(pair.Value.a, pair.Value.b, "OnTriggerExit");
					Tell(pair.Value.b, pair.Value.a, "OnTriggerExit");
				}
		}

		static void Tell(Collider to, Collider other, string message)
		{
			if (!to.destroyed && to.go.activeInHierarchy) Engine.Send(to.go, message, other, false);
		}
	}
}
