/*
 * On Start, moves this object so that anchorTransform lands on a chosen screen edge, corner or
 * center point, at this object's distance from the main camera.
 */
using UnityEngine;

public class ScreenAnchor : MonoBehaviour
{
	public ScreenAnchorPos goalPos;
	public Transform anchorTransform;

	void Start()
	{
		Anchor();
	}

	private void Anchor()
	{
		Vector3 screenPos = Vector3.zero;
		// z sets how far in front of the camera the point is placed, and this object's
		// straight-line distance to the camera is used for it.
		screenPos.z = Vector3.Distance( transform.position, Camera.main.transform.position );
		// Screen pixels start at the bottom-left, so TopRight is (pixelWidth, pixelHeight).
		if ( goalPos == ScreenAnchorPos.TopRight )
		{
			screenPos.x = Camera.main.pixelWidth;
			screenPos.y = Camera.main.pixelHeight;
		}
		else if ( goalPos == ScreenAnchorPos.TopCenter )
		{
			screenPos.x = Camera.main.pixelWidth / 2f;
			screenPos.y = Camera.main.pixelHeight;
		}
		else if ( goalPos == ScreenAnchorPos.TopLeft )
		{
			screenPos.x = 0f;
			screenPos.y = Camera.main.pixelHeight;
		}
		else if ( goalPos == ScreenAnchorPos.BottomCenter )
		{
			screenPos.x = Camera.main.pixelWidth / 2f;
			screenPos.y = 0f;
		}
		else if ( goalPos == ScreenAnchorPos.BottomRight )
		{
			screenPos.x = Camera.main.pixelWidth;
			screenPos.y = 0f;
		}
		else if ( goalPos == ScreenAnchorPos.Center )
		{
			screenPos.x = Camera.main.pixelWidth / 2f;
			screenPos.y = Camera.main.pixelHeight / 2f;
		}
		else if ( goalPos == ScreenAnchorPos.CenterLeft )
		{
			screenPos.x = 0f;
			screenPos.y = Camera.main.pixelHeight / 2f;
		}
		else if ( goalPos == ScreenAnchorPos.CenterRight )
		{
			screenPos.x = Camera.main.pixelWidth;
			screenPos.y = Camera.main.pixelHeight / 2f;
		}
		else
		{
		}

		// Any other anchor value leaves x and y at 0, the bottom-left corner.
		Vector3 goalWorldPos = Camera.main.ScreenToWorldPoint( screenPos );
		Vector3 posDelta = goalWorldPos - anchorTransform.position;
		// The whole object shifts by the anchor's offset; for example, an anchor 0.5 units left of
		// the goal moves the object 0.5 units right.
		transform.position = transform.position + posDelta;
	}
}
