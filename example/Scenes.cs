// The two scenes of the game, built in code as the scene files would hold them: objects, their
// children and prefabs with the names the scripts look up and the values of their fields. Blank art.
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Each public method builds one whole scene by creating objects and setting component fields; Host
/// registers Logo as scene 0 and Game as scene 1, and Application.LoadLevel picks one. Names given
/// here are what the game's lookups and Host's click, Find and Show match, so renaming an object
/// can break them.
/// </summary>
public static class Scenes
{
	// ---- helpers ----

	// An object with its components, under parent (or a root), at local x, y, z.
	static GameObject Obj (string name, GameObject parent, params Type[] components)
	{
		// With parent null the object stays a root; the components are added in the order given.
		GameObject g = new GameObject (name);
		if (parent != null)
			g.transform.parent = parent.transform;
		foreach (Type t in components)
			g.AddComponent (t);
		return g;
	}

	static T Get<T> (GameObject g) where T : Component
	{
		// Returns null when the component is missing, so a caller setting a field on the result
		// then throws NullReferenceException.
		return (T)g.GetComponent (typeof(T));
	}

	static GameObject At (GameObject g, float x, float y, float z = 0)
	{
		// The position is local to the parent, z defaults to 0, and g is returned so calls chain,
		// e.g. At(Button(...), 0, 100).
		g.transform.localPosition = new Vector3 (x, y, z);
		return g;
	}

	// A label (UILabel, plus the script that fills it, if any).
	static GameObject Label (string name, GameObject parent, string text, params Type[] scripts)
	{
		// UILabel is added first, and any scripts are added after it on the same object.
		GameObject g = Obj (name, parent, typeof(UILabel));
		Get<UILabel> (g).text = text;
		foreach (Type t in scripts)
			g.AddComponent (t);
		return g;
	}

	// A label whose text LableInit takes from the string table.
	static GameObject StringLabel (string name, GameObject parent, int stringID)
	{
		// The text starts empty; stringID is set on the LableInit component right after Label adds
		// it.
		GameObject g = Label (name, parent, "", typeof(LableInit));
		Get<LableInit> (g).stringID = stringID;
		return g;
	}

	// A button: sprite, image button and its script; named after the script unless told otherwise.
	static GameObject Button (Type script, GameObject parent, string name = null, string caption = null)
	{
		// Without a name the object takes the script's type name, e.g. typeof(AboutButton) gives
		// "AboutButton", which MainMenu later finds with FindChild.
		GameObject g = Obj (name ?? script.Name, parent, typeof(UISprite), typeof(UIImageButton), script);
		// A null caption adds no child; an empty string still adds an empty "Label" child, as
		// OptionsBackButton does.
		if (caption != null)
			Label ("Label", g, caption);
		return g;
	}

	// A prefab: an inactive root (no Start, Update or Find), cloned active by Instantiate.
	static GameObject Prefab (string name, params Type[] components)
	{
		GameObject g = Obj (name, null, components);
		// Only the root is made inactive; its children keep their own flag.
		g.active = false;
		return g;
	}

	// ---- scene 0: the logo ----

	public static void Logo ()
	{
		// The logo scene has only a camera, the dot prefab and FireLogo, whose logoDotPrefab field
		// is the only link to the dot.
		GameObject camera = Obj ("Main Camera", null, typeof(Camera));
		Get<Camera> (camera).orthographicSize = 2.4f;
		GameObject dot = Prefab ("LogoDot", typeof(UISprite), typeof(DotMoveTo));
		Get<UISprite> (dot).spriteName = "dot";
		GameObject logo = Obj ("FireLogo", null, typeof(FireLogo));
		Get<FireLogo> (logo).logoDotPrefab = dot;
	}

	// ---- scene 1: the game ----

