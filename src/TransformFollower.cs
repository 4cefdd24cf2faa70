using UnityEngine;

/// <summary>
/// Makes an attached gameobject follow the transform of another gameobject.
/// </summary>
public class TransformFollower : MonoBehaviour
{
  private Transform followed;
  private Vector3 offset;

  /// <summary>
  /// Offset is fixed at this call.
  /// </summary>
  public void FollowTransform(Transform aTransform)
  {
    followed = aTransform;
    offset = this.transform.position - followed.position;
  }

  /// <summary>
  /// LateUpdate runs after the followed object's Update has moved it. A destroyed target stops the
  /// following.
  /// </summary>
  private void LateUpdate()
  {
    if (followed) {
      this.transform.position = followed.position + offset;
    }
  }
}
