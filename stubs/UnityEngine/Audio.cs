// Stand-in for the Unity engine's audio (UnityEngine.AudioClip, AudioSource): no sound is made; a source plays for the
// clip's length (at its pitch) in game time, or forever when it loops.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		float startTime;
		bool playing;

		public AudioClip clip;
		public bool loop;
		public float pitch = 1f;
		public float volume = 1f;

		public bool isPlaying
		{
			get { return playing && clip != null && (loop || pitch <= 0 || Time.time - startTime < clip.length / pitch); }
		}

		public void Play()
		{
			playing = true;
			startTime = Time.time;
		}

		public void Stop()
		{
			playing = false;
		}
	}
}
