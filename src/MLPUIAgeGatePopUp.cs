using UnityEngine;using System.Collections;
using UnityEngine.UI;
using System;

public class MLPUIAgeGatePopUp : MLPUIManager
{
	public Text Month;
	public Text Day;
	public Text Year;

	public Text Age;

	public GameObject CloseButton;
	public Button BGButton;
	
	protected DateTime SelectedDate;
	protected int SelectedAge;

	protected MLPDatePicker picker;

	protected bool submitted = false;

	public override void Init()
	{
		base.Init();

		submitted = false;

		// The popup counts as in game whenever the loaded level is not eScenes.SplashScreens.
		bool isNowInGame = (Application.loadedLevel != eScenes.SplashScreens);

		if (CloseButton != null)
		{
			CloseButton.SetActive(isNowInGame);
		}
		if (BGButton != null)
		{
			BGButton.interactable = isNowInGame;
		}

		SelectedDate = MLPAgeGateManager.Instance.GetBirthDay();
		SelectedAge = MLPAgeGateManager.Instance.GetAge();
		ShowDate(SelectedDate);
	}

	public override void BackButtonAction(bool thereArePopUpsInQueue)
	{
		Debug.LogWarning("[MLPUIAgeGatePopUp] Ignoring BackButton");
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		Init();

		if (picker == null)
		{
			// After OnDisable destroys the picker, Unity's overloaded null check treats the field
			// as null, so each enable gets a fresh picker.
			picker = new GameObject("pickerDate").AddComponent<MLPDatePicker>();
		}

		MLPDatePicker.OnDatePicked += HandleOnDatePicked;
		MLPDatePicker.OnAgePicked += MLPDatePicker_OnAgePicked;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		if (picker != null)
		{
			Destroy(picker.gameObject);
		}

		MLPDatePicker.OnDatePicked -= HandleOnDatePicked;
		MLPDatePicker.OnAgePicked -= MLPDatePicker_OnAgePicked;
	}

	public override void ClosePopUp()
	{
		base.ClosePopUp ();

		AnimationFinishedCallback = delegate (MLPAnimatorCallbackReceiver uimanager)
		{
			Dismiss(false);
		};
	}

	/// <summary>
	/// On the splash screen, before a submit, the caller's DismissCallback is dropped and null is
	/// passed instead.
	/// </summary>
	public override void Dismiss(bool clearQueue, System.Action<MLPAnimatorCallbackReceiver> DismissCallback = null)
	{
		bool isNowInGame = (Application.loadedLevel != eScenes.SplashScreens);
		isNowInGame = isNowInGame || submitted;
		if (isNowInGame)
		{
			base.Dismiss(clearQueue, DismissCallback);
		}
		else
		{
			base.Dismiss(clearQueue, null);
		}
	}

	protected void HandleOnDatePicked(DateTime selectedDate)
	{
		SelectedDate = selectedDate;

		ShowDate(selectedDate);
	}

	void MLPDatePicker_OnAgePicked (int age){
		Debug.Log ("[ MLPUIAgeGatePopUp] age selected: "+age);
		SelectedAge = age;
		
		ShowAge(age);
	}
	
	protected override void HandLeOnOrientationChanged (GM3ScreenOrientation newOrientation)
	{
		base.HandLeOnOrientationChanged(newOrientation);
	}
	
	protected override MLPPopUpType GetPortraitType ()
	{
		return MLPPopUpType.AgeGate;
	}
	
	protected override MLPPopUpType GetLandscapeType ()
	{
		return MLPPopUpType.AgeGateLandscape;
	}
		
	protected void ShowDate(DateTime date)
	{
		// DateTime.MinValue and DateTime.MaxValue count as no stored birthday, and the labels are
		// left unchanged.
		if (!date.Equals(DateTime.MinValue) && !date.Equals(DateTime.MaxValue))
		{
			int firstButtonIndex = PlayerPrefs.GetInt("first_play_pref", -1);
			if (firstButtonIndex < 0)
			{
				MLPAnalyticsManager.FlowTracker.FirstStartFlow("FillAgeGate");
			}
			
			if (Month != null)
			{
				Month.text = date.Month.ToString();
			}
			
			if (Day != null)
			{
				Day.text = date.Day.ToString();
			}
			
			if (Year != null)
			{
				Year.text = date.Year.ToString();
			}
		}
	}

	protected void ShowAge(int age){

		int firstButtonIndex = PlayerPrefs.GetInt("first_play_pref", -1);
		if (firstButtonIndex < 0)
		{
			MLPAnalyticsManager.FlowTracker.FirstStartFlow("FillAgeGate");
		}

		Age.text = age.ToString();
	}