	public static void Game ()
	{
		// UI root and its camera (MyUIRoot fits them to the screen).
		GameObject root = Obj ("UIRoot", null, typeof(UIRoot), typeof(MyUIRoot));
		Get<UIRoot> (root).manualHeight = 960;
		// 960 layout units times 2/960 gives 2 world units, which matches the 2-unit view height
		// of the orthographic camera of size 1 below, so a 960-unit layout fills the screen
		// height.
		root.transform.localScale = new Vector3 (2f / 960, 2f / 960, 2f / 960);
		GameObject cam = Obj ("Camera", root, typeof(Camera));
		Get<Camera> (cam).orthographicSize = 1f;

		// Prefabs.
		GameObject effect = Prefab ("Effect", typeof(UISprite));
		GameObject cube = Prefab ("Cube", typeof(UIImageButton), typeof(GameCube));
		Obj ("Background", cube, typeof(UISprite));
		Get<UISprite> (Obj ("ForeGround", cube, typeof(UISprite))).alpha = 0;
		GameCube gc = Get<GameCube> (cube);
		// All the destroy effects, and those on the next line, share the single blank Effect
		// prefab.
		gc.DestroyEffectRed = gc.DestroyEffectBlue = gc.DestroyEffectYellow = gc.DestroyEffectGreen = effect;
		gc.DestroyEffectOri = gc.DestroyEffectPurple = gc.DestroyingEffectPrefab = gc.DestroyRockPrefab = effect;
		GameObject cubeBackground = Prefab ("CubeBackground", typeof(UISprite), typeof(GameCubeBackground));
		GameObject cubeFocus = Prefab ("CubeFocus", typeof(UISprite));
		GameObject cubeTest = Prefab ("CubeTest", typeof(UILabel), typeof(CubeTestScript));
		GameObject bullet = Prefab ("ScoreBullet", typeof(UISprite), typeof(ScoreBulet));
		GameObject floatingLabel = Prefab ("FloatingLabel", typeof(UILabel));
		// ScoreItem has no components of its own, only the two labels the leaderboard fills.
		GameObject scoreItem = Prefab ("ScoreItem");
		Label ("ID-Label", scoreItem, "");
		Label ("Score-Label", scoreItem, "");

		GameObject messageBox = Prefab ("MessageBox", typeof(UISprite));
		Obj ("MessageWindowBlankClick", messageBox, typeof(UISprite), typeof(MessageWindowBlankClick));
		Label ("Label", messageBox, "");
		// Host's Show reads the message text from a child named "Message-Label", so this name must
		// stay.
		Label ("Message-Label", messageBox, "");
		// OKButton and NOButton are named explicitly, because these scripts would otherwise give
		// other names.
		Button (typeof(MessageOKButton), messageBox, "OKButton", "OK");
		Button (typeof(MessageNOButton), messageBox, "NOButton", "NO");
		GameObject purchaseBox = Prefab ("GoldCornsPurchaseWindow", typeof(UISprite));
		// Purchase12000Corns also exists in the Shop view; Host's Find keeps the one in the shown
		// view, or the last created.
		Button (typeof(Purchase12000Corns), purchaseBox, null, "12000");
		Button (typeof(MessageNOButton), purchaseBox, "NOButton", "Close");
		GameObject waitingBox = Prefab ("WaitingBox", typeof(UISprite));
		Label ("WaitingLabel", waitingBox, "");
		GameObject pauseBox = Prefab ("PauseBox", typeof(UISprite));
		Button (typeof(PauseRestartButton), pauseBox, null, "Restart");
		Button (typeof(PauseBackButton), pauseBox, null, "Back");

		// The board: world space, placed and scaled by MyUIRoot (640 x 960 layout, origin bottom left).
		GameObject engineObj = Obj ("GameEngine", null, typeof(GameEngine));
		// The engine object is a root, not under UIRoot; 8 columns of 80 give 640 units, the
		// layout width, and the anchor lifts the board 160 units.
		GameObject anchor = At (Obj ("Anchor", engineObj), 0, 160);
		GameObject gamePanel = Obj ("GamePanel", anchor, typeof(UIPanel));
		Obj ("BackgroundPanel", anchor, typeof(UIPanel));
		GameObject hint = Obj ("GameHint", gamePanel, typeof(GameHint));
		Get<GameHint> (hint).arrow = Obj ("Arrow", hint, typeof(UISprite), typeof(ArrowSniff));
		Get<UISprite> (Obj ("Chui", gamePanel, typeof(UISprite), typeof(ChuiScript))).spriteName = "chui";
		GameEngine engine = Get<GameEngine> (engineObj);
		engine.row = 8;
		engine.colum = 8;
		engine.tileWidth = 80;
		engine.tileHeight = 80;
		// Host's Board prints each cube type as '0' plus the type, so with 6 types a cell shows 0
		// to 5 when types start at 0.
		engine._cubeTypeCount = 6;
		engine._cubeMoveSpeed = 300;
		engine.timeMode = true;
		engine.cubePrefab = cube;
		engine.cubeFocusPrefab = cubeFocus;
		engine.cubeBackgroundPrefab = cubeBackground;
		engine.cubeTestPrefab = cubeTest;
		engine.cubeBuletFire = engine.cubeBuletWater = engine.cubeBuletStone = engine.cubeBuletMetal = bullet;
		engine.cubeBuletWood = engine.cubeBuletBlack = engine.cubeBuletLight = bullet;
		// This runs after the explicit assignments and fills only null public GameObject fields,
		// so the cube, focus, background, test and bullet prefabs keep their own values.
		foreach (FieldInfo f in typeof(GameEngine).GetFields ())
			if (f.FieldType == typeof(GameObject) && f.GetValue (engine) == null)
				f.SetValue (engine, effect);	// attack, magic and wall effects

		// Background, managers and services.
		GameObject bg = Obj ("Background", cam, typeof(UISlicedSprite), typeof(BackgroundPanel));
		// z 3 places the background behind objects at z 0 along the camera's view.
		At (bg, 0, 0, 3);
		Obj ("DataManager", null, typeof(DataManager));
		GameObject music = Obj ("MusicManager", null, typeof(MusicManager));
		// Every public AudioClip field gets a clip named after the field, so no MusicManager clip
		// is left null.
		foreach (FieldInfo f in typeof(MusicManager).GetFields ())
			if (f.FieldType == typeof(AudioClip))
				f.SetValue (Get<MusicManager> (music), new AudioClip (f.Name));
		// z -5 puts message windows in front of the game view's panels at z -2.
		GameObject messages = At (Obj ("MessageWindow", cam, typeof(MessageWindow)), 0, 0, -5);
		Get<MessageWindow> (messages).messageWindowPrefab = messageBox;
		Get<MessageWindow> (messages).goldCornsPurchaseWindowPrefab = purchaseBox;
		Get<WaitingWindow> (Obj ("WaitingWindow", null, typeof(WaitingWindow))).waitingWindowPrefab = waitingBox;
		Get<PauseWindow> (Obj ("PauseWindow", null, typeof(PauseWindow))).pauseWindowPrefab = pauseBox;
		Obj ("GameWindow", null, typeof(GameWindow));
		Get<FloatingTextManager> (Obj ("FloatingTextManager", null, typeof(FloatingTextManager))).labelPrefab = floatingLabel;
		SkillManager skills = Get<SkillManager> (Obj ("SkillManager", null, typeof(SkillManager)));
		skills.skillEffectFirePrefab = skills.skillEffectWaterPrefab = skills.skillEffectWoodPrefab = effect;
		skills.skillEffectStonePrefab = skills.skillEffectMetalPrefab = skills.skillEffectBlackPrefab = skills.skillEffectWhitePrefab = effect;
		Obj ("FontConfig", null, typeof(FontConfig));
		Obj ("IABConnection", null, typeof(IABConnection));
		// The name comes from AndroidPurchases.ReceiverName, so looking up that constant finds
		// this receiver.
		Obj (AndroidPurchases.ReceiverName, null, typeof(MyUnityGameObjectReceiver));
		Obj ("FacebookConnection", null, typeof(FacebookConnection));

		// The seven views, under the UI camera.
		GameObject[] views = new GameObject[] {
			MainMenu (cam), GameScreen (cam, floatingLabel), LeaderBoard (cam, scoreItem), About (cam),
			Shop (cam), Map (cam), Chapter (cam)
		};

		// The tutorial overlay, pointing at the game view's buttons.
		GameObject training = Obj ("TrainingManager", cam, typeof(TrainingManager));
		TrainingManager tm = Get<TrainingManager> (training);
		tm.bgSprite = Get<UISprite> (Obj ("TrainingBg", training, typeof(UISprite)));
		tm.mWindow = Obj ("TrainingWindow", training, typeof(UISprite));
		tm.txtLabel = Get<UILabel> (Label ("TrainingLabel", tm.mWindow, ""));
		Button (typeof(TrainingOKButton), tm.mWindow, null, "OK");
		Transform game = views [1].transform;
		// FindChild searches only direct children; these buttons sit directly under GameView with
		// their default script names, so GameScreen must already have run, which building the
		// array above ensures.
		tm.chuiTarget = game.FindChild ("ChuiButton").gameObject;
		tm.timePLusTarget = game.FindChild ("TimePlusButton").gameObject;
		tm.hint5Target = game.FindChild ("HintButton").gameObject;
		tm.refreshTarget = game.FindChild ("RefreshButton").gameObject;
		tm.timeTarget = game.FindChild ("GameClock").gameObject;
		// The money and good-luck steps both point at the same NumberLabel.
		tm.money8Target = tm.goodLuckTarget = game.FindChild ("NumberLabel").gameObject;

		// UIManager is created last, once the views and the camera it takes exist.
		UIManager ui = Get<UIManager> (Obj ("UIManager", null, typeof(UIManager)));
		ui.views = views;
		ui.uiCamera = Get<Camera> (cam);
	}

