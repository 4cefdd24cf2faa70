// A plain stand-in for the Unity engine's player loop, written for this project: scenes, the
// frame loop with its script calls, coroutines, destruction and time. Engine is the host side
// that Unity's player would be: the start and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameSecs = 1f / 60f;

		public static List<string> Output = new List<string>();
		public static bool quitRequested;

		private static Dictionary<string, Action> sScenes = new Dictionary<string, Action>();
		private static List<GameObject> sObjects = new List<GameObject>();
		private static List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
		private static List<Coroutine> sCoroutines = new List<Coroutine>();
		private static List<Object> sDestroyQueue = new List<Object>();
		private static Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();
		private static string sPendingScene;
		private static bool sBuilding;
		private static int sWakeHold;
		private static float sFixedTimeLeft;

		public static void Print(string aLine)
		{
			Output.Add(aLine);
			Console.WriteLine(aLine);
		}

		public static void RegisterScene(string aName, Action aBuilder)
		{
			sScenes[aName] = aBuilder;
		}

		/// <summary>
		/// Clears the scene and everything the loop holds, for a fresh start.
		/// </summary>
		public static void Reset()
		{
			ClearScene();
			sScenes.Clear();
			Output.Clear();
			quitRequested = false;
			sPendingScene = null;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reload();
		}

		/// <summary>
		/// Destroys the scene's objects, then builds the named scene. Scripts wake once the builder
		/// has set every field, as when a scene loads.
		/// </summary>
		public static void LoadScene(string aName)
		{
			ClearScene();
			Print("[scene] " + aName);
			Application.loadedLevelName = aName;
			sBuilding = true;
			try {
				sScenes[aName]();
			} finally {
				sBuilding = false;
			}
			foreach (MonoBehaviour theBehaviour in sBehaviours.ToArray()) {
				WakeOne(theBehaviour);
			}
		}

		internal static void RequestScene(string aName)
		{
			sPendingScene = aName;
		}

		private static void ClearScene()
		{
			foreach (MonoBehaviour theBehaviour in sBehaviours.ToArray()) {
				if (theBehaviour.awoken && !theBehaviour.destroyed) {
					Call(theBehaviour, "OnDestroy");
				}
			}
			foreach (GameObject theObject in sObjects) {
				theObject.destroyed = true;
				foreach (Component c in theObject.components) {
					c.destroyed = true;
				}
			}
			sObjects.Clear();
			sBehaviours.Clear();
			sCoroutines.Clear();
			sDestroyQueue.Clear();
		}

		/// <summary>
		/// A prefab lives outside the scene: it gets no calls and is found by no query.
		/// </summary>
		public static GameObject MakePrefab(GameObject aRoot)
		{
			aRoot.isPrefab = true;
			return aRoot;
		}

		internal static void Register(GameObject aObject)
		{
			sObjects.Add(aObject);
		}

		internal static void Added(Component aComponent)
		{
			MonoBehaviour theBehaviour = aComponent as MonoBehaviour;
			if (theBehaviour != null) {
				sBehaviours.Add(theBehaviour);
				WakeOne(theBehaviour);
			}
		}

		/// <summary>
		/// Awake for every script under the object that is active and has not woken, in the order
		/// the scripts were added.
		/// </summary>
		internal static void Wake(GameObject aRoot)
		{
			foreach (MonoBehaviour theBehaviour in aRoot.GetComponentsInChildren<MonoBehaviour>()) {
				WakeOne(theBehaviour);
			}
		}

		private static void WakeOne(MonoBehaviour aBehaviour)
		{
			if (sBuilding || sWakeHold > 0 || aBehaviour.awoken || !aBehaviour.gameObject.IsLive) {
				return;
			}
			aBehaviour.awoken = true;
			Call(aBehaviour, "Awake");
		}

		internal static void HoldWake(bool aHold)
		{
			sWakeHold += aHold ? 1 : -1;
		}

		internal static void QueueDestroy(Object aObject)
		{
			sDestroyQueue.Add(aObject);
		}

		/// <summary>
		/// One frame: Start, fixed steps with physics, Update, coroutines, LateUpdate, OnGUI, then
		/// the queued destroys and a requested scene.
		/// </summary>
		public static void Step()
		{
			Time.Advance(FrameSecs);
			Input.BeginFrame();

			foreach (MonoBehaviour theBehaviour in Runnable()) {
				if (!theBehaviour.started) {
					theBehaviour.started = true;
					Call(theBehaviour, "Start");
				}
			}

			sFixedTimeLeft += Time.deltaTime;
			while (sFixedTimeLeft >= Time.fixedDeltaTime * 0.999f && Time.timeScale > 0) {
				sFixedTimeLeft -= Time.fixedDeltaTime;
				RunPhase("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}

			RunPhase("Update");
			RunCoroutines();
			RunPhase("LateUpdate");
			GUI.BeginFrame();
			RunPhase("OnGUI");
			GUI.EndFrame();

			DestroyQueued();
			if (sPendingScene != null) {
				string theScene = sPendingScene;
				sPendingScene = null;
				LoadScene(theScene);
			}
		}

		private static List<MonoBehaviour> Runnable()
		{
			List<MonoBehaviour> theRunnable = new List<MonoBehaviour>();
			foreach (MonoBehaviour theBehaviour in sBehaviours.ToArray()) {
				if (theBehaviour.enabled && theBehaviour.awoken && !theBehaviour.destroyed && theBehaviour.gameObject.IsLive) {
					theRunnable.Add(theBehaviour);
				}
			}
			return theRunnable;
		}

		private static void RunPhase(string aMethod)
		{
			foreach (MonoBehaviour theBehaviour in Runnable()) {
				// A script destroyed or switched off earlier in this phase gets no more calls.
				if (theBehaviour.started && theBehaviour.enabled && !theBehaviour.destroyed) {
					Call(theBehaviour, aMethod);
				}
			}
		}

		private static void DestroyQueued()
		{
			while (sDestroyQueue.Count > 0) {
				Object[] theQueue = sDestroyQueue.ToArray();
				sDestroyQueue.Clear();
				foreach (Object theObject in theQueue) {
					if (theObject is GameObject) {
						DestroyObject((GameObject)theObject);
					} else if (theObject is Component && !theObject.destroyed) {
						DestroyComponent((Component)theObject);
					}
				}
			}
		}

		private static void DestroyObject(GameObject aObject)
		{
			if (aObject.destroyed) {
				return;
			}
			foreach (Transform theChild in aObject.transform.children.ToArray()) {
				DestroyObject(theChild.gameObject);
			}
			foreach (Component c in aObject.components.ToArray()) {
				DestroyComponent(c);
			}
			aObject.transform.SetParentLocal(null);
			aObject.destroyed = true;
			sObjects.Remove(aObject);
		}

		private static void DestroyComponent(Component aComponent)
		{
			MonoBehaviour theBehaviour = aComponent as MonoBehaviour;
			if (theBehaviour != null) {
				if (theBehaviour.awoken) {
					Call(theBehaviour, "OnDestroy");
				}
				sBehaviours.Remove(theBehaviour);
			}
			aComponent.destroyed = true;
			if (!(aComponent is Transform)) {
				aComponent.gameObject.components.Remove(aComponent);
			}
		}

		private static MethodInfo FindMethod(Type aType, string aName, int aParamCount)
		{
			string theKey = aType.FullName + ":" + aName + ":" + aParamCount;
			MethodInfo theMethod;
			if (!sMethods.TryGetValue(theKey, out theMethod)) {
				for (Type t = aType; t != null && theMethod == null; t = t.BaseType) {
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (m.Name == aName && m.GetParameters().Length == aParamCount) {
							theMethod = m;
							break;
						}
					}
				}
				sMethods[theKey] = theMethod;
			}
			return theMethod;
		}

		private static void Call(MonoBehaviour aBehaviour, string aMethod)
		{
			MethodInfo theMethod = FindMethod(aBehaviour.GetType(), aMethod, 0);
			if (theMethod != null) {
				Invoke(aBehaviour, theMethod, null);
			}
		}

		/// <summary>
		/// A message with a value goes to a one-parameter method that takes it, else to one with
		/// no parameters.
		/// </summary>
		internal static bool CallMessage(Component aTarget, string aMethod, object aValue)
		{
			MethodInfo theMethod = FindMethod(aTarget.GetType(), aMethod, 1);
			if (theMethod != null && (aValue == null || theMethod.GetParameters()[0].ParameterType.IsInstanceOfType(aValue))) {
				Invoke(aTarget, theMethod, new object[] { aValue });
				return true;
			}
			theMethod = FindMethod(aTarget.GetType(), aMethod, 0);
			if (theMethod != null) {
				Invoke(aTarget, theMethod, null);
				return true;
			}
			return false;
		}

		/// <summary>
		/// An exception in a script is logged and the frame goes on, as in the engine.
		/// </summary>
		private static object Invoke(object aTarget, MethodInfo aMethod, object[] aArgs)
		{
			try {
				return aMethod.Invoke(aTarget, aArgs);
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + aTarget.GetType().Name + "." + aMethod.Name + ")\n" + e.InnerException.StackTrace);
				return null;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour aOwner, IEnumerator aRoutine)
		{
			Coroutine theCoroutine = new Coroutine(aOwner, aRoutine);
			if (Advance(theCoroutine)) {
				sCoroutines.Add(theCoroutine);
			}
			return theCoroutine;
		}

		/// <summary>
		/// Runs the routine to its next yield and notes when it may go on; false when it ended.
		/// </summary>
		private static bool Advance(Coroutine aCoroutine)
		{
			try {
				if (!aCoroutine.routine.MoveNext()) {
					return false;
				}
			} catch (Exception e) {
				Debug.LogError(e.GetType().Name + ": " + e.Message + " (coroutine of " + aCoroutine.owner.GetType().Name + ")\n" + e.StackTrace);
				return false;
			}
			WaitForSeconds theWait = aCoroutine.routine.Current as WaitForSeconds;
			aCoroutine.resumeTime = theWait != null ? Time.time + theWait.seconds : float.MinValue;
			aCoroutine.resumeFrame = Time.frameCount + 1;
			return true;
		}

		private static void RunCoroutines()
		{
			foreach (Coroutine theCoroutine in sCoroutines.ToArray()) {
				if (!theCoroutine.owner || !theCoroutine.owner.gameObject.IsLive) {
					sCoroutines.Remove(theCoroutine);
				} else if (Time.frameCount >= theCoroutine.resumeFrame && Time.time >= theCoroutine.resumeTime) {
					if (!Advance(theCoroutine)) {
						sCoroutines.Remove(theCoroutine);
					}
				}
			}
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeTime;
		internal int resumeFrame;

		internal Coroutine(MonoBehaviour aOwner, IEnumerator aRoutine)
		{
			owner = aOwner;
			routine = aRoutine;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float aSeconds) { seconds = aSeconds; }
	}

	/// <summary>
	/// Game time runs at timeScale; frames are 1/60 s of real time.
	/// </summary>
	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float fixedDeltaTime = Engine.FrameSecs;
		public static float timeScale = 1f;
		public static int frameCount;

		internal static void Advance(float aRealSecs)
		{
			frameCount++;
			deltaTime = aRealSecs * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = 0;
			deltaTime = 0;
			timeScale = 1f;
			frameCount = 0;
		}
	}

	public static class Debug
	{
		public static void Log(object aMessage) { Engine.Print(aMessage == null ? "Null" : aMessage.ToString()); }
		public static void LogError(object aMessage) { Engine.Print("ERROR: " + aMessage); }
		public static void DrawRay(Vector3 aStart, Vector3 aDir) { }
		public static void DrawRay(Vector3 aStart, Vector3 aDir, Color aColor) { }
		public static void DrawRay(Vector3 aStart, Vector3 aDir, Color aColor, float aDuration) { }
	}

	public static class Application
	{
		public static string loadedLevelName;

		/// <summary>
		/// The scene is built before the next frame.
		/// </summary>
		public static void LoadLevel(string aName) { Engine.RequestScene(aName); }

		public static void Quit() { Engine.quitRequested = true; }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static bool lockCursor;
	}
}
