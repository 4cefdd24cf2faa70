/*
 * Returns a uniformly random clip from a serialized array, which must hold at least one clip.
 */
using UnityEngine;

public class RandomAudioClipPool : MonoBehaviour
{
	[SerializeField]
	private AudioClip[] clips;

	public AudioClip RandomClip()
	{
		int randIndex;
		if ( clips.Length == 1 )
		{
			randIndex = 0;
		}
		else
		{
			randIndex = Random.Range( 0, clips.Length );
		}
		return clips[ randIndex ];
	}

	public AudioClip[] Clips()
	{
		return clips;
	}
}
