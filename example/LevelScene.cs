/*
 * Builds the objects of one level scene in code from a LevelDefinition; Game.Start registers Build
 * under each level's scene name. Build reads the selected game mode from the PlayerProfile
 * singleton, so the profile has to be set up before a level loads. It creates the global objects
 * and the HUD, then the ground blocks and landing platforms at positions worked out from the
 * level's wind, then the camera and its path points, the player, the scenery and, in tutorial
 * mode, a hidden hint. Levels listed in levelsWithIntermediatePlatform get an extra platform and a
 * fixed landing spot. The platforms' landing beams and the player's flag raycasts use the ground
 * mask, which only ground blocks on the default layer match.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A level scene as the editor holds it, laid out along x (the jump goes right) with y up: the start
/// platform's edge at x 0 and height 100, the landing platform below, the floor at 0.
/// </summary>
public static class LevelScene
{
	/// <summary>
	/// The player and its colliders go on this layer, which kMaskGround does not include.
	/// </summary>
	const int kLayerPlayer = 9;
	/// <summary>
	/// Bit 0 only, that is the default layer, where Block leaves the ground objects.
	/// </summary>
	const int kMaskGround = 1;
	/// <summary>
	/// Height of the start platform's top, which the player stands on.
	/// </summary>
	const float kStartHeight = 100f;

	/// <summary>The levels laid out with an intermediate platform (a LevelDefinition does not say).</summary>
	static readonly string[] levelsWithIntermediatePlatform = { "LevelTower" };

	public static void Build(LevelDefinition level)
	{
		// Can be null, which the tutorial check at the end allows for.
		GameModeDefinition mode = GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition;
		bool intermediate = System.Array.IndexOf(levelsWithIntermediatePlatform, level.name) >= 0;
		// Downwind by the drift of a parachute opened some 20 above the landing platform.
		float finalX = intermediate ? 104f : 60f + level.windSpeed * 0.9f;

		// The default snapshot goes to the HUD and the mood snapshot to the MoodArea over the
		// start platform.
		AudioMixer mixer = new AudioMixer();
		AudioMixerSnapshot snapshotDefault = mixer.AddSnapshot("Default");
		AudioMixerSnapshot snapshotMood = mixer.AddSnapshot("Mood");

		Global global = Ui.Add<Global>(null, "Global");
		global.blopShadow = Ui.Child(null, "BlobShadow");
		Ui.Add<MenuManager>(null, "MenuManager");
		Ui.Add<EventSystem>(null, "EventSystem");
		global.hud = Hud(snapshotDefault);

		// Centre y −5 and height 10 put the floor's top at 0, with x running from −100 to 300.
		Block("Floor", new Vector3(100f, -5f, 0f), new Vector3(400f, 10f, 20f));
		// Centre x −30 and width 60 put the platform's right edge at x 0; its top is at
		// kStartHeight.
		Block("StartPlatform", new Vector3(-30f, kStartHeight * 0.5f, 0f), new Vector3(60f, kStartHeight, 10f));
		if (intermediate)
		{
			// The block covers x 36 to 74 with its top at 50, where the intermediate platform
			// sits.
			Block("IntermediateBlock", new Vector3(55f, 25f, 0f), new Vector3(38f, 50f, 10f));
			Platform("IntermediatePlatform", new Vector3(48f, 50f, 0f), 24f, true);
		}
		// The block's top is at 10, which is the landing platform's height.
		Block("LandingBlock", new Vector3(finalX, 5f, 0f), new Vector3(28f, 10f, 10f));
		Platform("LandingPlatform", new Vector3(finalX, 10f, 0f), 24f, false);

		PlatformManager platformManager = Ui.Add<PlatformManager>(null, "PlatformManager");
		GameObject flag = new GameObject("Flag");
		flag.AddComponent<Flag>();
		// The platform manager keeps a flag prefab rather than a scene object.
		platformManager.prefabFlag = Host.MakePrefab(flag);
		global.platformManager = platformManager;

		// 0.9 above the platform top, the height at which the player's root sits above its feet.
		Vector3 start = new Vector3(-30f, kStartHeight + 0.9f, 0f);
		Camera camera = Ui.Add<Camera>(null, "Main Camera");
		camera.tag = "MainCamera";
		// Starts 2 above and 25 behind the player, looking along +z at the x–y layout.
		camera.transform.position = start + new Vector3(0f, 2f, -25f);
		camera.gameObject.AddComponent<CameraScript>().platformManager = platformManager;
		// The middle point is the intermediate platform or, without one, halfway to the landing at
		// height 55, for example (30, 55) when finalX is 60.
		PathPoint(new Vector3(finalX, 10f, 0f));
		PathPoint(intermediate ? new Vector3(48f, 50f, 0f) : new Vector3(finalX * 0.5f, 55f, 0f));
		PathPoint(start);

		Player(start);
		Scenery(level, finalX, mixer, snapshotMood);
		if (mode != null && mode.gameMode == GameMode.Tutorial)
		{
			TextMeshPro hint = Ui.Add<TextMeshPro>(null, "TutorialText");
			hint.text = "TAP TO WALK BACK, TAP TO RUN, TAP TO JUMP, TAP TO OPEN THE PARACHUTE";
			// Starts hidden; the TutorialText script added below is left to decide when it shows.
			hint.enabled = false;
			hint.gameObject.AddComponent<TutorialText>();
		}
	}

	static HUD Hud(AudioMixerSnapshot snapshotDefault)
	{
		GameObject canvas = Ui.Panel(null, "HUD", 1280f, 720f);
		// Scales against the same 1280 × 720 the panel is laid out in.
		canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1280f, 720f);
		HUD hud = canvas.AddComponent<HUD>();
		hud.defaultAudioSnapshot = snapshotDefault;
		hud.buttonPause = Ui.Button(canvas, "ButtonPause", hud.OnPauseClicked, "PAUSE");
		hud.buttonConfigureCharacter = Ui.Button(canvas, "ButtonConfigureCharacter", hud.OnConfigureCharacterClicked, "CHARACTER");
		hud.buttonConfigureJump = Ui.Button(canvas, "ButtonConfigureJump", hud.OnConfigureJumpClicked, "JUMP");
		hud.buttonConfigureParachute = Ui.Button(canvas, "ButtonConfigureParachute", hud.OnConfigureParachuteClicked, "PARACHUTE");
		// These two buttons are wired to the HUD but not stored in its fields.
		Ui.Button(canvas, "ButtonRetry", hud.OnRestartClicked, "RESTART");
		Ui.Button(canvas, "ButtonQuality", hud.OnQualityClicked, "QUALITY");

		// Jump and parachute each get their own panel with a name label and an image.
		ConfigurationPanel configuration = Ui.CanvasGroup(canvas, "PanelConfiguration").gameObject.AddComponent<ConfigurationPanel>();
		configuration.panelJump = Ui.Panel(configuration.gameObject, "PanelJump").GetComponent<RectTransform>();
		configuration.labelJumpName = Ui.Text(configuration.panelJump.gameObject, "LabelJumpName");
		configuration.imageJump = Ui.Image(configuration.panelJump.gameObject, "ImageJump");
		configuration.panelParachute = Ui.Panel(configuration.gameObject, "PanelParachute").GetComponent<RectTransform>();
		configuration.labelParachuteName = Ui.Text(configuration.panelParachute.gameObject, "LabelParachuteName");
		configuration.imageParachute = Ui.Image(configuration.panelParachute.gameObject, "ImageParachute");
		hud.panelConfiguration = configuration;

		PlatformIndicatorPanel indicator = Ui.Panel(canvas, "PlatformIndicator", 1280f, 720f).AddComponent<PlatformIndicatorPanel>();
		indicator.hud = hud;
		indicator.nextPlatformArrow = Ui.Image(indicator.gameObject, "NextPlatformArrow", 40f, 40f);
		indicator.nextPlatformDistance = Ui.Text(indicator.gameObject, "NextPlatformDistance");
		hud.platformIndicator = indicator;

		TimeIndicator time = Ui.Panel(canvas, "TimeIndicator").AddComponent<TimeIndicator>();
		time.label = Ui.Text(time.gameObject, "LabelTime");
		time.colorTimeNormal = Color.white;
		time.colorTimeNarrow = Color.red;
		time.clipTimeOut = Ui.Clip("TimeOut");
		hud.timeIndicator = time;

		hud.windIndicatorBox = Ui.Panel(canvas, "WindIndicator");
		hud.windIndicatorPositive = Ui.Image(hud.windIndicatorBox, "WindPositive").gameObject;
		hud.windIndicatorNegative = Ui.Image(hud.windIndicatorBox, "WindNegative").gameObject;

		// Four slots, matching the four party players in the profile.
		hud.labelPartyPlayerName = new Text[4];
		for (int i = 0; i < 4; i++)
		{
			hud.partyPlayer[i] = Ui.Panel(canvas, "PartyPlayer" + i).transform;
			hud.labelPartyPlayerName[i] = Ui.Text(hud.partyPlayer[i].gameObject, "LabelName");
		}

		MenuPause pause = Ui.Panel(canvas, "MenuPause", 1280f, 720f).AddComponent<MenuPause>();
		pause.buttonResume = Ui.Button(pause.gameObject, "ButtonResume", pause.OnResumeClicked, "RESUME");
		pause.buttonRestart = Ui.Button(pause.gameObject, "ButtonRestart", pause.OnRestartClicked, "RESTART");
		pause.buttonOverview = Ui.Button(pause.gameObject, "ButtonOverview", pause.OnOverviewClicked, "OVERVIEW");
		pause.buttonBack = Ui.Button(pause.gameObject, "ButtonBack", pause.OnBackToMenuClicked, "MENU");
		hud.menuPause = pause;
		hud.menuSummary = Summary(canvas);

		hud.rewardBubbleCanvas = Ui.Panel(canvas, "RewardBubbles", 1280f, 720f).transform;
		// Built without a parent and made into a prefab, so the HUD keeps a template rather than a
		// bubble shown on screen.
		RewardBubble bubble = Ui.Panel(null, "RewardBubble", 400f, 120f).AddComponent<RewardBubble>();
		bubble.rewardText = Ui.Text(bubble.gameObject, "LabelReward");
		bubble.rewardCondition = Ui.Text(bubble.gameObject, "LabelCondition");
		bubble.rewardImage = Ui.Image(bubble.gameObject, "ImageReward");
		bubble.labelImageText = Ui.Text(bubble.rewardImage.gameObject, "LabelImageText");
		bubble.gameObject.AddComponent<AudioSource>().clip = Ui.Clip("RewardBubble");
		AnimationClip show = new AnimationClip();
		show.name = "RewardBubbleShow";
		show.length = 3f;
		// The events call OnFullyVisible at 0.5 and OnAnimationDone at 2.5 of the 3-unit clip, by
		// method name.
		show.AddEvent(new AnimationEvent { time = 0.5f, functionName = "OnFullyVisible" });
		show.AddEvent(new AnimationEvent { time = 2.5f, functionName = "OnAnimationDone" });
		bubble.gameObject.AddComponent<Animator>().AddState("Show", show);
		hud.rewardBubblePrefab = Host.MakePrefab(bubble.gameObject).GetComponent<RewardBubble>();
		return hud;
	}

	static MenuSummary Summary(GameObject canvas)
	{
		MenuSummary summary = Ui.Panel(canvas, "MenuSummary", 1280f, 720f).AddComponent<MenuSummary>();
		GameObject go = summary.gameObject;
		summary.labelHeader = Ui.Text(go, "LabelHeader");
		summary.imageFail = Ui.Image(go, "ImageFail");
		summary.audioSmash = Ui.Clip("Smash");
		summary.audioStar = go.AddComponent<AudioSource>();
		summary.audioStar.clip = Ui.Clip("Star");
		// The stats labels sit in their own CanvasGroup.
		summary.canvasGroupsStats = Ui.CanvasGroup(go, "Stats");
		GameObject stats = summary.canvasGroupsStats.gameObject;
		summary.labelJumpOffSpeedValue = Ui.Text(stats, "LabelJumpOffSpeed");
		summary.labelMaximumSpeedValue = Ui.Text(stats, "LabelMaximumSpeed");
		summary.labelFlyHeightValue = Ui.Text(stats, "LabelFlyHeight");
		summary.labelLandingSpeedValue = Ui.Text(stats, "LabelLandingSpeed");

		Progress progress = Ui.Panel(go, "Progress").AddComponent<Progress>();
		progress.labelPercent = Ui.Text(progress.gameObject, "LabelPercent");
		progress.fillImage = Ui.Image(progress.gameObject, "Fill");
		progress.audioCountdown = Ui.Clip("Countdown");
		progress.audioCountdownDone = Ui.Clip("CountdownDone");
		summary.panelProgress = progress;

		Stars stars = Ui.Panel(go, "Stars").AddComponent<Stars>();
		stars.spriteStarActive = Ui.Sprite("StarActive");
		stars.spriteStarInactive = Ui.Sprite("StarInactive");
		stars.imageStars = new Image[3];
		// Three star images, which share the active and inactive sprites.
		for (int i = 0; i < 3; i++)
		{
			stars.imageStars[i] = Ui.Image(stars.gameObject, "Star" + i);
		}
		summary.panelStars = stars;

		summary.buttonAction = Ui.Button(go, "ButtonAction", summary.OnActionClicked, "NEXT");
		// The action button's label is kept so its text can be changed later.
		summary.labelAction = Ui.Label(summary.buttonAction);
		summary.buttonRestart = Ui.Button(go, "ButtonRestart", summary.OnRestartClicked, "RESTART");
		summary.buttonBack = Ui.Button(go, "ButtonBack", summary.OnBackToMenuClicked, "MENU");
		return summary;
	}

	/// <summary>A solid box tagged "Ground" on the default layer, its renderer and collider sized by the scale.</summary>
	static GameObject Block(string name, Vector3 center, Vector3 size)
	{
		GameObject go = new GameObject(name);
		// The tag, together with the default layer that kMaskGround matches, is what marks an
		// object as ground.
		go.tag = "Ground";
		go.transform.position = center;
		// With no mesh, the collider's default unit box scales to exactly this size.
		go.transform.localScale = size;
		go.AddComponent<MeshRenderer>().sharedMaterial = Ui.Material(name);
		go.AddComponent<BoxCollider>();
		return go;
	}

	/// <summary>The landing trigger over a platform top at position, with its beam, the two halves of the landing area and the time text.</summary>
	static LandingPlatform Platform(string name, Vector3 position, float width, bool isIntermediate)
	{
		GameObject go = new GameObject(name);
		go.tag = "LandingPlatform";
		go.transform.position = position;
		BoxCollider trigger = go.AddComponent<BoxCollider>();
		trigger.isTrigger = true;
		// The trigger is 3 tall and rests on the platform top: centre 1.5, height 3.
		trigger.center = new Vector3(0f, 1.5f, 0f);
		trigger.size = new Vector3(width, 3f, 10f);
		LandingPlatform platform = go.AddComponent<LandingPlatform>();
		platform.isIntermediate = isIntermediate;
		platform.direction = PlatformDirection.Right;
		// The beam stops on ground blocks only, never on the player.
		platform.beamInterceptLayerMask = kMaskGround;
		platform.materialLandingArea = Ui.Material("LandingArea");
		Material scrolling = Ui.Material("LandingAreaScroll");
		scrolling.SetVector("_V_VC_MainTex_Scroll", new Vector4(1f, 0f, 0f, 0f));
		// Each half is half as wide and centred a quarter width off centre; for width 24 that is
		// ±6 with width 12, covering −12 to 12.
		platform.planeLeft = Renderer(go, "PlaneLeft", new Vector3(-width * 0.25f, 0.05f, 0f), new Vector3(width * 0.5f, 0.1f, 10f), scrolling);
		platform.planeRight = Renderer(go, "PlaneRight", new Vector3(width * 0.25f, 0.05f, 0f), new Vector3(width * 0.5f, 0.1f, 10f), scrolling);
		platform.beamMeshRenderer = Renderer(go, "Beam", Vector3.zero, Vector3.one, Ui.Material("Beam"));
		platform.beamGameObject = platform.beamMeshRenderer.gameObject;
		platform.beamGameObject.AddComponent<LandingBeamBillboard>();
		platform.textTime = Ui.Add<TextMeshPro>(go, "TextTime");
		// The time text floats 4 above the platform top.
		platform.textTime.transform.localPosition = new Vector3(0f, 4f, 0f);
		return platform;
	}

	static MeshRenderer Renderer(GameObject parent, string name, Vector3 localPosition, Vector3 scale, Material material)
	{
		MeshRenderer renderer = Ui.Add<MeshRenderer>(parent, name);
		renderer.transform.localPosition = localPosition;
		renderer.transform.localScale = scale;
		renderer.sharedMaterial = material;
		return renderer;
	}

	static void PathPoint(Vector3 position)
	{
		CameraPathPoint point = Ui.Add<CameraPathPoint>(null, "CameraPathPoint");
		point.transform.position = position;
		// A straight 0 to 1 curve, the same for every point.
		point.moveCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
	}

	static GameObject Prefab(string name, System.Action<GameObject> setup = null)
	{
		GameObject go = new GameObject(name);
		// The setup runs before MakePrefab, so the prefab includes what it adds.
		if (setup != null)
			setup(go);
		return Host.MakePrefab(go);
	}

	static AudioClip[] Clips(string name)
	{
		// Two variants, for example "Landing0" and "Landing1".
		return new AudioClip[] { Ui.Clip(name + "0"), Ui.Clip(name + "1") };
	}

	/// <summary>
	/// The jumper: its root is the flip centre, 0.9 above the feet; the colliders sit on the player layer,
	/// which the ground rays leave out.
	/// </summary>
	static void Player(Vector3 position)
	{
		GameObject go = new GameObject("Player");
		go.layer = kLayerPlayer;
		go.transform.position = position;
		// Turning 90° about y points the player's forward (+z) along +x, the direction of the
		// jump.
		go.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.mass = 70f;
		// Rotation is frozen, so physics alone never tips the body.
		body.constraints = RigidbodyConstraints.FreezeRotation;

		Animator animator = go.AddComponent<Animator>();
		animator.AddState("Idle", Clip("Idle", true));
		// Only the jump state carries the salto behaviour; each of the three parachuting states
		// below gets a ParachutingAnimationBehaviour.
		animator.AddState("Jump", Clip("Jump", false), new JumpTypeSaltoForward());
		animator.AddState("Fly", Clip("Fly", true));
		animator.AddState("Stretch", Clip("Stretch", false));
		AnimationClip[] parachuting = new AnimationClip[3];
		for (int i = 0; i < parachuting.Length; i++)
		{
			parachuting[i] = Clip("Parachuting" + i, true);
			animator.AddState(parachuting[i].name, parachuting[i], new ParachutingAnimationBehaviour());
		}
		go.AddComponent<CameraDefinition>();

		Player player = go.AddComponent<Player>();
		player.parachutingAnimations = parachuting;
		player.flagRaycastMask = kMaskGround;
		player.collisionMaterial = new PhysicMaterial();
		player.materialNoFriction = new PhysicMaterial();
		player.colliderObject = Ui.Child(go, "Colliders");
		// Set on the child too, since a new child does not take its parent's layer.
		player.colliderObject.layer = kLayerPlayer;
		player.goColliders = player.colliderObject;
		BoxCollider extracted = player.colliderObject.AddComponent<BoxCollider>();
		extracted.size = new Vector3(0.5f, 1.8f, 0.5f);
		BoxCollider contracted = player.colliderObject.AddComponent<BoxCollider>();
		contracted.size = new Vector3(0.5f, 1f, 0.5f);
		// The 1.0-tall contracted box starts disabled, so the 1.8-tall extracted box is the one in
		// use at first.
		contracted.enabled = false;
		player.collisionColliderExtracted = extracted;
		player.collisionColliderContracted = contracted;
		BoxCollider overstep = Ui.Add<BoxCollider>(go, "Overstep");
		overstep.gameObject.layer = kLayerPlayer;
		overstep.isTrigger = true;
		// Local −0.9 puts this trigger at the feet, given that the root sits 0.9 above them.
		overstep.center = new Vector3(0f, -0.9f, 0f);
		overstep.size = new Vector3(0.3f, 0.4f, 0.3f);
		player.overstepCollider = overstep;

		player.audioFootstep = go.AddComponent<AudioSource>();
		player.audioImpact = go.AddComponent<AudioSource>();
		player.audioAir = go.AddComponent<AudioSource>();
		player.audioAir.clip = Ui.Clip("Air", 5f);
		player.audioAir.loop = true;
		player.audioAir.volume = 0.8f;
		player.audioBones = go.AddComponent<AudioSource>();
		player.audioListener = Ui.Child(go, "AudioListener");
		player.clipsFootLeft = Clips("FootLeft");
		player.clipsFootRight = Clips("FootRight");
		player.clipsLanding = Clips("Landing");
		player.clipsImpactMajor = Clips("ImpactMajor");
		player.clipsImpactMinor = Clips("ImpactMinor");
		player.clipsBone = Clips("Bone");
		player.clipsYell = Clips("Yell");
		player.clipsMinorYell = Clips("MinorYell");
		player.clipsOverstep = Clips("Overstep");
		player.clipJump = Ui.Clip("Jump");
		player.clipParachute = Ui.Clip("Parachute");
		player.clipSuccess = Ui.Clip("Success");
		player.clipIntermediateMiss = Ui.Clip("IntermediateMiss");
		player.audioClipSuccess = Ui.Clip("PerfectLanding");

		// The root doubles as the hips.
		player.trHips = go.transform;
		player.capeAnchor = Ui.Child(go, "CapeAnchor").transform;
		player.capeAnchor.localPosition = new Vector3(0f, 0.5f, -0.2f);
		// The cape and trail are prefabs holding a single component each; the two puffs are empty.
		player.capePrefab = Prefab("Cape", g => g.AddComponent<Cloth>());
		player.prefabTrail = Prefab("Trail", g => g.AddComponent<TrailRenderer>());
		player.particlePuff = Prefab("Puff");
		player.particlePuffSmall = Prefab("PuffSmall");
	}

	static AnimationClip Clip(string name, bool loop)
	{
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		clip.length = 1f;
		clip.isLooping = loop;
		return clip;
	}

	/// <summary>The camera zone and mood area, the scenery scripts and the editor-only helpers.</summary>
	static void Scenery(LevelDefinition level, float finalX, AudioMixer mixer, AudioMixerSnapshot snapshotMood)
	{
		// Centred over the landing spot from height 10 to 40; its camera starts disabled.
		CameraTriggerPoint zone = Trigger<CameraTriggerPoint>("CameraTriggerZone", new Vector3(finalX, 25f, 0f), new Vector3(40f, 30f, 10f));
		zone.focusPoint = Ui.Child(zone.gameObject, "Focus").transform;
		zone.camera = Ui.Add<Camera>(zone.gameObject, "Camera");
		zone.camera.transform.localPosition = new Vector3(0f, 1f, -15f);
		zone.camera.enabled = false;

		// A 6-tall band just above the start platform's top, as wide as the platform.
		MoodArea mood = Trigger<MoodArea>("MoodArea", new Vector3(-30f, kStartHeight + 3f, 0f), new Vector3(60f, 6f, 10f));
		mood.audioMixer = mixer;
		mood.audioSnapshot = snapshotMood;

		Helicopter helicopter = Ui.Add<Helicopter>(null, "Helicopter");
		helicopter.transform.position = new Vector3(60f, 80f, 15f);
		helicopter.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
		helicopter.gameObject.AddComponent<Animator>();
		helicopter.speed = 5f;
		helicopter.transformRotorFront = Ui.Child(helicopter.gameObject, "RotorFront").transform;
		helicopter.transformRotorBack = Ui.Child(helicopter.gameObject, "RotorBack").transform;
		helicopter.audioSourceEngine = helicopter.gameObject.AddComponent<AudioSource>();

		RotorPlane plane = Ui.Add<RotorPlane>(null, "RotorPlane");
		plane.transform.position = new Vector3(150f, 70f, 30f);
		plane.rotor = Ui.Child(plane.gameObject, "Rotor");
		plane.spawnChance = 100;

		// Near the left end of the start platform's top.
		Ui.Add<Flag>(null, "FlagStart").transform.position = new Vector3(-55f, kStartHeight, 0f);

		AdvertBanner banner = Ui.Add<AdvertBanner>(null, "AdvertBanner");
		// Slightly behind the landing platform, 4 above its top.
		banner.transform.position = new Vector3(finalX, 14f, 6f);
		banner.gameObject.AddComponent<MeshRenderer>().sharedMaterial = Ui.Material("Adverts");
		banner.rows = 2;
		banner.columns = 2;

		RandomObjectEnabler clouds = Ui.Add<RandomObjectEnabler>(null, "Clouds");
		clouds.gameObjects = new GameObject[] { Ui.Child(clouds.gameObject, "Cloud0"), Ui.Child(clouds.gameObject, "Cloud1"), Ui.Child(clouds.gameObject, "Cloud2") };
		// One or two of the three clouds.
		clouds.minAmount = 1;
		clouds.maxAmount = 2;

		OnQualityBirds birds = Ui.Add<OnQualityBirds>(null, "Birds");
		birds.flockController = birds.gameObject.AddComponent<FlockController>();
		// The flock controller gets 20 as its child count.
		birds.flockController._childAmount = 20;

		GameObject fps = Ui.Child(null, "FPS");
		fps.AddComponent<FPSLimiter>();
		fps.AddComponent<GameEngineFPSDisplay>();

		TextMeshPro title = Ui.Add<TextMeshPro>(null, "LevelTitle");
		title.text = level.levelName;
		// Fades the level title by 0.005 per step.
		title.gameObject.AddComponent<TextMeshProFadeOut>().delta = 0.005f;

		GameObject markers = Ui.Child(null, "Markers");
		// The three helper objects each carry a different script.
		Ui.Child(markers, "EditorGuides").AddComponent<DestroyIfRuntime>();
		Ui.Child(markers, "SpawnMarker").AddComponent<SetDeactiveOnAwake>();
		Ui.Child(markers, "StartHint").AddComponent<SetDeactiveOnStart>();
	}

	/// <summary>A trigger box with a (hidden) helper mesh and script T.</summary>
	static T Trigger<T>(string name, Vector3 center, Vector3 size) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.position = center;
		// A renderer with no material, alongside the trigger box.
		go.AddComponent<MeshRenderer>();
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = size;
		// The script is added last, after the collider has its size.
		return go.AddComponent<T>();
	}
}
