// Stand-in for Unity's engine (not Unity): AudioClip, AudioSource and AudioListener; a play prints `audio: <clip> (<length>s)` unless the listener is silenced.
using System;
using System.Globalization;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		float seconds;

		public AudioClip(string name, float length) { this.name = name; seconds = length; }

		public float length { get { return seconds; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		float playing = -1, end;

		public bool isPlaying { get { return playing >= 0 && (loop || Time.time < end); } }

		public void Play() {
			if (clip == null) return;
			Report(clip);
			playing = Time.time;
			end = Time.time + clip.length;
		}

		public void Stop() { playing = -1; }

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
		/// <summary>
		/// Ignores volumeScale and only prints the clip, as PlayClipAtPoint ignores position and
		/// volume; Unity plays the sound.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) Report(clip); }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { if (clip != null) Report(clip); }

		static void Report(AudioClip clip) {
			if (AudioListener.volume > 0 && !AudioListener.pause) Console.WriteLine("audio: " + clip.name + " (" + clip.length.ToString(CultureInfo.InvariantCulture) + "s)");
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
		public static bool pause;
	}
}
