// Stands in for UnityEngine.AudioClip, AudioSource and UnityEngine.Audio's AudioMixer and AudioMixerGroup: the source keeps its settings, no sound.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		internal AudioClip() { }

		public float length { get; internal set; }
	}

	/// isPlaying from Play (or PlayDelayed) until Stop, or until the clip's length has passed.
	public class AudioSource : Behaviour
	{
		float remaining;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool isPlaying { get; private set; }

		public void Play() { PlayDelayed(0); }

		public void PlayDelayed(float delay)
		{
			isPlaying = true;
			remaining = delay + (clip != null ? clip.length : 0);
		}

		public void Stop() { isPlaying = false; }

		internal override void Tick()
		{
			if (!isPlaying || clip == null) return;
			remaining -= Time.unscaledDeltaTime;
			if (remaining <= 0) isPlaying = false;
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		public AudioMixerGroup[] FindMatchingGroups(string subPath)
		{
			return new[] { new AudioMixerGroup { name = subPath, audioMixer = this } };
		}

		public bool SetFloat(string name, float value) { return true; }
	}

	public class AudioMixerGroup : Object
	{
		public AudioMixer audioMixer { get; internal set; }
	}
}
