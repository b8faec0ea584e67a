// Stands in for UnityEngine.Resources and TextAsset: text files beside the program, registered prefabs, blank art and silent clips.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal TextAsset(string text) { this.text = text; }

		public string text { get; }
	}

	public static class Resources
	{
		internal static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, Object> art = new Dictionary<string, Object>();

		/// TextAsset: <folder>/<path>.txt; GameObject: the prefab registered under path; Sprite/Texture2D: a blank placeholder;
		/// AudioClip: a silent clip of 2 s.
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance == typeof(TextAsset))
			{
				string file = Path.Combine(folder, path + ".txt");
				return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : null;
			}
			if (systemTypeInstance == typeof(GameObject))
				return Engine.prefabs.TryGetValue(path, out GameObject prefab) && prefab != null ? prefab : null;
			// Sprite, Texture2D and AudioClip paths always yield an object here, even with no
			// asset behind them, where Unity returns null. Repeat loads of one path return the
			// same cached object.
			if (systemTypeInstance == typeof(Sprite) || systemTypeInstance == typeof(Texture2D))
			{
				string key = systemTypeInstance.Name + ":" + path;
				if (!art.TryGetValue(key, out Object placeholder))
				{
					Sprite sprite = BlankSprite(Path.GetFileName(path));
					placeholder = systemTypeInstance == typeof(Sprite) ? sprite : sprite.texture;
					art[key] = placeholder;
				}
				return placeholder;
			}
			if (systemTypeInstance == typeof(AudioClip))
			{
				if (!art.TryGetValue("AudioClip:" + path, out Object clip))
					art["AudioClip:" + path] = clip = new AudioClip { name = Path.GetFileName(path), length = 2f };
				return clip;
			}
			return null;
		}

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		internal static Sprite BlankSprite(string name)
		{
			return new Sprite { name = name, texture = new Texture2D(1, 1) { name = name } };
		}

		internal static void Reset() { art.Clear(); }
	}
}
