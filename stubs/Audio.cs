// A plain stand-in for the Unity engine's audio, written for this project (not Unity's code).
// Nothing is heard: each clip that starts is printed as "[sound] <clip name>".
using System;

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
		[NonSerialized] private bool isStarted;
		[NonSerialized] private float startTime;

		public AudioClip clip { get { return clipValue; } set { clipValue = value; } }
		public float volume { get { return volumeValue; } set { volumeValue = value; } }

		/// <summary>
		/// True from Play until Stop or until the clip's length has passed.
		/// </summary>
		public bool isPlaying
		{
			get { return isStarted && clipValue != null && Time.time < startTime + clipValue.length; }
		}

		public void Play()
		{
			if (clipValue == null) {
				return;
			}
			isStarted = true;
			startTime = Time.time;
			PrintStart(clipValue);
		}

		public void Stop()
		{
			isStarted = false;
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
