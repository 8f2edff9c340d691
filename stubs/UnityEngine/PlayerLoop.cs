// Stand-in for Unity's engine (UnityEngine): the player loop (scene objects, frames, messages, coroutines, delayed calls, destruction, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class PlayerLoop
	{
		/// <summary>Simulated time of one frame.</summary>
		internal const float FrameStep = 1f / 30f;

		internal static List<GameObject> roots = new List<GameObject>();
		internal static bool inFrame;
		static bool inEndOfFrame;
		static bool buildingScene;

		internal static float time;
		internal static float unscaledTime;
		internal static float deltaTime;
		internal static float unscaledDeltaTime;
		internal static float timeScale = 1f;
		internal static int frameCount;

		internal static int loadedLevel = -1;
		static int pendingScene = -1;

		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<InvokeEntry> invokes = new List<InvokeEntry>();
		static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static List<Func<bool>> endOfFrameTasks = new List<Func<bool>>();

		class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
			public float rate;
			public bool cancelled;
		}

		#region Hierarchy

		/// <summary>Every scene object (not assets, not destroyed), depth first from the roots in order.</summary>
		internal static List<GameObject> AllSceneObjects()
		{
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject root in roots.ToArray())
			{
				Collect(root, all);
			}
			return all;
		}

		static void Collect(GameObject go, List<GameObject> all)
		{
			if (go.destroyed)
			{
				return;
			}
			all.Add(go);
			foreach (Transform child in go.transform.children.ToArray())
			{
				Collect(child.gameObject, all);
			}
		}

		static List<Behaviour> RunningBehaviours()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject go in AllSceneObjects())
			{
				foreach (Component c in go.components)
				{
					Behaviour b = c as Behaviour;
					if (b != null && b.running)
					{
						list.Add(b);
					}
				}
			}
			return list;
		}

		internal static void Reparent(Transform t, Transform newParent, bool worldPositionStays)
		{
			if (newParent == t.parentRef || (newParent != null && newParent.IsChildOf(t)))
			{
				return;
			}
			GameObject go = t.gameObject;
			bool wasActive = go.activeInHierarchy;
			Vector3 position = t.position;
			Quaternion rotation = t.rotation;
			if (t.parentRef != null)
			{
				t.parentRef.children.Remove(t);
			}
			else
			{
				roots.Remove(go);
			}
			t.parentRef = newParent;
			if (newParent != null)
			{
				newParent.children.Add(t);
			}
			else if (!go.isAsset)
			{
				roots.Add(go);
			}
			if (worldPositionStays)
			{
				t.position = position;
				t.rotation = rotation;
			}
			bool isActive = go.activeInHierarchy;
			if (wasActive != isActive)
			{
				ActiveChanged(go, isActive);
			}
		}

		#endregion

		#region Lifecycle

		/// <summary>Awake, then OnEnable when enabled; deferred while the host builds a scene.</summary>
		internal static void Awaken(Behaviour b)
		{
			if (b.awoken || buildingScene || b.destroyed)
			{
				return;
			}
			b.awoken = true;
			Messages.Call(b, "Awake");
			if (b.enabledFlag && !b.destroyed && b.gameObject.activeInHierarchy)
			{
				Enable(b);
			}
		}

		static void Enable(Behaviour b)
		{
			if (b.running)
			{
				return;
			}
			b.running = true;
			Messages.Call(b, "OnEnable");
		}

		static void Disable(Behaviour b)
		{
			if (!b.running)
			{
				return;
			}
			b.running = false;
			Messages.Call(b, "OnDisable");
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.enabledFlag == value)
			{
				return;
			}
			b.enabledFlag = value;
			if (b.gameObject == null || !b.gameObject.activeInHierarchy || b.destroyed)
			{
				return;
			}
			if (!value)
			{
				Disable(b);
			}
			else if (!b.awoken)
			{
				Awaken(b);
			}
			else
			{
				Enable(b);
			}
		}

		/// <summary>The object became active or inactive in the hierarchy: OnEnable/OnDisable down from it.</summary>
		internal static void ActiveChanged(GameObject go, bool active)
		{
			foreach (Component c in go.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b == null || b.destroyed)
				{
					continue;
				}
				if (active)
				{
					if (!b.awoken)
					{
						Awaken(b);
					}
					else if (b.enabledFlag)
					{
						Enable(b);
					}
				}
				else
				{
					Disable(b);
				}
			}
			if (!active)
			{
				foreach (Coroutine co in coroutines)
				{
					if ((object)co.owner != null && co.owner.go == go)
					{
						co.done = true;
					}
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelfFlag && !child.gameObject.destroyed)
				{
					ActiveChanged(child.gameObject, active);
				}
			}
		}

		#endregion

		#region Destruction

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, time + Math.Max(0f, delay)));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null)
			{
				return;
			}
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if (go != null)
			{
				if (go.activeInHierarchy)
				{
					ActiveChanged(go, false);
				}
				CallDestroyed(go);
				Transform t = go.transform;
				if (t.parentRef != null)
				{
					t.parentRef.children.Remove(t);
				}
				else
				{
					roots.Remove(go);
				}
			}
			else if (component is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			}
			else if (component != null)
			{
				DestroyComponent(component);
				component.gameObject.components.Remove(component);
			}
			else
			{
				obj.destroyed = true;
			}
		}

		static void CallDestroyed(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				DestroyComponent(c);
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				CallDestroyed(child.gameObject);
			}
			go.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed)
			{
				return;
			}
			Behaviour b = c as Behaviour;
			if (b != null)
			{
				Disable(b);
				if (b.awoken)
				{
					Messages.Call(b, "OnDestroy");
				}
			}
			c.destroyed = true;
		}

		#endregion

		#region Coroutines and delayed calls

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				return null;
			}
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.routine = routine;
			co.methodName = methodName;
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, Coroutine coroutine, string methodName)
		{
			foreach (Coroutine co in coroutines)
			{
				if (co.owner != owner)
				{
					continue;
				}
				if ((routine == null || co.routine == routine) && (coroutine == null || co == coroutine) && (methodName == null || co.methodName == methodName))
				{
					co.done = true;
				}
			}
		}

		/// <summary>Runs the coroutine up to its next yield and records what it waits for.</summary>
		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				if (co.stack.Count == 0)
				{
					co.done = true;
					return;
				}
				IEnumerator top = co.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e, co.owner);
					co.done = true;
					return;
				}
				if (co.done)
				{
					return;
				}
				if (!moved)
				{
					co.stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					co.stack.Push((IEnumerator)y);
					continue;
				}
				co.waitFor = y;
				co.resumeFrame = frameCount + 1;
				if (y is WaitForEndOfFrame && inFrame && !inEndOfFrame)
				{
					co.resumeFrame = frameCount;
				}
				WaitForSeconds seconds = y as WaitForSeconds;
				co.resumeTime = seconds != null ? time + seconds.seconds : 0f;
				return;
			}
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object y = co.waitFor;
			if (y is WaitForEndOfFrame)
			{
				return endOfFrame && frameCount >= co.resumeFrame;
			}
			if (endOfFrame)
			{
				return false;
			}
			if (y is WaitForSeconds)
			{
				return frameCount >= co.resumeFrame && time >= co.resumeTime - 0.00001f;
			}
			if (y is Coroutine)
			{
				return ((Coroutine)y).done;
			}
			if (y is AsyncOperation)
			{
				return ((AsyncOperation)y).isDone;
			}
			if (y is CustomYieldInstruction)
			{
				return !((CustomYieldInstruction)y).keepWaiting;
			}
			return frameCount >= co.resumeFrame;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done)
				{
					continue;
				}
				if (!co.owner || !co.owner.gameObject.activeInHierarchy)
				{
					co.done = true;
					continue;
				}
				if (Ready(co, endOfFrame))
				{
					Advance(co);
				}
			}
			coroutines.RemoveAll(delegate(Coroutine co) { return co.done; });
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
		{
			InvokeEntry e = new InvokeEntry();
			e.owner = owner;
			e.method = method;
			e.due = time + delay;
			e.rate = rate;
			invokes.Add(e);
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			foreach (InvokeEntry e in invokes)
			{
				if (e.owner == owner && (method == null || e.method == method))
				{
					e.cancelled = true;
				}
			}
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			foreach (InvokeEntry e in invokes)
			{
				if (!e.cancelled && e.owner == owner && (method == null || e.method == method))
				{
					return true;
				}
			}
			return false;
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (e.cancelled || time < e.due - 0.00001f)
				{
					continue;
				}
				if (!e.owner)
				{
					e.cancelled = true;
					continue;
				}
				if (e.rate > 0f)
				{
					e.due += e.rate;
				}
				else
				{
					e.cancelled = true;
				}
				if (Messages.Find(e.owner.GetType(), e.method, 0) == null)
				{
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
					continue;
				}
				Messages.Call(e.owner, e.method);
			}
			invokes.RemoveAll(delegate(InvokeEntry e) { return e.cancelled; });
		}

		/// <summary>Work checked at the end of each frame (async loads, downloads) until it returns true.</summary>
		internal static void AddEndOfFrameTask(Func<bool> task)
		{
			endOfFrameTasks.Add(task);
		}

		#endregion

		#region Frames

		static void CallAll(string message)
		{
			foreach (Behaviour b in RunningBehaviours())
			{
				if (b.running && b.started && !b.destroyed)
				{
					Messages.Call(b, message);
				}
			}
		}

		internal static void Frame()
		{
			if (inFrame)
			{
				return;
			}
			inFrame = true;
			try
			{
				unscaledDeltaTime = FrameStep;
				deltaTime = FrameStep * timeScale;
				time += deltaTime;
				unscaledTime += FrameStep;
				frameCount++;

				foreach (Behaviour b in RunningBehaviours())
				{
					if (b.running && !b.started && !b.destroyed)
					{
						b.started = true;
						Messages.Call(b, "Start");
					}
				}
				CallAll("FixedUpdate");
				foreach (Behaviour b in RunningBehaviours())
				{
					if (b.running && !b.destroyed)
					{
						try
						{
							b.EngineUpdate();
						}
						catch (Exception e)
						{
							Debug.LogException(e, b);
						}
					}
				}
				CallAll("Update");
				RunInvokes();
				RunCoroutines(false);
				CallAll("LateUpdate");
				CallAll("OnGUI");
				inEndOfFrame = true;
				RunCoroutines(true);
				inEndOfFrame = false;
				EndOfFrame();
			}
			finally
			{
				inFrame = false;
				inEndOfFrame = false;
			}
			if (pendingScene >= 0)
			{
				int scene = pendingScene;
				pendingScene = -1;
				LoadSceneNow(scene);
			}
		}

		static void EndOfFrame()
		{
			List<KeyValuePair<Object, float>> due = destroyQueue.FindAll(delegate(KeyValuePair<Object, float> p) { return p.Value <= time + 0.00001f; });
			destroyQueue.RemoveAll(delegate(KeyValuePair<Object, float> p) { return p.Value <= time + 0.00001f; });
			foreach (KeyValuePair<Object, float> p in due)
			{
				DestroyNow(p.Key);
			}
			foreach (Func<bool> task in endOfFrameTasks.ToArray())
			{
				bool finished = true;
				try
				{
					finished = task();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
				if (finished)
				{
					endOfFrameTasks.Remove(task);
				}
			}
		}

		#endregion

		#region Scenes

		/// <summary>Loads at the end of the current frame, or at once between frames.</summary>
		internal static void LoadScene(int index)
		{
			if (inFrame)
			{
				pendingScene = index;
			}
			else
			{
				LoadSceneNow(index);
			}
		}

		/// <summary>Destroys what is not kept on load, asks the host to build the scene, then wakes its objects.</summary>
		internal static void LoadSceneNow(int index)
		{
			foreach (GameObject root in roots.ToArray())
			{
				if (!root.keepOnLoad)
				{
					DestroyNow(root);
				}
			}
			loadedLevel = index;
			if (Player.SceneBuilder != null)
			{
				buildingScene = true;
				try
				{
					Player.SceneBuilder(index);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
				finally
				{
					buildingScene = false;
				}
				foreach (GameObject go in AllSceneObjects())
				{
					if (!go.activeInHierarchy)
					{
						continue;
					}
					foreach (Component c in go.components.ToArray())
					{
						Behaviour b = c as Behaviour;
						if (b != null && !b.awoken)
						{
							Awaken(b);
						}
					}
				}
			}
			foreach (Behaviour b in RunningBehaviours())
			{
				Messages.Call(b, "OnLevelWasLoaded", index);
			}
		}

		/// <summary>Destroys everything now, without messages (a fresh start for the next test), and sets the clock back.</summary>
		internal static void Reset()
		{
			foreach (GameObject go in AllSceneObjects())
			{
				foreach (Component c in go.components)
				{
					c.destroyed = true;
				}
				go.destroyed = true;
			}
			roots.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			endOfFrameTasks.Clear();
			time = 0f;
			unscaledTime = 0f;
			deltaTime = 0f;
			unscaledDeltaTime = 0f;
			timeScale = 1f;
			frameCount = 0;
			loadedLevel = -1;
			pendingScene = -1;
			inFrame = false;
			inEndOfFrame = false;
			buildingScene = false;
			Resources.ClearCache();
			Random.Reseed();
		}

		/// <summary>Sends a message to every running behaviour (application pause, quit).</summary>
		internal static void Broadcast(string message, params object[] args)
		{
			foreach (Behaviour b in RunningBehaviours())
			{
				Messages.Call(b, message, args);
			}
		}

		#endregion
	}
}