	// View 1: the main menu, with the options and the sound switches.
	static GameObject MainMenu (GameObject parent)
	{
		// A view root has no components; hiding it or choosing it is left to UIManager through the
		// views array.
		GameObject v = Obj ("MainMenu", parent);
		Get<UISprite> (Obj ("GameTitle", v, typeof(UISprite), typeof(GameTitle))).spriteName = "Title";
		At (Button (typeof(PlayGameButton), v, "PlayButton"), 0, 100);
		// The label goes under the button, found again by the name Button gave it.
		StringLabel ("PlayLabel", v.transform.FindChild ("PlayButton").gameObject, LangManager.STR_ID_PLAY);
		At (Button (typeof(ContinuePlayButton), v), 0, 0);
		StringLabel ("ContinueLabel", v.transform.FindChild ("ContinuePlayButton").gameObject, LangManager.STR_ID_CONTINUE_GAME);
		At (Button (typeof(TestContinuePlayButton), v), 0, -350);
		At (Button (typeof(AboutButton), v), 0, -100);
		StringLabel ("AboutLabel", v.transform.FindChild ("AboutButton").gameObject, LangManager.STR_ID_THE_ABOUT);
		At (Button (typeof(TheChartButton), v), 0, -200);
		StringLabel ("ChartsLabel", v.transform.FindChild ("TheChartButton").gameObject, LangManager.STR_ID_THE_CHARTS);
		Button (typeof(OptionsButton), v);
		Button (typeof(GameCenterButton), v);
		Button (typeof(AchievementButton), v);
		Button (typeof(CharacterChooseButton), v);
		Button (typeof(GameHelpButton), v);
		Button (typeof(HelpBackButton), v);
		GameObject share = Button (typeof(FacebookShareButton), v);
		Get<FacebookShareButton> (share)._sprite = Get<UISprite> (share);
		// Only the music switch sets _forMusic; the sound switch keeps the field's default.
		Get<MuteButtonClick> (Button (typeof(MuteButtonClick), v, "MusicMuteButton"))._forMusic = true;
		Button (typeof(MuteButtonClick), v, "SoundMuteButton");
		Label ("HighScoreLabel", v, "", typeof(HighScoreLabel));
		Label ("HighScoreValueLabel", v, "", typeof(HighScoreValueLabel));
		StringLabel ("VersionLabel", v, LangManager.STR_ID_VERSION);

		GameObject options = Obj ("OptionsPanel", v, typeof(UIPanel), typeof(OptionsPanel));
		string[,] boxes = { { "MagicEffectCheckbox", "OnActivateMagic" }, { "BGMCheckbox", "OnActivateBGM" }, { "SECheckbox", "OnActivateSE" } };
		for (int i = 0; i < 3; i++) {
			UICheckbox box = Get<UICheckbox> (Obj (boxes [i, 0], options, typeof(UISprite), typeof(UICheckbox)));
			box.eventReceiver = options;
			// Each checkbox reports to the options panel under the name in its table row, e.g.
			// BGMCheckbox calls OnActivateBGM.
			box.functionName = boxes [i, 1];
		}
		StringLabel ("MagicEffectLabel", options, LangManager.STR_ID_MAGIC_EFFECT);
		StringLabel ("BGMLabel", options, LangManager.STR_ID_BGM);
		StringLabel ("SELabel", options, LangManager.STR_ID_SE);
		// The empty caption still adds an empty "Label" child to the back button.
		Button (typeof(OptionsBackButton), options, null, "");
		return v;
	}

