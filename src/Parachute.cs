using UnityEngine;

[ExecuteInEditMode]
public class Parachute : MonoBehaviour
{
	// Force the character to increase it`s speed as low as posible when parachuting.
	private const float kMaxSpeedYParachute = -3.0f;
	
	// The animation time for the parachute to open ( in seconds ).
	private const float kParachuteOpenTime = 0.25f;

	// A closing time of 0.125 sec will be the initial time, but this value is overwriten when the platform is close.
	private const float kParachuteCloseTimeInitial = 0.125f;

	// If we change the wind force value, don`t make the cloth reacts straight away, in 1 second we will focus that "flappying" effect.
	private const float kClothAccelerationUpdateTime = 1.0f;

	// Parachute start and minimum open(height min).
	private const float kParachuteOpenStartScale = 0.1f;
	private const float kParachuteOpenPosY = 3.0f;

	// The platform is not between the character and your feet since 3 meters on the platform is a little bit too early.
	private const float kParachuteClosePosY = 0.5f;

	private bool reachedMinimumParachuteFlySpeedY;

	float parachuteBrakeFactor;

	Cloth parachuteCloth;

	bool updatingClothAcceleration;

	public ParachuteState parachuteState;

	float timeSinceParachuteStateChange;

	public bool finishedClosing;

	public float maxExternalAcceleration = 100.0f;
	public float maxClothRandomAcceleration = 25.0f;

	public float parachuteCloseTime;

	public float parachuteDestroyTime;

	public AudioSource audioSail;

	public float windFactor = 1.0f;

	public ParachuteDefinition parachuteDesignDefinition;

	ParachuteDefinition parachuteDefinition_;
	public ParachuteDefinition parachuteDefinition
	{
		get
		{
			return parachuteDefinition_;
		}
		set
		{
			parachuteDefinition_ = value;
			ApplyTexture(parachuteDefinition_.texture);
		}
	}

	public float minParachuteWindForce = 50.0f;

	public LineRenderer[] lineRenderers;

	void Awake()
	{
		parachuteCloth = GetComponent<Cloth>();
	}

	void UpdateLines()
	{
		Vector3[] vertices = null;

		// If there are line renderers attached then get the vertices.
		if (lineRenderers.Length > 0 && parachuteState != ParachuteState.Close)
		{
			vertices = parachuteCloth.vertices;
		}

		for (int i = 0; i < lineRenderers.Length; i++)
		{
			LineRenderer lineRenderer = lineRenderers[i];

			// Hide lines when the parachute is closing.
			if (parachuteState == ParachuteState.Close)
			{
				lineRenderer.enabled = false;
				continue;
			}

			// If the vertices are available, which should be unless each line 
			// has an anchor point.
			if (parachuteDefinition_.ropeAnchorVertexIndex.Length > i && vertices != null)
			{
				lineRenderer.enabled = true;

				// Each rope's anchor is taken from a cloth vertex listed in the definition. Ropes
				// beyond that list are left untouched.
				Vector3 localPosition = vertices[parachuteDefinition_.ropeAnchorVertexIndex[i]];
				Vector3 worldPosition = transform.TransformPoint(localPosition);

				lineRenderer.SetPosition(0, worldPosition);
				lineRenderer.SetPosition(1, worldPosition);

				// Ropes 0 and 1 run to the right hand and the rest to the left hand. Each line
				// needs at least three positions.
				if (i < 2)
				{
					lineRenderer.SetPosition(2, Global.player.animatedCharacter.transformRightHand.position);
				}
				else
				{
					lineRenderer.SetPosition(2, Global.player.animatedCharacter.transformLeftHand.position);
				}
			}
		}
	}

	public void ApplyBrake(Rigidbody body)
	{
		Vector3 velocity = body.velocity;

		if (reachedMinimumParachuteFlySpeedY)
		{
			velocity.y = kMaxSpeedYParachute;
		}
		else
		{
			// The factor shrinks by 0.125 per second of physics time. It slows vertical speed
			// multiplicatively until that speed rises above -3, after which vertical speed is
			// pinned at -3.
			parachuteBrakeFactor -= Time.fixedDeltaTime * 0.125f;

			// Horizontal damping maps the brake factor from 0–1 onto 0.9–1.0. A factor of 0.5
			// keeps 95% of x speed each step.
			float horizontalDamping = GameEngineMath.ScaleValueWithSourceClamped(parachuteBrakeFactor, 0.0f, 1.0f, 0.9f, 1.0f);
			velocity.y *= parachuteBrakeFactor;
			velocity.x *= horizontalDamping;

			if ( velocity.y > kMaxSpeedYParachute ) 
			{
				velocity.y = kMaxSpeedYParachute;
				reachedMinimumParachuteFlySpeedY = true;
			}
		}

		body.velocity = velocity;
	}

	public void Open()
	{
		parachuteCloth = GetComponent<Cloth>();

		transform.localScale = new Vector3(kParachuteOpenStartScale, kParachuteOpenStartScale, kParachuteOpenStartScale);
		// A world position is set here, but UpdateCloth later overwrites it with a local position
		// as it animates.
		transform.position = new Vector3(0.0f, kParachuteClosePosY, 0.0f);
		parachuteBrakeFactor = 1.0f;

		updatingClothAcceleration = true;
		parachuteState = ParachuteState.Open;
		timeSinceParachuteStateChange = 0.0f;

		finishedClosing = false;

		audioSail.Play();
	}

