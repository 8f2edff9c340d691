/*
 * Runs an age gate and consent popup. On enable it reads the stored birthday and age, creates a
 * date picker object and listens to the picker's static date and age events; on disable it
 * destroys the picker and stops listening. The player opens the picker with SelectDate, and a
 * picked age is kept and shown. Submit saves the age and agrees only when the age is positive.
 * Agreeing stores consent and closes the popup, while refusing stores the refusal and quits the
 * application. Several steps report first-start analytics while the "first_play_pref" key is still
 * unset.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using SmartLocalization;

public class MLPUILegalAdvicePopUp : MLPUIManager 
{
	public const string LEGAL_ADVICE_MESSAGE_KEY = "UI_PARENT_PERMISSION_MESSAGE_MIDDLE";
    [HideInInspector]
    public static bool ShowAgeGate;
    [HideInInspector]
    public static bool ShowFromStart = true;
    public Text LegalText;
	public Text Month;
	public Text Day;
	public Text Year;
	public Text Age;
	protected System.DateTime SelectedDate;
	protected int SelectedAge;
	protected MLPDatePicker DatePicker;
	protected bool isSubmitted;
	/// <summary>
	/// Set while the picker is open so SelectDate cannot open a second one; it is cleared when an
	/// age is picked and on every enable.
	/// </summary>
	protected bool pickerAlreadyShowed;

	#region MonoBehaviour functions
	protected override void OnEnable()
	{
		base.OnEnable();
        Init();
		if(DatePicker == null)
		{
			// OnDisable destroys this object, so after a disable and enable cycle the destroyed
			// reference compares equal to null under Unity's rules and a fresh picker is created
			// here.
			DatePicker = new GameObject("pickerDate").AddComponent<MLPDatePicker>();
		}
		// The picker events are static; the matching removals in OnDisable stop a disabled popup
		// from still handling picks.
		MLPDatePicker.OnDatePicked += HandleOnDatePicked;
        MLPDatePicker.OnAgePicked += MLPDatePicker_OnAgePicked;
        pickerAlreadyShowed = false;
        if(LegalText != null)
        {
            LegalText.text = LanguageManager.Instance.GetTextValue(LEGAL_ADVICE_MESSAGE_KEY);
        }
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		if(DatePicker != null)
		{
			Destroy(DatePicker.gameObject);
		}
		MLPDatePicker.OnDatePicked -= HandleOnDatePicked;
        MLPDatePicker.OnAgePicked -= MLPDatePicker_OnAgePicked;
	}
	#endregion

	#region MLPUIPopUp implementation
	public override void Init ()
	{
		base.Init ();
		
		// GetInt returns the -1 default only when the key has never been stored, so the
		// first-start flow is tracked only before that key is written; the same check repeats in
		// the methods below.
		int result = PlayerPrefs.GetInt("first_play_pref", -1);
		if(result < 0)
		{
            MLPAnalyticsManager.FlowTracker.FirstStartFlow("AgeGate");
		}

        isSubmitted = false;
		SelectedDate = Singleton<MLPAgeGateManager>.Instance.GetBirthDay();
		SelectedAge = Singleton<MLPAgeGateManager>.Instance.GetAge();
		ShowDate(SelectedDate);
	}
	
	protected override MLPPopUpType GetPortraitType ()
	{
		return MLPPopUpType.LegalAdvice;
	}
	
	protected override MLPPopUpType GetLandscapeType ()
	{
		return MLPPopUpType.LegalAdviceLandscape;
	}

	protected override void HandLeOnOrientationChanged (GM3ScreenOrientation newOrientation)
	{
        if (LegalText != null)
        {
            LegalText.text = LanguageManager.Instance.GetTextValue(LEGAL_ADVICE_MESSAGE_KEY);
        }
		base.HandLeOnOrientationChanged (newOrientation);
	}
	#endregion

	protected void HandleOnDatePicked(System.DateTime selectedDate)
	{
		SelectedDate = selectedDate;
		ShowDate(selectedDate);
	}
    void MLPDatePicker_OnAgePicked(int age)
    {
        Debug.Log("[ MLPUILegalAdvicePopUp] age selected: " + age);
        SelectedAge = age;
        ShowAge(age);
        pickerAlreadyShowed = false;
        
    }

	#region ADDED METHODS
    /// <summary>
    /// Left empty so the back button cannot dismiss the gate.
    /// </summary>
    public override void BackButtonAction(bool thereArePopUpsInQueue)
    {
        //anti back button
    }
    public static void PreconfigPopUp(bool fromStart)
    {
        ShowFromStart = fromStart;
    }

	public void GoToLegalAdvice()
	{
        int result = PlayerPrefs.GetInt("first_play_pref", -1);
        if (result < 0)
        {
            MLPAnalyticsManager.FlowTracker.FirstStartFlow("Privacy_Policy_Web");
        }
        Application.OpenURL("http://www.studio.example/help/privacy-policy-3/");
	}
	
	public void Agree(bool agree)
	{
		if(agree)
		{
            PlayerPrefs.SetInt("pref_legal_advice_agreed", 1);
            Singleton<MLPPlayerManager>.Instance.PlayerData.LegalAdviceAgreed = true;
            ClosePopUp();
		}
		else
		{
            PlayerPrefs.SetInt("pref_legal_advice_agreed", -1);
            Singleton<MLPPlayerManager>.Instance.PlayerData.LegalAdviceAgreed = false;
			// Refusing consent stores -1 and ends the application.
			Application.Quit();
		}
	}

	protected void ShowDate(System.DateTime date)
	{
		// MinValue and MaxValue count as no date; for them the month, day and year texts keep
		// whatever they showed before.
		if(!date.Equals(System.DateTime.MinValue) && !date.Equals(System.DateTime.MaxValue))
		{
            int result = PlayerPrefs.GetInt("first_play_pref", -1);
            if (result < 0)
            {
                MLPAnalyticsManager.FlowTracker.FirstStartFlow("FillAgeGate");
            }

			if(Month != null)
			{
				Month.text = date.Month.ToString();
			}
			if(Day != null)
			{
				Day.text = date.Day.ToString();
			}
			if(Year != null)
			{
				Year.text = date.Year.ToString();
			}
		}
	}

	protected void ShowAge(int age)
	{
        int result = PlayerPrefs.GetInt("first_play_pref", -1);
        if (result < 0)
        {
            MLPAnalyticsManager.FlowTracker.FirstStartFlow("FillAgeGate");
        }
        Age.text = age.ToString();
	}


    public void SelectDate()
	{
		if(DatePicker != null && !pickerAlreadyShowed)
		{
            pickerAlreadyShowed = true;
            int result = PlayerPrefs.GetInt("first_play_pref", -1);
            if (result < 0)
            {
                MLPAnalyticsManager.FlowTracker.FirstStartFlow("ShowDatePicker");
            }

			// Reopens on the last chosen date; with none yet it starts MinYears years before
			// today, e.g. a MinYears of 13 opens thirteen years before the current date.
			if(SelectedDate != System.DateTime.MinValue)
			{
                DatePicker.GetDate(SelectedDate, DatePicker);
			}
			else
			{
                DatePicker.GetDate(System.DateTime.Now.AddYears(-Singleton<MLPAgeGateManager>.Instance.MinYears), DatePicker);
			}
		}
	}

	public virtual void Submit()
	{
        // An age of 0 or less fails CheckDate; the picker is then opened instead, unless it is
        // already showing.
        if (CheckDate(SelectedAge))
        {
            Singleton<MLPAgeGateManager>.Instance.IsFirstSubmitted = true;
            Success(SelectedAge);

            int result = PlayerPrefs.GetInt("first_play_pref", -1);
            if (result < 0)
            {
                MLPAnalyticsManager.FlowTracker.FirstStartFlow("AcceptAgeGate");
            }
        }
        else
        {
            if (!pickerAlreadyShowed)
            {
                SelectDate();
            }
        }
    }

    protected System.DateTime GetDate()
	{
		System.DateTime date = System.DateTime.MinValue;
		string format = "{0}/{1}/{2}";
		int month = 1;
		int day = 1;
		int year = 3000;
		if(Month != null && Month.text != null && Month.text.Length > 0 && !int.TryParse(Month.text, out month))
		{
			month = 1;
		}
		if(Day != null && Day.text != null && Day.text.Length > 0 && !int.TryParse(Day.text, out day))
		{
			day = 1;
		}
		if(Year != null && Year.text != null && Year.text.Length > 0 && !int.TryParse(Year.text, out year))
		{
			year = 1;
		}
		
		// Text that does not parse falls back to 1, while a missing or empty part keeps its
		// initial value; the parts are joined as month/day/year and read with DateTime.Parse.
		string dateText = string.Format(format, month.ToString(), day.ToString(), year.ToString());
		date = System.DateTime.Parse(dateText);
		
		return date;
	}

	protected bool CheckDate(int age)
	{
		bool result = false;
		result = age > 0;
		return result;
	}

	protected void Success(System.DateTime birthDay)
	{
		Singleton<MLPAgeGateManager>.Instance.SaveData(birthDay);
		Agree(true);

		this.ClosePopUp ();
		this.AnimationFinishedCallback = Animator => {
			Dismiss(false);
		};
	}
    protected void Success(int age)
    {
        Singleton<MLPAgeGateManager>.Instance.SaveData(age);
        // Agree(true) already starts the closing animation; the callback set below dismisses the
        // popup once it ends, and an adult age also triggers the achievement login.
        Agree(true);
        if (Singleton<MLPAgeGateManager>.Instance.GetIsAdult())
        {
            Singleton<MLPAchievementManager>.Instance.Login();
        }

        this.AnimationFinishedCallback = Animator =>
        {
            Dismiss(false);
        };
    }

    protected void Fail(System.DateTime birthDay)
	{

	}

	public override void ClosePopUp()
	{
		base.ClosePopUp();
        ((MLPGoogleDFPController)Singleton<MLPAnalyticsManager>.Instance.GetController(MLPAnalyticsControllerType.DFP)).RequestInterstitialGame();
        if(!ShowFromStart)
        {
            Singleton<MLPLoadingManager>.Instance.SwitchScene(Scenes.MAP_SCENE, false);
        }
        
	}

	
	#endregion
}
