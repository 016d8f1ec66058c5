/*
 * Builds the game's data objects in code: a PlayerProfile object holding every reward, level,
 * event, game mode, jump, parachute and character definition, and a GameEngineAudio object with
 * two clips. Both builders do their work inside a Host.Build callback and turn their root objects
 * into prefabs with Host.MakePrefab. MakeProfile creates the rewards first so that later
 * definitions can refer to them, then fills the profile's lists. Level definitions carry a scene
 * name, and Game.Start registers one scene for each entry in levelDefinitions. Small factory
 * helpers (Item, Reward, Condition, Level, Event and the rest) set the fields that every
 * definition of a kind shares.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's data assets, as the editor holds them: the PlayerProfile prefab with every definition,
/// and the GameEngineAudio prefab with its clips.
/// </summary>
public static class Content
{
	public static PlayerProfile Build()
	{
		PlayerProfile profile = null;
		// The lambda writes into the captured local, so profile stays null unless Host.Build runs
		// the callback before it returns.
		Host.Build(() => profile = MakeProfile());
		return profile;
	}

	public static GameEngineAudio BuildAudio()
	{
		GameEngineAudio audio = null;
		Host.Build(() =>
		{
			audio = new GameObject("GameEngineAudio").AddComponent<GameEngineAudio>();
			audio.clipBackgroundMusic = Ui.Clip("MusicMenu", 60f);
			audio.clipClick = Ui.Clip("Click", 0.1f);
			Host.MakePrefab(audio.gameObject);
		});
		return audio;
	}

	static PlayerProfile MakeProfile()
	{
		GameObject root = new GameObject("PlayerProfile");
		PlayerProfile profile = root.AddComponent<PlayerProfile>();

		// Rewards that other definitions refer to.
		RewardItem alpsFinished = Reward<RewardItem>("RewardAlpsFinished", "Canyon pass", "Opens the Canyon event", RewardConditionType.EventFinished, 1, "Alps");
		alpsFinished.achievementID = 1;
		// Built with Item, so it has no conditions; it is made rewardable by hand and starts
		// unlocked.
		RewardItem blueTrail = Item<RewardItem>("RewardTrailBlue", "Blue trail", "A blue smoke trail");
		blueTrail.isRewardable = true;
		blueTrail.alwaysUnlocked = true;
		blueTrail.rewardIsActivatable = true;
		// Red and blue trails share the "Trail" group tag.
		blueTrail.rewardGroupTag = "Trail";
		RewardItem redTrail = Reward<RewardItem>("RewardTrailRed", "Red trail", "A red smoke trail", RewardConditionType.LikeTwitter, 1);
		redTrail.rewardIsActivatable = true;
		redTrail.rewardActivatedOnUnlock = true;
		redTrail.rewardGroupTag = "Trail";
		RewardItem goldStar = Reward<RewardItem>("RewardGoldStar", "Gold star", "A star for your helmet", RewardConditionType.RateApp, 1);
		goldStar.rewardImageText = "5*";
		goldStar.rewardImageTextColor = Color.red;

		// Levels: the tutorial, the quick-game chain, and the events' levels.
		LevelDefinition tutorial = Level("LevelTutorial", "Tutorial", 0f, 60f);
		LevelDefinition harbour = Level("LevelHarbour", "Harbour", 0f, 30f);
		LevelDefinition tower = Level("LevelTower", "Tower", 10f, 30f);
		// Only the tower changes its patchable defaults; Level gives every other level fresh
		// objects that keep their own defaults.
		tower.videoLockedForQuickGame.defaultValue = true;
		tower.requiredVideosToUnlockWhenFree.defaultValue = 1;
		tower.requiredVideosToUnlockWhenPaid.defaultValue = 1;
		LevelDefinition storm = Level("LevelStorm", "Storm", 40f, 30f);
		// Event levels are created inline and are reached only through the event, until the loop
		// below adds them to levelDefinitions.
		EventDefinition alps = Event("EventAlps", "Alps", Level("LevelGlacier", "Glacier", 0f, 30f), Level("LevelSummit", "Summit", -15f, 30f));
		EventDefinition canyon = Event("EventCanyon", "Canyon", Level("LevelRim", "Rim", 5f, 30f), Level("LevelGorge", "Gorge", 20f, 25f));
		canyon.lockedByRewardItem = new RewardItem[] { alpsFinished };
		EventDefinition city = Event("EventCity", "City", Level("LevelRoof", "Roof", 0f, 30f), Level("LevelSpire", "Spire", 0f, 30f));

		GameModeDefinition modeTutorial = Mode("GameModeTutorial", "Tutorial", GameMode.Tutorial);
		modeTutorial.alwaysUnlocked = true;
		GameModeDefinition modeQuick = Mode("GameModeQuickGame", "Quick game", GameMode.QuickGame);
		// Condition replaces the empty conditions from Item with one condition and sets
		// isRewardable.
		Condition(modeQuick, RewardConditionType.TutorialFinished, 1);
		modeQuick.achievementID = 2;
		GameModeDefinition modeEvents = Mode("GameModeEvents", "Events", GameMode.Events);
		Condition(modeEvents, RewardConditionType.LandingsSuccessful, 2);
		// City is left out of this filter.
		modeEvents.filterEvents = new EventDefinition[] { alps, canyon };
		GameModeDefinition modeParty = Mode("GameModeParty", "Party", GameMode.Party);
		Condition(modeParty, RewardConditionType.GamesPlayed, 3);
		modeParty.isPartyMode = true;

		// The standard jump's rotation reaches 10 at 0.5, while the salto turns a full 360 over
		// one unit.
		JumpDefinition jumpStandard = Jump("JumpStandard", "Standard", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 10f)));
		jumpStandard.alwaysUnlocked = true;
		JumpDefinition jumpSalto = Jump("JumpSalto", "Salto", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 360f)));
		Condition(jumpSalto, RewardConditionType.LandingsSuccessful, 3);
		jumpSalto.rewardUnlockableByVideos = 2;
		jumpSalto.jumpSpeedY = 12f;
		jumpSalto.contraction = JumpContraction.Always;
		jumpSalto.animationStateStretch = Clip("Stretch");
		jumpSalto.animationStateStretchTransitionTime = 0.1f;
		jumpSalto.stretchStartTime = 0.2f;

		ParachuteDefinition chuteBlue = Parachute("ParachuteBlue", "Blue canopy");
		chuteBlue.alwaysUnlocked = true;
		ParachuteDefinition chuteRed = Parachute("ParachuteRed", "Red canopy");
		Condition(chuteRed, RewardConditionType.LikeFacebook, 1);

		CharacterDefinition stickman = Character("CharacterStickman", "Stickman", false);
		stickman.alwaysUnlocked = true;
		CharacterDefinition hero = Character("CharacterHero", "Hero", true);
		Condition(hero, RewardConditionType.LandingsSuccessful, 1);
		// Index 0 exists because Condition always makes a one-element array.
		hero.conditions[0].perGame = true;

		profile.gameModeDefinitions = new List<GameModeDefinition> { modeTutorial, modeQuick, modeEvents, modeParty };
		profile.gameModeEvents = modeEvents;
		profile.eventDefinitions = new List<EventDefinition> { alps, canyon, city };
		// The quick-game chain leaves out the tutorial, which appears only in levelDefinitions.
		profile.quickGameLevelDefinitions = new List<LevelDefinition> { harbour, tower, storm };
		profile.levelDefinitions = new List<LevelDefinition> { tutorial, harbour, tower, storm };
		foreach (EventDefinition e in profile.eventDefinitions)
		{
			// Adds two levels from each of the three events, for ten levels in all, and each of
			// them gets a scene in Game.Start.
			profile.levelDefinitions.AddRange(e.levels);
		}
		profile.jumpDefinitions = new List<JumpDefinition> { jumpStandard, jumpSalto };
		profile.parachuteDefinitions = new List<ParachuteDefinition> { chuteBlue, chuteRed };
		profile.characterDefinitions = new List<CharacterDefinition> { stickman, hero };
		profile.rewardDefinitions = new List<RewardItem> { alpsFinished, blueTrail, redTrail, goldStar };

		profile.partyPlayers = new PartyPlayer[4];
		for (int i = 0; i < 4; i++)
		{
			// Four child slots named PartyPlayerSlot0 to PartyPlayerSlot3, each given its own
			// index.
			profile.partyPlayers[i] = Ui.Add<PartyPlayer>(root, "PartyPlayerSlot" + i);
			profile.partyPlayers[i].index = i;
		}
		Host.MakePrefab(root);
		return profile;
	}

	/// <summary>
	/// The conditions array starts empty rather than null, so code that reads it always finds an
	/// array.
	/// </summary>
	static T Item<T>(string name, string text, string description) where T : RewardItem, new()
	{
		T item = new T();
		item.name = name;
		item.rewardText = text;
		item.rewardDescription = description;
		item.rewardSprite = Ui.Sprite(name);
		item.rewardNodeColorOverride = Color.white;
		// Callers that need a condition overwrite this through Condition.
		item.conditions = new RewardCondition[0];
		return item;
	}

	static T Reward<T>(string name, string text, string description, RewardConditionType type, int required, string key = null) where T : RewardItem, new()
	{
		T item = Item<T>(name, text, description);
		Condition(item, type, required, key);
		return item;
	}

	/// <summary>Makes the item rewardable, unlocked by the condition.</summary>
	static void Condition(RewardItem item, RewardConditionType type, int required, string key = null)
	{
		item.isRewardable = true;
		item.conditions = new RewardCondition[] { new RewardCondition { rewardConditionType = type, valueRequired = required, optionalKey = key } };
	}

	static GameModeDefinition Mode(string name, string text, GameMode mode)
	{
		GameModeDefinition definition = Item<GameModeDefinition>(name, text, text + " mode");
		definition.gameMode = mode;
		// The enum name becomes the prefix, for example "QuickGame".
		definition.gameSettingsStorageKeyPrefix = mode.ToString();
		definition.eventsMenuTitle = text;
		return definition;
	}

	static LevelDefinition Level(string name, string levelName, float wind, float time)
	{
		LevelDefinition level = new LevelDefinition();
		level.name = name;
		level.levelName = levelName;
		// The scene name is the asset name, so loading "LevelTower" builds the tower through the
		// scene that Game.Start registered under that name.
		level.sceneName = name;
		level.logo = Ui.Sprite(name);
		level.windSpeed = wind;
		level.time = time;
		level.cameraModifierIntensityHorizontal = 0.5f;
		// Each level gets its own patchable objects, so setting the tower's defaults affects no
		// other level.
		level.requiredVideosToUnlockWhenFree = new GameEngineSerializablePatchableInt();
		level.requiredVideosToUnlockWhenPaid = new GameEngineSerializablePatchableInt();
		level.videoLockedForQuickGame = new GameEngineSerializablePatchableBool();
		level.videoLockedForSeason = new GameEngineSerializablePatchableBool();
		return level;
	}

	static EventDefinition Event(string name, string eventName, params LevelDefinition[] levels)
	{
		EventDefinition definition = new EventDefinition();
		definition.name = name;
		definition.eventName = eventName;
		definition.spriteLogo = Ui.Sprite(name);
		// Levels are appended in the order given, for example Glacier before Summit.
		definition.levels.AddRange(levels);
		return definition;
	}

	static JumpDefinition Jump(string name, string text, AnimationCurve rotation)
	{
		JumpDefinition jump = Item<JumpDefinition>(name, text, text + " jump");
		jump.rotationCurve = rotation;
		// Shared jump defaults; the salto raises jumpSpeedY to 12 afterwards.
		jump.jumpSpeedY = 10f;
		jump.animationStateJump = Clip("Jump");
		jump.animationStateJumpTransitionTime = 0.1f;
		jump.animationStateFly = Clip("Fly");
		jump.animationStateFlyTransitionTime = 0.2f;
		jump.modifyFlightRotation = true;
		jump.maxFlightRotationSpeedY = -30f;
		jump.maxFlightRotation = 60f;
		return jump;
	}

	static AnimationClip Clip(string name)
	{
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		// A placeholder length of one unit for every clip made here.
		clip.length = 1f;
		return clip;
	}

	static ParachuteDefinition Parachute(string name, string text)
	{
		ParachuteDefinition definition = Item<ParachuteDefinition>(name, text, text + " parachute");
		definition.previewSprite = Ui.Sprite(name);
		definition.texture = new Texture();
		definition.texture.name = name;
		// Indexes 0 to 3 point at the four corner vertices of the cloth set below.
		definition.ropeAnchorVertexIndex = new int[] { 0, 1, 2, 3 };

		GameObject root = new GameObject("Parachute");
		Parachute parachute = root.AddComponent<Parachute>();
		// A flat 2 × 2 square in the x–z plane with one vertex at each corner.
		root.AddComponent<Cloth>().vertices = new Vector3[] { new Vector3(-1f, 0f, -1f), new Vector3(1f, 0f, -1f), new Vector3(-1f, 0f, 1f), new Vector3(1f, 0f, 1f) };
		root.AddComponent<SkinnedMeshRenderer>().sharedMaterial = Ui.Material(name);
		parachute.audioSail = root.AddComponent<AudioSource>();
		parachute.audioSail.clip = Ui.Clip("Sail");
		parachute.audioSail.loop = true;
		parachute.lineRenderers = new LineRenderer[4];
		for (int i = 0; i < 4; i++)
		{
			// Four ropes, each drawn with three points.
			parachute.lineRenderers[i] = Ui.Add<LineRenderer>(root, "Rope" + i);
			parachute.lineRenderers[i].positionCount = 3;
		}
		// The definition keeps the prefab that MakePrefab returns, not the scene object it was
		// built from.
		definition.parachutePrefab = Host.MakePrefab(root);
		return definition;
	}

	/// <summary>A character with a two-part ragdoll (pelvis and head) and hand anchors.</summary>
	static CharacterDefinition Character(string name, string text, bool hasCape)
	{
		CharacterDefinition definition = Item<CharacterDefinition>(name, text, text + " character");
		definition.hasCape = hasCape;

		GameObject root = new GameObject(name);
		GameEngineAnimatedCharacter character = root.AddComponent<GameEngineAnimatedCharacter>();
		// The pelvis is 1 above the root and the head 1.7 above it; these two rigidbodies make up
		// the whole ragdoll list.
		character.bodyPelvis = Part(root, "Pelvis", new Vector3(0f, 1f, 0f)).AddComponent<Rigidbody>();
		character.bodyPelvis.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.3f);
		character.bodyHead = Part(root, "Head", new Vector3(0f, 1.7f, 0f)).AddComponent<Rigidbody>();
		character.bodyHead.gameObject.AddComponent<SphereCollider>().radius = 0.15f;
		character.ragdollBodyParts = new Rigidbody[] { character.bodyPelvis, character.bodyHead };
		character.transformLeftHand = Part(root, "HandLeft", new Vector3(-0.4f, 1.2f, 0f)).transform;
		character.transformRightHand = Part(root, "HandRight", new Vector3(0.4f, 1.2f, 0f)).transform;
		// The component is taken from the prefab MakePrefab returns, so the definition points at
		// the prefab's copy.
		definition.prefabAnimatedCharacter = Host.MakePrefab(root).GetComponent<GameEngineAnimatedCharacter>();
		return definition;
	}

	static GameObject Part(GameObject parent, string name, Vector3 position)
	{
		// Children come from Ui.Child and are placed at a position local to the parent.
		GameObject go = Ui.Child(parent, name);
		go.transform.localPosition = position;
		return go;
	}
}
