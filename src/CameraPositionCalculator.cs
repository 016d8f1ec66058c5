using UnityEngine;

/// <summary>
/// Works out where the camera should aim while following the player, adding a vertical look-ahead
/// offset during free fall.
/// </summary>
public class CameraPositionCalculator {

	private float restPosBlendInertia = 0.9f;
	private Vector3 prevCamPos;

	private float highestOffsetY;
	private bool highestOffsetYFound;
	private float offsetY;
	private float destOffsetY;

	private bool enableModifications;
	private float maxScreenOffset;
	private float velocityFactor;

	private Player player;
	/// <summary>
	/// Each frame the offset keeps 99% of its value, so it decays by about 45% per second at 60
	/// fps.
	/// </summary>
	private const float kSettleInertia = 0.99f;


	public CameraPositionCalculator(){
		player = Global.player;

		float cameraModifierIntensityHorizontal = GameEngineSingleton<PlayerProfile>.Instance.selectedLevelDefinition.cameraModifierIntensityHorizontal;
		enableModifications = cameraModifierIntensityHorizontal > 0;

		// At intensity 0 this gives 0.7 and at 1 it gives 0.75, as a fraction of screen height.
		maxScreenOffset = 1.0f - GameEngineMath.ScaleValueInvertedWithSource(cameraModifierIntensityHorizontal, 0, 1, 0.3f, 0.25f);
		velocityFactor = GameEngineMath.ScaleValueWithSource(cameraModifierIntensityHorizontal, 0, 1, 0.075f, 0.15f);
	}

	/// <summary>
	/// Raises the threshold to the player's current screen height, so the look-ahead never stops at
	/// once.
	/// </summary>
	public void CheckBounds(){
		Vector3 screenPos = Camera.main.WorldToScreenPoint(player.transform.position);
		float ratio = screenPos.y / Screen.height;
		if (ratio > maxScreenOffset){
			maxScreenOffset = ratio;
		}
	}

	private Vector3 lastPosition;
	// Calculates where the camera should be, while adjusting the offset between the player's z and the camera's z.
	// During free-fall, the offset will dynamically adjust, based on the player's momentum and relative position.
	public Vector3 GetCameraPosition() {
		if (!enableModifications){
			// After a collision the camera follows the hips instead of the body.
			lastPosition = player.hasCollided ? player.trHips.transform.position : player.body.transform.position;
			return lastPosition;
		}

		Vector3 camPos;
		if (player.state == PlayerState.WalkBack || player.state == PlayerState.Run || player.state == PlayerState.Walk){
			offsetY = offsetY * kSettleInertia;
			camPos = player.transform.position;
		}
		else {
			// player is falling
			if (!Global.player.hasCollided){
				camPos = player.transform.position;

				// While the player's wing is abouve the middle of the screen, adjust the offset, in order to see ahead.
				if (!highestOffsetYFound){
					if (Camera.main.WorldToScreenPoint(player.transform.position).y < Screen.height * maxScreenOffset){
						// Only downward speed counts: at -40 m/s with factor 0.1, the target
						// offset is -4.
						float yVelocity = Mathf.Min(0, player.body.velocity.y);
						destOffsetY = yVelocity * velocityFactor; 
						// Exponential blend that moves 10% toward the target each frame.
						offsetY = offsetY * restPosBlendInertia + destOffsetY * (1-restPosBlendInertia);
					}
					else
						highestOffsetYFound = true;
				}
			}
			else {
				offsetY = offsetY * kSettleInertia;
				camPos = player.trHips.position;
			}
		}

		camPos.y += offsetY;

		lastPosition = camPos;
		return camPos;
	}
}