	// View 2: GameView with its panels, labels, power-ups and time bar.
	static GameObject GameScreen (GameObject parent, GameObject floatingLabel)
	{
		GameObject v = Obj ("GameView", parent, typeof(GameView));
		GameView gv = Get<GameView> (v);
		// At the default 640 x 960 screen the layout spans x -320 to 320, so panels at x 768 or
		// -768 start outside the visible area.
		At (Obj ("TimesUp-Panel", v, typeof(UIPanel)), 768, 0);
		// z -2 puts these panels in front of the board and labels at z 0.
		GameObject gameOver = At (Obj ("GameOver-Panel", v, typeof(UIPanel)), 0, 0, -2);
		Label ("GameOverLabel", gameOver, "Game Over");
		GameObject pause = At (Obj ("Pause-Panel", v, typeof(UIPanel), typeof(PausePanelClick)), -768, 0);
		Button (typeof(PauseContinueButton), pause, null, "Continue");
		Button (typeof(PauseNewGameButton), pause, null, "New game");
		Button (typeof(PauseBackButton1), pause, null, "Back");
		GameObject next = At (Obj ("NextStage-Panel", v, typeof(UIPanel), typeof(NextStageClick)), 0, 0, -2);
		Label ("Label", next, "");
		Label ("NextStage-Label", next, "", typeof(GameViewNextStageLabel));
		Label ("LevelComplete-Label", next, "Level Complete!");
		Label ("NextTarget-Label", next, "", typeof(GameViewNextTargetLabel));
		GameObject complete = At (Obj ("CompleteLevel-Panel", v, typeof(UIPanel), typeof(StageVictoryClose)), 0, 0, -2);
		Label ("CompleteLevelLabel", complete, "Stage Clear!");
		GameObject newScore = At (Obj ("NewScore-Panel", v, typeof(UIPanel)), -768, 0);
		Obj ("Input", newScore, typeof(UILabel), typeof(UIInput));
		Button (typeof(NewHighScoreOKButton), newScore, null, "OK");
		// Only these three panels are wired into GameView's fields; the others are reached by
		// their names.
		gv._gameoverPanel = Get<UIPanel> (gameOver);
		gv._nextStagePanel = Get<UIPanel> (next);
		gv._completeLevelPanel = Get<UIPanel> (complete);
		// Despite its name, StageComplete-Panel is a label carrying the StageCompletePanel script.
		Label ("StageComplete-Panel", v, "Target reached!", typeof(StageCompletePanel));

		// The score, stage and target labels form the top row at y 440; combo and NumberLabel sit
		// at y 400.
		At (Label ("GameViewScoreLabel", v, "", typeof(GameViewScoreLabel)), 200, 440);
		At (Label ("GameViewStageLabel", v, "", typeof(GameViewStageLabel)), -200, 440);
		At (Label ("GameViewTargetLabel", v, "", typeof(GameViewTargetLabel)), 0, 440);
		At (Label ("GameViewComboLabel", v, "", typeof(GameViewComboLabel)), 0, 400);
		At (Label ("NumberLabel", v, "0", typeof(NumberLabel)), 200, 400);
		// The five power-up and pause buttons line the bottom at y -420, 120 units apart from x
		// -240 to 240.
		At (Button (typeof(HintButton), v), -240, -420);
		At (Button (typeof(RefreshButton), v), -120, -420);
		At (Button (typeof(TimePlusButton), v), 0, -420);
		At (Button (typeof(ChuiButton), v), 120, -420);
		At (Button (typeof(PauseButton), v), 240, -420);
		At (Button (typeof(SystemButton), v), 240, 440);

		// The clock shares an object with its UISlider, which is the object Host's Show reads
		// sliderValue from.
		GameObject clock = At (Obj ("GameClock", v, typeof(UISlider), typeof(NumberSlider), typeof(GameClock)), -200, 400);
		UISlider slider = Get<UISlider> (clock);
		slider.foreground = Obj ("Foreground", clock, typeof(UISlicedSprite)).transform;
		// The slider's foreground child is its Foreground sprite, with a full size of 400 by 20.
		slider.fullSize = new Vector2 (400, 20);

		// The totem has a sprite, two particle emitters for the eyes and the x2 splash.
		GameObject totem = Obj ("TotemPanel", v, typeof(TotemPanel));
		Obj ("Sprite (TotemGreen)", totem, typeof(UISprite));
		Obj ("TotemEyeFireLeft", totem, typeof(ParticleEmitter));
		Obj ("TotemEyeFireRight", totem, typeof(ParticleEmitter));
		Obj ("Sprite (x2)", totem, typeof(UISprite), typeof(ScoreFactorSplash));
		return v;
	}

