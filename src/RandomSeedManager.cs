/*
 * A lazily created singleton that holds a shared random seed, starting at 0, which other code can
 * read or change.
 */
using UnityEngine;

public class RandomSeedManager
{
	private static RandomSeedManager sManager;
	public int seed;

	private RandomSeedManager()
	{
		seed = 0;
	}

	public static RandomSeedManager Singleton()
	{
		if ( sManager == null )
		{
			sManager = new RandomSeedManager();
		}
		return sManager;
	}
}
