/*
 * Hides a TextMeshPro text at Start by zeroing its alpha and disabling its renderer. Once
 * StartFade is called, it ramps back to the original color over fadeSecs.
 */
using UnityEngine;

/// <summary>
/// Fades in a TMPro text with a MeshRenderer component. Disables the MeshRenderer before starting its fade-in.
/// </summary>
[RequireComponent(typeof(TMPro.TextMeshPro))]
public class TextFader : MonoBehaviour
{
  [SerializeField] private float fadeSecs = 0.2f;

  private TMPro.TextMeshPro text;
  private Color origColor;
  private Color clearColor;
  private bool isFading;
  private float fadeStartTime;

  private void Start()
  {
    text = GetComponent<TMPro.TextMeshPro>();
    origColor = text.color;
    clearColor = origColor;
    clearColor.a = 0f;
    text.color = clearColor;
    this.renderer.enabled = false;
  }

  private void Update()
  {
    if (isFading) {
      // Once time runs out, it snaps to origColor so the fade always ends fully opaque.
      if (Time.time >= fadeStartTime + fadeSecs) {
        text.color = origColor;
        isFading = false;
      } else {
        // For example, with fadeSecs 0.2, 0.05 seconds after StartFade the progress is 0.25.
        float progress = (Time.time - fadeStartTime) / fadeSecs;
        text.color = Color.Lerp(clearColor, origColor, progress);
      }
    }
  }

  public void StartFade()
  {
    this.renderer.enabled = true;
    isFading = true;
    fadeStartTime = Time.time;
  }
}
