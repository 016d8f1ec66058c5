/*
 * Builds the menu scene in code. It creates a camera, an event system and a 1280 by 720 canvas,
 * then each menu as a full-canvas panel, with its script, fields and button listeners set through
 * the Ui helpers. Shared templates (dialog, level node, event nodes, reward node, glitter) are
 * built at the scene root, passed to Host.MakePrefab and handed to the menus that use them. Menus
 * point at each other, so each must exist before the field that links to it is set. Game mode
 * definitions come from the PlayerProfile singleton, which must hold them when Build runs.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>The "Menu" scene: every menu with its fields set and its buttons wired, as the editor holds it.</summary>
public static class MenuScene
{
	public static void Build()
	{
		PlayerProfile profile = GameEngineSingleton<PlayerProfile>.Instance;
		// modeQuick is fetched once and reused as the reward item of the tutorial button, the
		// rewards button and the menu manager.
		GameModeDefinition modeQuick = profile.GetGameModeWithName("GameModeQuickGame");

		// Ui.Child with a null parent keeps the object at the scene root, outside the canvas.
		Ui.Child(null, "Main Camera").AddComponent<Camera>().tag = "MainCamera";
		Ui.Child(null, "EventSystem").AddComponent<EventSystem>();
		// The canvas size and the scaler's reference resolution are both 1280 by 720, the same
		// size Menu gives every menu panel, so each menu covers the whole canvas.
		GameObject canvas = Ui.Panel(null, "Canvas", 1280f, 720f);
		canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1280f, 720f);

		// These come before any menu because header, main, options, events and party all receive
		// this one dialog, and the quick and events menus share this one level node.
		Dialog dialog = MakeDialog();
		PanelLevelNode levelNode = MakeLevelNode();

		// The background and both its images are 1280 by 720; main.background is set to this
		// component further down.
		Background background = Ui.Panel(canvas, "Background", 1280f, 720f).AddComponent<Background>();
		background.backgroundMain = Ui.Image(background.gameObject, "BackgroundMain", 1280f, 720f);
		background.background = Ui.Image(background.gameObject, "BackgroundBlurred", 1280f, 720f);
		// Glitter is made at the scene root rather than under the canvas, and Host.MakePrefab
		// turns it into the template the GlitterManager holds.
		GameObject glitter = Ui.Image(null, "Glitter", 8f, 8f).gameObject;
		glitter.AddComponent<Glitter>();
		Ui.Panel(canvas, "GlitterManager", 1280f, 720f).AddComponent<GlitterManager>().prefabGlitter = Host.MakePrefab(glitter);

		// The header gets Panel's default 100 by 100 size; its menuOptions field is filled only
		// once the options menu exists below.
		MenuHeader header = Ui.Panel(canvas, "Header").AddComponent<MenuHeader>();
		GameObject h = header.gameObject;
		header.buttonNoAds = Ui.Button(h, "ButtonNoAds", header.OnNoAdsClicked, "NO ADS");
		header.buttonLeaderboards = Ui.Button(h, "ButtonLeaderboards", header.OnGameCenterClicked, "LEADERBOARDS");
		Ui.Button(h, "ButtonOptions", header.OnMenuOptions, "OPTIONS");
		header.prefabDialog = dialog;

		// Menu<T> gives each menu a full 1280 by 720 panel under the canvas.
		MenuMain main = Menu<MenuMain>(canvas, "MenuMain");
		GameObject m = main.gameObject;
		main.prefabDialog = dialog;
		main.background = background;
		main.buttonPlay = Ui.Button(m, "ButtonPlay", main.OnPlayClicked, "PLAY");
		main.buttonMoreGames = Ui.Button(m, "ButtonMoreGames", main.OnMoreGamesClicked, "MORE GAMES");
		// The audio button has no label text; both sound images are children of the button, so
		// they sit inside it.
		main.buttonAudio = Ui.Button(m, "ButtonAudio", main.OnAudioClicked);
		main.imageSoundOn = Ui.Image(main.buttonAudio.gameObject, "ImageSoundOn");
		main.imageSoundOff = Ui.Image(main.buttonAudio.gameObject, "ImageSoundOff");
		Ui.Button(m, "ButtonQuit", main.OnAskQuit, "QUIT");
		Ui.Button(m, "ButtonNewVersion", main.OnDownloadNewVersion, "DOWNLOAD NEW VERSION");

		MenuOptions options = Menu<MenuOptions>(canvas, "MenuOptions");
		GameObject o = options.gameObject;
		header.menuOptions = options;
		options.prefabDialog = dialog;
		options.colorInactiveSettingsButton = Defs.colorGray;
		options.colorActiveSettingsButton = Defs.colorGreen;
		// Each lambda captures options and passes a fixed quality index: LOW 0, MEDIUM 1, HIGH 2.
		// The stored value is the button's own Image, set by Ui.Button, not a separate child.
		options.imageQualityLow = Ui.Button(o, "ButtonQualityLow", () => options.OnQualityChanged(0), "LOW").image;
		options.imageQualityMedium = Ui.Button(o, "ButtonQualityMedium", () => options.OnQualityChanged(1), "MEDIUM").image;
		options.imageQualityHigh = Ui.Button(o, "ButtonQualityHigh", () => options.OnQualityChanged(2), "HIGH").image;
		options.imageSoundOn = Ui.Button(o, "ButtonSoundOn", () => options.OnAudioChanged(false), "SOUND ON").image;
		options.imageSoundOff = Ui.Button(o, "ButtonSoundOff", () => options.OnAudioChanged(true), "SOUND OFF").image;
		// The restore button is a child of this panel rather than of the menu, so whatever is done
		// to panelRestorePurchases also carries the button.
		options.panelRestorePurchases = Ui.Panel(o, "PanelRestorePurchases").transform;
		Ui.Button(options.panelRestorePurchases.gameObject, "ButtonRestorePurchases", options.OnRestorePurchases, "RESTORE PURCHASES");
		Ui.Button(o, "ButtonResetProgress", options.ResetGameProgress, "RESET PROGRESS");
		Ui.Button(o, "ButtonBack", options.OnBackClicked, "BACK");

		GameEngineMoreGamesMenu moreGames = Menu<GameEngineMoreGamesMenu>(canvas, "MenuMoreGames");
		Ui.Button(moreGames.gameObject, "ButtonBack", moreGames.OnBackClicked, "BACK");
		// The more games menu gets only a back button; main holds it in menuMoreGames.
		main.menuMoreGames = moreGames;

		// main and gameMode point at each other, so both must exist before either link is set.
		MenuGameMode gameMode = Menu<MenuGameMode>(canvas, "MenuGameMode");
		main.menuGameMode = gameMode;
		gameMode.menuMain = main;
		gameMode.audioClipStandard = Ui.Clip("MusicGameMode", 60f);
		Ui.Button(gameMode.gameObject, "ButtonBack", gameMode.OnBackClicked, "BACK");

		MenuGameModeQuickGame quick = Menu<MenuGameModeQuickGame>(canvas, "MenuGameModeQuickGame");
		MenuGameModeEvents events = Menu<MenuGameModeEvents>(canvas, "MenuGameModeEvents");
		MenuGameModePartyMode party = Menu<MenuGameModePartyMode>(canvas, "MenuGameModePartyMode");
		MenuReward reward = Menu<MenuReward>(canvas, "MenuReward");
		// backToMenus lists the game mode menu and its three mode menus; the reward menu is left
		// out of it.
		main.backToMenus = new Menu[] { gameMode, quick, events, party };

		// The tutorial button opens no menu, since menuToOpen is null; its reward item and
		// tutorial level are looked up by name in the profile.
		MenuButtonGameModeTutorial tutorial = ModeButton<MenuButtonGameModeTutorial>(gameMode, "ButtonTutorial", "TUTORIAL", "GameModeTutorial", null);
		tutorial.rewardQuickGame = modeQuick;
		tutorial.levelDefinitionTutorial = profile.GetLevelDefinitionByName("LevelTutorial");
		MenuButtonGameMode quickButton = ModeButton<MenuButtonGameMode>(gameMode, "ButtonQuickGame", "QUICK GAME", "GameModeQuickGame", quick);
		MenuButtonGameModeEvents eventsButton = ModeButton<MenuButtonGameModeEvents>(gameMode, "ButtonEvents", "EVENTS", "GameModeEvents", events);
		eventsButton.panelProgress = MakeProgress(eventsButton.gameObject);
		eventsButton.panelStars = MakeStars(eventsButton.gameObject);
		// ModeButton sets disableIfLocked to true; the party button turns it off and sets
		// hideIfLocked instead.
		MenuButtonGameMode partyButton = ModeButton<MenuButtonGameMode>(gameMode, "ButtonParty", "PARTY", "GameModeParty", party);
		partyButton.disableIfLocked = false;
		partyButton.hideIfLocked = true;
		// With a null mode name, ModeButton leaves both gameModeDefinition and lockedByRewardItem
		// null for the rewards button.
		MenuButtonGameModeReward rewardButton = ModeButton<MenuButtonGameModeReward>(gameMode, "ButtonRewards", "REWARDS", null, reward);
		rewardButton.rewardItemQuickGame = modeQuick;
		// The scrolling text has a 300 wide viewport over 900 wide content, three times its width,
		// and SlidingText sits on the ScrollRect's own object.
		ScrollRect sliding = Ui.Panel(rewardButton.gameObject, "ScrollText", 300f, 30f).AddComponent<ScrollRect>();
		sliding.gameObject.AddComponent<SlidingText>();
		// The cast works because Ui.Panel adds a RectTransform to every panel it makes; the same
		// holds for the other RectTransform casts here.
		sliding.content = (RectTransform)Ui.Panel(sliding.gameObject, "Content", 900f, 30f).transform;
		rewardButton.labelScrollText = Ui.Text(sliding.content.gameObject, "LabelScrollText");
		// The array keeps the order the buttons were made in: tutorial, quick, events, party,
		// rewards.
		gameMode.menuButtonGameModes = new MenuButtonGameMode[] { tutorial, quickButton, eventsButton, partyButton, rewardButton };

		GameObject q = quick.gameObject;
		quick.menuGameModeSelect = gameMode;
		quick.menuGameModePartyMode = party;
		quick.labelHeader = Ui.Text(q, "LabelHeader");
		quick.scrollViewLevels = ScrollView<GameEngineSnapScrollView>(q, "ScrollViewLevels");
		// panelLevelNodes is the very RectTransform that is the scroll view's content, not a
		// separate panel.
		quick.panelLevelNodes = quick.scrollViewLevels.content;
		quick.prefabPanelLevelNode = levelNode;
		quick.buttonNext = Ui.Button(q, "ButtonNext", quick.OnNextClicked, "NEXT");
		Ui.Button(q, "ButtonBack", quick.OnBackClicked, "BACK");

		GameObject e = events.gameObject;
		events.menuGameModeSelect = gameMode;
		events.menuReward = reward;
		events.prefabDialog = dialog;
		events.prefabLevelNode = levelNode;
		// The event and locked node templates are each made once here, since only the events menu
		// receives them.
		events.prefabEventNode = MakeEventNode();
		events.prefabEventLockedNode = MakeLockedNode();
		events.menuHeaderText = Ui.Text(e, "LabelHeader");
		events.labelEvent = Ui.Text(e, "LabelEvent", "EVENT");
		events.labelEventSmall = Ui.Text(e, "LabelEventSmall");
		events.labelLevel = Ui.Text(e, "LabelLevel");
		events.labelLevelSmall = Ui.Text(e, "LabelLevelSmall");
		events.panelWelcome = (RectTransform)Ui.Panel(e, "PanelWelcome").transform;
		Ui.Text(events.panelWelcome.gameObject, "LabelWelcome", "WELCOME TO THE EVENTS");
		events.panelEventsSelect = Ui.Panel(e, "PanelEventsSelect").transform;
		// Each scroll view sits under its own panel, so panelEventsSelect and panelLevelSelect
		// each hold one list.
		events.scrollViewEvents = ScrollView<GameEngineSnapScrollView>(events.panelEventsSelect.gameObject, "ScrollViewEvents");
		events.panelLevelSelect = Ui.Panel(e, "PanelLevelSelect").transform;
		events.scrollViewLevels = ScrollView<GameEngineSnapScrollView>(events.panelLevelSelect.gameObject, "ScrollViewEventLevels");
		// NEXT gets no label text here; buttonLabelNext is the button's child Text, found by
		// Ui.Label, and starts empty.
		events.buttonNext = Ui.Button(e, "ButtonNext", events.OnNextClicked);
		events.buttonLabelNext = Ui.Label(events.buttonNext);
		Ui.Button(e, "ButtonBack", events.OnBackClicked, "BACK");

		// The party menu takes the most wiring and is built in BuildParty, which also needs the
		// profile for its players.
		BuildParty(party, quick, gameMode, dialog, profile);

		GameObject r = reward.gameObject;
		reward.menuGameModeSelect = gameMode;
		reward.prefabNodeRewardItem = MakeRewardNode();
		// GameEngineScrollView meets the ScrollRect constraint of ScrollView, and this one object
		// fills both scrollView and scrollRect.
		GameEngineScrollView rewardList = ScrollView<GameEngineScrollView>(r, "ScrollViewRewards");
		rewardList.gameObject.AddComponent<ScrollRectController>().speed = 1f;
		reward.scrollView = rewardList;
		reward.scrollRect = rewardList;
		Ui.Button(r, "ButtonBack", reward.OnBackClicked, "BACK");

		// The loading panel has Panel's default size and is placed under the canvas after all the
		// menus.
		GameObject loading = Ui.Panel(canvas, "CanvasLoading");
		Ui.Text(loading, "LabelLoading", "LOADING");

		// Made last, so that the menus' buttons start before it hides the menus.
		MenuManagerMainScene manager = Ui.Child(null, "MenuManager").AddComponent<MenuManagerMainScene>();
		manager.startMenu = main;
		manager.canvasLoading = loading;
		manager.rewardItemQuickgame = modeQuick;
		manager.menuReward = reward;
	}

	/// <summary>
	/// Wires the party menu, its overview panel and four player rows; profile.partyPlayers must
	/// hold at least four entries, since indexes 0 to 3 are read.
	/// </summary>
	static void BuildParty(MenuGameModePartyMode party, MenuGameModeQuickGame quick, MenuGameMode gameMode, Dialog dialog, PlayerProfile profile)
	{
		GameObject p = party.gameObject;
		party.menuQuickGameMode = quick;
		party.menuGameModeSelect = gameMode;
		party.prefabDialog = dialog;
		party.audioClipBackgroundMusic = Ui.Clip("MusicParty", 60f);
		party.panelInfo = Ui.Panel(p, "PanelInfo");
		Ui.Text(party.panelInfo, "LabelInfo", "PLAY IN TURNS: CHOOSE A LEVEL AND PLAYERS");
		party.buttonNext = Ui.Button(p, "ButtonStart", party.OnStartClicked);
		party.buttonNextLabel = Ui.Label(party.buttonNext);
		Ui.Button(p, "ButtonBack", party.OnBackClicked, "BACK");
		// The chained assignment stores the overview panel and also keeps it in a local for the
		// children below.
		GameObject overview = party.panelOverview = Ui.Panel(p, "PanelOverview");
		party.buttonConfigure = Ui.Button(overview, "ButtonConfigure", party.OnConfigureClicked);
		party.buttonConfigureLabel = Ui.Label(party.buttonConfigure);
		party.labelNotConfigured = Ui.Text(overview, "LabelNotConfigured", "NO LEVEL CHOSEN");
		party.panelConfiguration = Ui.Panel(overview, "PanelConfiguration");
		party.levelNameLabel = Ui.Text(party.panelConfiguration, "LabelLevelName");
		party.levelImage = Ui.Image(party.panelConfiguration, "ImageLevel");
		party.buttonReset = Ui.Button(overview, "ButtonReset", party.OnResetClicked, "RESET");
		Ui.Button(overview, "ButtonSimulate", party.SimulateWin, "SIMULATE TURN");
		party.labelGamesPlayed = Ui.Text(overview, "LabelRound");
		party.labelLeader = Ui.Text(overview, "LabelLeader");
		party.labelLoser = Ui.Text(overview, "LabelLoser");
		// The array length and the loop bound are both 4 and must stay equal.
		party.players = new PartyModePlayer[4];
		for (int i = 0; i < 4; i++)
		{
			// The copy gives each row's lambdas their own value: i is one variable shared by the
			// whole loop, so lambdas capturing it would all see 4 once the loop ends.
			int index = i;
			// Rows are named Player1 to Player4, while row.index runs from 0 to 3.
			PartyModePlayer row = Ui.Panel(overview, "Player" + (i + 1)).AddComponent<PartyModePlayer>();
			GameObject r = row.gameObject;
			row.index = i;
			row.player = profile.partyPlayers[i];
			// The background Image is put on the row object itself, not on a child.
			row.imageBackground = r.AddComponent<Image>();
			// Labels, the input field and the trophies go under the Content canvas group; the two
			// buttons below are added to the row, outside that group.
			row.canvasGroupContent = Ui.CanvasGroup(r, "Content");
			GameObject c = row.canvasGroupContent.gameObject;
			row.labelName = Ui.Text(c, "LabelName", "NAME");
			row.inputName = Ui.Panel(c, "InputName", 200f, 30f).AddComponent<InputField>();
			// The listener drops the edited text and only calls OnNameChanged.
			row.inputName.onEndEdit.AddListener(text => row.OnNameChanged());
			row.labelRank = Ui.Text(c, "LabelRank");
			row.labelRankRound = Ui.Text(c, "LabelRankRound");
			row.labelGoals = Ui.Text(c, "LabelGoals");
			row.labelGoalsRound = Ui.Text(c, "LabelGoalsRound");
			row.imageTrophy = Ui.Image(c, "ImageTrophy");
			// Each trophy label is a child of its trophy image, not of the content panel.
			row.labelTrophy = Ui.Text(row.imageTrophy.gameObject, "LabelTrophy");
			row.imageTrophyLoser = Ui.Image(c, "ImageTrophyLoser");
			row.labelTrophyLoser = Ui.Text(row.imageTrophyLoser.gameObject, "LabelTrophyLoser");
			row.imageWinnerRound = Ui.Image(c, "ImageWinnerRound");
			row.imageLoserRound = Ui.Image(c, "ImageLoserRound");
			row.buttonState = Ui.Button(r, "ButtonState", () => party.OnPlayerStateChanged(index));
			row.labelEnable = Ui.Label(row.buttonState);
			row.buttonNext = Ui.Button(r, "ButtonNext", () => party.OnPlayerNextClicked(index));
			row.labelNext = Ui.Label(row.buttonNext);
			party.players[i] = row;
		}
	}

	static T Menu<T>(GameObject canvas, string name) where T : Component
	{
		return Ui.Panel(canvas, name, 1280f, 720f).AddComponent<T>();
	}

	/// <summary>A game mode button (Button, CanvasGroup, script) locked by its mode's reward and dimmed while locked.</summary>
	static T ModeButton<T>(MenuGameMode menu, string name, string label, string mode, Menu menuToOpen) where T : MenuButtonGameMode
	{
		// A null listener leaves onClick empty here.
		Button button = Ui.Button(menu.gameObject, name, null, label);
		button.gameObject.AddComponent<CanvasGroup>();
		// The CanvasGroup and the script share the button's own object.
		T script = button.gameObject.AddComponent<T>();
		// A null mode skips the lookup, so gameModeDefinition stays null, as it does for the
		// rewards button.
		script.gameModeDefinition = mode == null ? null : GameEngineSingleton<PlayerProfile>.Instance.GetGameModeWithName(mode);
		// The same object serves as both the mode definition and the lock.
		script.lockedByRewardItem = script.gameModeDefinition;
		script.menuToOpen = menuToOpen;
		// Every mode button starts with this set to true; callers override it afterwards, as the
		// party button does.
		script.disableIfLocked = true;
		return script;
	}

	/// <summary>
	/// Makes a 600 by 300 ScrollRect with a content panel of the same size; the ScrollRect
	/// constraint is what allows content to be set.
	/// </summary>
	static T ScrollView<T>(GameObject parent, string name) where T : ScrollRect
	{
		T view = Ui.Panel(parent, name, 600f, 300f).AddComponent<T>();
		view.content = (RectTransform)Ui.Panel(view.gameObject, "Content", 600f, 300f).transform;
		return view;
	}

	/// <summary>
	/// Makes a 200 by 20 bar whose Fill image has the same size; the events button, level nodes and
	/// event nodes each get their own.
	/// </summary>
	static Progress MakeProgress(GameObject parent)
	{
		Progress progress = Ui.Panel(parent, "Progress", 200f, 20f).AddComponent<Progress>();
		progress.labelPercent = Ui.Text(progress.gameObject, "LabelPercent");
		progress.fillImage = Ui.Image(progress.gameObject, "Fill", 200f, 20f);
		return progress;
	}

	/// <summary>
	/// Always makes three star images, Star1 to Star3; Ui.Image names each one's sprite after its
	/// object, and the active and inactive sprites are made separately.
	/// </summary>
	static Stars MakeStars(GameObject parent)
	{
		Stars stars = Ui.Panel(parent, "Stars", 90f, 30f).AddComponent<Stars>();
		stars.spriteStarActive = Ui.Sprite("StarOn");
		stars.spriteStarInactive = Ui.Sprite("StarOff");
		stars.imageStars = new Image[] { Ui.Image(stars.gameObject, "Star1"), Ui.Image(stars.gameObject, "Star2"), Ui.Image(stars.gameObject, "Star3") };
		return stars;
	}

	/// <summary>
	/// Builds the dialog at the scene root; each of its three buttons serves as its panel, its
	/// image holder and its label holder, and the close button is not stored.
	/// </summary>
	static Dialog MakeDialog()
	{
		Dialog dialog = Ui.Panel(null, "Dialog", 600f, 400f).AddComponent<Dialog>();
		GameObject d = dialog.gameObject;
		dialog.labelHeader = Ui.Text(d, "LabelHeader");
		dialog.labelTitle = Ui.Text(d, "LabelTitle");
		dialog.labelText = Ui.Text(d, "LabelText");
		Button left = Ui.Button(d, "ButtonLeft", dialog.OnLeftButtonClicked);
		Button right = Ui.Button(d, "ButtonRight", dialog.OnRightButtonClicked);
		Button middle = Ui.Button(d, "ButtonMiddle", dialog.OnMiddleButtonClicked);
		dialog.panelButtonLeft = left.gameObject;
		dialog.panelButtonRight = right.gameObject;
		dialog.panelButtonMiddle = middle.gameObject;
		dialog.buttonImageLeft = left.image;
		dialog.buttonImageRight = right.image;
		dialog.buttonImageMiddle = middle.image;
		dialog.labelButtonLeft = Ui.Label(left);
		dialog.labelButtonRight = Ui.Label(right);
		dialog.labelButtonMiddle = Ui.Label(middle);
		Ui.Button(d, "ButtonClose", dialog.OnCloseClicked, "X");
		// Host.MakePrefab is called only after every child and field is set, and the method
		// returns the dialog component it built.
		Host.MakePrefab(d);
		return dialog;
	}

	static PanelLevelNode MakeLevelNode()
	{
		PanelLevelNode node = Ui.Panel(null, "PanelLevelNode", 300f, 300f).AddComponent<PanelLevelNode>();
		GameObject n = node.gameObject;
		node.imageLogo = Ui.Image(n, "ImageLogo");
		node.labelLevelName = Ui.Text(n, "LabelLevelName");
		node.panelProgress = MakeProgress(n);
		node.panelStars = MakeStars(n);
		// The locked cover is an Image of the full 300 by 300 node size.
		node.panelLocked = (RectTransform)Ui.Image(n, "PanelLocked", 300f, 300f).transform;
		node.buttonWatchVideo = Ui.Button(n, "ButtonWatchVideo", node.OnWatchVideoClicked, "WATCH VIDEO");
		Host.MakePrefab(n);
		return node;
	}

	static PanelEventNode MakeEventNode()
	{
		// Uses the level node's layout without the locked cover and the video button.
		PanelEventNode node = Ui.Panel(null, "PanelEventNode", 300f, 300f).AddComponent<PanelEventNode>();
		node.imageLogo = Ui.Image(node.gameObject, "ImageLogo");
		node.labelEventName = Ui.Text(node.gameObject, "LabelEventName");
		node.panelProgress = MakeProgress(node.gameObject);
		node.panelStars = MakeStars(node.gameObject);
		Host.MakePrefab(node.gameObject);
		return node;
	}

	/// <summary>The locked event's page: two condition slots and a button to the rewards (wired by the events menu).</summary>
	static GameObject MakeLockedNode()
	{
		PanelEventLockedNode node = Ui.Panel(null, "PanelEventLockedNode", 300f, 300f).AddComponent<PanelEventLockedNode>();
		GameObject n = node.gameObject;
		// The node's own object also carries the background Image.
		node.backgroundImage = n.AddComponent<Image>();
		node.buttonShowRewards = Ui.Button(n, "ButtonShowRewards", null, "SHOW REWARDS");
		// All five arrays have length 2, matching the loop, so slot i fills index i in each.
		node.unlockConditionsPanel = new GameObject[2];
		node.unlockConditionsHeader = new Text[2];
		node.unlockConditionsText = new Text[2];
		node.unlockConditionsImage = new Image[2];
		node.unlockConditionsImageText = new Text[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject slot = node.unlockConditionsPanel[i] = Ui.Panel(n, "Condition" + (i + 1));
			node.unlockConditionsHeader[i] = Ui.Text(slot, "LabelHeader");
			node.unlockConditionsText[i] = Ui.Text(slot, "LabelText");
			node.unlockConditionsImage[i] = Ui.Image(slot, "Image");
			// The image label is a child of the image, not of the slot.
			node.unlockConditionsImageText[i] = Ui.Text(node.unlockConditionsImage[i].gameObject, "LabelImageText");
		}
		// Unlike the other builders, this returns Host.MakePrefab's result as a GameObject, which
		// is the type prefabEventLockedNode takes.
		return Host.MakePrefab(n);
	}

	static NodeRewardItem MakeRewardNode()
	{
		// Makes a 600 by 100 reward row; the plain Image on its root is not kept in a field.
		NodeRewardItem node = Ui.Panel(null, "NodeRewardItem", 600f, 100f).AddComponent<NodeRewardItem>();
		GameObject n = node.gameObject;
		n.AddComponent<Image>();
		node.imagePreview = Ui.Image(n, "ImagePreview");
		node.labelImageText = Ui.Text(node.imagePreview.gameObject, "LabelImageText");
		node.labelName = Ui.Text(n, "LabelName");
		node.labelDescription = Ui.Text(n, "LabelDescription");
		node.labelUnlock = Ui.Text(n, "LabelUnlock");
		node.imageProgressFrame = Ui.Image(n, "ProgressFrame", 200f, 20f);
		// The progress frame gets a CanvasGroup, and the bar is its child at the same 200 by 20
		// size.
		node.imageProgressFrame.gameObject.AddComponent<CanvasGroup>();
		node.imageProgressBar = Ui.Image(node.imageProgressFrame.gameObject, "ProgressBar", 200f, 20f);
		node.spriteRewardOn = Ui.Sprite("RewardOn");
		node.spriteRewardOff = Ui.Sprite("RewardOff");
		node.buttonWatchVideo = Ui.Button(n, "ButtonWatchVideo", node.OnVideoWatchClicked);
		node.labelVideosLeft = Ui.Label(node.buttonWatchVideo);
		node.buttonRewardOnOffState = Ui.Button(n, "ButtonActivate", node.OnActivateClicked, "ON/OFF");
		// ButtonFocus has neither a listener nor a label.
		node.buttonForFocusNavigation = Ui.Button(n, "ButtonFocus");
		node.buttonLikeTwitter = Ui.Button(n, "ButtonTwitter", node.OnLikeTwitter, "FOLLOW");
		node.buttonLikeFacebook = Ui.Button(n, "ButtonFacebook", node.OnLikeFacebook, "LIKE");
		node.buttonRate = Ui.Button(n, "ButtonRate", node.OnRateApp, "RATE");
		// actionButtons lists all six buttons in the order they were made.
		node.actionButtons = new Button[] { node.buttonWatchVideo, node.buttonRewardOnOffState, node.buttonForFocusNavigation, node.buttonLikeTwitter, node.buttonLikeFacebook, node.buttonRate };
		Host.MakePrefab(n);
		return node;
	}
}
