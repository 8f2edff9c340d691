/*
 * Opens native pickers. GetDate builds the strings "0" to "99" and shows them in an Android
 * AlertDialog on the activity's UI thread. Tapping an entry dismisses the dialog and raises the
 * static OnAgePicked with the tapped index, which equals the age shown. DateCallback turns the
 * date listener's zero-based month into a DateTime and raises OnDatePicked.
 * PickerPluginComunicator forwards calls to native plugin functions linked into the app and logs
 * each one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MLPDatePicker : MonoBehaviour {


    #region Variables

    static int Years = 5;

    #endregion

    #region Events

    /// <summary>
    /// The events are static, so subscribers receive results no matter which MLPDatePicker opened
    /// the dialog.
    /// </summary>
    public static event Action<DateTime> OnDatePicked;

    public static event Action<int> OnAgePicked;

    #endregion

    #region DatePicker

    public void GetDate(DateTime preSelectedDate, MonoBehaviour caller = null) {
        string preselectedDate = (preSelectedDate.Year).ToString() + preSelectedDate.Month.ToString() + preSelectedDate.Day.ToString();

        string s = preSelectedDate.ToString();
        var ageDebug = string.Empty;

        List<string> ageList = new List<string>();
        // Entry i holds the text of i, so the tapped index equals the chosen age.
        for (int i = 0; i < 100; i++) {
            ageList.Add(i.ToString());
            ageDebug += i.ToString() + "-";
        }
        ageDebug.Remove(ageDebug.Length - 1);        

        string[] ages = ageList.ToArray();

        // Gets the current activity from Unity's Android player class. This path needs the Android
        // Java bridge at runtime.
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        // Android dialogs must be built on the UI thread, so creating the builder is posted to it
        // with runOnUiThread.
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
            // Create a new AlertDialog Builder
            AndroidJavaObject builder = new AndroidJavaObject("android.app.AlertDialog$Builder", activity);
            builder.Call<AndroidJavaObject>("setTitle", "Select your age");
            // setItems takes the labels and the listener that AgeCallback implements through
            // AndroidJavaProxy.
            builder.Call<AndroidJavaObject>("setItems", ages, new AgeCallback());
            // Shows the dialog.
            builder.Call<AndroidJavaObject>("show");
        }));
    }

    #endregion

    #region AndroidCallbacks

    class DateCallback : AndroidJavaProxy {
        public DateCallback()
                : base("android.app.DatePickerDialog$OnDateSetListener") {
        }

        void onDateSet(AndroidJavaObject view, int year, int monthOfYear, int dayOfMonth) {
            // Android months count from zero, so month 0 becomes January (1) here.
            DateTime date = new DateTime(year, monthOfYear + 1, dayOfMonth);

            if (OnDatePicked != null) {
                OnDatePicked(date);
            }
        }
    }

    class AgeCallback : AndroidJavaProxy {
        public AgeCallback()
                : base("android.content.DialogInterface$OnClickListener") {
        }

        /// <summary>
        /// which is the zero-based position of the tapped item. The dialog is dismissed before
        /// listeners run.
        /// </summary>
        void onClick(AndroidJavaObject dialog, int which) {
            dialog.Call("dismiss");
            if (OnAgePicked != null) {
                OnAgePicked(which);
            }

        }
    }

    #endregion


}

public class PickerPluginComunicator : MonoBehaviour {
    /// <summary>
    /// "__Internal" binds to native code linked statically into the app binary rather than to a
    /// separate library.
    /// </summary>
    [System.Runtime.InteropServices.DllImport ("__Internal")]
    private static extern void PickerPlugin_SetConnector(string gameobjectName);

    [System.Runtime.InteropServices.DllImport ("__Internal")]
    private static extern void PickerPlugin_OpenDatePicker(string functionMessage, string date);
    
    [System.Runtime.InteropServices.DllImport ("__Internal")]
    private static extern void PickerPlugin_OpenPicker(string functionMessage, string options, string optionSelected);

    public static void setConnectorPicker(string name) {
        Debug.Log("setConnectorPicker");
        PickerPlugin_SetConnector(name);
    }

    public static void openConnectorPicker(string _functionMessage, string _date) {
        Debug.Log("openConnectorPicker");
        PickerPlugin_OpenDatePicker(_functionMessage, _date);
    }

    /// <summary>
    /// This overload opens a general option picker with an option list and a preselected option,
    /// instead of a date picker.
    /// </summary>
    public static void openConnectorPicker(string _functionMessage, string _options, string _optionSelected) {
        Debug.Log("openConnectorPicker standard");
        PickerPlugin_OpenPicker(_functionMessage, _options, _optionSelected);
    }

}