	public void SelectDate()
	{
		if (picker != null)
		{
			int firstButtonIndex = PlayerPrefs.GetInt("first_play_pref", -1);
			if (firstButtonIndex < 0)
			{
				MLPAnalyticsManager.FlowTracker.FirstStartFlow("ShowDatePicker");
			}

			// With no stored date, the picker opens MinYears years before today. For example, with
			// MinYears 13 it opens 13 years back.
			if (SelectedDate != DateTime.MinValue)
			{
				picker.GetDate(SelectedDate, picker);
			}
			else
			{
				picker.GetDate(DateTime.Now.AddYears (-MLPAgeGateManager.Instance.MinYears), picker);
			}
		}
	}
	
	/// <summary>
	/// Only SelectedAge is checked, and CheckDate(int) accepts any age above zero. An age of 0
	/// reopens the picker instead of saving.
	/// </summary>
	public virtual void Submit()
	{
		if (CheckDate(SelectedAge))
		{
			MLPAgeGateManager.Instance.IsFirstSubmitted = true;

			Success(SelectedAge);

			int firstButtonIndex = PlayerPrefs.GetInt("first_play_pref", -1);
			if (firstButtonIndex < 0)
			{
				MLPAnalyticsManager.FlowTracker.FirstStartFlow("AcceptAgeGate");
			}
		}
		else
		{
			SelectDate();
		}
	}
	
	/// <summary>
	/// GetDate builds a "month/day/year" string and reads it with DateTime.Parse under the current
	/// culture. An empty field keeps its default (month 1, day 1, year 3000), and an unparsable
	/// field becomes 1. For example, Month "7", Day "" and Year "1990" give "7/1/1990".
	/// </summary>
	protected DateTime GetDate()
	{
		DateTime result = DateTime.MinValue;
		
		string format = "{0}/{1}/{2}";
		int month = 1;
		int day = 1;
		int year = 3000;
		
		if (Month != null && Month.text != null && Month.text.Length > 0)
		{
			if (!int.TryParse(Month.text, out month))
			{
				month = 1;
			}
		}
		
		if (Day != null && Day.text != null && Day.text.Length > 0)
		{
			if (!int.TryParse(Day.text, out day))
			{
				day = 1;
			}
		}
		
		if (Year != null && Year.text != null && Year.text.Length > 0)
		{
			if (!int.TryParse(Year.text, out year))
			{
				year = 1;
			}
		}
		
		string date = string.Format(format, month.ToString(), day.ToString(), year.ToString());
		result = DateTime.Parse(date);
		
		return result;
	}
	
	/// <summary>
	/// The date must be strictly earlier than now and must not be one of the MinValue or MaxValue
	/// markers.
	/// </summary>
	protected bool CheckDate(DateTime birthDay)
	{
		bool result = false;

		result = (birthDay < DateTime.Now) && !birthDay.Equals(DateTime.MinValue) && !birthDay.Equals(DateTime.MaxValue);
		return result;
	}

	protected bool CheckDate(int age)
	{
		bool result = false;
		
		result = (age > 0);
		return result;
	}
	
	protected void Success(DateTime birthDay)
	{
		MLPAgeGateManager.Instance.SaveData(birthDay);
		
		ClosePopUp();
		
		bool isNowInGame = (Application.loadedLevel != eScenes.SplashScreens);
		if (MLPAgeGateManager.Instance.IsAdult && isNowInGame)
		{
			AnimationFinishedCallback = delegate(MLPAnimatorCallbackReceiver uimanager){
				// For an adult who is in game, the Connect Facebook popup opens first, and then
				// this popup is dismissed without clearing the queue.
				ShowPopUp(MLPPopUpType.ConnectFacebook, MLPPopUpType.ConnectFacebookLandscape, false);
				Dismiss(false);
			};
		}
		else
		{
			AnimationFinishedCallback = delegate(MLPAnimatorCallbackReceiver uimanager){
				Dismiss(false);
			};
		}
		MLPAgeGateManager.Instance.Init(); // to check age validation
	}

	protected void Success(int age)
	{
		MLPAgeGateManager.Instance.SaveData(age);
		
		ClosePopUp();
		
		// Here Init runs before IsAdult is read. In the DateTime overload, Init runs after the
		// callback is chosen.
		MLPAgeGateManager.Instance.Init(); // to check age validation
		
		bool isNowInGame = (Application.loadedLevel != eScenes.SplashScreens);
		if (MLPAgeGateManager.Instance.IsAdult && isNowInGame)
		{
			AnimationFinishedCallback = delegate(MLPAnimatorCallbackReceiver uimanager){
				ShowPopUp(MLPPopUpType.ConnectFacebook, MLPPopUpType.ConnectFacebookLandscape, false);
				Dismiss(false);
			};
		}
		else
		{
			AnimationFinishedCallback = delegate(MLPAnimatorCallbackReceiver uimanager){
				Dismiss(false);
			};
		}
	}
	
	protected void Fail(DateTime birthDay)
	{
	}
}
