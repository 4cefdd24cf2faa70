// A plain stand-in for the Unity engine's Transform, written for this project: a hierarchy of
// local poses with world position, rotation and scale worked out through the parents.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentTransform != null) {
					t = t.parentTransform;
				}
				return t;
			}
		}

		/// <summary>
		/// Setting the parent keeps the world pose, so the local values are rewritten.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 thePosition = position;
				Quaternion theRotation = rotation;
				Vector3 theScale = lossyScale;
				SetParentLocal(value);
				position = thePosition;
				rotation = theRotation;
				Vector3 theParentScale = value != null ? value.lossyScale : Vector3.one;
				localScale = new Vector3(Divide(theScale.x, theParentScale.x), Divide(theScale.y, theParentScale.y), Divide(theScale.z, theParentScale.z));
			}
		}

		internal void SetParentLocal(Transform aParent)
		{
			if (parentTransform != null) {
				parentTransform.children.Remove(this);
			}
			parentTransform = aParent;
			if (aParent != null) {
				aParent.children.Add(this);
			}
		}

		private static float Divide(float a, float b) { return Math.Abs(b) < 1e-9f ? a : a / b; }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 aPoint)
		{
			// This scales by lossyScale and then rotates, while Unity applies the full
			// local-to-world matrix; the results differ when non-uniform scale sits under a
			// rotated parent, where the matrix can also skew.
			return position + rotation * Vector3.Scale(lossyScale, aPoint);
		}

		public Vector3 InverseTransformPoint(Vector3 aPoint)
		{
			Vector3 theLocal = Quaternion.Inverse(rotation) * (aPoint - position);
			Vector3 theScale = lossyScale;
			return new Vector3(Divide(theLocal.x, theScale.x), Divide(theLocal.y, theScale.y), Divide(theLocal.z, theScale.z));
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int aIndex) { return children[aIndex]; }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public bool IsChildOf(Transform aParent)
		{
			for (Transform t = this; t != null; t = t.parentTransform) {
				if (t == aParent) {
					return true;
				}
			}
			return false;
		}

		public void LookAt(Vector3 aTarget)
		{
			Vector3 theDir = aTarget - position;
			if (theDir.sqrMagnitude > 1e-10f) {
				rotation = Quaternion.LookRotation(theDir, Vector3.up);
			}
		}

		public void LookAt(Transform aTarget) { LookAt(aTarget.position); }

		/// <summary>
		/// Turns about the object's own axes.
		/// </summary>
		public void Rotate(Vector3 aEulerAngles)
		{
			localRotation = localRotation * Quaternion.Euler(aEulerAngles);
		}
	}
}
