using UnityEngine;

/// <summary>
/// A view on a viewscreen.
/// </summary>
[RequireComponent(typeof(ShrinkHider))]
public class ViewscreenView : MonoBehaviour
{
}
