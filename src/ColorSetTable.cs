using UnityEngine;

/// <summary>
/// Pairs each key set with the value set at the same index, for example a hull colour set with
/// the detail colours that go with it.
/// </summary>
public class ColorSetTable : MonoBehaviour
{
	[SerializeField]
	private ColorSet[] keys;
	[SerializeField]
	private ColorSet[] values;

	/// <summary>
	/// Compares by reference, so the exact ColorSet listed in keys must be passed. Returns null when
	/// the key is not listed.
	/// </summary>
	public ColorSet ValueForKey( ColorSet aKey )
	{
		for ( int i = 0; i < keys.Length; i++ )
		{
			if ( keys[i] == aKey )
			{
				return values[i];
			}
		}

		return null;
	}
}
