using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The logo, screen fit, menus, new game, continue, pause, options and sound, strings and windows
/// through the example host, then the rules they rest on: UserManager's record,
/// LangManager's ranges, the message OK button by type.
/// </summary>
public class MenuTests
{
	// The last created object so named (a clone comes after its prefab).
	static GameObject Go (string name)
	{
		// Gives null when no object has the name, which the Assert.Null checks rely on; clones
		// carry "(Clone)" after the prefab's name.
		return Engine.Objects.LastOrDefault (g => g.name == name);
	}

	static T C<T> (string name) where T : Component
	{
		// Throws NullReferenceException when no object has the name.
		return (T)Go (name).GetComponent (typeof(T));
	}

	static string V (Host h, string key)
	{
		return Play.Value (h.Do ("show"), key);
	}

	static object Static (System.Type t, string field)
	{
		// Reads a private static field by name, so renaming that field breaks these tests at run
		// time, not at compile time.
		return t.GetField (field, BindingFlags.Static | BindingFlags.NonPublic).GetValue (null);
	}

	// The map's Go: the stage panel tweens in and out, then the board fills and settles.
	static void Enter (Host h)
	{
		h.Do ("click ContinueGoButton");
		h.Do ("frames 180");
		Assert.True (GameEngine.GetInstance ().GameTimePlaying ());
	}

	static float Clock (Host h)
	{
		// InvariantCulture makes the decimal point parse the same whatever the machine's locale.
		return float.Parse (V (h, "clock"), System.Globalization.CultureInfo.InvariantCulture);
	}

	static string BoardOf (Host h)
	{
		string s = h.Do ("show");
		// IndexOf gives -1 when "board" is missing, and Substring then throws.
		return s.Substring (s.IndexOf ("board"));
	}

