// Unity engine stand-in: AudioSource, AudioClip, AudioListener (nothing is heard; what was played is kept).
using System.Collections.Generic;
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		// Not Unity API: every clip played (Play and PlayOneShot), for the host and the tests.
		public List<AudioClip> played = new List<AudioClip>();
		// Not Unity API: the volume scale of the last PlayOneShot.
		public float oneShotVolume;
		bool playing;
		float startTime, startClock;

		// The play position runs on game time from the last Play or time set.
		public float time
		{
			get { return playing ? startTime + (Time.time - startClock) : startTime; }
			set { startTime = value; startClock = Time.time; }
		}
		public bool isPlaying { get { return playing && (loop || clip == null || time < clip.length); } }

		public void Play() { played.Add(clip); startClock = Time.time; playing = true; }
		public void Stop() { playing = false; startTime = 0f; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { played.Add(clip); oneShotVolume = volumeScale; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}
}
