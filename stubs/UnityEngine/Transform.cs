// Stands in for UnityEngine.Transform, RectTransform, RectTransformUtility and Space.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { Self = 1 }

	/// World position and rotation follow the parent's: position = parent position + parent rotation * local (no scale).
	public class Transform : Component, IEnumerable
	{
		[NoClone] internal Transform parentTf;
		[NoClone] internal List<Transform> children = new List<Transform>();
		Vector3 local;
		Quaternion rot = Quaternion.identity;

		public Transform parent { get { return parentTf; } set { SetParent(value, true); } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public Vector3 localPosition { get { return local; } set { local = value; } }

		public Vector3 position
		{
			get { return parentTf == null ? local : parentTf.position + parentTf.rotation * local; }
			set { local = parentTf == null ? value : parentTf.rotation.inverse * Vector3.Sub(value, parentTf.position); }
		}

		public Quaternion rotation
		{
			get { return parentTf == null ? rot : parentTf.rotation * rot; }
			set { rot = parentTf == null ? value : parentTf.rotation.inverse * value; }
		}

		public Quaternion localRotation { get { return rot; } set { rot = value; } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return rot.eulerAngles; } set { rot = Quaternion.Euler(value); } }

		/// About the object's own axes.
		public void Rotate(Vector3 eulers) { rot = rot * Quaternion.Euler(eulers); }

		/// Space.Self: along the object's own axes.
		public void Translate(Vector3 translation, Space relativeTo) { position = position + rotation * translation; }

		public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 world = position;
			Quaternion worldRotation = rotation;
			if (parentTf != null) parentTf.children.RemoveAll(c => ReferenceEquals(c, this));
			parentTf = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays) { position = world; rotation = worldRotation; }
		}

		/// A direct child by name, or an "a/b" path of children; inactive children count.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.go.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		/// Over a copy, so the game may reparent or destroy children while iterating.
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class RectTransform : Transform
	{
		public enum Edge { Left = 0, Top = 2, Bottom = 3 }
		public enum Axis { Horizontal = 0 }

		public Vector2 anchoredPosition { get; set; }
		public Vector2 sizeDelta { get; set; }
		public Vector2 offsetMin { get; set; }
		public Vector2 pivot { get { return new Vector2(0.5f, 0.5f); } }

		/// Pivot taken as the centre: the position is the inset plus half the size from that edge.
		public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
		{
			Vector2 p = anchoredPosition, s = sizeDelta;
			float offset = inset + size * 0.5f;
			if (edge == Edge.Left) { p.x = offset; s.x = size; }
			else { p.y = edge == Edge.Bottom ? offset : -offset; s.y = size; }
			anchoredPosition = p;
			sizeDelta = s;
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			Vector2 s = sizeDelta;
			s[(int)axis] = size;
			sizeDelta = s;
		}
	}

	public static class RectTransformUtility
	{
		/// There is no screen layout: the pointer is never inside a UI rectangle.
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) { return false; }
	}
}
