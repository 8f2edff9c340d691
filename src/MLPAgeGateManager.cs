/*
 * Keeps the age gate state in PlayerPrefs and derives from it whether the player is treated as an
 * adult or as a child. LoadData reads the stored age string and the child mode flag, and both Init
 * and the two SaveData overloads call it. Every save therefore re-evaluates IsAdult and may switch
 * child mode. Changes to child mode are passed to listeners through OnChildModeChanged, and an
 * adult result starts install tracking, the DFP controller and reward video loading.
 */
using UnityEngine;
using SimpleJSON;
using System;

public class MLPAgeGateManager : Singleton<MLPAgeGateManager>
{
    public const string AGE_GATE_PREF = "age_gate_int_pref";

    public const string CHILD_MODE_PREF = "child_mode_pref";

    public int MinYears = 14;

    public static event Action<bool> OnChildModeChanged;

    public bool IsAdult { get; private set; }
    public bool IsEnabled { get; private set; }

    public bool IsFirstSubmitted { get; set; }

    public bool IsShowed { get; set; }

    public void Init()
    {
        IsFirstSubmitted = false;
        LoadData();
    }   

    public void ChangeChildMode(bool newValue)
    {
        PlayerPrefs.SetInt(CHILD_MODE_PREF, newValue ? 1 : 0);
        Debug.LogError("Setting Child Mode: " + newValue);
        // Recomputed from the stored age, so turning child mode off does not by itself make
        // IsAdult true.
        IsAdult = GetIsAdult();
        if (OnChildModeChanged != null)
        {
            OnChildModeChanged(newValue);
        }
    }

    public bool CheckChildMode()
    {
        // A player who has not yet passed the gate is in child mode whatever the stored flag says.
        return PlayerPrefs.GetInt(CHILD_MODE_PREF, 0) == 1 || !IsShowed;
    }

    #region Persistance

    protected void LoadData()
    {
        IsShowed = CheckIsShowed();

        bool childModeActive = CheckChildMode();

        if (!IsShowed)
        {
            childModeActive = true;
        }

        if (!childModeActive)
        {
            string currentAge = GetAgeFromPlayerPrefs();

            if (currentAge != null)
            {
                int ageInt = int.Parse(currentAge);
                IsAdult = ageInt >= MinYears;

                // childModeActive is false in this branch, so this fires only for an age under
                // MinYears and switches child mode on. Example: with MinYears 14, an age of 12
                // gives IsAdult false and calls ChangeChildMode(true).
                if (!IsAdult != childModeActive)
                {
                    ChangeChildMode(!IsAdult);
                }
            }
            else
            {
                IsAdult = false;
            }
        }
        else
        {
            IsAdult = false;

            if (!IsAdult != childModeActive)
            {
                ChangeChildMode(!IsAdult); 
            }
        }

        // These adult-only services start on every LoadData call that ends with IsAdult true,
        // including the call after each save.
        if (IsAdult)
        {
            Singleton<MLPAnalyticsManager>.Instance.TrackInstall();
            (Singleton<MLPAnalyticsManager>.Instance.GetController(MLPAnalyticsControllerType.DFP) as MLPGoogleDFPController).Init();
            Singleton<MLPVideoRewardManager>.Instance.LoadRewardVideo();
        }

        IsEnabled = true;
    }

    public bool GetIsAdult()
    {
        bool isAdult = false;

        string currentAge = GetAgeFromPlayerPrefs();

        if (!string.IsNullOrEmpty(currentAge))
        {
            int ageInt = int.Parse(currentAge);
            isAdult = ageInt >= MinYears;
        }

        return isAdult;
    }

    public void LoadRemoteData(JSONNode jsonData)
    {
        if (jsonData != null)
        {
        }
    }

    public void SaveData(DateTime age)
    {
        string savedAge = null;

        // MinValue and MaxValue are treated as no date given and are stored as null.
        if (!age.Equals(DateTime.MinValue) && !age.Equals(DateTime.MaxValue))
        {
            savedAge = age.ToShortDateString();

        }
        SaveAgeToPlayerPrefs(savedAge);

        LoadData();
    }

    public void SaveData(int age)
    {
        string savedAge = null;

        // An age of zero or less is stored as null.
        if (age > 0)
        {
            savedAge = age.ToString();

        }
        SaveAgeToPlayerPrefs(savedAge);

        LoadData();
    }

    public DateTime GetBirthDay()
    {
        DateTime result;

        string age = GetAgeFromPlayerPrefs();
        if (age == null || !DateTime.TryParse(age, out result))
        {
            // MinValue is returned when no age is stored or the stored string does not parse as a
            // date.
            result = DateTime.MinValue;
        }

        return result;
    }

    public int GetAge()
    {
        // Returns 0 when no age is stored.
        int result = 0;

        string age = GetAgeFromPlayerPrefs();
        if (!string.IsNullOrEmpty(age))
        {
            result = int.Parse(age);
        }

        return result;
    }

    public void CleanAgePref()
    {
        PlayerPrefs.DeleteKey(AGE_GATE_PREF);
    }

    public bool CheckIsShowed()
    {
        string age = PlayerPrefs.GetString(AGE_GATE_PREF, null);
        // A missing or empty age means the gate has not been shown.
        return string.IsNullOrEmpty(age) ? false : true;
    }

    public string GetAgeFromPlayerPrefs()
    {
        return PlayerPrefs.GetString(AGE_GATE_PREF, null);
    }

    public void SaveAgeToPlayerPrefs(string age)
    {
        PlayerPrefs.SetString(AGE_GATE_PREF, age);
    }

    #endregion Persistance
}