	/// <summary>
	/// Both default times are 0.125 seconds. The destroy time decides when closing is done, while
	/// the close time only sets the animation length.
	/// </summary>
	public void Close(float parachuteCloseTime_ = kParachuteCloseTimeInitial, float parachuteDestroyTime_ = kParachuteCloseTimeInitial)
	{
		parachuteCloseTime = parachuteCloseTime_;
		parachuteDestroyTime = parachuteDestroyTime_;
		timeSinceParachuteStateChange = 0.0f;

		audioSail.Stop();

		parachuteState = ParachuteState.Close;
	}

	public void Reset()
	{
		reachedMinimumParachuteFlySpeedY = false;
		updatingClothAcceleration = false;
		timeSinceParachuteStateChange = 0.0f;
	}

	public void UpdateCloth(Vector3 windForce)
	{ 
		// Update parachute closing and opening effects.
		if (parachuteCloth != null)
		{
		   switch (parachuteState)
		   {
				case ParachuteState.Open:
				{
					timeSinceParachuteStateChange += Time.deltaTime;

					float newScale = GameEngineMath.ScaleValueWithSourceClamped(timeSinceParachuteStateChange,
																				0.0f, kParachuteOpenTime,
																				kParachuteOpenStartScale, 1.0f);
					transform.localScale = new Vector3(newScale, newScale, newScale);
					float posY = GameEngineMath.ScaleValueWithSourceClamped(timeSinceParachuteStateChange,
																			0.0f, kParachuteOpenTime,
																			kParachuteClosePosY, kParachuteOpenPosY);
					transform.localPosition = new Vector3(0.0f, posY, 0.0f);

					if (timeSinceParachuteStateChange >= kParachuteOpenTime)
					{
						parachuteState = ParachuteState.Idle;
					}

					UpdateLines();
				}
				break;
			
				case ParachuteState.Close:
				{
					timeSinceParachuteStateChange += Time.deltaTime;
					
					// Note that we use the inverted scale function to reverse the values of our parachute opening function.
					float newScale = GameEngineMath.ScaleValueInvertedWithSourceClamped(timeSinceParachuteStateChange, 
																						0.0f, parachuteCloseTime, 
																						1.0f, kParachuteOpenStartScale);
					transform.localScale = new Vector3(newScale, newScale, newScale);
					float posY = GameEngineMath.ScaleValueInvertedWithSourceClamped(timeSinceParachuteStateChange, 
																					0.0f, parachuteCloseTime, 
																					kParachuteOpenPosY, (kParachuteOpenPosY / 2.0f) );
					transform.localPosition = new Vector3(0.0f, posY, 0.0f);

					UpdateLines();
					
					if (timeSinceParachuteStateChange >= parachuteDestroyTime)
					{
						finishedClosing = true;

						// Dropping the cloth reference stops every later update, including rope
						// updates while Idle, until Open fetches it again.
						parachuteCloth = null;

						parachuteState = ParachuteState.Idle;
						updatingClothAcceleration = false;
					}
				}
				break;

				case ParachuteState.Idle: 
				{
					// Keep updating the ropes as they need to paired against the parachute cloth.
				  if (parachuteCloth != null) 
				  {
					  UpdateLines(); 
				  }
				}
				break;
			}
			
			// When movement and rotation are applied to the parachute base we need to account for this force and stabilize the cloth simulation, otherwise the cloth will react to it. 
			// This function will apply the new wind in a gradual way and not straight away, inside the refreshing interval.		
			if (updatingClothAcceleration) 
			{
				// For the first second after a state change, random acceleration along z ramps
				// from 0 to its maximum while external y drops by the same amount. At 0.5 seconds
				// with the defaults, random z is 12.5 and external y is 87.5.
				if (timeSinceParachuteStateChange <= kClothAccelerationUpdateTime)
				{
					float rndAccelZ = GameEngineMath.ScaleValueWithSourceClamped(timeSinceParachuteStateChange, 0.0f, kClothAccelerationUpdateTime, 0, maxClothRandomAcceleration);

					// The wind term is floored at minParachuteWindForce, so calm wind still moves
					// the cloth.
					Vector3 newRandomAccel = new Vector3(Mathf.Max(windForce.x * 0.3f * windFactor, minParachuteWindForce), 0.0f, rndAccelZ);
					parachuteCloth.randomAcceleration = newRandomAccel;

					//Gradually decrease some external acceleration vectors on the Z axis to focus the "flappying effect" and make it stabilize with the new wind comming.
					Vector3 newExternalAccel = newRandomAccel;
					newExternalAccel.y = maxExternalAcceleration - rndAccelZ;
					parachuteCloth.externalAcceleration = newExternalAccel;
				}
				else
				{
					updatingClothAcceleration = false;
				}
			}
		}
	}

	private void ApplyTexture(Texture texture)
    {
		SkinnedMeshRenderer skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();
		// This writes to the shared material, so every renderer using that material gets the
		// texture.
		skinnedMeshRenderer.sharedMaterial.mainTexture = texture;
	}
}