	[Fact]
	public void Logo_DotsFlyInRampDownThenMainMenu_TouchSkips ()
	{
		Host h = Play.Start (null, 0);
		h.Do ("frames 450");
		GameObject[] dots = Engine.Objects.Where (g => g.name == "LogoDot(Clone)").ToArray ();
		Assert.Equal (StartUPLogo.LOGO_DOTS_NUM, dots.Length);
		for (int i = 0; i < dots.Length; i++) {
			Assert.Equal (StartUPLogo.logoDotsPosition [i, 0], dots [i].transform.localPosition.x, 0.01f);
			Assert.Equal (StartUPLogo.logoDotsPosition [i, 1], dots [i].transform.localPosition.y, 0.01f);
		}
		// The logo scene has no UIManager, so none exists until the main menu loads.
		Assert.Null (UIManager.GetInstance ());
		h.Do ("frames 100");
		Assert.Equal ("1", V (h, "view"));
		Assert.Null (Go ("LogoDot(Clone)"));

		h = Play.Start (null, 0);
		h.Do ("touch");	// during the opening delay: not seen
		h.Do ("frames 40");
		Assert.Null (UIManager.GetInstance ());
		h.Do ("touch");
		h.Do ("frames 1");
		Assert.Equal ("1", V (h, "view"));
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void ScreenFit_ListedAndUnlistedSizes ()
	{
		// In both cases orthographicSize is 640 / width (640/480 = 1.3333, 640/1080 ≈ 0.5926), and
		// the board's scale is 2 / height.
		foreach (var s in new[] { new { size = "480x800", height = 800, cam = 1.3333f }, new { size = "1080x1920", height = 1920, cam = 640f / 1080 } }) {
			Play.Start (null, 1, "--screen", s.size);
			Assert.Equal (s.height, C<UIRoot> ("UIRoot").manualHeight);
			Assert.Equal (s.cam, UIManager.GetInstance ().GetUICamera ().orthographicSize, 4);
			Assert.Equal (2f / s.height, GameEngine.GetInstance ().transform.localScale.y, 6);
		}
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void Menus_AboutChartsEscapeAndQuit ()
	{
		Host h = Play.Start ();
		Transform about = Go ("AboutPanel").transform;
		h.Do ("click AboutButton");
		h.Do ("frames 60");
		Assert.Equal ("4", V (h, "view"));
		// After 60 frames the credits have scrolled up by more than 15.
		Assert.True (about.localPosition.y > 15);
		h.Do ("click AboutBackButton");
		Assert.Equal ("1", V (h, "view"));
		h.Do ("click AboutButton");
		Assert.True (about.localPosition.y < 1);	// the credits scroll from the start again
		h.Do ("key Escape");
		Assert.Equal ("1", V (h, "view"));
		h.Do ("click TheChartButton");
		Assert.Equal ("5", V (h, "view"));
		h.Do ("key Escape");
		Assert.Equal ("1", V (h, "view"));
		h.Do ("click PlayButton");
		Assert.Equal ("6", V (h, "view"));
		h.Do ("key Escape");
		Assert.Equal ("1", V (h, "view"));

		h.Do ("key Escape");
		Assert.Equal ("7: Are you sure to quit game?", V (h, "message"));
		h.Do ("key Escape");	// a second Escape only closes the question
		Assert.Equal ("none", V (h, "message"));
		Assert.False (h.Quit);
		h.Do ("key Escape");
		h.Do ("click OKButton");
		Assert.True (h.Quit);

		h = Play.Start ();
		h.Do ("key Home");
		Assert.True (h.Quit);
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void NewGame_Stage1OpensMap_SavedStageAsksFirst ()
	{
		string save = Play.NewSave ();
		Host h = Play.Start (save);
		h.Do ("click PlayButton");
		Assert.Equal ("6", V (h, "view"));
		Assert.Equal (1f, C<UISprite> ("stage1").alpha);
		// Locked stages show at alpha 0.01, and the next playable stage at 1.
		Assert.Equal (0.01f, C<UISprite> ("stage2").alpha);
		h.Do ("key Escape");
		h.Do ("click TestContinuePlayButton");	// saves stage 20

		h = Play.Start (save);
		h.Do ("click PlayButton");
		Assert.Equal ("1: Your old game will be lost, go on?", V (h, "message"));
		h.Do ("click NOButton");
		// "user stage" gives the stage and then the coins; TestContinuePlayButton left 500.
		Assert.Equal ("20 coins 500", V (h, "user stage"));
		h.Do ("click ContinuePlayButton");	// stage 20 played first: six kinds
		Enter (h);
		Assert.Equal (6, CubeTypes ().Max ());
		h.Do ("click PauseButton");
		h.Do ("frames 120");
		h.Do ("click PauseBackButton1");
		h.Do ("click PlayButton");
		h.Do ("click OKButton");
		Assert.Equal ("6", V (h, "view"));
		// The continue cost took the 500 that were left, so the new game starts with 0.
		Assert.Equal ("1 coins 0", V (h, "user stage"));
		Assert.Equal (0.01f, C<UISprite> ("stage2").alpha);
		// GameView counts stages from 0: user stage 1 is 0 here, and stage 20 is 19.
		Assert.Equal (0, GameView.GetInstance ().Stage);
		Enter (h);	// stage 1 again: five kinds
		Assert.Equal (5, CubeTypes ().Max ());
		Assert.Empty (Engine.Errors);
	}

	// The cube types GameEngine holds on the board.
	static int[] CubeTypes ()
	{
		FieldInfo data = typeof(GameEngine).GetField ("_data", BindingFlags.Instance | BindingFlags.NonPublic);
		// Cast flattens the 2-D board row by row; Max then gives the highest cube type in play.
		return ((int[,])data.GetValue (GameEngine.GetInstance ())).Cast<int> ().ToArray ();
	}

	[Fact]
	public void Continue_TakesCostAndOpensSavedStage_TooFewCoinsOffersShop ()
	{
		string save = Play.NewSave ();
		Host h = Play.Start (save);
		h.Do ("click ContinuePlayButton");	// stage 1: free
		Assert.Equal ("6", V (h, "view"));
		Assert.Equal ("1 coins 1000", V (h, "user stage"));
		h.Do ("key Escape");
		h.Do ("click TestContinuePlayButton");	// saves stage 20, 500 coins left

		h = Play.Start (save);
		h.Do ("click ContinuePlayButton");
		Assert.Equal ("6", V (h, "view"));
		// Continuing costs CONTINUE_COST_CORNS: 500 - 500 = 0.
		Assert.Equal ("20 coins 0", V (h, "user stage"));
		Assert.Equal (1f, C<UISprite> ("stage20").alpha);
		Assert.Equal (0.01f, C<UISprite> ("stage21").alpha);
		Assert.Equal (19, GameView.GetInstance ().Stage);
		h.Do ("click ContinueBackButton");
		h.Do ("click ContinuePlayButton");
		Assert.Equal ("2: Not enough gold coins, get more now?", V (h, "message"));
		Assert.Equal ("1", V (h, "view"));
		h.Do ("click OKButton");
		Assert.Equal ("5", V (h, "view"));
		Assert.Equal ("20 coins 0", V (h, "user stage"));

		// The map scrolls to the saved stage's own sprite (stage 30's lies inside the scroll range).
		UserManager.GetInstance ().Stage = 30;
		UserManager.GetInstance ().AddCorns (500);
		h.Do ("key Escape");
		h.Do ("click ContinuePlayButton");
		// stage30 lies at x = -690 + 600 = -90, so the panel moves to 90 to centre it.
		Assert.Equal (-Go ("stage30").transform.localPosition.x, Go ("MapPanel").transform.localPosition.x);
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void Pause_StopsClock_ResumeNewGameBack_SystemWindow ()
	{
		Host h = Play.Start ();
		Transform panel = Go ("Pause-Panel").transform;
		h.Do ("click PlayButton");
		Enter (h);
		// What no tap reaches: the hidden main menu's button, the panel scaled to 0.001.
		Assert.Equal ("no active object PlayButton", h.Do ("click PlayButton"));
		Assert.Equal ("no active object CompleteLevel-Panel", h.Do ("click CompleteLevel-Panel"));
		GameEngine engine = GameEngine.GetInstance ();
		engine.timeLimit = 10;
		h.Do ("click PauseContinueButton");	// not paused: nothing
		h.Do ("frames 70");
		Assert.False (engine.IsGamePause ());
		h.Do ("click PauseButton");
		h.Do ("frames 70");
		Assert.Equal (new Vector3 (0, 0, -2), panel.localPosition);
		float clock = Clock (h);
		h.Do ("wait 1");
		// Over one second of pause, the clock may move by no more than 0.02.
		Assert.Equal (clock, Clock (h), 0.02f);
		h.Do ("click Pause-Panel");	// a tap on the panel resumes
		h.Do ("frames 70");
		Assert.False (engine.IsGamePause ());
		Assert.Equal (-768f, panel.localPosition.x);
		Assert.Equal (clock, Clock (h), 0.04f);	// the paused time is not counted
		h.Do ("key Escape");
		h.Do ("frames 70");
		Assert.True (engine.IsGamePause ());
		h.Do ("click PauseContinueButton");
		h.Do ("frames 70");
		Assert.False (engine.IsGamePause ());
		h.Do ("click PauseButton");
		h.Do ("click PauseNewGameButton");	// stage 1: free
		Assert.Equal ("6", V (h, "view"));
		Assert.Equal ("1 coins 1000", V (h, "user stage"));

		h.Do ("key Escape");
		h.Do ("click TestContinuePlayButton");	// stage 20, 500 coins
		Enter (h);
		h.Do ("click PauseButton");
		h.Do ("click PauseNewGameButton");
		Assert.Equal ("6", V (h, "view"));
		Assert.Equal ("20 coins 0", V (h, "user stage"));
		Assert.False (engine.GameTimePlaying ());
		Enter (h);
		h.Do ("click PauseButton");
		h.Do ("click PauseNewGameButton");
		// No coins are left after the second paid new game.
		Assert.Equal ("5: Not enough gold coins!!! get more???", V (h, "message"));
		Assert.Equal ("2", V (h, "view"));
		h.Do ("click NOButton");
		MusicManager.GetInstance ().StopBGM ();
		h.Do ("click PauseBackButton1");
		Assert.Equal ("1", V (h, "view"));
		AudioSource music = (AudioSource)Static (typeof(SoundTool), "_bgmSource");
		Assert.True (music.isPlaying);
		Assert.Same (MusicManager.GetInstance ().bgmClipmainmenu, music.clip);

		h.Do ("click PlayButton");
		h.Do ("click OKButton");
		Enter (h);
		string board = BoardOf (h);
		h.Do ("click SystemButton");
		Assert.True (engine.IsGamePause ());
		h.Do ("click PauseRestartButton");
		h.Do ("frames 60");
		Assert.Equal ("2", V (h, "view"));
		Assert.True (engine.GameTimePlaying () && !engine.IsGamePause ());
		Assert.NotEqual (board, BoardOf (h));
		h.Do ("click SystemButton");
		h.Do ("click PauseBackButton");
		Assert.Equal ("1", V (h, "view"));
		Assert.False (engine.GameTimePlaying ());
		Assert.Null (Go ("PauseBox(Clone)"));
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void OptionsAndSound_SavedAcrossRestart_MuteButtons_EffectsOnlyWhenEnabled ()
	{
		string save = Play.NewSave ();
		Host h = Play.Start (save);
		AudioSource[] effects = (AudioSource[])Static (typeof(SoundTool), "_seSources");
		AudioSource music = (AudioSource)Static (typeof(SoundTool), "_bgmSource");
		Assert.True (C<UICheckbox> ("BGMCheckbox").isChecked);
		h.Do ("key Escape");	// a click sound on the effect channel
		// Index 1 of the private effect sources carries the click.
		Assert.Same (MusicManager.GetInstance ().buttonClick, effects [1].clip);
		Assert.True (effects [1].isPlaying);
		h.Do ("click NOButton");

		h.Do ("click MusicMuteButton");
		Assert.Equal ("iconMO", C<UISprite> ("MusicMuteButton").spriteName);
		Assert.False (SettingManager.GetInstance ().IsBGMEnable ());
		Assert.Equal (0f, music.volume);
		h.Do ("click MusicMuteButton");
		Assert.Equal ("iconM", C<UISprite> ("MusicMuteButton").spriteName);
		Assert.True (SettingManager.GetInstance ().IsBGMEnable ());
		Assert.Equal (1f, music.volume);
		h.Do ("click SoundMuteButton");
		Assert.Equal ("iconVO", C<UISprite> ("SoundMuteButton").spriteName);
		Assert.All (effects, e => Assert.Equal (0f, e.volume));
		h.Do ("click MagicEffectCheckbox");
		h.Do ("click BGMCheckbox");
		Assert.False (SettingManager.GetInstance ().IsMagicEffectEnable ());

		h = Play.Start (save);
		effects = (AudioSource[])Static (typeof(SoundTool), "_seSources");
		music = (AudioSource)Static (typeof(SoundTool), "_bgmSource");
		Assert.False (C<UICheckbox> ("MagicEffectCheckbox").isChecked);
		Assert.False (C<UICheckbox> ("BGMCheckbox").isChecked);
		Assert.False (C<UICheckbox> ("SECheckbox").isChecked);
		Assert.Equal ("iconMO", C<UISprite> ("MusicMuteButton").spriteName);
		Assert.Equal ("iconVO", C<UISprite> ("SoundMuteButton").spriteName);
		Assert.Equal (0f, music.volume);
		h.Do ("key Escape");
		Assert.Equal ("7", V (h, "message").Substring (0, 1));
		Assert.All (effects, e => Assert.False (e.isPlaying));
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void Strings_LabelsFromTable_EnglishTitle ()
	{
		Play.Start ();
		string[,] labels = {
			{ "PlayLabel", "Play" }, { "ContinueLabel", "Continue Game" }, { "AboutLabel", "About" },
			{ "ChartsLabel", "The Charts" }, { "VersionLabel", "Version 1.0" }, { "MagicEffectLabel", "Magic Effect" },
			{ "BGMLabel", "Music" }, { "SELabel", "Sound Effects" }, { "DeveloperLabel", "Developer" }
		};
		for (int i = 0; i < labels.GetLength (0); i++)
			Assert.Equal (labels [i, 1], C<UILabel> (labels [i, 0]).text);
		Assert.Equal ("Title-en", C<UISprite> ("GameTitle").spriteName);
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void Windows_WarningOneButton_NewMessageReplaces_WaitingTimesOut ()
	{
		Host h = Play.Start ();
		h.Do ("click TheChartButton");
		h.Do ("click Purchase12000Corns");
		h.Do ("click Purchase12000Corns");	// before the answer
		Assert.Equal ("3: Processing the previous request...Hold on please", V (h, "message"));
		Transform box = Go ("MessageBox(Clone)").transform;
		Assert.Equal (new Vector3 (0, 0, 0), box.FindChild ("OKButton").localScale);
		Assert.Equal ("OK", ((UILabel)box.FindChild ("NOButton").FindChild ("Label").GetComponent (typeof(UILabel))).text);
		h.Do ("frames 40");
		Assert.StartsWith ("3: Purchase failed! [", V (h, "message"));
		Assert.Single (Engine.Objects, g => g.name == "MessageBox(Clone)");
		h.Do ("click NOButton");
		Assert.Equal ("none", V (h, "message"));
		Assert.Equal ("5", V (h, "view"));

		WaitingWindow.GetInstance ().DisplayWaitingWindow ("Wait", WaitingWindow.WAITING_BUY_PRODUCT, 1);
		h.Do ("frames 10");
		Assert.NotNull (Go ("WaitingBox(Clone)"));
		Assert.True (WaitingWindow.GetInstance ().IsWaitingBuy ());
		h.Do ("wait 1.1");
		Assert.Null (Go ("WaitingBox(Clone)"));
		Assert.False (WaitingWindow.GetInstance ().IsWaitingBuy ());
		Assert.Empty (Engine.Errors);
	}

	// ---- rules ----

	[Fact]
	public void UserRecord_EmptyGivesDefaults_ValuesSurviveRestart ()
	{
		string save = Play.NewSave ();
		Play.Start (save);
		UserManager u = UserManager.GetInstance ();
		Assert.Equal (new object[] { 1, 1000, false, false, 0, "Player" }, new object[] { u.Stage, u.Corns, u.Plus2Min, u.Plus5Min, u.GetHighScore (), u.GetUserName () });
		u.Stage = 7;
		u.UseCorns (300);
		u.AddCorns (45);
		u.Plus2Min = true;
		u.Plus5Min = true;
		u.SetNewHighScore (12345);
		u.SetUserName ("Ann Lee");
		// Set to true and then to false: only the last write may survive the restart.
		u.Plus2Min = false;

		Play.Start (save);
		u = UserManager.GetInstance ();
		// The coins are 1000 - 300 + 45 = 745.
		Assert.Equal (new object[] { 7, 745, false, true, 12345, "Ann Lee" }, new object[] { u.Stage, u.Corns, u.Plus2Min, u.Plus5Min, u.GetHighScore (), u.GetUserName () });
	}

	/// <summary>
	/// 98 and 70 lie just past 97 and 69, the last ids that have text; -1 lies before the start of
	/// the table.
	/// </summary>
	[Theory]
	[InlineData ("ui", 97, 0, "Time out")]
	[InlineData ("ui", 98, 0, "")]
	[InlineData ("ui", -1, 0, "")]
	[InlineData ("level", 0, 1, "Stage 1-1")]
	[InlineData ("level", 140, 1, "")]
	[InlineData ("level", 69, 2, "Seven kinds of jewels. Make all blocks blue before the time runs out!")]
	[InlineData ("level", 70, 2, "")]
	[InlineData ("level", 0, 3, "")]
	[InlineData ("hero", 1, 3, "")]
	[InlineData ("achievement", -1, 2, "")]
	public void LangManager_OutOfRangeIdsGiveEmpty (string table, int id, int type, string expected)
	{
		Play.Start ();
		LangManager l = LangManager.GetInstance ();
		string s = table == "ui" ? l.GetString (id) : table == "level" ? l.GetLevelString (id, type)
			: table == "hero" ? l.GetHeroString (id, type) : l.GetAchievementString (id, type);
		Assert.Equal (expected, s);
	}

	[Theory]
	[InlineData (MessageWindow.MESSAGE_WINDOW_NEW_GAME_CONFIRM, "6", 1, "none")]
	[InlineData (MessageWindow.MESSAGE_WINDOW_BUY_CORNS_CONFIRM, "5", 4, "none")]
	[InlineData (MessageWindow.MESSAGE_WINDOW_WARNING, "1", 4, "none")]
	[InlineData (MessageWindow.MESSAGE_WINDOW_PURCHASE_IN_GAME, "1", 4, "4: GoldCornsPurchaseWindow(Clone)")]
	[InlineData (MessageWindow.MESSAGE_WINDOW_CUSTOMER_REVIEW, "1", 4, "none")]
	[InlineData (MessageWindow.MESSAGE_WINDOW_QUIT_GAME, "1", 4, "none")]
	public void MessageOKButton_ActsByType (int type, string view, int stage, string message)
	{
		Host h = Play.Start ();
		// Stage is set to 4 first, so a row that expects 1 shows the stage was reset; only the
		// new-game confirm does that.
		UserManager.GetInstance ().Stage = 4;
		MessageWindow.GetInstance ().ShowMessage ("", "Question", type);
		h.Do ("click OKButton");
		Assert.Equal (view, V (h, "view"));
		Assert.Equal (stage, UserManager.GetInstance ().Stage);
		Assert.Equal (message, V (h, "message"));
		// Only the review type opens a link, and it must be an itms-apps URL.
		Assert.Equal (type == MessageWindow.MESSAGE_WINDOW_CUSTOMER_REVIEW, Engine.OpenedUrls.Count == 1 && Engine.OpenedUrls [0].StartsWith ("itms-apps://"));
		Assert.Equal (type == MessageWindow.MESSAGE_WINDOW_QUIT_GAME, h.Quit);
	}
}
