// Stands in for UnityEngine.UI (uGUI) components: they hold their values; nothing is drawn.
namespace UnityEngine.UI
{
	/// <summary>
	/// Keeps the uGUI values the game sets so it can read them back; nothing is drawn or takes
	/// input, and only Toggle's isOn reaches other objects.
	/// </summary>
	public class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable { }

	public class Slider : Selectable
	{
		public float value { get; set; }
	}

	public class Scrollbar : Selectable
	{
		public float value { get; set; }
	}

	public class InputField : Selectable
	{
		public string text { get; set; } = "";
	}

	public class ToggleGroup : MonoBehaviour
	{
		public bool allowSwitchOff { get; set; }
	}

	/// Turning a toggle on turns off the other active toggles of its group.
	public class Toggle : Selectable
	{
		bool on = true;

		public ToggleGroup group { get; set; }

		public bool isOn
		{
			get { return on; }
			set
			{
				on = value;
				if (!value || group == null) return;
				foreach (GameObject go in Engine.SceneGameObjects())
					if (go.activeInHierarchy)
						foreach (Component c in go.components)
							if (c is Toggle t && !ReferenceEquals(t, this) && ReferenceEquals(t.group, group)) t.on = false;
			}
		}
	}
}
