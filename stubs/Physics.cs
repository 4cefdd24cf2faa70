// A plain stand-in for the Unity engine's physics, written for this project (not Unity's code):
// every collider is a box aligned with the world axes and scaled with its object, rigidbodies move
// by their velocity each fixed step, stop where they would enter a solid, and get told of contacts
// and triggers by message.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The world-axis box a collider fills.
	/// </summary>
	internal struct AxisBox
	{
		public Vector3 min;
		public Vector3 max;

		public AxisBox(Vector3 aCenter, Vector3 aSize)
		{
			Vector3 theHalf = new Vector3(Mathf.Abs(aSize.x), Mathf.Abs(aSize.y), Mathf.Abs(aSize.z)) * 0.5f;
			min = aCenter - theHalf;
			max = aCenter + theHalf;
		}

		public AxisBox Moved(Vector3 aDelta)
		{
			AxisBox theBox = this;
			theBox.min += aDelta;
			theBox.max += aDelta;
			return theBox;
		}

		/// <summary>
		/// Boxes that only touch, or sink less than aSlack into each other, don't overlap: this
		/// keeps a body resting on a floor free to slide along it despite rounding.
		/// </summary>
		public bool Overlaps(AxisBox aOther, float aSlack)
		{
			return min.x < aOther.max.x - aSlack && aOther.min.x < max.x - aSlack
				&& min.y < aOther.max.y - aSlack && aOther.min.y < max.y - aSlack
				&& min.z < aOther.max.z - aSlack && aOther.min.z < max.z - aSlack;
		}

		public Vector3 ClosestPoint(Vector3 aPoint)
		{
			return new Vector3(Mathf.Clamp(aPoint.x, min.x, max.x), Mathf.Clamp(aPoint.y, min.y, max.y), Mathf.Clamp(aPoint.z, min.z, max.z));
		}
	}

	public class Collider : Component
	{
		[SerializeField] private bool isEnabled = true;
		[SerializeField] private bool isTriggerValue;

		internal static List<Collider> sAll = new List<Collider>();

		public Collider()
		{
			sAll.Add(this);
		}

		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		public bool isTrigger { get { return isTriggerValue; } set { isTriggerValue = value; } }

		/// <summary>
		/// The rigidbody on this object or the nearest parent that has one.
		/// </summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform theTr = transform; theTr != null; theTr = theTr.parent) {
					Rigidbody theBody = theTr.GetComponent<Rigidbody>();
					if (theBody != null) {
						return theBody;
					}
				}
				return null;
			}
		}

		internal virtual AxisBox WorldBox()
		{
			return TurnedBox(Vector3.zero, Vector3.one);
		}

		/// <summary>
		/// The world-aligned box around the object's turned box, so a wall turned to face east
		/// spans north to south.
		/// </summary>
		internal AxisBox TurnedBox(Vector3 aCenter, Vector3 aSize)
		{
			Vector3 theSize = Vector3.Scale(aSize, transform.lossyScale);
			Quaternion theTurn = transform.rotation;
			Vector3 theX = theTurn * new Vector3(theSize.x, 0, 0);
			Vector3 theY = theTurn * new Vector3(0, theSize.y, 0);
			Vector3 theZ = theTurn * new Vector3(0, 0, theSize.z);
			Vector3 theSpan = new Vector3(
				Mathf.Abs(theX.x) + Mathf.Abs(theY.x) + Mathf.Abs(theZ.x),
				Mathf.Abs(theX.y) + Mathf.Abs(theY.y) + Mathf.Abs(theZ.y),
				Mathf.Abs(theX.z) + Mathf.Abs(theY.z) + Mathf.Abs(theZ.z));
			return new AxisBox(transform.TransformPoint(aCenter), theSpan);
		}

		internal bool IsActive()
		{
			return isEnabled && gameObject.IsLive;
		}

		/// <summary>
		/// The colliders that physics and queries see now; destroyed ones leave the list.
		/// </summary>
		internal static List<Collider> Live()
		{
			sAll.RemoveAll(c => c == null);
			return sAll.FindAll(c => c.IsActive());
		}
	}

	public class BoxCollider : Collider
	{
		[SerializeField] private Vector3 centerValue = Vector3.zero;
		[SerializeField] private Vector3 sizeValue = Vector3.one;

		public Vector3 center { get { return centerValue; } set { centerValue = value; } }
		public Vector3 size { get { return sizeValue; } set { sizeValue = value; } }

		/// <summary>
		/// Rotation is ignored: center and size are only scaled by the object's scale.
		/// </summary>
		internal override AxisBox WorldBox()
		{
			return TurnedBox(centerValue, sizeValue);
		}
	}

	/// <summary>
	/// Stands in for the mesh with a unit box at the object, scaled by the object's scale.
	/// </summary>
	public class MeshCollider : Collider
	{
	}

	[System.Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezePosition = 14,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		[SerializeField] private bool useGravityValue = true;
		[SerializeField] private bool isKinematicValue;
		[SerializeField] private RigidbodyConstraints constraintsValue;
		// Motion isn't copied by Instantiate: a copy starts at rest.
		[NonSerialized] private Vector3 velocityValue;
		[NonSerialized] private Vector3 angularVelocityValue;

		internal static List<Rigidbody> sAll = new List<Rigidbody>();

		public Rigidbody()
		{
			sAll.Add(this);
		}

		public Vector3 velocity { get { return velocityValue; } set { velocityValue = value; } }
		public Vector3 angularVelocity { get { return angularVelocityValue; } set { angularVelocityValue = value; } }
		public bool useGravity { get { return useGravityValue; } set { useGravityValue = value; } }
		public bool isKinematic { get { return isKinematicValue; } set { isKinematicValue = value; } }
		/// <summary>
		/// Only kept: a body's box turns with its object, and nothing here turns a body but a spin.
		/// </summary>
		public RigidbodyConstraints constraints { get { return constraintsValue; } set { constraintsValue = value; } }

		/// <summary>
		/// Pushes the body away from the explosion, fading to nothing at aRadius, as a force held
		/// for one 0.02 s step on a body of mass 1: Δv = dir * force * (1 - dist/radius) * 0.02.
		/// aUpwards lowers the explosion point for the direction, which throws bodies upward.
		/// </summary>
		public void AddExplosionForce(float aForce, Vector3 aPosition, float aRadius, float aUpwards)
		{
			float theDist = Vector3.Distance(transform.position, aPosition);
			if (theDist > aRadius) {
				return;
			}
			Vector3 theDir = (transform.position - (aPosition - Vector3.up * aUpwards)).normalized;
			float theFalloff = aRadius > 0 ? 1 - theDist / aRadius : 1;
			velocityValue += theDir * aForce * theFalloff * 0.02f;
		}

		internal static List<Rigidbody> Live()
		{
			sAll.RemoveAll(b => b == null);
			return sAll.FindAll(b => b.gameObject.IsLive);
		}
	}

	public struct RaycastHit
	{
		private Collider hitCollider;
		private Vector3 hitPoint;
		private float hitDistance;

		internal RaycastHit(Collider aCollider, Vector3 aPoint, float aDistance)
		{
			hitCollider = aCollider;
			hitPoint = aPoint;
			hitDistance = aDistance;
		}

		public Collider collider { get { return hitCollider; } }
		public Vector3 point { get { return hitPoint; } }
		public float distance { get { return hitDistance; } }
		public Transform transform { get { return hitCollider != null ? hitCollider.transform : null; } }
	}

	public class Collision
	{
		private Collider otherCollider;

		internal Collision(Collider aOther)
		{
			otherCollider = aOther;
		}

		public Collider collider { get { return otherCollider; } }
		public GameObject gameObject { get { return otherCollider.gameObject; } }
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		private const float kGravity = -9.81f;
		// How far boxes may sink into each other before they count as overlapping.
		private const float kSlack = 0.001f;
		// Boxes nearer than this still count as touching, so a resting contact isn't new each step.
		private const float kTouchGap = 0.01f;

		private static HashSet<(Collider, Collider)> sContacts = new HashSet<(Collider, Collider)>();
		private static HashSet<(Collider, Collider)> sTriggerOverlaps = new HashSet<(Collider, Collider)>();

		//--------------------------------------------------------------
		// Queries

		public static bool Raycast(Vector3 aOrigin, Vector3 aDirection, float aMaxDistance = float.PositiveInfinity, int aLayerMask = DefaultRaycastLayers)
		{
			RaycastHit theHit;
			return Raycast(aOrigin, aDirection, out theHit, aMaxDistance, aLayerMask);
		}

		public static bool Raycast(Vector3 aOrigin, Vector3 aDirection, out RaycastHit aHit, float aMaxDistance = float.PositiveInfinity, int aLayerMask = DefaultRaycastLayers)
		{
			RaycastHit[] theHits = RaycastAll(aOrigin, aDirection, aMaxDistance, aLayerMask);
			aHit = default(RaycastHit);
			bool theFound = false;
			foreach (RaycastHit theHit in theHits) {
				if (!theFound || theHit.distance < aHit.distance) {
					aHit = theHit;
					theFound = true;
				}
			}
			return theFound;
		}

		/// <summary>
		/// Every collider the ray enters within aMaxDistance; like the engine, a collider the ray
		/// starts inside is not hit. Triggers are hit too, as in the engine of the game's time.
		/// </summary>
		public static RaycastHit[] RaycastAll(Vector3 aOrigin, Vector3 aDirection, float aMaxDistance = float.PositiveInfinity, int aLayerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> theHits = new List<RaycastHit>();
			Vector3 theDir = aDirection.normalized;
			if (theDir == Vector3.zero) {
				return theHits.ToArray();
			}
			foreach (Collider theCollider in Collider.Live()) {
				if (!InMask(theCollider, aLayerMask)) {
					continue;
				}
				float theDist;
				if (EnterDistance(theCollider.WorldBox(), aOrigin, theDir, out theDist) && theDist <= aMaxDistance) {
					theHits.Add(new RaycastHit(theCollider, aOrigin + theDir * theDist, theDist));
				}
			}
			return theHits.ToArray();
		}

		public static Collider[] OverlapSphere(Vector3 aPosition, float aRadius, int aLayerMask = AllLayers)
		{
			List<Collider> theFound = new List<Collider>();
			foreach (Collider theCollider in Collider.Live()) {
				Vector3 theClosest = theCollider.WorldBox().ClosestPoint(aPosition);
				if (InMask(theCollider, aLayerMask) && Vector3.Distance(theClosest, aPosition) <= aRadius) {
					theFound.Add(theCollider);
				}
			}
			return theFound.ToArray();
		}

		private static bool InMask(Collider aCollider, int aLayerMask)
		{
			return (aLayerMask & (1 << aCollider.gameObject.layer)) != 0;
		}

		/// <summary>
		/// Slab test: the distance at which a ray from outside the box enters it.
		/// </summary>
		private static bool EnterDistance(AxisBox aBox, Vector3 aOrigin, Vector3 aDir, out float aDist)
		{
			float theNear = float.NegativeInfinity;
			float theFar = float.PositiveInfinity;
			aDist = 0;
			if (!Slab(aBox.min.x, aBox.max.x, aOrigin.x, aDir.x, ref theNear, ref theFar)
				|| !Slab(aBox.min.y, aBox.max.y, aOrigin.y, aDir.y, ref theNear, ref theFar)
				|| !Slab(aBox.min.z, aBox.max.z, aOrigin.z, aDir.z, ref theNear, ref theFar)) {
				return false;
			}
			if (theNear > theFar || theNear < 0) {
				return false;
			}
			aDist = theNear;
			return true;
		}

		private static bool Slab(float aMin, float aMax, float aOrigin, float aDir, ref float aNear, ref float aFar)
		{
			if (Mathf.Abs(aDir) < 1e-8f) {
				// Parallel to the slab: inside it for the whole ray, or never.
				return aMin <= aOrigin && aOrigin <= aMax;
			}
			float t1 = (aMin - aOrigin) / aDir;
			float t2 = (aMax - aOrigin) / aDir;
			aNear = Mathf.Max(aNear, Mathf.Min(t1, t2));
			aFar = Mathf.Min(aFar, Mathf.Max(t1, t2));
			return true;
		}

		//--------------------------------------------------------------
		// The fixed step

		/// <summary>
		/// Called by the loop after FixedUpdate: moves the bodies, then sends the collision and
		/// trigger messages of this step.
		/// </summary>
		internal static void Step(float aDt)
		{
			List<Collider> theColliders = Collider.Live();
			Dictionary<Collider, AxisBox> theBoxes = new Dictionary<Collider, AxisBox>();
			Dictionary<Collider, Rigidbody> theBodyOf = new Dictionary<Collider, Rigidbody>();
			foreach (Collider theCollider in theColliders) {
				theBoxes[theCollider] = theCollider.WorldBox();
				theBodyOf[theCollider] = theCollider.attachedRigidbody;
			}

			List<System.Action> theMessages = new List<System.Action>();
			HashSet<(Collider, Collider)> theContacts = new HashSet<(Collider, Collider)>();

			foreach (Rigidbody theBody in Rigidbody.Live()) {
				if (!theBody.isKinematic) {
					MoveBody(theBody, aDt, theColliders, theBoxes, theBodyOf, theContacts, theMessages);
				}
			}

			// Earlier contacts last while the boxes still touch; the rest have separated and may
			// count again.
			foreach ((Collider, Collider) thePair in sContacts) {
				AxisBox theA, theB;
				if (theBoxes.TryGetValue(thePair.Item1, out theA) && theBoxes.TryGetValue(thePair.Item2, out theB)
					&& theA.Overlaps(theB, -kTouchGap)) {
					theContacts.Add(thePair);
				}
			}
			sContacts = theContacts;

			UpdateTriggers(theColliders, theBoxes, theBodyOf, theMessages);

			foreach (System.Action theMessage in theMessages) {
				theMessage();
			}
		}

		/// <summary>
		/// Moves one body axis by axis; on an axis where one of its solid boxes would enter a solid
		/// box it doesn't already overlap, it stops at the touching point and that velocity
		/// component is zeroed.
		/// </summary>
		private static void MoveBody(Rigidbody aBody, float aDt, List<Collider> aColliders, Dictionary<Collider, AxisBox> aBoxes,
			Dictionary<Collider, Rigidbody> aBodyOf, HashSet<(Collider, Collider)> aContacts, List<System.Action> aMessages)
		{
			if (aBody.useGravity) {
				aBody.velocity += new Vector3(0, kGravity * aDt, 0);
			}
			List<Collider> theOwn = aColliders.FindAll(c => aBodyOf[c] == aBody);

			for (int theAxis = 0; theAxis < 3; theAxis++) {
				float theDelta = Axis(aBody.velocity, theAxis) * aDt;
				if (theDelta == 0) {
					continue;
				}
				Vector3 theStep = WithAxis(Vector3.zero, theAxis, theDelta);
				float theAllowed = theDelta;
				List<(Collider, Collider)> theHits = new List<(Collider, Collider)>();
				foreach (Collider theMine in theOwn) {
					if (theMine.isTrigger) {
						continue;
					}
					AxisBox theFrom = aBoxes[theMine];
					AxisBox theTo = theFrom.Moved(theStep);
					foreach (Collider theOther in aColliders) {
						if (theOther.isTrigger || aBodyOf[theOther] == aBody) {
							continue;
						}
						AxisBox theOtherBox = aBoxes[theOther];
						if (!theTo.Overlaps(theOtherBox, kSlack)) {
							continue;
						}
						if (theFrom.Overlaps(theOtherBox, kSlack)) {
							// A body already sunk into still ground (a tumbling corpse's turned box in the
							// floor) sinks no deeper, as the engine would push it out; other moves pass.
							if (theAxis == 1 && theDelta < 0 && aBodyOf[theOther] == null && theOther.GetComponent<CharacterMotor>() == null) {
								theAllowed = 0;
								aBody.velocity = WithAxis(aBody.velocity, theAxis, 0);
							}
							continue;
						}
						// Moves up to the touching point, never backwards.
						float theGap = theDelta > 0
							? Mathf.Max(0, Axis(theOtherBox.min, theAxis) - Axis(theFrom.max, theAxis))
							: Mathf.Min(0, Axis(theOtherBox.max, theAxis) - Axis(theFrom.min, theAxis));
						theAllowed = theDelta > 0 ? Mathf.Min(theAllowed, theGap) : Mathf.Max(theAllowed, theGap);
						theHits.Add((theMine, theOther));
					}
				}
				if (theHits.Count > 0) {
					aBody.velocity = WithAxis(aBody.velocity, theAxis, 0);
				}
				Vector3 theMove = WithAxis(Vector3.zero, theAxis, theAllowed);
				aBody.transform.position += theMove;
				foreach (Collider theMine in theOwn) {
					aBoxes[theMine] = aBoxes[theMine].Moved(theMove);
				}
				foreach ((Collider, Collider) thePair in theHits) {
					// Pairs are kept in both orders, so either body finds them.
					if (!aContacts.Add(thePair)) {
						continue;
					}
					aContacts.Add((thePair.Item2, thePair.Item1));
					if (!sContacts.Contains(thePair)) {
						Collider theMine = thePair.Item1;
						Collider theOther = thePair.Item2;
						aMessages.Add(() => Send(theMine, "OnCollisionEnter", new Collision(theOther)));
						aMessages.Add(() => Send(theOther, "OnCollisionEnter", new Collision(theMine)));
					}
				}
			}

			if (aBody.angularVelocity != Vector3.zero) {
				Vector3 theSpin = aBody.angularVelocity;
				aBody.transform.rotation = Quaternion.AngleAxis(theSpin.magnitude * aDt * Mathf.Rad2Deg, theSpin) * aBody.transform.rotation;
			}
		}

		/// <summary>
		/// A pair where one side is a trigger and the other moves (a rigidbody or a character
		/// motor) gets OnTriggerEnter on both sides when it starts overlapping.
		/// </summary>
		private static void UpdateTriggers(List<Collider> aColliders, Dictionary<Collider, AxisBox> aBoxes,
			Dictionary<Collider, Rigidbody> aBodyOf, List<System.Action> aMessages)
		{
			HashSet<(Collider, Collider)> theOverlaps = new HashSet<(Collider, Collider)>();
			foreach (Collider theMover in aColliders) {
				if (aBodyOf[theMover] == null && theMover.GetComponent<CharacterMotor>() == null) {
					continue;
				}
				foreach (Collider theOther in aColliders) {
					if (theOther == theMover || (!theMover.isTrigger && !theOther.isTrigger)) {
						continue;
					}
					if (aBodyOf[theMover] != null && aBodyOf[theMover] == aBodyOf[theOther]) {
						continue;
					}
					if (theOverlaps.Contains((theMover, theOther)) || !aBoxes[theMover].Overlaps(aBoxes[theOther], 0)) {
						continue;
					}
					// Pairs are kept in both orders, so a pair of two movers is seen once.
					theOverlaps.Add((theMover, theOther));
					theOverlaps.Add((theOther, theMover));
					if (!sTriggerOverlaps.Contains((theMover, theOther))) {
						Collider theA = theMover;
						Collider theB = theOther;
						aMessages.Add(() => Send(theA, "OnTriggerEnter", theB));
						aMessages.Add(() => Send(theB, "OnTriggerEnter", theA));
					}
				}
			}
			sTriggerOverlaps = theOverlaps;
		}

		/// <summary>
		/// Tells the collider's object, and its rigidbody's object when that is another one.
		/// </summary>
		private static void Send(Collider aCollider, string aMessage, object aArg)
		{
			if (aCollider == null) {
				return;
			}
			aCollider.gameObject.SendMessage(aMessage, aArg, SendMessageOptions.DontRequireReceiver);
			Rigidbody theBody = aCollider.attachedRigidbody;
			if (theBody != null && theBody.gameObject != aCollider.gameObject) {
				theBody.gameObject.SendMessage(aMessage, aArg, SendMessageOptions.DontRequireReceiver);
			}
		}

		private static float Axis(Vector3 aVector, int aAxis)
		{
			return aAxis == 0 ? aVector.x : (aAxis == 1 ? aVector.y : aVector.z);
		}

		private static Vector3 WithAxis(Vector3 aVector, int aAxis, float aValue)
		{
			if (aAxis == 0) {
				aVector.x = aValue;
			} else if (aAxis == 1) {
				aVector.y = aValue;
			} else {
				aVector.z = aValue;
			}
			return aVector;
		}
	}
}
