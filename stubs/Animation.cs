// A plain stand-in for the Unity engine's legacy animation, written for this project (not Unity's
// code). Nothing moves: an Animation only keeps which of its named clips play, on which layer and
// for how long, so the scripts can read it back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2
	}

	public class AnimationClip : Object
	{
		private float lengthValue;

		public AnimationClip(string aName, float aLength)
		{
			name = aName;
			lengthValue = aLength;
		}

		/// <summary>
		/// In seconds.
		/// </summary>
		public float length { get { return lengthValue; } }
	}

	public class AnimationState
	{
		private string nameValue;
		private AnimationClip clip;
		private List<Transform> mixingTransforms = new List<Transform>();
		internal bool isPlaying;
		internal float startTime;

		internal AnimationState(string aName, AnimationClip aClip)
		{
			nameValue = aName;
			clip = aClip;
		}

		public string name { get { return nameValue; } }
		public float length { get { return clip != null ? clip.length : 0; } }
		public WrapMode wrapMode { get; set; }
		public int layer { get; set; }

		/// <summary>
		/// Only kept: with no bones to move, there is nothing to mix.
		/// </summary>
		public void AddMixingTransform(Transform aMix, bool aRecursive = true)
		{
			mixingTransforms.Add(aMix);
		}

		/// <summary>
		/// Once (and Default, which plays the clip once) ends after the clip's length; the other
		/// modes go on until stopped.
		/// </summary>
		internal bool HasEndedBy(float aTime)
		{
			bool thePlaysOnce = wrapMode == WrapMode.Default || wrapMode == WrapMode.Once;
			return thePlaysOnce && aTime >= startTime + length;
		}
	}

	public class Animation : Behaviour
	{
		// Names and clips are kept apart from the states, so a copy made by Instantiate gets the
		// clips and builds its own states, none playing.
		[SerializeField] private AnimationClip[] clips = new AnimationClip[0];
		[SerializeField] private string[] clipNames = new string[0];
		[NonSerialized] private Dictionary<string, AnimationState> states;
		[NonSerialized] private List<AnimationState> queued = new List<AnimationState>();

		public void AddClip(AnimationClip aClip, string aName)
		{
			// New arrays, since a copied Animation may still share the old ones.
			List<AnimationClip> theClips = new List<AnimationClip>(clips);
			List<string> theNames = new List<string>(clipNames);
			theClips.Add(aClip);
			theNames.Add(aName);
			clips = theClips.ToArray();
			clipNames = theNames.ToArray();
			if (states != null) {
				states[aName] = new AnimationState(aName, aClip);
			}
		}

		/// <summary>
		/// The state of the named clip, or null when this object has no such clip.
		/// </summary>
		public AnimationState this[string aName]
		{
			get
			{
				AnimationState theState;
				return States().TryGetValue(aName, out theState) ? theState : null;
			}
		}

		public bool IsPlaying(string aName)
		{
			Refresh();
			AnimationState theState = this[aName];
			return theState != null && theState.isPlaying;
		}

		/// <summary>
		/// Starts the clip and stops the others on its layer.
		/// </summary>
		public bool Play(string aName)
		{
			Refresh();
			AnimationState theState = Find(aName);
			if (theState == null) {
				return false;
			}
			StartState(theState);
			return true;
		}

		/// <summary>
		/// The same as Play: with nothing drawn there is no blend to show.
		/// </summary>
		public void CrossFade(string aName, float aFadeLength = 0.3f)
		{
			Play(aName);
		}

		/// <summary>
		/// Starts the clip once nothing plays on its layer any more.
		/// </summary>
		public AnimationState CrossFadeQueued(string aName, float aFadeLength = 0.3f)
		{
			Refresh();
			AnimationState theState = Find(aName);
			if (theState != null) {
				queued.Add(theState);
				Refresh();
			}
			return theState;
		}

		/// <summary>
		/// Stops the clip and drops it from the queue too.
		/// </summary>
		public void Stop(string aName)
		{
			AnimationState theState = this[aName];
			if (theState != null) {
				theState.isPlaying = false;
				queued.Remove(theState);
			}
		}

		private Dictionary<string, AnimationState> States()
		{
			if (states == null) {
				states = new Dictionary<string, AnimationState>();
				for (int i = 0; i < clips.Length; i++) {
					states[clipNames[i]] = new AnimationState(clipNames[i], clips[i]);
				}
			}
			return states;
		}

		private AnimationState Find(string aName)
		{
			AnimationState theState = this[aName];
			if (theState == null) {
				// The engine complains about a missing clip the same way.
				Debug.Log("The animation state " + aName + " could not be played because it couldn't be found!");
			}
			return theState;
		}

		private void StartState(AnimationState aState)
		{
			foreach (AnimationState theOther in States().Values) {
				if (theOther.layer == aState.layer) {
					theOther.isPlaying = false;
				}
			}
			aState.isPlaying = true;
			aState.startTime = Time.time;
		}

		/// <summary>
		/// Ends the clips whose time is up, then starts queued clips whose layer has gone quiet.
		/// Worked out when asked, so the Animation needs no update of its own.
		/// </summary>
		private void Refresh()
		{
			float theNow = Time.time;
			foreach (AnimationState theState in States().Values) {
				if (theState.isPlaying && theState.HasEndedBy(theNow)) {
					theState.isPlaying = false;
				}
			}
			foreach (AnimationState theState in queued.ToArray()) {
				bool theLayerBusy = false;
				foreach (AnimationState theOther in States().Values) {
					theLayerBusy |= theOther.isPlaying && theOther.layer == theState.layer;
				}
				if (!theLayerBusy) {
					queued.Remove(theState);
					StartState(theState);
				}
			}
		}
	}
}
