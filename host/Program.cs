// The start: plays the Unity player's part for the game's scripts.
// It builds each scene's root objects (the scene table), runs the frames and reads
// typed commands, one a line, from standard input:
//   wait SECONDS            advance the game's time
//   click NAME              press a button or toggle by its object's name (the EventSystem's part), or the item
//                           of that name in the phone's list dialog when one is open (the age picker)
//   tap NAME                tap an object of the map (the touch screen's part)
//                           (a NAME of click or tap may be PARENT/NAME, for one of several objects of that name)
//   swipe ROW COL DIRECTION put a finger on the tile of the board at ROW COL (the game matches its island;
//                           the direction is not used)
//   screen                  print the scene, the open popup, the active texts and the board
//   quit
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Seconds the player runs after each command, so that what it started shows.
	/// </summary>
	public const float SETTLE_TIME = 0.5f;

	public static int Main(string[] args)
	{
		Start();
		string line;
		while ((line = Console.In.ReadLine()) != null)
		{
			if (!Execute(line, Console.Out))
			{
				break;
			}
		}
		return 0;
	}

	/// <summary>
	/// Starts the player on scene 0, the splash.
	/// </summary>
	public static void Start()
	{
		Player.SceneBuilder = BuildScene;
		Application.LoadLevel(0);
		Player.Run(SETTLE_TIME);
	}

	#region Scene table

	public static void BuildScene(int scene)
	{
		AddCameras();
		switch (scene)
		{
		case 0:
			// The levels at which the game's offers show: the starter pack's popup on reaching level 7 (Canterlot, the
			// last zone), the Discord mode's button once level 7 is done and its challenge once level 8 is done.
			MLPGameConfig config = AddRoot<MLPGameConfig>("GameConfig");
			config.MaxLevelStarterPack = 7;
			config.LevelToEnableDiscordMode = 7;
			config.LevelToActivateDiscordMode = 8;
			AddRoot<MLPSplashManager>("Splash");
			AddRoot<MLPWakeLockManager>("WakeLockManager");
			break;
		case 1:
			// The map's manager is no object of the scene: the HUD's first call makes it, and it stays for the
			// level scene (the loading manager asks it for the map there).
			GameObject.Find("Main Camera").AddComponent<TouchCamera2>();
			AddRoot<MLPRateAppManager>("RateAppManager");
			BuildMapHud();
			break;
		case 2:
		case 3:
			BuildLevelScene(scene == 3);
			break;
		}
	}

	/// <summary>
	/// The map's HUD and its buttons, each calling the HUD's handler as the scene wires them.
	/// </summary>
	static void BuildMapHud()
	{
		GameObject hudObject = new GameObject("MapHud");
		hudObject.SetActive(false);
		MLPUIMapHud hud = hudObject.AddComponent<MLPUIMapHud>();
		AddButton(hudObject, "ProfileButton", hud.ShowProfile);
		AddButton(hudObject, "SettingsButton", hud.OpenMenu);
		AddButton(hudObject, "StoreButton", hud.MoreCoins);
		hud.ButtonMoreLives = AddButton(hudObject, "LivesButton", hud.MoreLives);
		hud.DailyReward = AddButton(hudObject, "SpinnerButton", hud.ShowDailyReward);
		hud.DailyChallengeButton = (RectTransform)AddButton(hudObject, "DailyChallengeButton", hud.ShowDailyChallenge).transform;
		hud.FacebookButton = (RectTransform)AddButton(hudObject, "FacebookButton", hud.ShowFacebook).transform;
		AddButton(hudObject, "VerticalMapButton", hud.ShowVerticalMap);
		hud.InfiniteMode = AddButton(hudObject, "InfiniteMode", hud.ShowInfiniteMode);
		hud.StarterPack = AddButton(hudObject, "StarterPack", hud.ShowStarterPack);
		hud.StarterPackText = AddChild(hud.StarterPack, "StarterPackText").AddComponent<Text>();
		// Google Play Games: the sign-in button, and the leaderboards and achievements buttons of a signed-in player.
		hud.GooglePlayButton = (RectTransform)AddButton(hudObject, "GooglePlayButton", hud.ShowOtherSocialNetwork).transform;
		hud.LeaderboardButton = (RectTransform)AddButton(hudObject, "LeaderboardButton", hud.ShowLeaderboard).transform;
		hud.AchievementsButton = (RectTransform)AddButton(hudObject, "AchievementsButton", hud.ShowAchievements).transform;
		// The coins counter follows the player's money.
		hud.coinsText.gameObject.AddComponent<MLPCoinsController>().text = hud.coinsText;
		// The lives counter follows the lives, with the time to the next life; the lives button shows while one is to come.
		hud.timerController = hud.livesText.gameObject.AddComponent<MLPLivesTimerController>();
		hud.timerController.LivesText = hud.livesText;
		hud.timerController.RefillButton = (RectTransform)hud.ButtonMoreLives.transform;
		// The player's avatar: the pony (or the network's picture) in its border.
		hud.Avatar = AddChild(hudObject, "Avatar").AddComponent<MLPUIAvatarController>();
		hud.Avatar.Avatar = AddChild(hud.Avatar.gameObject, "Pony").AddComponent<Image>();
		hud.Avatar.UserAvatar = AddChild(hud.Avatar.gameObject, "Picture").AddComponent<Image>();
		hud.Avatar.Border = AddChild(hud.Avatar.gameObject, "Border").AddComponent<Image>();
		// The privacy policy's link, shown for a few seconds on the first visit of the map.
		MLPLegalAdviceButton legalLink = AddChild(hudObject, "LegalAdviceLink").AddComponent<MLPLegalAdviceButton>();
		legalLink.gameObject.AddComponent<Button>().onClick.AddListener(legalLink.GoToLegalAdvice);
		hudObject.SetActive(true);
	}

	static GameObject AddButton(GameObject parent, string name, UnityEngine.Events.UnityAction action)
	{
		GameObject button = AddChild(parent, name);
		button.AddComponent<Button>().onClick.AddListener(action);
		return button;
	}

	static void BuildLevelScene(bool infinite)
	{
		GameObject gameObject = new GameObject("GameManager");
		gameObject.SetActive(false);
		MLPGameManager gameManager = infinite ? gameObject.AddComponent<MLPInfiniteGameManager>() : gameObject.AddComponent<MLPGameManager>();
		gameManager.UICamera = GameObject.Find("UICamera").GetComponent<Camera>();
		gameManager.GameCamera = Camera.main;
		// The scene gives no goal object: the tiles do not fly to the goals (EnableGoalToGoal is off).
		gameManager.GoalGameObjectPrefab = null;
		gameManager.ScoreNumberManager = AddRoot<MLPScoreNumberManager>("ScoreNumbers");
		gameManager.HudRechargeableParticleTrail = Resources.Load<MLPHudParticleTrail>("Hud/HudParticleTrail");
		if (infinite)
		{
			// What the boss throws at the tiles it changes: the scene holds it hidden, the boss copies it.
			GameObject bossObstacle = new GameObject("BossObstacle");
			bossObstacle.SetActive(false);
			gameManager.BossObstacle = bossObstacle.AddComponent<MLPBossObstacle>();
		}
		GameObject board = new GameObject("Board");
		board.SetActive(false);
		board.AddComponent<Match3BoardRenderer>();
		board.AddComponent<ProbabilisticBoardController2>();
		board.AddComponent<BoardShuffleController>();
		board.AddComponent<MLPTileTapInput>();
		board.AddComponent<Match3BoardGameLogic>();
		board.SetActive(true);
		gameObject.SetActive(true);
		BuildHud();
	}

	/// <summary>
	/// The level's HUD: the goals left, the moves or time left and the score, a bar with three stars in a level
	/// of the adventure. The counters and their sets are the game's assets.
	/// </summary>
	static void BuildHud()
	{
		GameObject hud = new GameObject("Hud");
		hud.SetActive(false);
		MLPHudUIManager hudManager = hud.AddComponent<MLPHudUIManager>();
		MLPHudWinConditionsController winConditions = AddChild(hud, "WinConditions").AddComponent<MLPHudWinConditionsController>();
		winConditions.upLayout = AddLayout(winConditions.gameObject, "Up");
		winConditions.downLayout = AddLayout(winConditions.gameObject, "Down");
		winConditions.countersSet = Resources.Load<MLPHudWinConditionCounterSet>("Hud/MLPHudWinConditionCounterSet");
		hudManager.WinConditionsController = winConditions;
		MLPHudLoseConditionsController loseConditions = AddChild(hud, "LoseConditions").AddComponent<MLPHudLoseConditionsController>();
		loseConditions.countersSet = Resources.Load<MLPHudLoseConditionCounterSet>("Hud/MLPHudLoseConditionCounterSet");
		hudManager.LoseConditionsController = loseConditions;
		MLPHudScoreController score = AddChild(hud, "Score").AddComponent<MLPHudScoreController>();
		MLPHudStarBar starBar = AddChild(score.ScoreBarContainer, "StarBar").AddComponent<MLPHudStarBar>();
		starBar.stars = new Image[3];
		starBar.starsPanels = new RectTransform[3];
		starBar.starsFX = new GameObject[3];
		starBar.indicators = new Image[3];
		for (int i = 0; i < 3; i++)
		{
			starBar.stars[i] = AddChild(starBar.gameObject, "Star" + (i + 1)).AddComponent<Image>();
			starBar.starsPanels[i] = (RectTransform)starBar.stars[i].transform;
			starBar.starsFX[i] = AddChild(starBar.stars[i].gameObject, "FX");
			starBar.indicators[i] = AddChild(starBar.stars[i].gameObject, "Indicator").AddComponent<Image>();
		}
		score.HudStarBar = starBar;
		hudManager.ScoreController = score;
		// The power ups' buttons with the colour selector, the pony's bust, and the shine of a recharged power up.
		GameObject powerUps = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Hud/HudPowerUps"));
		powerUps.name = "PowerUps";
		powerUps.transform.SetParent(hud.transform, false);
		hudManager.PowerUpController = powerUps.GetComponent<MLPHudPowerUpController>();
		AddChild(hud, "Pony").AddComponent<MLPHudPonyController>().DefaultPony = Resources.Load<MLPHudPony>("Hud/HudPony");
		hudManager.RechargeableParticle = AddChild(hud, "RechargeableParticle");
		hudManager.RechargeableParticle.AddComponent<ParticleSystem>();
		hudManager.RechargeableParticle.SetActive(false);
		// The Pause button opens the pause popup and pauses the game (its label reads Resume while paused).
		hudManager.PauseButton = AddButton(hud, "Pause", hudManager.Pause).GetComponent<Button>();
		hudManager.PauseButton.onClick.AddListener(delegate { MLPGameManager.Instance.PauseGame(hudManager.PauseButton); });
		AddChild(hudManager.PauseButton.gameObject, "PauseText").AddComponent<Text>().text = "Pause";
		hud.SetActive(true);
	}

	/// <summary>
	/// A layout of two places for the goal counters, left and right.
	/// </summary>
	static RectTransform AddLayout(GameObject parent, string name)
	{
		GameObject layout = AddChild(parent, name);
		AddChild(layout, "Left");
		AddChild(layout, "Right");
		return (RectTransform)layout.transform;
	}

	static GameObject AddChild(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	static void AddCameras()
	{
		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		GameObject uiCamera = new GameObject("UICamera");
		uiCamera.AddComponent<Camera>();
		uiCamera.AddComponent<MLPUICamera>();
	}

	static T AddRoot<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	#endregion

	#region Commands

	/// <summary>
	/// Runs one typed command; false when the command is quit.
	/// </summary>
	public static bool Execute(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		switch (words[0])
		{
		case "quit":
			return false;
		case "wait":
			float seconds;
			if (words.Length < 2 || !float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
			{
				output.WriteLine("usage: wait SECONDS");
				return true;
			}
			Player.Run(seconds);
			return true;
		case "click":
			Click(JoinName(words), output);
			break;
		case "tap":
			Tap(JoinName(words), output);
			break;
		case "swipe":
			Swipe(words, output);
			break;
		case "screen":
			output.Write(Screen());
			return true;
		default:
			output.WriteLine("unknown command: " + words[0] + " (wait, click, tap, swipe, screen, quit)");
			return true;
		}
		Player.Run(SETTLE_TIME);
		return true;
	}

	static string JoinName(string[] words)
	{
		return string.Join(" ", words, 1, words.Length - 1);
	}

	static void Click(string name, TextWriter output)
	{
		GameObject target = FindActive(name, typeof(Selectable));
		if (target == null)
		{
			// The phone's own list dialog (an age picker ...) takes the tap when it shows an item of that name.
			string title;
			string[] items = Player.DialogItems(out title);
			int item = items == null ? -1 : Array.IndexOf(items, name);
			if (item >= 0)
			{
				Player.PickDialogItem(item);
				return;
			}
			output.WriteLine("no button or toggle named " + name);
			return;
		}
		Toggle toggle = target.GetComponent<Toggle>();
		if (toggle != null)
		{
			toggle.isOn = !toggle.isOn;
			return;
		}
		Button button = target.GetComponent<Button>();
		if (button != null && button.interactable)
		{
			button.onClick.Invoke();
		}
	}

	static void Tap(string name, TextWriter output)
	{
		GameObject target = FindActive(name, null);
		if (target == null)
		{
			output.WriteLine("nothing named " + name);
			return;
		}
		TapGesture gesture = new TapGesture();
		gesture.Selection = target;
		gesture.Position = Camera.main.WorldToScreenPoint(target.transform.position);
		// The tap recognizer sends the OnTap message to the scripts that listen for it (a public OnTap is a method
		// other scripts call: the map's HUD passes the tap on to the map's manager).
		foreach (MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
		{
			System.Reflection.MethodInfo method = behaviour.GetType().GetMethod("OnTap", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new Type[] { typeof(TapGesture) }, null);
			if (method != null && behaviour.isActiveAndEnabled)
			{
				method.Invoke(behaviour, new object[] { gesture });
			}
		}
	}

	static void Swipe(string[] words, TextWriter output)
	{
		int row, column;
		if (words.Length < 4 || !int.TryParse(words[1], out row) || !int.TryParse(words[2], out column))
		{
			output.WriteLine("usage: swipe ROW COL up|down|left|right");
			return;
		}
		Match3BoardPiece boardPiece = Match3BoardGameLogic.Instance == null ? null : Match3BoardGameLogic.Instance.BoardData.GetBoardPiece(row, column);
		MLPTileTapInput input = AbstractTileInput.Instance as MLPTileTapInput;
		if (boardPiece == null || input == null)
		{
			output.WriteLine("no board piece at " + row + " " + column);
			return;
		}
		// The game's board answers the touch on a tile (its island is matched); which way the finger then goes is not used.
		try
		{
			input.TapTile(boardPiece.Tile);
		}
		catch (Exception e)
		{
			// As in the player, an exception in a script is logged and the game goes on.
			Debug.LogException(e);
		}
	}

	/// <summary>
	/// The active object of that name, holding a component of that type when one is given.
	/// </summary>
	static GameObject FindActive(string name, Type component)
	{
		foreach (GameObject root in Player.Roots())
		{
			GameObject found = FindActive(root.transform, name, component);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	static GameObject FindActive(Transform parent, string name, Type component)
	{
		if (!parent.gameObject.activeSelf)
		{
			return null;
		}
		// PARENT/NAME names the object of that name below the object named PARENT (as when several have the name).
		int slash = name.IndexOf('/');
		if (slash > 0 && parent.name == name.Substring(0, slash))
		{
			for (int i = 0; i < parent.childCount; i++)
			{
				GameObject below = FindActive(parent.GetChild(i), name.Substring(slash + 1), component);
				if (below != null)
				{
					return below;
				}
			}
		}
		if (parent.name == name && (component == null || parent.GetComponent(component) != null))
		{
			return parent.gameObject;
		}
		for (int i = 0; i < parent.childCount; i++)
		{
			GameObject found = FindActive(parent.GetChild(i), name, component);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	#endregion

	#region Screen

	/// <summary>
	/// What the screen shows: the scene, the open popup, the active texts and the board as letters.
	/// </summary>
	public static string Screen()
	{
		StringBuilder screen = new StringBuilder();
		screen.AppendLine("scene " + Application.loadedLevel);
		MLPPopUpManager popUps = UnityEngine.Object.FindObjectOfType<MLPPopUpManager>();
		if (popUps != null && popUps.ActivePopUp != MLPPopUpType.None)
		{
			screen.AppendLine("popup " + popUps.ActivePopUp);
		}
		string dialogTitle;
		string[] dialogItems = Player.DialogItems(out dialogTitle);
		if (dialogItems != null)
		{
			screen.AppendLine("dialog " + dialogTitle + ": " + string.Join(" ", dialogItems));
		}
		foreach (GameObject root in Player.Roots())
		{
			AppendTexts(root.transform, screen);
		}
		AppendStarBar(screen);
		AppendPowerUpCharge(screen);
		AppendBossCounter(screen);
		AppendLevelCompleteStars(screen);
		AppendMap(screen);
		AppendVerticalMap(screen);
		AppendBoard(screen);
		return screen.ToString();
	}

	static void AppendTexts(Transform parent, StringBuilder screen)
	{
		if (!parent.gameObject.activeSelf)
		{
			return;
		}
		Text text = parent.GetComponent<Text>();
		if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
		{
			screen.AppendLine("  " + parent.name + ": " + text.text.Replace("\n", " "));
		}
		// An avatar shows its picture in its border.
		MLPUIAvatarController avatar = parent.GetComponent<MLPUIAvatarController>();
		if (avatar != null && avatar.Avatar != null)
		{
			Image picture = avatar.Avatar.gameObject.activeSelf ? avatar.Avatar : avatar.UserAvatar;
			screen.AppendLine("  " + parent.name + ": " + SpriteName(picture) + " in " + SpriteName(avatar.Border));
		}
		// A booster's button shows its picture, the selected one when the booster is chosen.
		MLPBoosterButton booster = parent.GetComponent<MLPBoosterButton>();
		if (booster != null)
		{
			screen.AppendLine("  " + parent.name + ": " + SpriteName(booster.ButtonImage));
		}
		// A toggle shows its check mark when it is on.
		Toggle toggle = parent.GetComponent<Toggle>();
		if (toggle != null)
		{
			screen.AppendLine("  " + parent.name + ": " + (toggle.isOn ? "on" : "off"));
		}
		for (int i = 0; i < parent.childCount; i++)
		{
			AppendTexts(parent.GetChild(i), screen);
		}
	}

	static string SpriteName(Image image)
	{
		Sprite sprite = image != null ? image.overrideSprite : null;
		return sprite != null ? sprite.name : "none";
	}

	static void AppendStarBar(StringBuilder screen)
	{
		// The score bar of a level is images: how far it is filled and how many of its stars are lit.
		MLPHudStarBar starBar = UnityEngine.Object.FindObjectOfType<MLPHudStarBar>();
		if (starBar == null || !starBar.gameObject.activeInHierarchy)
		{
			return;
		}
		int lit = 0;
		foreach (Image star in starBar.stars)
		{
			if (star.overrideSprite == starBar.StarOn)
			{
				lit++;
			}
		}
		screen.AppendLine("  " + starBar.name + ": " + (starBar.starsBar.fillAmount * 100f).ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) + "% full, " + lit + " of " + starBar.stars.Length + " stars");
	}

	static void AppendLevelCompleteStars(StringBuilder screen)
	{
		// The level complete popup's stars are images: those showing the lit star.
		MLPUILevelCompletePopUp popUp = UnityEngine.Object.FindObjectOfType<MLPUILevelCompletePopUp>();
		if (popUp == null || !popUp.gameObject.activeInHierarchy)
		{
			return;
		}
		int lit = 0;
		foreach (Image star in new Image[] { popUp.Star1, popUp.Star2, popUp.Star3 })
		{
			if (star != null && star.sprite == popUp.StarOn)
			{
				lit++;
			}
		}
		screen.AppendLine("  Stars: " + lit + " of 3");
	}

	static void AppendPowerUpCharge(StringBuilder screen)
	{
		// A rechargeable power up's button fills with water as it charges.
		foreach (MLPHudPowerUp powerUp in UnityEngine.Object.FindObjectsOfType<MLPHudPowerUp>())
		{
			if (powerUp.IsRechargeable && powerUp.RechargeableInProgress.activeInHierarchy)
			{
				screen.AppendLine("  " + powerUp.name + " charge: " + (powerUp.FXContainer.anchorMax.y * 100f).ToString("0", System.Globalization.CultureInfo.InvariantCulture) + "%");
			}
		}
	}

	static void AppendBossCounter(StringBuilder screen)
	{
		// The boss's counter: the matches left before its next attack.
		MLPBossCounter counter = UnityEngine.Object.FindObjectOfType<MLPBossCounter>();
		if (counter != null && counter.MaxCounterValue > 0)
		{
			screen.AppendLine("  Boss attacks in: " + counter.CurrentCounterValue + " of " + counter.MaxCounterValue + " matches");
		}
	}

	static void AppendMap(StringBuilder screen)
	{
		// The map is art: each base as it shows (open, locked or done, with its stars and chest), where the
		// player's mark stands and which base the camera is over.
		MLPMapScroll map = UnityEngine.Object.FindObjectOfType<MLPMapScroll>();
		if (map == null)
		{
			return;
		}
		screen.AppendLine("map " + map.name);
		TouchCamera2 camera = UnityEngine.Object.FindObjectOfType<TouchCamera2>();
		MLPMapPlayer player = UnityEngine.Object.FindObjectOfType<MLPMapPlayer>();
		foreach (MLPMapBase mapBase in map.GetComponentsInChildren<MLPMapBase>())
		{
			string state = mapBase.CompletedBase.activeSelf ? "done" : mapBase.NormalBase.activeSelf ? "open" : "locked";
			if (mapBase.CompletedBase.activeSelf)
			{
				state += " " + Singleton<MLPPlayerManager>.Instance.GetLevelStars(mapBase.LevelId) + " stars";
			}
			if (mapBase.RewardController != null && mapBase.HasMapReward())
			{
				state += ", chest";
			}
			Vector3 position = mapBase.transform.position;
			if (player != null && player.transform.position == position)
			{
				state += ", mark";
			}
			if (camera != null && camera.transform.position.x == position.x && camera.transform.position.y == position.y)
			{
				state += ", camera";
			}
			screen.AppendLine("  " + mapBase.name + ": " + state);
		}
		// A zone not yet reached is hidden under its blocker (clouds).
		foreach (MLPAdventureZone zone in map.GetComponentsInChildren<MLPAdventureZone>())
		{
			screen.AppendLine("  " + zone.name + ": " + (zone.Blocker != null && zone.Blocker.activeSelf ? "blocked" : "open"));
		}
	}

	static void AppendVerticalMap(StringBuilder screen)
	{
		// The vertical map's roads are art: each zone's road is drawn up to the base of the player's next level
		// (done before it, open at it, locked after it; all done when the zone is over), with a base's lock, avatar and friend.
		// The player's avatar stands on the next level's base, past the road's end where a zone's last level has no road of its own.
		foreach (MLPVerticalMapRoadController road in UnityEngine.Object.FindObjectsOfType<MLPVerticalMapRoadController>())
		{
			MLPVerticalMapBaseController[] bases = road.GetComponentsInChildren<MLPVerticalMapBaseController>();
			int reached = -1;
			foreach (MLPVerticalMapBaseController mapBase in bases)
			{
				if (road.RoadFillImage.enabled && (road.RoadFillImage.overrideSprite == road.FilledImage || road.RoadFillImage.overrideSprite == mapBase.RoadFillSprite))
				{
					reached = road.RoadFillImage.overrideSprite == road.FilledImage ? int.MaxValue : mapBase.BaseNum;
				}
				if (HasPlayerAvatar(mapBase))
				{
					reached = Math.Max(reached, mapBase.BaseNum);
				}
			}
			screen.AppendLine("vertical map " + road.transform.parent.name);
			foreach (MLPVerticalMapBaseController mapBase in bases)
			{
				string state = mapBase.BaseNum < reached ? "done" : mapBase.BaseNum == reached ? "open" : "locked";
				MLPVerticalMapLockController baseLock = mapBase.GetComponentInChildren<MLPVerticalMapLockController>();
				if (baseLock != null)
				{
					state += ", lock " + baseLock.StarsCounter.text + " stars";
				}
				if (HasPlayerAvatar(mapBase))
				{
					state += ", avatar";
				}
				MLPFriendAvatarController friend = mapBase.GetComponentInChildren<MLPFriendAvatarController>();
				if (mapBase.FriendControllerPivot.gameObject.activeSelf && friend != null && !(friend is MLPVerticalMapPlayerAvatar) && friend.SocialPlayer != null)
				{
					state += ", friend " + friend.SocialPlayer.FirstName;
				}
				screen.AppendLine("  level " + mapBase.LevelId + ": " + state);
			}
		}
	}

	static bool HasPlayerAvatar(MLPVerticalMapBaseController mapBase)
	{
		return mapBase.FriendControllerPivot.gameObject.activeSelf && mapBase.GetComponentInChildren<MLPVerticalMapPlayerAvatar>() != null;
	}

	static void AppendBoard(StringBuilder screen)
	{
		if (Match3BoardGameLogic.Instance == null || Match3BoardGameLogic.Instance.BoardData == null)
		{
			return;
		}
		// One letter per tile colour, a sign per special tile, '.' for a board piece without tile, '#' for no board piece.
		BoardData board = Match3BoardGameLogic.Instance.BoardData;
		screen.AppendLine("board");
		for (int row = 0; row < board.NumRows; row++)
		{
			StringBuilder line = new StringBuilder("  ");
			for (int col = 0; col < board.NumColumns; col++)
			{
				Match3BoardPiece boardPiece = board[row, col];
				line.Append(boardPiece == null ? '#' : boardPiece.Tile == null ? '.' : TileLetter(boardPiece.Tile));
			}
			screen.AppendLine(line.ToString());
		}
	}

	static char TileLetter(DefaultTile tile)
	{
		switch (tile.TileType)
		{
		case TileType.SPECIAL_ROW:
			return '-';
		case TileType.SPECIAL_COLUMN:
			return '|';
		case TileType.SPECIAL_BOX:
			return '*';
		case TileType.CHANGE_COLOR:
			return '@';
		}
		return tile.TileColor == TileColorType.None ? '?' : tile.TileColor.ToString()[0];
	}

	#endregion
}
