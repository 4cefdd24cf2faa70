/// <summary>
/// Screen points ScreenAnchor can pin to. BottomLeft comes first, so an unset value is the corner
/// at 0, 0.
/// </summary>
public enum ScreenAnchorPos { BottomLeft, BottomCenter, BottomRight, CenterLeft, Center, CenterRight, TopLeft, TopCenter, TopRight };
