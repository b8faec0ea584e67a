// Stands in for UnityEngine.Input and KeyCode: only what the host presses or clicks, for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Space = 32, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51,
		A = 97, D = 100, S = 115, W = 119, LeftShift = 304
	}

	public static class Input
	{
		internal static bool clickPending;
		static bool down, held, up, upNext;
		internal static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		internal static float pendingScroll;
		static float scroll;
		static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static Vector3 lastMouse = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);

		/// The main camera's projection of the point the host points at (the last one when pointing at nothing).
		public static Vector3 mousePosition
		{
			get
			{
				Camera cam = Camera.main;
				if (Engine.pointed != null && cam != null) lastMouse = cam.WorldToScreenPoint(Engine.pointedAt);
				return lastMouse;
			}
		}

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		/// "Mouse ScrollWheel": the host's scroll (StandIn.Scroll) during its frame; other axes 0.
		public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? scroll : 0f; }

		internal static void BeginFrame()
		{
			up = upNext;
			upNext = false;
			if (clickPending) down = held = true;
			clickPending = false;
			GUI.clickedLabel = GUI.pendingLabel;
			GUI.pendingLabel = null;
			keys = pendingKeys;
			pendingKeys = new HashSet<KeyCode>();
			scroll = pendingScroll;
			pendingScroll = 0f;
		}

		internal static void EndFrame()
		{
			if (down) upNext = true;
			down = held = up = false;
			keys.Clear();
			scroll = 0f;
			GUI.clickedLabel = null;
		}

		internal static void Reset()
		{
			clickPending = down = held = up = upNext = false;
			pendingScroll = scroll = 0f;
			pendingKeys.Clear();
			keys.Clear();
			lastMouse = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
		}
	}
}