	// View 3: the leaderboard (filled by LeaderBoardPanel.ShowScores).
	static GameObject LeaderBoard (GameObject parent, GameObject scoreItem)
	{
		GameObject v = Obj ("LeaderBoard", parent);
		Obj ("Loading-Panel", v, typeof(UIPanel));
		GameObject board = Obj ("LeaderBoardPanel", v, typeof(UIPanel), typeof(UIDraggablePanel), typeof(LeaderBoardPanel));
		Get<LeaderBoardPanel> (board).ScoreItemPrefab = scoreItem;
		// The grid's row height of 60 sets the spacing of the ScoreItem rows in the list.
		Get<UIGrid> (Obj ("grid", board, typeof(UIGrid))).cellHeight = 60;
		return v;
	}

	// View 4: the credits, scrolling in their clipped panel.
	static GameObject About (GameObject parent)
	{
		GameObject v = Obj ("About", parent);
		GameObject panel = Obj ("AboutPanel", v, typeof(UIPanel));
		// In NGUI's clipRange the first two values are the centre and the last two the size, so
		// the credits show in a 600 by 700 window around the panel's origin.
		Get<UIPanel> (panel).clipRange = new Vector4 (0, 0, 600, 700);
		Label ("CreditsLabel", panel, "", typeof(AutoScrollLabel));
		StringLabel ("DeveloperLabel", panel, LangManager.STR_ID_DEVELOPER);
		At (Button (typeof(AboutBackButton), v), 0, -420);
		return v;
	}

