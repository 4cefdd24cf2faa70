using UnityEngine;

// initialize the random seed on object awake
public class RandomSeedInit : MonoBehaviour
{

	void Awake()
	{
		// Sets Unity's global Random state to the shared seed each time an instance wakes.
		Random.seed = RandomSeedManager.Singleton().seed;
	}

}
