// Stand-in for Unity's engine (UnityEngine): a handle on a Java object. There is no Java here: each call is logged and
// answers the default value, or, where a Java object is asked for, another handle standing for it. What the phone itself
// shows is played: runOnUiThread runs its code at once, and a list dialog (android.app.AlertDialog$Builder setTitle,
// setItems, show) stays open until the host picks one of its items (Player.PickDialogItem).
namespace UnityEngine
{
	public class AndroidJavaObject : System.IDisposable
	{
		private const string DialogBuilder = "android.app.AlertDialog$Builder";

		/// <summary>The list dialog on screen, if any.</summary>
		internal static AndroidJavaObject openDialog;

		private string description;
		private string dialogTitle;
		private string[] dialogItems;
		private AndroidJavaProxy dialogListener;

		private AndroidJavaObject()
		{
		}

		public AndroidJavaObject(string className, params object[] args)
		{
			description = className;
			Debug.Log("AndroidJavaObject: new " + className + " (no Java runtime)");
		}

		private static T Answer<T>(string what)
		{
			Debug.Log("AndroidJavaObject: " + what + " (no Java runtime)");
			if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
			{
				AndroidJavaObject handle = new AndroidJavaObject();
				handle.description = what;
				return (T)(object)handle;
			}
			return default(T);
		}

		public void Call(string methodName, params object[] args)
		{
			if (methodName == "runOnUiThread" && args.Length == 1 && args[0] is AndroidJavaRunnable)
			{
				((AndroidJavaRunnable)args[0])();
				return;
			}
			Answer<object>(description + "." + methodName + "()");
		}

		public T Call<T>(string methodName, params object[] args)
		{
			if (description == DialogBuilder)
			{
				if (methodName == "setTitle" && args.Length == 1)
				{
					dialogTitle = args[0] as string;
				}
				else if (methodName == "setItems" && args.Length == 2)
				{
					dialogItems = args[0] as string[];
					dialogListener = args[1] as AndroidJavaProxy;
				}
				else if (methodName == "show")
				{
					openDialog = this;
				}
			}
			return Answer<T>(description + "." + methodName + "()");
		}

		internal string DialogTitle
		{
			get { return dialogTitle; }
		}

		internal string[] DialogItems
		{
			get { return dialogItems; }
		}

		/// <summary>The user taps an item: the dialog's OnClickListener gets onClick(dialog, which).</summary>
		internal void PickItem(int which)
		{
			openDialog = null;
			if (dialogListener != null)
			{
				dialogListener.Invoke("onClick", new AndroidJavaObject(), which);
			}
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Answer<object>(description + "." + methodName + "()");
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return Answer<T>(description + "." + methodName + "()");
		}

		public T Get<T>(string fieldName)
		{
			return Answer<T>(description + "." + fieldName);
		}

		public T GetStatic<T>(string fieldName)
		{
			return Answer<T>(description + "." + fieldName);
		}

		public void Dispose()
		{
		}
	}
}
