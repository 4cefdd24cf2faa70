using UnityEngine;

/// <summary>
/// Marks the point on a target that ranged attacks aim at instead of the target's pivot.
/// </summary>
public class AimTarget : MonoBehaviour
{
}