	// View 5: the coin shop.
	static GameObject Shop (GameObject parent)
	{
		GameObject v = Obj ("Shop", parent);
		Button (typeof(Purchase12000Corns), v, null, "12000");
		Button (typeof(ObtainCornsButton), v);
		Button (typeof(ContinueBackButton), v);
		return v;
	}

	// View 6: the map, stage1..stage70 along a scrolling path, and the character.
	static GameObject Map (GameObject parent)
	{
		GameObject v = Obj ("Map", parent);
		GameObject panel = Obj ("MapPanel", v, typeof(UIPanel), typeof(MapPanel));
		Get<UIPanel> (panel).clipRange = new Vector4 (0, 0, 640, 960);
		for (int i = 1; i <= 70; i++)
			At (Obj ("stage" + i, panel, typeof(UISprite)), -690 + i * 20, (i % 10) * 40 - 200);
		// The character starts at (-670, -175), just below stage1.
		At (Obj ("Sprite (character)", panel, typeof(UISprite)), -670, -175);
		Button (typeof(ContinueGoButton), v);
		Button (typeof(ContinueBackButton), v);
		// The map and Chapter views each have an object named ChapterIcon; Host's Find picks the
		// one in the shown view.
		Obj ("ChapterIcon", v, typeof(UISprite), typeof(ChapterIcon));
		return v;
	}

	// View 7: chapter complete.
	static GameObject Chapter (GameObject parent)
	{
		GameObject v = Obj ("Chapter", parent);
		Label ("ChapterLabel", v, "", typeof(ChapterLabel));
		Label ("CongratulationsLabel", v, "Congratulations!", typeof(CongratulationsLabel));
		Obj ("ChapterIcon", v, typeof(UISprite), typeof(ChapterIcon));
		// The OK button keeps its script's type name, since only the caption is given.
		Button (typeof(ChapterOKButton), v, null, "OK");
		return v;
	}
}
