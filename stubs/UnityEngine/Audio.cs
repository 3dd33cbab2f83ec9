// Unity engine stand-in: AudioSource, AudioClip, AudioListener.
namespace UnityEngine
{
	public class AudioClip : Object { }
	public class AudioSource : Behaviour { }
	public class AudioListener : Behaviour { }
}
