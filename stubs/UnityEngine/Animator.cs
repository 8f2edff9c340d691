// Stand-in for Unity's engine (UnityEngine): an animator that plays nothing but walks its states.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// A trigger or Play enters a state named after it; the state finishes on the next frame the
	/// animator runs, and the animator goes back to "Idle". The attached StateMachineBehaviours get
	/// OnStateEnter when a state is entered, then OnStateUpdate and OnStateExit when it finishes; the
	/// animation events added for that state are then sent to the MonoBehaviours of the animator's object.
	/// Triggers wait while the animator is disabled, as nothing runs it then.
	/// A prefab lists the behaviours in its field m_Behaviours ([{"$type": "..."}]); code attaches them with AddBehaviour.
	/// A prefab lists the animation events of its clips in m_Events (["STATE/FUNCTION", ...]); code adds them with AddEvent.
	/// </summary>
	public class Animator : Behaviour
	{
		private const string IdleState = "Idle";

		[SerializeField]
		private List<StateMachineBehaviour> m_Behaviours = new List<StateMachineBehaviour>();

		[SerializeField]
		private List<string> m_Events = new List<string>();

		private readonly List<string> pending = new List<string>();
		private readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		private readonly List<string> layerNames = new List<string>();
		private readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
		private readonly Dictionary<string, List<string>> stateEvents = new Dictionary<string, List<string>>();
		private string currentState = IdleState;
		private bool playing;

		#region Parameters

		public void SetTrigger(string name)
		{
			if (!pending.Contains(name))
			{
				pending.Add(name);
			}
		}

		public void ResetTrigger(string name)
		{
			pending.Remove(name);
		}

		/// <summary>Resets the pending trigger whose name hashes to the id.</summary>
		public void ResetTrigger(int id)
		{
			pending.RemoveAll(delegate (string name) { return StringToHash(name) == id; });
		}

		public void SetInteger(string name, int value)
		{
			ints[name] = value;
		}

		public void SetFloat(string name, float value)
		{
			floats[name] = value;
		}

		private static int StringToHash(string name)
		{
			uint hash = 2166136261;
			foreach (char c in name)
			{
				hash = (hash ^ c) * 16777619;
			}
			return (int)hash;
		}

		#endregion

		#region States and layers

		public void Play(string stateName)
		{
			pending.Remove(stateName);
			pending.Insert(0, stateName);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			if (layerIndex != 0)
			{
				return new AnimatorStateInfo(IdleState);
			}
			return new AnimatorStateInfo(currentState);
		}

		/// <summary>Layers are known by the names asked for: "Base Layer" is 0, others get the next index.</summary>
		public int GetLayerIndex(string layerName)
		{
			if (layerNames.Count == 0)
			{
				layerNames.Add("Base Layer");
			}
			int index = layerNames.IndexOf(layerName);
			if (index < 0)
			{
				layerNames.Add(layerName);
				index = layerNames.Count - 1;
			}
			return index;
		}

		public void SetLayerWeight(int layerIndex, float weight)
		{
			layerWeights[layerIndex] = weight;
		}


		#endregion

		#region Behaviours and events

		/// <summary>Attaches a state machine behaviour; its callbacks run for every state of this animator.</summary>
		public void AddBehaviour(StateMachineBehaviour behaviour)
		{
			if (behaviour != null && !m_Behaviours.Contains(behaviour))
			{
				m_Behaviours.Add(behaviour);
			}
		}

		/// <summary>Registers an animation event: when the state finishes, the method is called on the object's MonoBehaviours.</summary>
		public void AddEvent(string stateName, string functionName)
		{
			List<string> functions;
			if (!stateEvents.TryGetValue(stateName, out functions))
			{
				functions = new List<string>();
				stateEvents[stateName] = functions;
			}
			functions.Add(functionName);
		}

		#endregion

		#region Frame

		internal override void EngineUpdate()
		{
			// Runs once a frame: a state entered on the last run finishes now.
			if (playing)
			{
				FinishState();
			}
			if (!playing && pending.Count > 0)
			{
				string next = pending[0];
				pending.RemoveAt(0);
				EnterState(next);
			}
		}

		private void EnterState(string stateName)
		{
			currentState = stateName;
			playing = true;
			AnimatorStateInfo info = new AnimatorStateInfo(stateName);
			foreach (StateMachineBehaviour b in m_Behaviours.ToArray())
			{
				try
				{
					b.OnStateEnter(this, info, 0);
				}
				catch (System.Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		private void FinishState()
		{
			string finished = currentState;
			AnimatorStateInfo info = new AnimatorStateInfo(finished);
			playing = false;
			foreach (StateMachineBehaviour b in m_Behaviours.ToArray())
			{
				try
				{
					b.OnStateUpdate(this, info, 0);
					b.OnStateExit(this, info, 0);
				}
				catch (System.Exception e)
				{
					Debug.LogException(e);
				}
			}
			if (currentState == finished)
			{
				currentState = IdleState;
			}
			List<string> functions;
			if (stateEvents.TryGetValue(finished, out functions))
			{
				foreach (string function in functions.ToArray())
				{
					SendEvent(function);
				}
			}
			foreach (string stateEvent in m_Events.ToArray())
			{
				if (stateEvent.StartsWith(finished + "/"))
				{
					SendEvent(stateEvent.Substring(finished.Length + 1));
				}
			}
		}

		private void SendEvent(string function)
		{
			foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
			{
				MethodInfo method = mb.GetType().GetMethod(function, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
				if (method == null)
				{
					continue;
				}
				try
				{
					method.Invoke(mb, null);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException);
				}
			}
		}

		#endregion
	}
}
