// A plain stand-in for the Unity engine's object model, written for this project: objects,
// game objects, components, behaviours, messages and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type requiredType;
		public RequireComponent(Type aType) { requiredType = aType; }
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string aMessage) : base(aMessage) { }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] private string objectName = string.Empty;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		// A destroyed object counts as null, as in the engine.
		public static implicit operator bool(Object aObject) { return !ReferenceEquals(aObject, null) && !aObject.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool theANull = !a;
			bool theBNull = !b;
			if (theANull || theBNull) {
				return theANull && theBNull;
			}
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object aOther) { return ReferenceEquals(this, aOther); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void Destroy(Object aObject)
		{
			if (aObject) {
				Engine.QueueDestroy(aObject);
			}
		}

		public static Object Instantiate(Object aOriginal)
		{
			return Cloner.Clone(aOriginal, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object aOriginal, Vector3 aPosition, Quaternion aRotation)
		{
			return Cloner.Clone(aOriginal, true, aPosition, aRotation);
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool isPrefab;
		[NonSerialized] private bool activeSelfFlag = true;
		[NonSerialized] private Transform ownTransform;
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string aName)
		{
			name = aName;
			ownTransform = new Transform();
			ownTransform.gameObject = this;
			components.Add(ownTransform);
			Engine.Register(this);
		}

		// As in the engine, a destroyed object's transform can't be read.
		public Transform transform { get { if (destroyed) { throw new MissingReferenceException(name + " has been destroyed"); } return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfFlag; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = ownTransform; t != null; t = t.parentTransform) {
					if (!t.gameObject.activeSelfFlag) {
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// In the scene, awake-able and not destroyed: what the loop and the queries work on.
		/// </summary>
		internal bool IsLive { get { return !destroyed && !ownTransform.root.gameObject.isPrefab && activeInHierarchy; } }

		internal void SetActiveQuiet(bool aActive)
		{
			activeSelfFlag = aActive;
		}

		public void SetActive(bool aActive)
		{
			// Deactivating only clears the flag in this stub, while Unity also sends OnDisable to
			// the enabled scripts of an object it switches off.
			activeSelfFlag = aActive;
			if (aActive) {
				Engine.Wake(this);
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type aType)
		{
			foreach (RequireComponent theRequired in aType.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(theRequired.requiredType) == null && !theRequired.requiredType.IsAbstract) {
					AddComponent(theRequired.requiredType);
				}
			}
			Component theComponent = (Component)Activator.CreateInstance(aType, true);
			theComponent.gameObject = this;
			components.Add(theComponent);
			Engine.Added(theComponent);
			return theComponent;
		}

		public Component GetComponent(Type aType)
		{
			foreach (Component c in components) {
				if (!c.destroyed && aType.IsInstanceOfType(c)) {
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public T[] GetComponents<T>()
		{
			List<T> theFound = new List<T>();
			foreach (Component c in components) {
				if (!c.destroyed && c is T) {
					theFound.Add((T)(object)c);
				}
			}
			return theFound.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] theFound = GetComponentsInChildren<T>();
			return theFound.Length > 0 ? theFound[0] : default(T);
		}

		/// <summary>
		/// Depth first from this object; inactive objects are skipped with their children.
		/// </summary>
		public T[] GetComponentsInChildren<T>()
		{
			List<T> theFound = new List<T>();
			CollectInChildren(this, theFound);
			return theFound.ToArray();
		}

		private static void CollectInChildren<T>(GameObject aObject, List<T> aFound)
		{
			if (!aObject.activeSelfFlag || aObject.destroyed) {
				return;
			}
			foreach (Component c in aObject.components) {
				if (!c.destroyed && c is T) {
					aFound.Add((T)(object)c);
				}
			}
			foreach (Transform theChild in aObject.ownTransform.children.ToArray()) {
				CollectInChildren(theChild.gameObject, aFound);
			}
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public void SendMessage(string aMethod) { SendMessage(aMethod, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string aMethod, object aValue) { SendMessage(aMethod, aValue, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string aMethod, SendMessageOptions aOptions) { SendMessage(aMethod, null, aOptions); }

		/// <summary>
		/// Calls every script on this object that has the method, private ones too. An exception
		/// is logged and the other receivers still get the call.
		/// </summary>
		public void SendMessage(string aMethod, object aValue, SendMessageOptions aOptions)
		{
			bool theReceived = false;
			if (activeInHierarchy) {
				foreach (Component c in components.ToArray()) {
					if (c is MonoBehaviour && !c.destroyed) {
						theReceived |= Engine.CallMessage(c, aMethod, aValue);
					}
				}
			}
			if (!theReceived && aOptions == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + aMethod + " has no receiver!");
			}
		}

		public void BroadcastMessage(string aMethod, SendMessageOptions aOptions)
		{
			BroadcastMessage(aMethod, null, aOptions);
		}

		/// <summary>
		/// aOptions is ignored here, so a broadcast that reaches no receiver logs nothing; Unity
		/// logs an error under RequireReceiver, as SendMessage above does.
		/// </summary>
		public void BroadcastMessage(string aMethod, object aValue, SendMessageOptions aOptions)
		{
			foreach (MonoBehaviour theBehaviour in GetComponentsInChildren<MonoBehaviour>()) {
				Engine.CallMessage(theBehaviour, aMethod, aValue);
			}
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject ownerObject;

		public GameObject gameObject
		{
			get { return ownerObject; }
			internal set { ownerObject = value; }
		}
		public Transform transform { get { return ownerObject.transform; } }
		public override string name
		{
			get { return ownerObject.name; }
			set { ownerObject.name = value; }
		}

		public Renderer renderer { get { return ownerObject.renderer; } }
		public Rigidbody rigidbody { get { return ownerObject.rigidbody; } }
		public AudioSource audio { get { return ownerObject.audio; } }
		public Collider collider { get { return ownerObject.collider; } }

		public T GetComponent<T>() { return ownerObject.GetComponent<T>(); }
		public Component GetComponent(Type aType) { return ownerObject.GetComponent(aType); }
		public T[] GetComponents<T>() { return ownerObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return ownerObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return ownerObject.GetComponentsInChildren<T>(); }

		public void SendMessage(string aMethod) { ownerObject.SendMessage(aMethod); }
		public void SendMessage(string aMethod, object aValue) { ownerObject.SendMessage(aMethod, aValue); }
		public void SendMessage(string aMethod, SendMessageOptions aOptions) { ownerObject.SendMessage(aMethod, aOptions); }
		public void SendMessage(string aMethod, object aValue, SendMessageOptions aOptions) { ownerObject.SendMessage(aMethod, aValue, aOptions); }
		public void BroadcastMessage(string aMethod, SendMessageOptions aOptions) { ownerObject.BroadcastMessage(aMethod, aOptions); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// This is a plain field in the stub, so setting it calls nothing; in Unity, enabled is a
		/// property, and switching it sends OnEnable or OnDisable to a script on an active object.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;

		/// <summary>
		/// Runs the routine at once up to its first yield; the loop resumes it after Update.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator aRoutine)
		{
			return Engine.StartCoroutine(this, aRoutine);
		}
	}

	/// <summary>
	/// Copies a hierarchy as Instantiate does: the engine's own components wholly, scripts by their
	/// public and [SerializeField] fields, with references into the copied hierarchy pointed at the
	/// copies.
	/// </summary>
	internal static class Cloner
	{
		private static readonly Assembly sEngineAssembly = typeof(Object).Assembly;
		private static readonly MethodInfo sMemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		public static Object Clone(Object aOriginal, bool aPlace, Vector3 aPosition, Quaternion aRotation)
		{
			GameObject theSourceRoot = aOriginal is GameObject ? (GameObject)aOriginal : ((Component)aOriginal).gameObject;
			Dictionary<object, object> theMap = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> thePairs = new List<KeyValuePair<Component, Component>>();
			GameObject theCopy;
			// Nothing wakes before every field of the copy is set.
			Engine.HoldWake(true);
			try {
				theCopy = CopyObjects(theSourceRoot, null, theMap, thePairs);
				theCopy.name = theSourceRoot.name + "(Clone)";
				foreach (KeyValuePair<Component, Component> thePair in thePairs) {
					CopyFields(thePair.Key, thePair.Value, theMap);
				}
				if (aPlace) {
					theCopy.transform.position = aPosition;
					theCopy.transform.rotation = aRotation;
				}
			} finally {
				Engine.HoldWake(false);
			}
			Engine.Wake(theCopy);
			return (Object)theMap[aOriginal];
		}

		private static GameObject CopyObjects(GameObject aSource, Transform aParent, Dictionary<object, object> aMap, List<KeyValuePair<Component, Component>> aPairs)
		{
			GameObject theCopy = new GameObject(aSource.name);
			theCopy.layer = aSource.layer;
			theCopy.SetActiveQuiet(aSource.activeSelf);
			aMap[aSource] = theCopy;
			Transform theTransform = theCopy.transform;
			theTransform.localPosition = aSource.transform.localPosition;
			theTransform.localRotation = aSource.transform.localRotation;
			theTransform.localScale = aSource.transform.localScale;
			if (aParent != null) {
				theTransform.SetParentLocal(aParent);
			}
			aMap[aSource.transform] = theTransform;
			foreach (Component c in aSource.components) {
				if (c is Transform || c.destroyed) {
					continue;
				}
				Component theComponent = (Component)Activator.CreateInstance(c.GetType(), true);
				theComponent.gameObject = theCopy;
				theCopy.components.Add(theComponent);
				Engine.Added(theComponent);
				aMap[c] = theComponent;
				aPairs.Add(new KeyValuePair<Component, Component>(c, theComponent));
			}
			foreach (Transform theChild in aSource.transform.children) {
				CopyObjects(theChild.gameObject, theTransform, aMap, aPairs);
			}
			return theCopy;
		}

		private static void CopyFields(Component aSource, Component aCopy, Dictionary<object, object> aMap)
		{
			if (aSource is Behaviour) {
				((Behaviour)aCopy).enabled = ((Behaviour)aSource).enabled;
			}
			for (Type t = aSource.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType) {
				bool theEngineType = t.Assembly == sEngineAssembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsNotSerialized || f.IsInitOnly) {
						continue;
					}
					if (!theEngineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) {
						continue;
					}
					f.SetValue(aCopy, CopyValue(f.GetValue(aSource), aMap));
				}
			}
		}

		/// <summary>
		/// Objects inside the copied hierarchy map to their copies, other objects are shared;
		/// arrays, lists and plain data objects are copied so the copy owns its own.
		/// </summary>
		private static object CopyValue(object aValue, Dictionary<object, object> aMap)
		{
			if (aValue == null || aValue is string || aValue.GetType().IsValueType || aValue is Delegate || aValue is Type) {
				return aValue;
			}
			object theMapped;
			if (aMap.TryGetValue(aValue, out theMapped)) {
				return theMapped;
			}
			if (aValue is Object) {
				return aValue;
			}
			if (aValue is Array) {
				Array theSource = (Array)aValue;
				Array theArray = Array.CreateInstance(theSource.GetType().GetElementType(), theSource.Length);
				aMap[aValue] = theArray;
				for (int i = 0; i < theSource.Length; i++) {
					theArray.SetValue(CopyValue(theSource.GetValue(i), aMap), i);
				}
				return theArray;
			}
			// Dictionaries are copied into the clone here, but Unity's serializer does not
			// serialize dictionary fields, so a Unity clone keeps the value the field got when the
			// clone was constructed.
			if (aValue is IDictionary) {
				IDictionary theDict = (IDictionary)Activator.CreateInstance(aValue.GetType());
				aMap[aValue] = theDict;
				foreach (DictionaryEntry e in (IDictionary)aValue) {
					theDict[CopyValue(e.Key, aMap)] = CopyValue(e.Value, aMap);
				}
				return theDict;
			}
			if (aValue is IList) {
				IList theList = (IList)Activator.CreateInstance(aValue.GetType());
				aMap[aValue] = theList;
				foreach (object theItem in (IList)aValue) {
					theList.Add(CopyValue(theItem, aMap));
				}
				return theList;
			}
			if (aValue.GetType().Assembly == sEngineAssembly || aValue.GetType().IsSerializable) {
				object theCopy = sMemberwiseClone.Invoke(aValue, null);
				aMap[aValue] = theCopy;
				for (Type t = aValue.GetType(); t != null && t != typeof(object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (!f.IsInitOnly) {
							f.SetValue(theCopy, CopyValue(f.GetValue(aValue), aMap));
						}
					}
				}
				return theCopy;
			}
			// A plain object whose type is not serializable is shared with the copy here; Unity
			// does not serialize such a field, so its clone keeps whatever the field was given on
			// construction.
			return aValue;
		}
	}
}
