/*
 * Controls a single jumper through a run-up, jump, free fall, parachute descent and landing, as a
 * state machine that advances one step per action press in HandleInput (Idle, WalkBack, Run, Fly,
 * Parachute), while crashes and missed ground move it to Collided or Overstep. Update handles
 * turning, input, audio, cloth, timers and trails, and FixedUpdate drives ground movement, flight
 * forces, the jump rotation curve, speed limits and fall checks. OnCollisionEnter and the trigger
 * callbacks decide between a landing and a crash. A crash calls ToRagdoll, which destroys the
 * player's own Rigidbody and colliders and sets hasCollided, so every later physics access is
 * gated by that flag. Awake must create the camera calculator and read the body before Reset and
 * the character, jump and parachute definitions are applied.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;

public class Player : MonoBehaviour
{
	private enum CompareMode
	{
		Same,
		Contain
	}

	/// <summary>
	/// Cap on the magnitude of runSpeed in Run, and the top of the ranges that scale jump factors,
	/// footstep pitch and animator speed.
	/// </summary>
	private const float kMaxRunSpeed = 34f;
	/// <summary>
	/// A parachute contact with a vertical speed below this (more negative) counts as an obstacle
	/// crash; it also bounds the early brake in DoMovements.
	/// </summary>
	private const float kMaxAllowedLandingSpeed = -3.85f;
	/// <summary>
	/// Yaw angles in degrees; HandleTurn compares lookRotation for exact equality with these, so
	/// turning must end exactly on them.
	/// </summary>
	private const float lookDirectionRight = 90f;
	private const float lookDirectionLeft = -90f;
	/// <summary>
	/// Degrees per second used by HandleTurn.
	/// </summary>
	private const float kTurnSpeed = 550f;
	private const int kCountWinAnimations = 4;
	private const int kCountFrustrationAnimations = 3;
	private const int kCountIdleAnimations = 3;
	/// <summary>
	/// Compared with the crash speed after it is converted by Defs.speedToKmhRatio.
	/// </summary>
	private const float kHorribleCrashSpeedKmh = 175f;
	/// <summary>
	/// Horizontal distance from the platform center within which a final landing scores an accuracy
	/// of 100.
	/// </summary>
	private const float kLandingAccuracyTolerance = 0.5f;
	/// <summary>
	/// Subtracted from the character's rotationOffsetY to place the animated model below the
	/// player's pivot.
	/// </summary>
	private const float kDefaultFlipCenter = 0.9f;
    /// <summary>
    /// Height above the player from which PositionFlag casts downward, and the three z offsets it
    /// tries in order.
    /// </summary>
    private const float kFlagRayCastOffsetY = 3f;
    private const float kFlagRayCastOffsetZ1 = 0.4f;
    private const float kFlagRayCastOffsetZ2 = 0.2f;
    private const float kFlagRayCastOffsetZ3 = 0.1f;

    /// <summary>
    /// Walk speed grows from walkSpeed to walkSpeedMax, and the animator speed is scaled over the
    /// matching range from animatorSpeedWalkStart to animatorSpeedWalkMax.
    /// </summary>
    private float walkSpeed = 2.15f;
	private float walkSpeedMax = 3.75f;
	private float animatorSpeedWalkStart = 1.175f;
	private float animatorSpeedWalkMax = 1.95f;
	/// <summary>
	/// Carried between physics steps in Run: each step adds a scaled amount and then multiplies the
	/// total by the step time.
	/// </summary>
	public float runSpeedIncrease = 1f;
	/// <summary>
	/// Magnitude of runSpeed when a fresh run starts.
	/// </summary>
	private float runStartSpeed = 0.5f;
	private float runAnimationStartSpeed = 0.9f;
	/// <summary>
	/// Upward acceleration at jump-off; DoMovements fades it to zero over the first 4 seconds of
	/// flight.
	/// </summary>
	public float flightUpForceAtJumpOff;
	/// <summary>
	/// Used both as the height that a ground obstacle check is raised by and as the minimum x
	/// distance CheckStuck expects per check.
	/// </summary>
	private const float kMaxStepHeight = 0.35f;
	private const int kLastPositionCount = 15;
	private const float kStuckCheckTime = 0.4f;
	/// <summary>
	/// Ring buffer of ground positions; lastPositionsRecorded modulo kLastPositionCount gives the
	/// next slot.
	/// </summary>
	private Vector3[] lastRunPositions = new Vector3[kLastPositionCount];
	private Vector3 helperVector = Vector3.zero;
	/// <summary>
	/// Only x is ever set (from the level wind); the force is applied under the parachute and
	/// passed to the cloth.
	/// </summary>
	private Vector3 windForce = Vector3.zero;
	/// <summary>
	/// Set when the parachute opens and used as the starting x factor of the brake during the first
	/// 0.1 seconds.
	/// </summary>
	private float parachuteBrakeFactor;
	private bool allowUpdateTrails;
	/// <summary>
	/// Set once the player drops more than 1 unit below the next intermediate platform without
	/// landing on it; a later final landing then fails.
	/// </summary>
	public bool hasMissedIntermediate;
	private float timeSinceParachuteOpened;
	private RigidbodyConstraints initialConstraints;
	private float timeSinceIdleChange;
	/// <summary>
	/// None until a final landing succeeds or fails; HasLanded, CanPerform and the idle-variation
	/// logic depend on it.
	/// </summary>
	public LandingResult finalLandingResult;
	/// <summary>
	/// Countdown in seconds while flying; when it crosses zero the extended collider is restored.
	/// Negative means no countdown.
	/// </summary>
	private float timeBeforeColliderExtract;
	/// <summary>
	/// Vertical speed cap for flight, reset to -45 by Reset and lowered while exceeded.
	/// </summary>
	private float maxVelocityY;
	/// <summary>
	/// CheckIntermediateMiss treats -1 as having no platform to check.
	/// </summary>
	private float nextIntermediatePlatformY;
	/// <summary>
	/// Total count since the last Reset, not clamped to the buffer size.
	/// </summary>
	private int lastPositionsRecorded;
	private int cntLandings;
	public LayerMask flagRaycastMask;
	public PlayerState state;
	public PhysicMaterial collisionMaterial;
	public GameObject colliderObject;
	private float timeSinceJumpOff;
	private float timeSinceBoneSound;
	private float initialAirVolume;
	private float timeSinceLastCollision;
	/// <summary>
	/// Untouched platform whose trigger was entered last; cleared on jump and when leaving it under
	/// the parachute, so only a platform entered after the jump can count as a landing.
	/// </summary>
	private LandingPlatform lastPlatform;
	/// <summary>
	/// Copied from the body each physics step while airborne and not crashed; ApplyCrashForce and
	/// the crash reward use it after the body is gone.
	/// </summary>
	private Vector3 speedBeforeCollision;
	public bool hasCollided;
	public bool hasTimeout;
	public bool hasRun;
	public bool hasJumped;
	public bool hasOverstepped;
	public bool didSuicide;
	public bool hasStretched;
	private bool hasContractedCollider;
	private float initialDrag;
	public float landingAccuracy;
	public GameObject cape;
	private GameObject blopShadow;
	public GameObject goColliders;
	private float rotationCurveTime;
	private PlatformManager platformManager;
	public Collider collisionColliderExtracted;
	public Collider collisionColliderContracted;
	public Collider overstepCollider;
	/// <summary>
	/// rotationCurveEndRotation and rotationCurveEndSpeedY hold the last curve pitch and vertical
	/// speed, so ApplyFlyRotation can continue smoothly from them.
	/// </summary>
	private float rotationCurveEndRotation;
	private float rotationCurveEndSpeedY;
	private bool endedCurveApply;
	private float rotationCurveEndTime;
	public Rigidbody body;
	public GameObject audioListener;
	private Parachute parachute;
	public GameObject prefabTrail;
	/// <summary>
	/// lookRotation is the current yaw and destinationLookRotation the target; HandleTurn moves one
	/// toward the other.
	/// </summary>
	private float lookRotation;
	private float destinationLookRotation;
	private float turnDegreesRemain;
	private bool playFootLeft;
	private Animator animator;
	public Transform trHips;
	private float timeSinceCollisionSound;
	private float timeSinceYellSound;
	private float initialPositionZ;
	private bool anyActionPerformed;
	public PhysicMaterial materialNoFriction;
	/// <summary>
	/// Timer and reference x used by CheckStuck on the ground.
	/// </summary>
	private float timeNoPositionChangeOnWalk;
	private float lastWalkPositionX;
	private CameraPositionCalculator cameraCalculator;

	private float runSpeed_;

	/// <summary>
	/// Setting a negative value turns the target facing left and a positive one right; zero leaves
	/// the target unchanged. Every assignment can therefore start a turn in HandleTurn.
	/// </summary>
	public float runSpeed
	{
		get { return runSpeed_;  }
		set
		{
			runSpeed_ = value;
			if (runSpeed_ < 0f)
			{
				destinationLookRotation = lookDirectionLeft;
			}
			else if (runSpeed_ > 0f)
			{
				destinationLookRotation = lookDirectionRight;
			}
		}
	}

	public AudioClip[] clipsFootLeft;
	public AudioClip[] clipsFootRight;
	public AudioClip[] clipsLanding;
	public AudioClip[] clipsImpactMajor;
	public AudioClip[] clipsImpactMinor;
	public AudioClip[] clipsBone;
	public AudioClip[] clipsYell;
	public AudioClip[] clipsMinorYell;
	public AudioClip[] clipsOverstep;
	public AudioClip clipJump;
	public AudioClip clipParachute;

	public AudioClip clipSuccess;

	public AudioClip clipIntermediateMiss;

	public AudioSource audioFootstep;
	public AudioSource audioImpact;
	public AudioSource audioAir;
	public AudioSource audioBones;

	/// <summary>
	/// Filled by PausePlayer and written back by ResumePlayer.
	/// </summary>
	public Vector3 savedVelocity;
	public Vector3 savedAngularVelocity;

	/// <summary>
	/// Parameter hash computed once, for the run blend parameter set each physics step.
	/// </summary>
	private int blendHash = Animator.StringToHash("Blend");

	public JumpDefinition jumpDefinition;
	public ParachuteDefinition parachuteDefinition;
	public CharacterDefinition characterDefinition;

	public GameEngineAnimatedCharacter animatedCharacter;

	public TutorialText activeTutorialText;

	/// <summary>
	/// Set by DoOverstep so the overstep sequence starts only once; Reset does not change it.
	/// </summary>
	public bool triggeredOverstep;

	public float jumpOffSpeed;
	public float flyingHeight;
	public float highestSpeed;
	public float landingSpeed;
	private float jumpOffHeight;
	private GameObject flag;
	private TrailRenderer trailLeft;
	private TrailRenderer trailRight;
	public HUD hud;
	public GameObject capePrefab;
	public Transform capeAnchor;
	public AnimationClip[] parachutingAnimations;
	public GameObject particlePuff;
	public GameObject particlePuffSmall;
	public AudioClip audioClipSuccess;

	/// <summary>
	/// While waiting, waitingToShowSummaryTime counts up and the next action press after 0.5
	/// seconds opens the summary.
	/// </summary>
	private bool waitingToShowSummary;
	private float waitingToShowSummaryTime;

	/// <summary>
	/// When set, CanPerform returns false so no action press advances the state; Awake sets it for
	/// the tutorial mode.
	/// </summary>
	public bool inputLocked;
	public bool playerPaused;

	/// <summary>
	/// Stores the offset between the calculated camera position and the main camera, plus its
	/// rotation and field of view; needs cameraCalculator, so it runs last in Awake.
	/// </summary>
	private void SetupCameraDefinition()
	{
		CameraDefinition cameraDefinition = GetComponent<CameraDefinition>();
		cameraDefinition.camera = Camera.main;
		cameraDefinition.distance = GetCameraPosition() - Camera.main.transform.position;
		cameraDefinition.rotation = Camera.main.transform.rotation;
		cameraDefinition.fov = Camera.main.fieldOfView;
	}

	/// <summary>
	/// Order matters: body, drag, constraints and air volume are read before Reset uses them, the
	/// character is applied before the trails that hang on its bones, and the parachute is created
	/// last.
	/// </summary>
	private void Awake()
	{
		Global.player = this;
		animator = GetComponent<Animator>();
		body = GetComponent<Rigidbody>();
		hud = Global.global.hud;

		cameraCalculator = new CameraPositionCalculator();
		initialAirVolume = audioAir.volume;
		initialDrag = body.drag;
		initialConstraints = body.constraints;
		platformManager = FindObjectOfType<PlatformManager>();
		// Starts with the current facing as both current and target yaw, so no turn happens at
		// start.
		lookRotation = destinationLookRotation = (IsFacingLeft() ? lookDirectionLeft : lookDirectionRight);
		// Passing true also clears the landing result and computes the wind force.
		Reset(true);
		jumpDefinition = GameEngineSingleton<PlayerProfile>.Instance.GetLastActiveJumpDefinition();
		parachuteDefinition = GameEngineSingleton<PlayerProfile>.Instance.GetLastActiveParachuteDefinition();
		characterDefinition = GameEngineSingleton<PlayerProfile>.Instance.GetLastActiveCharacterDefinition();
		// A level that forces a character also replaces the parachute with the level's forced one.
		if (GameEngineSingleton<PlayerProfile>.Instance.selectedLevelDefinition.characterDefinitionForced != null)
		{
			characterDefinition = GameEngineSingleton<PlayerProfile>.Instance.selectedLevelDefinition.characterDefinitionForced;
			parachuteDefinition = GameEngineSingleton<PlayerProfile>.Instance.selectedLevelDefinition.parachuteDefinitionForced;
		}
        ApplyCharacterDefinition();
		ApplyJumpDefinition();
		ApplyParachuteDefinition();
		blopShadow = Global.global.blopShadow;
		// In the tutorial the configuration controls are hidden and input starts locked.
		if (GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition != null && GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition.gameMode == GameMode.Tutorial)
		{
			Global.global.hud.ShowConfigurationControls(false);
			inputLocked = true;
		}
		// Random.Range with integers excludes the upper bound, so the idle type is 0, 1 or 2.
		animator.SetInteger("IdleType", Random.Range(0, kCountIdleAnimations));

		SetupCameraDefinition();
    }

	/// <summary>
	/// The opening cinematic flag is cleared after use, so it plays only while the profile flag is
	/// set.
	/// </summary>
	private void Start()
	{
		hud.PlayCinematicOpening(GameEngineSingleton<PlayerProfile>.Instance.showCinematicCameraOpening);
		GameEngineSingleton<PlayerProfile>.Instance.showCinematicCameraOpening = false;
		FindNextIntermediatePlatform();
		platformManager.nextPlatform.Activate(true);
		animator.SetTrigger("Idle");
	}

	private void FindNextIntermediatePlatform()
	{
		nextIntermediatePlatformY = platformManager.GetLowerUntouchedIntermediatePlatformY(transform.position.y);
	}

	private void CalculateWindForce()
	{
		// For example a level wind speed of 3 gives a force of 30 along x.
		windForce.x = GameEngineSingleton<PlayerProfile>.Instance.selectedLevelDefinition.windSpeed * 10f;
	}

	public void ApplyJumpDefinition()
	{
		// End time of the rotation curve, taken from its last key; the curve must have at least
		// one key.
		rotationCurveEndTime = jumpDefinition.rotationCurve.keys[jumpDefinition.rotationCurve.length - 1].time;
	}

	/// <summary>
	/// Replaces the animated character with one from the current definition, placed at the pivot
	/// plus (-0.9 + rotationOffsetY) in y; for an offset of 0.4 that is -0.5. The collider object
	/// is moved by the same offsets, trails are rebuilt on the new bones, and the cape is created
	/// or removed to match hasCape.
	/// </summary>
	public void ApplyCharacterDefinition()
	{
		if (animatedCharacter != null)
		{
			Destroy(animatedCharacter.gameObject);
		}
		helperVector.x = 0f;
		helperVector.y = -kDefaultFlipCenter + characterDefinition.rotationOffsetY;
		helperVector.z = 0f;
        animatedCharacter = characterDefinition.prefabAnimatedCharacter.InstantiateCharacter(transform, null, transform.position + helperVector, transform.rotation, animator);
		animatedCharacter.EnableAnimation();
		if (characterDefinition.rotationOffsetY != 0f)
		{
			helperVector.y = characterDefinition.rotationOffsetY;
			colliderObject.transform.localPosition = helperVector;
		}
		// Moves the collider object down by positionffsetY in world space.
		if (characterDefinition.positionffsetY != 0f)
		{
			helperVector = colliderObject.transform.position;
			helperVector.y -= characterDefinition.positionffsetY;
			colliderObject.transform.position = helperVector;
		}
		CreateTrails();
		// Trails stay hidden until Jump enables them.
		EnableTrails(false);
		if (characterDefinition.hasCape)
		{
			if (cape == null)
			{
				cape = Instantiate(capePrefab, capeAnchor.transform, false);
			}
		}
		else if (cape != null)
		{
			Destroy(cape);
			cape = null;
		}
	}

	public bool HasLanded()
	{
		return finalLandingResult != LandingResult.None;
	}

	/// <summary>
	/// Destroys any earlier trails first, then hangs one new trail on the head and one on the
	/// pelvis of the current character.
	/// </summary>
	private void CreateTrails()
	{
		if (trailLeft != null)
		{
			Destroy(trailLeft.gameObject);
		}
		if (trailRight != null)
		{
			Destroy(trailRight.gameObject);
		}
		trailLeft = Instantiate(prefabTrail, Vector3.zero, Quaternion.identity).GetComponent<TrailRenderer>();
		trailRight = Instantiate(prefabTrail, Vector3.zero, Quaternion.identity).GetComponent<TrailRenderer>();
		trailLeft.transform.SetParent(animatedCharacter.bodyHead.transform, false);
		trailRight.transform.SetParent(animatedCharacter.bodyPelvis.transform, false);
	}

	private void Turn()
	{
		// Mirrors the remaining degrees about 180; 30 becomes 150.
		turnDegreesRemain = 180f - turnDegreesRemain;
	}

	/// <summary>
	/// Gives every ragdoll part the pre-crash velocity with its vertical part scaled by 1 at a
	/// vertical speed of 30 or less down to 0.75 at 70 or more. Oversteps and suicides use it as
	/// is; other crashes multiply each part by its own random 0.95 to 1.75, so parts spread apart.
	/// The result is scaled per axis by factor, and each part gets a random spin of up to 5 around
	/// z.
	/// </summary>
	private void ApplyCrashForce(Vector3 factor)
	{
        foreach (Rigidbody rigidbody in animatedCharacter.GetComponent<GameEngineAnimatedCharacter>().ragdollBodyParts)
		{
			Vector3 crashVelocity = speedBeforeCollision;
			float verticalFactor = GameEngineMath.ScaleValueInvertedWithSourceClamped(Mathf.Abs(speedBeforeCollision.y), 30f, 70f, 1f, 0.75f);
			crashVelocity.y *= verticalFactor;
			if (hasOverstepped || didSuicide)
			{
				rigidbody.velocity = Vector3.Scale(crashVelocity, factor);
			}
			else
			{
				rigidbody.velocity = Vector3.Scale(crashVelocity * Random.Range(0.95f, 1.75f), factor);
			}
			helperVector.x = 0f;
			helperVector.y = 0f;
			helperVector.z = Random.Range(-5f, 5f);
			rigidbody.angularVelocity = helperVector;
		}
	}

	public bool IsAirborne()
	{
		return state == PlayerState.Fly || state == PlayerState.Parachute;
	}

	public Vector3 GetCameraPosition()
	{
		return cameraCalculator.GetCameraPosition();
	}

	/// <summary>
	/// Plays the miss sound once, only before a crash or overstep, when the player is more than 1
	/// unit below the platform height.
	/// </summary>
	private void CheckIntermediateMiss()
	{
		if (!hasMissedIntermediate && !hasCollided && !hasOverstepped && nextIntermediatePlatformY != -1f && transform.position.y < nextIntermediatePlatformY - 1f)
		{
			GameEngineSingleton<GameEngineAudio>.Instance.PlayOneShot(clipIntermediateMiss, false);
			hasMissedIntermediate = true;
		}
	}

	/// <summary>
	/// DoMovements runs first and may turn the player into a ragdoll through CheckBelowFloor; the
	/// rest only touches the body behind hasCollided or state checks.
	/// </summary>
	private void FixedUpdate()
	{
		if (playerPaused)
		{
			return;
		}
		DoMovements();
		ApplyRotationCurve();
		ApplyFlyRotation();
		CheckIntermediateMiss();
        if (!hasCollided && IsAirborne())
		{
			speedBeforeCollision = body.velocity;
		}
		switch (state)
		{
			case PlayerState.Idle:
				// After a failed landing, the still-upright player who starts falling faster than
				// 1 unit per second becomes a ragdoll.
				if (finalLandingResult == LandingResult.Fail && !hasCollided)
				{
					if (body.velocity.y < -1f)
					{
						ToRagdoll();
					}
				}
				break;
			case PlayerState.Fly:
				CheckSpeedLimiter();
				if (!hasCollided)
				{
					highestSpeed = Mathf.Max(highestSpeed, body.velocity.magnitude);
				}
				// The contracted collider from Jump is swapped back once the countdown crosses
				// zero.
				if (timeBeforeColliderExtract > 0f)
				{
					timeBeforeColliderExtract -= Time.deltaTime;
					if (timeBeforeColliderExtract <= 0f)
					{
						ContractCollider(false);
					}
				}
				break;
			case PlayerState.Parachute:
				// After a crash the parachute no longer brakes, and landingSpeed keeps the last
				// value from before.
				if (!hasCollided && parachute != null)
				{
					parachute.ApplyBrake(body);
					ApplyWind();
					landingSpeed = body.velocity.magnitude;
				}
				timeSinceParachuteOpened += Time.deltaTime;
				break;
			case PlayerState.Landed:
				// About one chance in 300 per physics step, at least 4 seconds after the last
				// change, a landed player plays a new success or frustration animation; perfect
				// landings keep their animation, and only a looping current state is interrupted.
				if (landingAccuracy != 100f && timeSinceIdleChange > 4f && Random.Range(0, 300) == 1 && animator.GetCurrentAnimatorStateInfo(0).loop)
				{
					switch (finalLandingResult)
					{
						case LandingResult.Success:
							TriggerSuccessAnimation(false);
							break;
						case LandingResult.Fail:
							TriggerFailAnimation();
							break;
					}
					timeSinceIdleChange = 0f;
				}
				break;
		}
	}

	private void CheckSpeedLimiter()
	{
		if (body.velocity.y < maxVelocityY)
		{
			// Scales the whole velocity so its vertical part equals maxVelocityY, e.g. -60 against
			// a cap of -45 gives overspeedRatio 1.333 and a new y of -45. The x part shrinks by the same
			// ratio.
			float overspeedRatio = body.velocity.y / maxVelocityY;
			body.velocity /= overspeedRatio;
			// While the cap is exceeded it grows more negative by 2.85 per second, so 2 seconds
			// over the cap move it from -45 to -50.7.
			maxVelocityY -= Time.deltaTime * 2.85f;
		}
	}

	private void TriggerSuccessAnimation(bool dance = false)
	{
		// Type 4 lies outside the random range 0 to 3, so the dance is only reached through a
		// perfect landing.
		if (dance)
		{
			animator.SetInteger("SuccessType", 4);
		}
		else
		{
			animator.SetInteger("SuccessType", Random.Range(0, kCountWinAnimations));
		}
		animator.SetTrigger("Success");
	}

	private void TriggerFailAnimation()
	{
		animator.SetInteger("FrustrationType", Random.Range(0, kCountFrustrationAnimations));
		animator.SetTrigger("Frustration");
	}

	private void DeactivateParachute()
	{
		parachute.gameObject.SetActive(false);
	}

	private void ApplyWind()
	{
		body.AddForce(windForce);
	}

	/// <summary>
	/// Turning runs before input so a facing change from an action press starts on the next frame.
	/// </summary>
	private void Update()
	{
		HandleTurn();
		HandleInput();
		UpdateAudioAir();
		UpdateParachute();
		UpdateParameters();
		UpdateSummary();
		UpdateTrails();
	}

	/// <summary>
	/// Trail width follows the vertical speed: 0.1 at rest, rising to 0.65 at a vertical speed of
	/// 10 or more.
	/// </summary>
	private void UpdateTrails()
	{
        if (hasJumped && !hasCollided && body != null && allowUpdateTrails)
		{
            float trailSize = GameEngineMath.ScaleValueWithSourceClamped(Mathf.Abs(body.velocity.y), 0f, 10f, 0.1f, 0.65f);
            trailLeft.startWidth = trailSize;
            trailRight.startWidth = trailSize;
		}
	}

	/// <summary>
	/// Runs while the parachute object is active, and deactivates it once it has finished closing.
	/// </summary>
	private void UpdateParachute()
	{
		if (parachute.isActiveAndEnabled)
		{
			parachute.UpdateCloth(windForce);
			if (parachute.finishedClosing)
			{
				DeactivateParachute();
			}
		}
	}

	private void UpdateParameters()
	{
		// Jump resets this timer; it drives the fading lift in DoMovements.
		if (hasJumped)
		{
			timeSinceJumpOff += Time.deltaTime;
		}
		// Sound timers only run after a crash or overstep; the sound methods reset them to
		// throttle repeats.
		if (state == PlayerState.Collided || state == PlayerState.Overstep)
		{
			timeSinceCollisionSound += Time.deltaTime;
			timeSinceYellSound += Time.deltaTime;
			timeSinceBoneSound += Time.deltaTime;
		}
		timeSinceLastCollision += Time.deltaTime;
        if (finalLandingResult != LandingResult.None)
        {
			timeSinceIdleChange += Time.deltaTime;
		}
	}

	/// <summary>
	/// Rotates at 550 degrees per second toward the target and clamps the last step so lookRotation
	/// lands exactly on ±90; a full turn from 90 to -90 takes about 0.33 seconds.
	/// </summary>
	private void HandleTurn()
	{
		if (lookRotation != destinationLookRotation)
		{
			if (destinationLookRotation == lookDirectionLeft)
			{
				float step = -kTurnSpeed * Time.deltaTime;
				float remaining = destinationLookRotation - lookRotation;
				if (step < remaining)
				{
					step = remaining;
				}
				transform.Rotate(Vector3.up, step);
				lookRotation += step;
			}
			else if (destinationLookRotation == lookDirectionRight)
			{
				float step = kTurnSpeed * Time.deltaTime;
				float remaining = destinationLookRotation - lookRotation;
				if (step > remaining)
				{
					step = remaining;
				}
				transform.Rotate(Vector3.up, step);
				lookRotation += step;
			}
		}
	}

	/// <summary>
	/// Restores the extended collider unless the jump keeps it contracted, then plays the stretch
	/// animation if one exists and has not run, otherwise the fly animation.
	/// </summary>
	private void TriggerExitJump()
	{
		if (jumpDefinition.contraction != JumpContraction.Always)
		{
			ContractCollider(false);
		}
		if (jumpDefinition.animationStateStretch != null && !hasStretched)
		{
			animator.CrossFade(jumpDefinition.animationStateStretch.name, jumpDefinition.animationStateStretchTransitionTime, 0);
		}
		else
		{
			animator.CrossFade(jumpDefinition.animationStateFly.name, jumpDefinition.animationStateFlyTransitionTime);
		}
	}

	/// <summary>
	/// After the jump curve ends, while falling faster than at its end, the pitch is scaled from
	/// the last curve pitch to maxFlightRotation as the vertical speed grows from the end speed to
	/// maxFlightRotationSpeedY.
	/// </summary>
	private void ApplyFlyRotation()
	{
		if (!hasCollided && endedCurveApply && jumpDefinition.modifyFlightRotation && state != PlayerState.Parachute && body.velocity.y < rotationCurveEndSpeedY)
		{
			float x = GameEngineMath.ScaleValueWithSourceClamped(Mathf.Abs(body.velocity.y), Mathf.Abs(rotationCurveEndSpeedY), Mathf.Abs(jumpDefinition.maxFlightRotationSpeedY), rotationCurveEndRotation, jumpDefinition.maxFlightRotation);
			helperVector.x = x;
			helperVector.y = lookRotation;
			helperVector.z = 0f;
			transform.rotation = Quaternion.Euler(helperVector);
		}
	}

	public void ApplyParachuteDefinition()
	{
		InstantiateParachute();
	}

    /// <summary>
    /// Enables exactly one of the two collision colliders and only switches when the requested
    /// state differs; extending also cancels the countdown. The flag always takes the requested
    /// value.
    /// </summary>
    private void ContractCollider(bool contract)
    {
		if (contract && !hasContractedCollider)
        {
			collisionColliderExtracted.enabled = false;
			collisionColliderContracted.enabled = true;
		} else if (!contract && hasContractedCollider)
        {
			collisionColliderExtracted.enabled = true;
			collisionColliderContracted.enabled = false;
			timeBeforeColliderExtract = -1;
		}
		hasContractedCollider = contract;
	}

	/// <summary>
	/// Only during flight before a crash: advances the curve time each physics step and applies the
	/// curve's pitch with the current yaw.
	/// </summary>
	private void ApplyRotationCurve()
	{
		if (!endedCurveApply && hasJumped && !hasCollided && state == PlayerState.Fly)
		{
			rotationCurveTime += Time.deltaTime;
			if (rotationCurveEndTime > rotationCurveTime && !endedCurveApply)
			{
				float curveRotation = jumpDefinition.rotationCurve.Evaluate(rotationCurveTime);
				// These last values are what ApplyFlyRotation starts from after the curve ends.
				rotationCurveEndRotation = curveRotation;
				rotationCurveEndSpeedY = body.velocity.y;
				helperVector.x = curveRotation;
				helperVector.y = lookRotation;
				helperVector.z = 0f;
				transform.rotation = Quaternion.Euler(helperVector);
				// The stretch starts stretchStartTime seconds before the curve ends; if it did not
				// start by the end, the end branch plays it.
				if (!hasStretched && jumpDefinition.animationStateStretch != null && rotationCurveTime > rotationCurveEndTime - jumpDefinition.stretchStartTime)
				{
					TriggerExitJump();
					hasStretched = true;
				}
			}
			else
			{
				endedCurveApply = true;
				state = PlayerState.Fly;
				if (jumpDefinition.animationStateStretch != null && !hasStretched)
				{
					Stretch();
				}
			}
		}
	}

	private void Stretch()
	{
		animator.CrossFade(jumpDefinition.animationStateStretch.name, jumpDefinition.animationStateStretchTransitionTime, 0);
        if (jumpDefinition.contraction != JumpContraction.Always) {
			ContractCollider(false);
		}
		hasStretched = true;
	}

	/// <summary>
	/// Plays alternating left and right footstep clips on each call, but only on the ground before
	/// a jump, crash or overstep.
	/// </summary>
	public void FootDown()
	{
		if (!hasCollided && !hasOverstepped && !hasJumped)
		{
			if (playFootLeft)
			{
				audioFootstep.PlayOneShot(clipsFootLeft[Random.Range(0, clipsFootLeft.Length)]);
			}
			else
			{
				audioFootstep.PlayOneShot(clipsFootRight[Random.Range(0, clipsFootRight.Length)]);
			}
			playFootLeft = !playFootLeft;
		}
	}

	/// <summary>
	/// Blocks actions when input is locked, after a crash, or once a final landing result exists.
	/// </summary>
	private bool CanPerform()
	{
		if (inputLocked)
		{
			return false;
		}
		return !hasCollided && finalLandingResult == LandingResult.None;
	}

	/// <summary>
	/// Accepts the engine's action button, a new first touch not over UI, or a left mouse press not
	/// over UI; while any touch exists the mouse is not checked.
	/// </summary>
	private bool IsInputActionPerformed()
	{
        if (GameEngineSingleton<GameEngineInput>.Instance.GetButtonDown(Defs.GameEngineInputActionID.Action, 0))
        {
            return true;
        }
        if (Input.touchCount > 0)
        {
            if (Input.touches[0].phase == TouchPhase.Began)
            {
                if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    return true;
                }
            }
            return false;
        }
        if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
        {
            return true;
        }

        return false;
	}

	/// <summary>
	/// Velocities are saved before the body is frozen and zeroed; the time scale is global and
	/// affects everything using scaled time.
	/// </summary>
	public void PausePlayer()
	{
		playerPaused = true;
		Time.timeScale = 0f;
		savedVelocity = body.velocity;
		savedAngularVelocity = body.angularVelocity;
		body.useGravity = false;
		body.Sleep();
		body.isKinematic = true;
		body.velocity = Vector3.zero;
		body.angularVelocity = Vector3.zero;
	}

	/// <summary>
	/// Restores the state saved by PausePlayer, so it must follow a pause.
	/// </summary>
	public void ResumePlayer()
	{
		playerPaused = false;
		Time.timeScale = 1f;
		body.isKinematic = false;
		body.velocity = savedVelocity;
		body.angularVelocity = savedAngularVelocity;
		body.useGravity = true;
		body.WakeUp();
	}

	/// <summary>
	/// Priority order: an open summary, then the opening cinematic, then gameplay. Presses within
	/// 0.5 seconds after ShowSummary are ignored. In gameplay each press moves the state one step:
	/// Idle to WalkBack, WalkBack to Run, Run to Fly by jumping, Fly to Parachute, and Parachute to
	/// a suicide.
	/// </summary>
	private void HandleInput()
	{
		if (waitingToShowSummary && IsInputActionPerformed())
		{
			if (waitingToShowSummaryTime > 0.5f)
			{
				ShowSummaryNow();
			}
		} else if (hud.cinematicOpeningPlaying && IsInputActionPerformed())
        {
			hud.AbortCinematicOpening();
		} else if (hud.gameReady)
		{
			if (CanPerform() && IsInputActionPerformed())
			{
				if (activeTutorialText != null)
				{
					activeTutorialText.PlayerInput();
				}
				switch (state)
				{
					case PlayerState.Idle:
						Global.global.hud.ShowConfigurationControls(false);
						// Ground movement keeps the player on this z.
						initialPositionZ = transform.position.z;
						WalkBack();
						break;
					case PlayerState.WalkBack:
						Run();
						break;
					case PlayerState.Run:
						Jump();
						break;
					case PlayerState.Fly:
						OpenParachute();
						break;
					case PlayerState.Parachute:
						CommitSuicide();
						break;
				}
			}
		}
	}

	/// <summary>
	/// The new parachute is a child of the player and stays inactive until OpenParachute.
	/// </summary>
	private void InstantiateParachute()
	{
		if (parachute != null)
		{
			Destroy(parachute.gameObject);
		}
		GameObject parachuteObject = Instantiate(parachuteDefinition.parachutePrefab, transform);
		parachute = parachuteObject.GetComponent<Parachute>();
		parachuteObject.SetActive(false);
	}

	/// <summary>
	/// Slows the fall on opening: x is multiplied by 0.8, and y by 0.8 at a vertical speed of 25 or
	/// less down to 0.7 at 60 or more, so -20 becomes -16. The brake factor for the first 0.1
	/// seconds is chosen over the same range, from 1 to 0.9975.
	/// </summary>
	private void OpenParachute()
	{
		DeactivateParachute();
		timeSinceParachuteOpened = 0f;
		state = PlayerState.Parachute;
		transform.rotation = Quaternion.Euler(0f, lookRotation, 0f);
		audioFootstep.PlayOneShot(clipParachute);
		audioAir.Stop();
		Vector3 velocity = body.velocity;
		velocity.x *= 0.8f;
		float verticalFactor = GameEngineMath.ScaleValueInvertedWithSourceClamped(Mathf.Abs(velocity.y), 25f, 60f, 0.8f, 0.7f);
		parachuteBrakeFactor = GameEngineMath.ScaleValueInvertedWithSourceClamped(Mathf.Abs(velocity.y), 25f, 60f, 1f, 0.9975f);
		velocity.y *= verticalFactor;
		body.velocity = velocity;
		body.drag = 1f;
		body.angularVelocity = Vector3.zero;
		parachute.gameObject.SetActive(true);
		// The parachute's yaw is set opposite to the player's facing.
		if (IsFacingLeft())
		{
			parachute.transform.rotation = Quaternion.Euler(0f, lookDirectionRight, 0f);
		}
		else
		{
			parachute.transform.rotation = Quaternion.Euler(0f, lookDirectionLeft, 0f);
		}
		// Clears the cloth's pending transform motion so the jump to the new pose is not simulated
		// as movement.
		parachute.GetComponent<Cloth>().ClearTransformMotion();
		parachute.parachuteDefinition = parachuteDefinition;
		endedCurveApply = true;
		ContractCollider(false);
		parachute.Open();
		animator.Play(parachutingAnimations[Random.Range(0, parachutingAnimations.Length)].name);
		EnableTrails(false);
	}

	/// <summary>
	/// Reset(false) is used after platform landings and keeps the landing result, last platform,
	/// action flag and accuracy; Reset(true) also clears those and recomputes the wind.
	/// </summary>
	private void Reset(bool restart)
	{
		// Rotation is frozen for ground movement; Jump removes all constraints.
		body.constraints = RigidbodyConstraints.FreezeRotation;
		body.drag = initialDrag;
		hasJumped = false;
		endedCurveApply = false;
		hasStretched = false;
		timeSinceCollisionSound = 0f;
		timeSinceBoneSound = 0f;
		maxVelocityY = -45f;
		timeSinceParachuteOpened = 0f;
		timeSinceLastCollision = 0f;
		lastPositionsRecorded = 0;
		// Only the first slot is cleared; with the count at zero the other slots are overwritten
		// before they are read.
		lastRunPositions[0] = Vector3.zero;
		audioAir.Stop();
		if (parachute != null)
		{
			parachute.Reset();
		}
		rotationCurveTime = 0f;
		overstepCollider.enabled = true;
		ContractCollider(false);
		if (restart)
		{
			lastPlatform = null;
			finalLandingResult = LandingResult.None;
			anyActionPerformed = false;
			hasCollided = false;
			landingAccuracy = 0f;
			hasOverstepped = false;
			CalculateWindForce();
		}
		lastWalkPositionX = transform.position.x;
		timeNoPositionChangeOnWalk = 0f;
	}

	private bool IsFacingLeft()
	{
		return gameObject.transform.forward.x < 0f;
	}

	/// <summary>
	/// Every 0.4 seconds compares the x moved since the last check with 0.35; less than that counts
	/// as stuck and sets the vertical velocity to 2. Walking at 2.15 moves 0.86 in 0.4 seconds and
	/// is not stuck. Run sets the timer to -1, delaying its first check to 1.4 seconds.
	/// </summary>
	private bool CheckStuck()
	{
		timeNoPositionChangeOnWalk += Time.deltaTime;
		bool result = false;
		if (timeNoPositionChangeOnWalk > kStuckCheckTime)
		{
			result = (Mathf.Abs(lastWalkPositionX - transform.position.x) < kMaxStepHeight);
			if (result)
			{
				Vector3 velocity = body.velocity;
				velocity.y = 2f;
				body.velocity = velocity;
			}
			else
			{
				lastWalkPositionX = transform.position.x;
			}
			timeNoPositionChangeOnWalk = 0f;
		}
		return result;
	}

	private void WalkBack()
	{
		// On the first action the extended collider gets the frictionless material, which stays
		// for the rest of the attempt.
		if (!anyActionPerformed)
		{
			collisionColliderExtracted.material = materialNoFriction;
			anyActionPerformed = true;
		}
		timeNoPositionChangeOnWalk = 0f;
		cameraCalculator.CheckBounds();
		animator.SetTrigger("Walk");
		state = PlayerState.WalkBack;
		// Walks away from the current facing, or by the last platform's direction; the runSpeed
		// setter then turns the character, so facing right gives -2.15 and a turn to the left.
		if (lastPlatform == null)
		{
			runSpeed = (IsFacingLeft() ? walkSpeed : (-walkSpeed));
		}
		else
		{
			runSpeed = (lastPlatform.direction == PlatformDirection.Left ? walkSpeed : (-walkSpeed));
		}
		animator.speed = animatorSpeedWalkStart;
		audioFootstep.pitch = 1f;
		EnableTrails(false);
	}

	/// <summary>
	/// A fresh run uses the start speed with a sign that turns the character back from the
	/// walk-back direction. A continued run after an intermediate landing either keeps the body's
	/// horizontal speed as a positive value, or uses the start speed signed by the platform
	/// direction.
	/// </summary>
	private void Run(bool continuedRun = false)
	{
		animator.speed = runAnimationStartSpeed;
		hasRun = true;
		timeNoPositionChangeOnWalk = -1f;
		state = PlayerState.Run;
		if (continuedRun)
		{
			animator.SetTrigger("ContinueRun");
			if (lastPlatform.skipWalkBack && ((IsFacingLeft() && body.velocity.x < 0f) || (!IsFacingLeft() && body.velocity.x > 0f)))
			{
				runSpeed = (IsFacingLeft() ? (-body.velocity.x) : body.velocity.x);
			}
			else
			{
				runSpeed = (lastPlatform.direction == PlatformDirection.Left ? (-runStartSpeed) : runStartSpeed);
			}
		}
		else
		{
			animator.SetTrigger("Run");
			runSpeed = (IsFacingLeft() ? runStartSpeed : (-runStartSpeed));
		}
		// Marks where this run started on the last platform.
		PositionFlag();
	}

    /// <summary>
    /// Casts down from 3 units above the player at z offsets 0.4, 0.2 and 0.1 until one hits; the
    /// ray length reaches 0.5 below the model's local y, so a local y of -0.9 gives 4.4. Without a
    /// hit the flag goes to the bottom center of the enabled collider, moved back 0.1 in z.
    /// </summary>
    private void PositionFlag()
    {
        float rayLength = kFlagRayCastOffsetY - animatedCharacter.transform.localPosition.y + 0.5f;
        helperVector.x = 0f;
        helperVector.y = kFlagRayCastOffsetY;
        helperVector.z = kFlagRayCastOffsetZ1;
        RaycastHit hitInfo;
        Physics.Raycast(transform.position + helperVector, Vector3.down, out hitInfo, rayLength, flagRaycastMask, QueryTriggerInteraction.Ignore);
        if (hitInfo.transform == null)
        {
            helperVector.z = kFlagRayCastOffsetZ2;
            Physics.Raycast(transform.position + helperVector, Vector3.down, out hitInfo, rayLength, flagRaycastMask, QueryTriggerInteraction.Ignore);
        }
		if (hitInfo.transform == null)
        {
            helperVector.z = kFlagRayCastOffsetZ3;
            Physics.Raycast(transform.position + helperVector, Vector3.down, out hitInfo, rayLength, flagRaycastMask, QueryTriggerInteraction.Ignore);
        }
        Vector3 flagPosition = Vector3.zero;
        if (hitInfo.transform == null)
        {
            Collider collider = (collisionColliderExtracted.enabled ? collisionColliderExtracted : collisionColliderContracted);
            flagPosition = collider.bounds.center;
            flagPosition.y -= collider.bounds.extents.y;
            flagPosition.z -= kFlagRayCastOffsetZ3;
        }
        else
        {
            flagPosition = hitInfo.point;
		}
        platformManager.SetLastFlagPositionForPlatform(lastPlatform, flagPosition);
	}

	/// <summary>
	/// Smooths the pitch by keeping 80% of the old value; old 1 and target 2 give 1.2. The target
	/// is 0.8 at rest up to 2.75 at 65. After a crash the pelvis velocity is used, the volume floor
	/// is 0 and the top is 80% of the initial volume.
	/// </summary>
	private void UpdateAudioAir()
	{
		if (hasJumped || hasOverstepped)
		{
			if (audioAir.isPlaying)
			{
				float pitch = audioAir.pitch;
				float verticalSpeed = Mathf.Abs(!hasCollided ? body.velocity.y : animatedCharacter.bodyPelvis.velocity.y);
				float targetPitch = GameEngineMath.ScaleValueWithSourceClamped(verticalSpeed, 0f, 65f, 0.8f, 2.75f);
				float newPitch = pitch * 0.8f + targetPitch * 0.2f;
				audioAir.volume = GameEngineMath.ScaleValueWithSourceClamped(verticalSpeed, 0f, 10f, !hasCollided ? 0.075f : 0f, !hasCollided ? initialAirVolume : (initialAirVolume * 0.8f));
				audioAir.pitch = newPitch;
			}
		}
	}

	/// <summary>
	/// Needs at least two records, else returns 1. Before the buffer fills the oldest position is
	/// slot 0; afterwards it is the slot after the newest, so a count of 20 gives newest 4 and
	/// oldest 5. The angle between them is mapped to a factor of 0.4 to 1, with different ranges
	/// for each facing.
	/// </summary>
	private float GetSlopeAngleFactor()
	{
		float result = 1f;
		if (lastPositionsRecorded >= 2)
		{
			int newestIndex = (lastPositionsRecorded - 1) % kLastPositionCount;
			Vector3 newestPosition = lastRunPositions[newestIndex];
			int oldestIndex = 0;
			if (lastPositionsRecorded >= kLastPositionCount)
			{
				oldestIndex = newestIndex + 1;
				if (oldestIndex >= kLastPositionCount)
				{
					oldestIndex -= kLastPositionCount;
				}
			}
			Vector3 oldestPosition = lastRunPositions[oldestIndex];
			float slopeAngle = Mathf.Abs(GameEngineMath.AngleFromToD(oldestPosition, newestPosition));
			if (IsFacingLeft())
			{
				result = GameEngineMath.ScaleValueWithSourceClamped(slopeAngle, 90f, 180f, 0.4f, 1f);
			}
			else
			{
				result = GameEngineMath.ScaleValueInvertedWithSourceClamped(slopeAngle, 0f, 90f, 1f, 0.4f);
			}
		}
		return result;
	}

	/// <summary>
	/// Overstepped players cannot jump. The velocity is x = runSpeed × slope factor × 0.925 to
	/// 0.95175 and y = jumpSpeedY × 0.3 to 1.15, both scaled by the run speed; at 34 the y factor
	/// is 1.15.
	/// </summary>
	private void Jump()
	{
		if (!hasOverstepped)
		{
			state = PlayerState.Fly;
			overstepCollider.enabled = false;
			ContractCollider(true);
			// Only the default contraction starts a 1-second countdown to restore the extended
			// collider.
			timeBeforeColliderExtract = jumpDefinition.contraction == JumpContraction.Default ? 1 : -1;
			animator.CrossFade(jumpDefinition.animationStateJump.name, jumpDefinition.animationStateJumpTransitionTime);
			Rigidbody rigidbody = GetComponent<Rigidbody>();

			float jumpSpeedYFactor = GameEngineMath.ScaleValueWithSourceClamped(Mathf.Abs(runSpeed), 0f, kMaxRunSpeed, 0.3f, 1.15f);
			flightUpForceAtJumpOff = GameEngineMath.ScaleValueWithSourceClamped(Mathf.Abs(runSpeed), 0f, kMaxRunSpeed, 1.5f, 1.8f);
			float slopeAngleFactor = GetSlopeAngleFactor();
			float horizontalFactor = GameEngineMath.ScaleValueWithSourceClamped(Mathf.Abs(runSpeed), 0f, kMaxRunSpeed, 0.925f, 0.95175f);
			helperVector.x = runSpeed * slopeAngleFactor * horizontalFactor;
			helperVector.y = jumpDefinition.jumpSpeedY * jumpSpeedYFactor;
			helperVector.z = 0f;
			jumpOffSpeed = helperVector.magnitude;
			jumpOffHeight = transform.position.y;
			rigidbody.velocity = helperVector;
			rigidbody.useGravity = true;
			rigidbody.constraints = RigidbodyConstraints.None;
			audioFootstep.volume = 1f;
			audioFootstep.pitch = 1f;
			timeSinceJumpOff = 0f;
			audioFootstep.PlayOneShot(clipJump);
			audioAir.Play();
			hasJumped = true;
			EnableTrails(true);
			// Cleared so only a platform trigger entered during the fall counts as a landing.
			lastPlatform = null;
		}
	}

	/// <summary>
	/// The shadow follows the pivot raised by the character offset, and the ragdoll's hips after a
	/// crash.
	/// </summary>
	private void LateUpdate()
	{
		if (!hasCollided)
		{
			helperVector.x = 0f;
			helperVector.y = characterDefinition.rotationOffsetY;
			helperVector.z = 0f;
			blopShadow.transform.position = transform.position + helperVector;
		}
		else
		{
			blopShadow.transform.position = trHips.transform.position;
		}
	}

	/// <summary>
	/// Ground states move the transform directly by runSpeed times the step time, lock z and zero
	/// the body's x velocity so physics does not add horizontal motion. CheckBelowFloor runs even
	/// after a crash.
	/// </summary>
	private void DoMovements()
	{
		if (!hasCollided)
		{
			bool movesOnGround = false;
			switch (state)
			{
				case PlayerState.WalkBack:
					{
						// Walking speeds up by 0.075 per second until it reaches walkSpeedMax.
						float walkSpeedIncrease = 0.075f * Time.deltaTime;
						if (runSpeed < 0f && runSpeed > -walkSpeedMax)
						{
							runSpeed -= walkSpeedIncrease;
						}
						else if (runSpeed > 0f && runSpeed < walkSpeedMax)
						{
							runSpeed += walkSpeedIncrease;
						}
						animator.speed = GameEngineMath.ScaleValueWithSourceClamped(Mathf.Abs(runSpeed), walkSpeed, walkSpeedMax, animatorSpeedWalkStart, animatorSpeedWalkMax);
						movesOnGround = true;
						break;
					}
				case PlayerState.Run:
					{
						// The added amount grows from 4 at the start speed to 14 at the maximum
						// speed.
						runSpeedIncrease += GameEngineMath.ScaleValueWithSourceClamped(Mathf.Abs(runSpeed), runStartSpeed, kMaxRunSpeed, 4f, 14f);
						runSpeedIncrease *= Time.deltaTime;
						movesOnGround = true;
						if (runSpeed < 0f)
						{
							runSpeed -= runSpeedIncrease;
							if (runSpeed < -kMaxRunSpeed)
							{
								runSpeed = -kMaxRunSpeed;
							}
						}
						else
						{
							runSpeed += runSpeedIncrease;
							if (runSpeed > kMaxRunSpeed)
							{
								runSpeed = kMaxRunSpeed;
							}
						}
						float absRunSpeed = Mathf.Abs(runSpeed);
						animator.SetFloat(blendHash, absRunSpeed);
						if (!hasOverstepped)
						{
							audioFootstep.pitch = GameEngineMath.ScaleValueWithSourceClamped(absRunSpeed, 1f, kMaxRunSpeed, 0.975f, 1.45f);
							animator.speed = GameEngineMath.ScaleValueWithSourceClamped(absRunSpeed, 1f, kMaxRunSpeed, runAnimationStartSpeed, 1.55f);
						}
						break;
					}
				case PlayerState.Fly:
					{
						// Lift starts at flightUpForceAtJumpOff and reaches 0 four seconds after
						// jump-off.
						float lift = GameEngineMath.ScaleValueInvertedWithSourceClamped(timeSinceJumpOff, 0f, 4f, flightUpForceAtJumpOff, 0f);
						helperVector.x = 0f;
						helperVector.y = lift;
						helperVector.z = 0f;
						body.AddForce(helperVector, ForceMode.Acceleration);
						break;
					}
				case PlayerState.Parachute:
					{
						// Horizontal damping per physics step: 0.9875 without wind, none at a wind
						// of 45 or more, multiplied by an opening factor going from 0.9925 to 1
						// over the first 0.25 seconds.
						float windDamping = GameEngineMath.ScaleValueWithSourceClamped(Mathf.Abs(windForce.x), 0f, 45f, 0.9875f, 1f);
						float openingDamping = GameEngineMath.ScaleValueWithSourceClamped(timeSinceParachuteOpened, 0f, 0.25f, 0.9925f, 1f);
						float damping = windDamping * openingDamping;
						if (damping < 1f)
						{
							Vector3 velocity = body.velocity;
							velocity.x *= damping;
							body.velocity = velocity;
						}
						// Only in the first 0.1 seconds and while falling faster than the allowed
						// landing speed.
						if (timeSinceParachuteOpened < 0.1f && body.velocity.y < kMaxAllowedLandingSpeed)
						{
							float brakeFactor = GameEngineMath.ScaleValueWithSourceClamped(timeSinceParachuteOpened, 0f, 0.1f, parachuteBrakeFactor, 1f);
							if (brakeFactor < 1f)
							{
								Vector3 velocity = body.velocity;
								velocity.x *= brakeFactor;
								body.velocity = velocity;
							}
						}
						break;
					}
			}
			if (movesOnGround)
			{
				Vector3 position = transform.position;
				position.x += runSpeed * Time.deltaTime;
				position.z = initialPositionZ;
				transform.position = position;
				Vector3 velocity = body.velocity;
				velocity.x = 0f;
				body.velocity = velocity;
				RecordRunPosition(position);
                CheckStuck();
			}
		}
		CheckBelowFloor();
	}

	/// <summary>
	/// After a jump or overstep, with no collision in the last 0.25 seconds, a height below -0.25
	/// ends the attempt; after a crash the hips give the height. CommitSuicide ignores repeated
	/// calls.
	/// </summary>
	private void CheckBelowFloor()
	{
		if (hasJumped || hasOverstepped)
		{
			if (timeSinceLastCollision > 0.25f)
			{
				float height = !hasCollided ? transform.position.y : trHips.position.y;
				if (height < -0.25f)
				{
					CommitSuicide();
				}
			}
		}
	}

	private void RecordRunPosition(Vector3 pos)
	{
		lastRunPositions[lastPositionsRecorded % kLastPositionCount] = pos;
		lastPositionsRecorded++;
	}

	/// <summary>
	/// Disabling zeroes both trail widths and times; enabling sets a 0.25-second trail time and
	/// lets UpdateTrails set the width.
	/// </summary>
	private void EnableTrails(bool enable)
	{
		if (!enable)
		{
			trailLeft.startWidth = 0f;
			trailRight.startWidth = 0f;
			trailLeft.time = 0f;
			trailRight.time = 0f;
		}
		else
		{
			trailLeft.time = 0.25f;
			trailRight.time = 0.25f;
		}
		allowUpdateTrails = enable;
	}

	private void ToRagdoll()
	{
		ToRagdoll(Vector3.one);
	}

	/// <summary>
	/// Runs once, guarded by hasCollided. The player's own body and colliders are destroyed, and
	/// the character's ragdoll takes over with the saved crash velocity. Every child collider gets
	/// the crash material, a CollisionForwarder and layer 8. The hips reference switches to the
	/// pelvis, and a cape is moved to the head with the head's sphere as its cloth collider.
	/// </summary>
	private void ToRagdoll(Vector3 velocityFactor)
	{
		if (!hasCollided)
		{
			GameEngineAnimatedCharacter ragdollCharacter = animatedCharacter.GetComponent<GameEngineAnimatedCharacter>();
			Destroy(collisionColliderExtracted);
			Destroy(collisionColliderContracted);
			Destroy(body);
			Destroy(overstepCollider);
			ragdollCharacter.EnableRagdoll();
			ApplyCrashForce(velocityFactor);
            foreach (Collider collider in GetComponentsInChildren<Collider>())
            {
                collider.material = collisionMaterial;
                collider.gameObject.AddComponent<CollisionForwarder>();
                collider.gameObject.layer = 8;
            }
			hasCollided = true;
			trHips = animatedCharacter.bodyPelvis.transform;
			if (characterDefinition.hasCape)
			{
				cape.transform.SetParent(animatedCharacter.bodyHead.gameObject.transform);
				Cloth capeCloth = cape.GetComponent<Cloth>();
				capeCloth.sphereColliders = new ClothSphereColliderPair[]
				{
					new ClothSphereColliderPair(animatedCharacter.bodyHead.GetComponent<SphereCollider>())
				};
			}
		}
	}

	/// <summary>
	/// chance is a percentage: Random.Range(1, 101) yields 1 to 100, so 20 plays in one case out of
	/// five.
	/// </summary>
	private void PlayBone(int chance)
	{
		if (Random.Range(1, 101) <= chance)
		{
			audioBones.pitch = Random.Range(0.95f, 1.05f);
			audioBones.PlayOneShot(clipsBone[Random.Range(0, clipsBone.Length)]);
			timeSinceBoneSound = 0f;
		}
	}

	/// <summary>
	/// Uses the same percentage rule as PlayBone, with 100 as a certain yell.
	/// </summary>
	private void PlayYell(AudioClip[] clips, int chance = 100)
	{
		if (Random.Range(1, 101) <= chance)
		{
			audioFootstep.pitch = 1f;
			audioFootstep.PlayOneShot(clips[Random.Range(0, clips.Length)]);
			timeSinceYellSound = 0f;
		}
	}

	private void PlayLanding()
	{
		int clipIndex = Random.Range(0, clipsLanding.Length);
		audioFootstep.pitch = 1f;
		audioFootstep.PlayOneShot(clipsLanding[clipIndex]);
	}

	/// <summary>
	/// Sets volume and a random pitch, then restarts the impact throttle timer.
	/// </summary>
	private void PlayImpact(bool major, float volume = 1f)
	{
		audioImpact.volume = volume;
		audioImpact.pitch = Random.Range(0.925f, 1.075f);
		if (major)
		{
			audioImpact.PlayOneShot(clipsImpactMajor[Random.Range(0, clipsImpactMajor.Length)]);
		}
		else
		{
			audioImpact.PlayOneShot(clipsImpactMinor[Random.Range(0, clipsImpactMinor.Length)]);
		}
		timeSinceCollisionSound = 0f;
	}

	/// <summary>
	/// Only under the parachute: moves it into a new holder at the player's position so it no
	/// longer follows the body, floats the holder up 50 units over 20 seconds, and closes it.
	/// </summary>
	private void UnlinkParachute(float time)
	{
		if (state == PlayerState.Parachute)
		{
			GameObject holder = new GameObject("ParachuteHolder");
			holder.transform.position = transform.position;
			parachute.transform.SetParent(holder.transform, true);
			iTween.MoveBy(holder, iTween.Hash("amount", new Vector3(0f, 50f, 0f), "time", 20f, "easetype", iTween.EaseType.linear));
			parachute.Close(time, 20f);
			audioFootstep.PlayOneShot(clipParachute);
		}
	}

	/// <summary>
	/// Runs once per attempt. The velocity is captured before the body is destroyed, and the
	/// ragdoll factor (0.85, 1, 0) removes z motion and reduces x.
	/// </summary>
	private void CommitSuicide()
	{
		if (!didSuicide)
		{
			UnlinkParachute(2f);
			if (!hasCollided)
			{
				speedBeforeCollision = body.velocity;
			}
			didSuicide = true;
			ToRagdoll(new Vector3(0.85f, 1f, 0f));
			state = PlayerState.Collided;
			PlayYell(clipsOverstep);
			ShowSummary();
		}
	}

	/// <summary>
	/// Crash rewards count only when a game mode is selected and it is not the tutorial. The yell
	/// chance is 10% at no impulse, rising to 90% at an impulse of 2000 or more.
	/// </summary>
	private void Collide(Collision collision)
	{
		if (GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition != null && GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition.gameMode != GameMode.Tutorial)
		{
			GameEngineSingleton<RewardManager>.Instance.AccountForReward(RewardConditionType.Crashes, null);
			float crashSpeed = speedBeforeCollision.magnitude;
			// The speed is converted to km/h; from kHorribleCrashSpeedKmh on, the crash counts as
			// a horrible crash.
			if (crashSpeed * Defs.speedToKmhRatio >= kHorribleCrashSpeedKmh)
			{
				GameEngineSingleton<RewardManager>.Instance.AccountForReward(RewardConditionType.HorribleCrashes, null);
			}
		}
		UnlinkParachute(2f);
		state = PlayerState.Collided;
		int chance = (int)GameEngineMath.ScaleValueWithSourceClamped(collision.impulse.magnitude, 0f, 2000f, 10f, 90f);
		PlayYell(clipsYell, chance);
		ToRagdoll();
		PlayImpact(true, 1f);
		ShowSummary();
		// The audio listener now follows the ragdoll's pelvis.
		audioListener.transform.SetParent(animatedCharacter.bodyPelvis.gameObject.transform);
		Puff(true);
	}

	/// <summary>
	/// A landing counts only with a registered platform and no timeout. Intermediate platforms
	/// continue the run; a missed intermediate fails even on the final platform. Otherwise the
	/// accuracy is 100 within 0.5 of the center, then falls toward 0.1 at half the platform's
	/// extent, with 1 as the floor; for an extent of 10, being 5 or more away gives 1.
	/// </summary>
	private void HandleParachuteLanding()
	{
		PlayLanding();
		if (lastPlatform != null && !hasTimeout)
		{
			platformManager.TouchedPlatform(lastPlatform);
			parachute.Close(0.125f, 0.125f);
			Reset(false);
			SuccessPlatform(lastPlatform);
			if (lastPlatform.isIntermediate)
			{
				SuccessIntermediatePlatform(lastPlatform);
				Run(true);
			}
			else if (hasMissedIntermediate)
			{
				FailPlatform();
			}
			else
			{
				float worldPositionX = lastPlatform.GetWorldPositionX();
				float horizontalExtent = lastPlatform.GetHorizontalExtent();
				float distanceFromCenter = Mathf.Abs(worldPositionX - transform.position.x);
				if (distanceFromCenter <= kLandingAccuracyTolerance)
				{
					landingAccuracy = 100f;
				}
				else
				{
					landingAccuracy = GameEngineMath.ScaleValueInvertedWithSourceClamped(distanceFromCenter, kLandingAccuracyTolerance, horizontalExtent * 0.5f, 100f, 0.1f);
					if (landingAccuracy < 1f)
					{
						landingAccuracy = 1f;
					}
				}
				SuccessFinalPlatform(lastPlatform);
			}
		}
		else
		{
			FailPlatform();
		}
		animator.SetInteger("IdleType", Random.Range(0, kCountIdleAnimations));
	}

	/// <summary>
	/// Stops horizontal motion and removes drag, only while the body still exists.
	/// </summary>
	private void StopBodySidewardMovement()
	{
		if (!hasCollided)
		{
			Vector3 velocity = body.velocity;
			velocity.x = 0f;
			body.velocity = velocity;
			body.drag = 0f;
		}
	}

	private void SuccessPlatform(LandingPlatform platform)
	{
		platform.Landed();
		cntLandings++;
	}

	private void SuccessIntermediatePlatform(LandingPlatform platform)
	{
		StopBodySidewardMovement();
		platformManager.nextPlatform.Activate(true);
		lastWalkPositionX = transform.position.x;
		FindNextIntermediatePlatform();
	}

	/// <summary>
	/// Rewards are cumulative, so three stars also count silver and bronze, and an accuracy of 100
	/// adds the perfect reward, sound and dance. The flying height is measured from the height of
	/// the last jump-off.
	/// </summary>
	private void SuccessFinalPlatform(LandingPlatform platform)
	{
		int stars = Defs.PercentToStars(landingAccuracy);
		audioFootstep.PlayOneShot(clipSuccess);
		finalLandingResult = LandingResult.Success;
		flyingHeight = jumpOffHeight - transform.position.y;
		StopBodySidewardMovement();
		state = PlayerState.Landed;
		ShowSummary();
		bool gotPerfectLanding = false;
		if (GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition != null)
		{
			if (GameEngineSingleton<PlayerProfile>.Instance.selectedGameModeDefinition.gameMode == GameMode.Tutorial)
			{
				GameEngineSingleton<RewardManager>.Instance.AccountForReward(RewardConditionType.TutorialFinished, null);
			}
			else
			{
				GameEngineSingleton<RewardManager>.Instance.AccountForReward(RewardConditionType.LandingsSuccessful, null);
				switch (stars)
				{
					case 3:
						if (landingAccuracy == 100f)
						{
							GameEngineSingleton<RewardManager>.Instance.AccountForReward(RewardConditionType.LandingsPerfect, null);
							GameEngineSingleton<GameEngineAudio>.Instance.PlayOneShot(audioClipSuccess, true);
							gotPerfectLanding = true;
						}
						GameEngineSingleton<RewardManager>.Instance.AccountForReward(RewardConditionType.LandingsGold, null);
						GameEngineSingleton<RewardManager>.Instance.AccountForReward(RewardConditionType.LandingsSilver, null);
						GameEngineSingleton<RewardManager>.Instance.AccountForReward(RewardConditionType.LandingsBronze, null);
						break;
					case 2:
						GameEngineSingleton<RewardManager>.Instance.AccountForReward(RewardConditionType.LandingsSilver, null);
						GameEngineSingleton<RewardManager>.Instance.AccountForReward(RewardConditionType.LandingsBronze, null);
						break;
					case 1:
						GameEngineSingleton<RewardManager>.Instance.AccountForReward(RewardConditionType.LandingsBronze, null);
						break;
				}
				if (cntLandings > 1)
				{
					GameEngineSingleton<RewardManager>.Instance.AccountForReward(RewardConditionType.MultipleLandingsSuccessful, null);
				}
				if (Mathf.Abs(GameEngineSingleton<PlayerProfile>.Instance.selectedLevelDefinition.windSpeed) > 25f)
				{
					GameEngineSingleton<RewardManager>.Instance.AccountForReward(RewardConditionType.StormLandings, null);
				}
			}
		}
		TriggerSuccessAnimation(gotPerfectLanding);
		// Restores the constraints saved in Awake.
		body.constraints = initialConstraints;
	}

	/// <summary>
	/// Closes the parachute, stops the body and ends the attempt as failed, returning to Idle so
	/// the idle check in FixedUpdate can ragdoll a later fall.
	/// </summary>
	private void FailPlatform()
	{
		parachute.Close(0.125f, 0.125f);
		Reset(false);
		StopBodySidewardMovement();
		finalLandingResult = LandingResult.Fail;
		TriggerFailAnimation();
		state = PlayerState.Idle;
		body.constraints = initialConstraints;
		ShowSummary();
	}

	/// <summary>
	/// The summary opens later, from HandleInput.
	/// </summary>
	private void ShowSummary()
	{
		hud.ShowPauseButton(false);
		waitingToShowSummary = true;
	}

	private void UpdateSummary()
	{
		if (waitingToShowSummary)
		{
			waitingToShowSummaryTime += Time.deltaTime;
		}
	}

	private void ShowSummaryNow()
	{
		hud.ShowSummary();
	}

	/// <summary>
	/// Remembers only untouched platforms and ignores triggers after an overstep.
	/// </summary>
	private void OnTriggerEnter(Collider collider)
	{
		if (!hasOverstepped && collider.CompareTag("LandingPlatform"))
		{
			LandingPlatform platform = collider.gameObject.GetComponent<LandingPlatform>();
			if (!platform.isTouched)
			{
				lastPlatform = platform;
			}
		}
	}

	/// <summary>
	/// The ragdoll gets 70% of the run speed times the slope factor, horizontal only. The ragdoll
	/// starts 0.1 seconds later through Invoke by name, so the string must match the public
	/// DoOverstep_.
	/// </summary>
	private void DoOverstep()
	{
		if (!triggeredOverstep)
		{
			float slopeAngleFactor = GetSlopeAngleFactor();
			speedBeforeCollision = new Vector3(runSpeed * 0.7f * slopeAngleFactor, 0f, 0f);
			triggeredOverstep = true;
			hasOverstepped = true;
			audioAir.Play();
			PlayYell(clipsOverstep);
			Invoke("DoOverstep_", 0.1f);
		}
	}

	public void DoOverstep_()
	{
		state = PlayerState.Overstep;
		ToRagdoll();
		ShowSummary();
	}

	/// <summary>
	/// On the ground, leaving a solid collider with nothing of the mask left under the overstep
	/// collider starts an overstep. Under the parachute, leaving a platform trigger forgets that
	/// platform, so landing beside it fails.
	/// </summary>
	private void OnTriggerExit(Collider collider)
	{
		if (!hasOverstepped)
		{
			if (!collider.isTrigger && (state == PlayerState.WalkBack || state == PlayerState.Run))
			{
                bool groundBelow = Physics.CheckBox(overstepCollider.bounds.center, overstepCollider.bounds.size * 0.5f, Quaternion.identity, flagRaycastMask, QueryTriggerInteraction.Ignore);
                if (!groundBelow)
				{
					DoOverstep();
				}
			}
			if (state == PlayerState.Parachute && lastPlatform != null && collider.CompareTag("LandingPlatform"))
			{
				lastPlatform = null;
			}
		}
    }

    /// <summary>
    /// Counts as an obstacle when falling faster than the allowed landing speed, when the impulse
    /// is purely horizontal, or when any contact lies higher than 0.4 below the pivot; a contact at
    /// -0.3 is an obstacle.
    /// </summary>
    private bool IsCollisionWithObstacle(Collision collision)
	{
		if (speedBeforeCollision.y < kMaxAllowedLandingSpeed)
		{
			return true;
		}
		if (collision.impulse.y == 0f && Mathf.Abs(collision.impulse.x) > 0f)
		{
			return true;
		}
		int i = 0;
		int contactCount = collision.contacts.Length;
		while (i < contactCount)
		{
			ContactPoint contactPoint = collision.contacts[i];
			if (contactPoint.point.y - transform.position.y > -0.4f)
			{
				return true;
			}
			i++;
		}
		return false;
	}

	/// <summary>
	/// Only before a crash. Idle and Landed never crash here, and any other state not listed, such
	/// as Fly, always does.
	/// </summary>
	private void OnCollisionEnter(Collision collision)
	{
		if (!hasCollided)
		{
			timeSinceLastCollision = 0f;
			bool isCrash = false;
			switch (state)
			{
				case PlayerState.Parachute:
					if (IsCollisionWithObstacle(collision))
					{
						isCrash = true;
					}
					else
					{
						HandleParachuteLanding();
					}
					break;
				case PlayerState.WalkBack:
				case PlayerState.Run:
					{
						// The box is raised by the step height plus 0.05, made 0.175 shorter and
						// 0.05 wider, so low steps pass below it while a wall ahead overlaps it.
						float margin = 0.05f;
						Vector3 center = collisionColliderExtracted.bounds.center;
						center.y += kMaxStepHeight + margin;
						Vector3 extents = collisionColliderExtracted.bounds.extents;
						extents.y -= 0.175f;
						extents.x += 0.05f;
						isCrash = Physics.CheckBox(center, extents, Quaternion.identity, flagRaycastMask, QueryTriggerInteraction.Ignore);
						break;
					}
				case PlayerState.Idle:
				case PlayerState.Landed:
					break;
				default:
					isCrash = true;
					break;

			}
			if (isCrash)
			{
				Collide(collision);
			}
		}
	}

	/// <summary>
	/// Only after a crash. Impact sounds are throttled to one per 0.1 seconds, with impulses over
	/// 2500 counting as major; minor volume rises from 0.1 at 25 to 1 at 250. Yells need 1.5
	/// seconds and 500 impulse, at 1% to 10% chance; bones need 1.5 seconds and 150 impulse, at
	/// 20%.
	/// </summary>
	private void OnChildCollision(Collision collision)
	{
		float magnitude = collision.impulse.magnitude;
		if (hasCollided)
		{
			if (timeSinceCollisionSound > 0.1f && magnitude > 25f)
			{
				if (magnitude > 2500f)
				{
					PlayImpact(true, 1f);
					Puff(true);
				}
				else
				{
					float volume = GameEngineMath.ScaleValueWithSourceClamped(magnitude, 25f, 250f, 0.1f, 1f);
					PlayImpact(false, volume);
					Puff(false);
				}
			}
			if (timeSinceYellSound > 1.5f && magnitude > 500f)
			{
				int chance = (int)GameEngineMath.ScaleValueWithSourceClamped(magnitude, 500f, 5000f, 1f, 10f);
				PlayYell(clipsYell, chance);
			}
			if (timeSinceBoneSound > 1.5f && magnitude > 150f)
			{
				PlayBone(20);
			}
		}
	}

	/// <summary>
	/// Spawns at the body before a crash and at the hips afterward.
	/// </summary>
	public void Puff(bool big)
	{
		if (big)
		{
			Instantiate(particlePuff, !hasCollided ? body.transform.position : trHips.transform.position, Quaternion.identity);
		}
		else
		{
			Instantiate(particlePuffSmall, !hasCollided ? body.transform.position : trHips.transform.position, Quaternion.identity);
		}
	}
}
