// A plain stand-in for the Unity engine's Camera, written for this project (not Unity's code).
// Nothing is drawn; the camera projects points with a real perspective so the scripts can place
// things on the screen.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		[SerializeField] private Color backgroundColorValue = Color.black;
		// The vertical view angle in degrees.
		private const float kFieldOfView = 60;

		private static List<Camera> sAll = new List<Camera>();

		public Camera()
		{
			sAll.Add(this);
		}

		/// <summary>
		/// The first live, enabled camera; the stand-in has no tags to pick the main one by.
		/// </summary>
		public static Camera main
		{
			get
			{
				sAll.RemoveAll(c => c == null);
				return sAll.Find(c => c.enabled && c.gameObject.IsLive);
			}
		}

		public Color backgroundColor { get { return backgroundColorValue; } set { backgroundColorValue = value; } }

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		private float Aspect { get { return (float)pixelWidth / pixelHeight; } }
		private float TanHalfFov { get { return Mathf.Tan(kFieldOfView * 0.5f * Mathf.Deg2Rad); } }

		/// <summary>
		/// (0,0) is the bottom left of the view and (1,1) the top right; z is the distance in front
		/// of the camera, negative behind it.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 aPosition)
		{
			Vector3 theLocal = Quaternion.Inverse(transform.rotation) * (aPosition - transform.position);
			float theX = 0.5f + theLocal.x / (theLocal.z * TanHalfFov * Aspect) / 2;
			float theY = 0.5f + theLocal.y / (theLocal.z * TanHalfFov) / 2;
			return new Vector3(theX, theY, theLocal.z);
		}

		/// <summary>
		/// x and y in pixels from the bottom left; z the distance along the view axis.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 aPosition)
		{
			float theDepth = aPosition.z;
			float theX = (aPosition.x / pixelWidth - 0.5f) * 2 * theDepth * TanHalfFov * Aspect;
			float theY = (aPosition.y / pixelHeight - 0.5f) * 2 * theDepth * TanHalfFov;
			return transform.position + transform.rotation * new Vector3(theX, theY, theDepth);
		}
	}
}
