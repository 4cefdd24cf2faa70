using UnityEngine;

/// <summary>
/// Sends a PastMinYPosAlarm message if this gameobject reaches a minimum y position.
/// </summary>
public class YPosAlarm : MonoBehaviour
{
  [SerializeField] private float minYPos = -5f;
  
  private bool didTrip;

  /// <summary>
  /// Fires once when y drops strictly below minYPos, then stays silent until ResetAlarm. Unity logs
  /// an error if no component here receives the message.
  /// </summary>
  private void Update()
  {
    // Lose if the thing's fallen too far off screen.
    if (!didTrip) {
      if (this.transform.position.y < minYPos) {
        this.SendMessage("PastMinYPosAlarm");
        didTrip = true;
      }
    }
  }

  public void ResetAlarm()
  {
    didTrip = false;
  }
}
