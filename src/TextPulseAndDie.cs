/*
 * Over pulseSecs it lerps the text color toward pulseColor, then over shrinkSecs drives
 * _FaceDilate from 0 to -1 to thin the glyphs away, then destroys its own GameObject.
 */
using UnityEngine;

/// <summary>
/// Pulses a TMPro text's color and then removes its parent gameobject.
/// </summary>
[RequireComponent(typeof(TMPro.TextMeshPro))]
public class TextPulseAndDie : MonoBehaviour
{
  [SerializeField] private Color pulseColor = Color.white;
  [SerializeField] private float pulseSecs = 0.2f;
  [SerializeField] private float shrinkSecs = 0.3f;

  private TMPro.TextMeshPro text;
  private Color startColor;
  private float startTime;
  private bool isDestroying;

  private void Start()
  {
    startTime = Time.time;
    text = GetComponent<TMPro.TextMeshPro>();
    startColor = text.color;
  }

  private void Update()
  {
    // Destroy is deferred to the end of the frame, so this flag stops a second Destroy call.
    if (isDestroying) {
      return;
    }

    float elapsedSecs = Time.time - startTime;
    // With the defaults the whole effect lasts 0.2 + 0.3 = 0.5 seconds.
    if (elapsedSecs > pulseSecs + shrinkSecs) {
      isDestroying = true;
      Destroy(this.gameObject);
    } else if (elapsedSecs > pulseSecs) {
      // Shrink the text.
      float shrinkElapsed = elapsedSecs - pulseSecs;
      // For example, at 0.35 seconds elapsed, shrinkElapsed is 0.15 and dilate is -0.5.
      float dilate = Mathf.Lerp(0f, -1f, shrinkElapsed / shrinkSecs);
      renderer.material.SetFloat("_FaceDilate", dilate);
    } else {
      // Pulse the text.
      text.color = Color.Lerp(startColor, pulseColor, elapsedSecs / pulseSecs);
    }
  }
}
