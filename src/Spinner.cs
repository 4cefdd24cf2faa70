/*
 * Spins its object rotVector degrees per second, by default one Y turn a second.
 */
using UnityEngine;

public class Spinner : MonoBehaviour
{
  [SerializeField] private Vector3 rotVector = new Vector3(0, 360, 0);

  private void Update()
  {
    this.transform.Rotate(rotVector * Time.deltaTime);
  }
}
