// A plain stand-in for the Unity engine's audio, written for this project (not Unity's code).
// Nothing is heard: each clip that starts is printed as "[sound] <clip name>".

namespace UnityEngine
{
	public class AudioClip : Object
	{
		private float lengthValue;

		public AudioClip(string aName, float aLength)
		{
			name = aName;
			lengthValue = aLength;
		}

		/// <summary>
		/// In seconds.
		/// </summary>
		public float length { get { return lengthValue; } }
	}

	public class AudioSource : Behaviour
	{
		[SerializeField] private AudioClip clipValue;
		[SerializeField] private float volumeValue = 1;

		public AudioClip clip { get { return clipValue; } set { clipValue = value; } }
		public float volume { get { return volumeValue; } set { volumeValue = value; } }

		public void Play()
		{
			if (clipValue == null) {
				return;
			}
			PrintStart(clipValue);
		}

		/// <summary>
		/// Nothing is heard, so there is nothing to silence.
		/// </summary>
		public void Stop()
		{
		}

		/// <summary>
		/// Plays on top of the source's own clip without changing it.
		/// </summary>
		public void PlayOneShot(AudioClip aClip)
		{
			PrintStart(aClip);
		}

		public static void PlayClipAtPoint(AudioClip aClip, Vector3 aPosition)
		{
			PrintStart(aClip);
		}

		private static void PrintStart(AudioClip aClip)
		{
			if (aClip != null) {
				Engine.Print("[sound] " + aClip.name);
			}
		}
	}
}
