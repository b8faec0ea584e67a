// Stands in for UnityEngine.EventSystems.EventSystem: the pointer is never over UI.
namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		static EventSystem shared;

		/// One shared instance, outside any scene (the game only asks it about the pointer).
		public static EventSystem current { get { return shared ?? (shared = new EventSystem()); } }

		public bool IsPointerOverGameObject() { return false; }
	}
}
