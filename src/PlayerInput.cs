/*
 * Unity component whose Start and Update methods contain no code.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour
{

	void Start()
	{
	
	}

	void Update()
	{
	}
}
