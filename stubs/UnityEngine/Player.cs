// Stand-in for Unity's engine (UnityEngine): the one entry Unity has no counterpart for, letting the host run frames and build scenes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Player
	{
		/// <summary>Builds scene N's root objects (the host's scene table). Awake/OnEnable of what it builds run after it returns.</summary>
		public static Action<int> SceneBuilder;

		/// <summary>One frame: a fixed step of 1/30 s of simulated time.</summary>
		public static void Frame()
		{
			PlayerLoop.Frame();
		}

		/// <summary>Frames until that much simulated (unscaled) time has passed.</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / PlayerLoop.FrameStep - 0.0001f);
			for (int i = 0; i < frames; i++)
			{
				PlayerLoop.Frame();
			}
		}

		/// <summary>Destroys everything now (no OnDisable/OnDestroy), sets the clock back to 0 and leaves no scene loaded.</summary>
		public static void Reset()
		{
			AndroidJavaObject.openDialog = null;
			PlayerLoop.Reset();
		}

		/// <summary>The title and items of the phone's list dialog on screen; null when none is open.</summary>
		public static string[] DialogItems(out string title)
		{
			AndroidJavaObject dialog = AndroidJavaObject.openDialog;
			title = dialog != null ? dialog.DialogTitle : null;
			return dialog != null ? dialog.DialogItems : null;
		}

		/// <summary>Taps the item of the open list dialog.</summary>
		public static void PickDialogItem(int which)
		{
			if (AndroidJavaObject.openDialog != null)
			{
				AndroidJavaObject.openDialog.PickItem(which);
			}
		}

		/// <summary>The root objects of the scene (active or not), in order.</summary>
		public static List<GameObject> Roots()
		{
			return new List<GameObject>(PlayerLoop.roots);
		}
	}
}
