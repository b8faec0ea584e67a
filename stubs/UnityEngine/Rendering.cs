// Stands in for Unity's rendering side: Camera, Screen, Canvas, CanvasGroup, renderers, TextMesh, ParticleSystem, Material, textures, Sprite.
namespace UnityEngine
{
	/// <summary>
	/// Gives the rendering types fixed values or empty bodies, apart from the camera's flat
	/// projection, the renderer's material array and the material's texture table.
	/// </summary>
	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 in this stub, unlike Unity, which reports the size of the current
		/// window or display.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	/// A plain projection: x maps to screen x, y and z to screen y, 40 pixels a unit, centred on the camera.
	public class Camera : Behaviour
	{
		const float PixelsPerUnit = 40f;

		public Color backgroundColor { get; set; }

		/// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.SceneGameObjects())
					if (go.activeInHierarchy && go.tag == "MainCamera")
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = Vector3.Sub(position, transform.position);
			return new Vector3(Screen.width / 2f + d.x * PixelsPerUnit, Screen.height / 2f + (d.y + d.z) * PixelsPerUnit, Vector3.Distance(position, transform.position));
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 s = WorldToScreenPoint(position);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}

		/// Any ray will do: Physics hits the object the host points at.
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position, Vector3.forward); }

		public void Render() { }
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
	}

	public class Renderer : Component
	{
		Material[] mats = { new Material() };

		public bool enabled { get; set; } = true;
		public int sortingLayerID { get; set; }
		public Bounds bounds { get { return new Bounds(transform.position, new Vector3(0.5f, 0.5f, 0.5f)); } }

		public Material material
		{
			get { return mats.Length > 0 ? mats[0] : null; }
			set { mats = new[] { value }; }
		}

		public Material[] materials { get { return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); } }
		public Material[] sharedMaterials { get { return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public float characterSize { get; set; } = 1f;
	}

	public class ParticleSystem : Component
	{
		bool paused;

		/// <summary>
		/// Always false in this stub, unlike Unity, which returns true once the system has stopped.
		/// </summary>
		public bool isStopped { get { return false; } }
		public bool isPaused { get { return paused; } }

		/// Leaves the system paused, as Unity does.
		public void Simulate(float t, bool withChildren, bool restart) { paused = true; }

		public void Play() { paused = false; }
	}

	public class Material : Object
	{
		readonly System.Collections.Generic.Dictionary<string, Texture> textures = new System.Collections.Generic.Dictionary<string, Texture>();

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { textures["_MainTex"] = value; } }

		public void SetTexture(string name, Texture value) { textures[name] = value; }

		internal Texture GetTexture(string name) { return textures.TryGetValue(name, out Texture t) ? t : null; }
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }

		public void SetPixel(int x, int y, Color color) { }

		public void Apply() { }
	}

	public class Sprite : Object
	{
		internal Sprite() { }

		public Texture2D texture { get; internal set; }
	}
}
