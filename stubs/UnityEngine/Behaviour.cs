// Stand-in for Unity's engine (UnityEngine): a component that can be enabled and disabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		internal bool awoken;
		internal bool started;
		internal bool running;

		/// <summary>Switching it calls OnEnable/OnDisable when the object is active.</summary>
		public bool enabled
		{
			get { return enabledFlag; }
			set { PlayerLoop.SetEnabled(this, value); }
		}

		public bool isActiveAndEnabled
		{
			get { return enabledFlag && go != null && go.activeInHierarchy; }
		}

		/// <summary>Called each frame before Update for every enabled behaviour of an active object (the engine's own components use it).</summary>
		internal virtual void EngineUpdate()
		{
		}
	}
}
