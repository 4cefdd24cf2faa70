using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The captain's grunts and remarks while using interactives, played on this object's AudioSource.
/// </summary>
public class CaptainSounds : MonoBehaviour
{
	[SerializeField]
	private RandomAudioClipPool clips;

	void Start()
	{
		GameManager.instance.SetCapSounds( this );
	}

	/// <summary>
	/// Only clips no longer than the action are picked, so a sound never outlasts what it goes
	/// with. When none is short enough, nothing plays.
	/// </summary>
	public void BeganActionWithLength( float aSecs )
	{
		List<AudioClip> theFittingClips = new List<AudioClip>();
		foreach ( AudioClip theClip in clips.Clips() )
		{
			if ( theClip.length <= aSecs )
			{
				theFittingClips.Add( theClip );
			}
		}

		if ( theFittingClips.Count > 0 )
		{
			audio.clip = theFittingClips[ Random.Range( 0, theFittingClips.Count ) ];
			audio.Play();
		}
	}
}
