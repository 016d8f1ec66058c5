using UnityEngine;

[System.Serializable]
public class JumpDefinition : RewardItem
{
	/// <summary>
	/// The player's x rotation in degrees over the seconds since take-off.
	/// </summary>
	public AnimationCurve rotationCurve;
	public JumpContraction contraction;
	public float jumpSpeedY;
	/// <summary>
	/// Animator states are crossfaded to by these clips' names.
	/// </summary>
	public AnimationClip animationStateJump;
	public float animationStateJumpTransitionTime;
	public AnimationClip animationStateFly;
	public float animationStateFlyTransitionTime;
	public AnimationClip animationStateStretch;
	public float animationStateStretchTransitionTime;
	/// <summary>
	/// The stretch starts this many seconds before the rotation curve ends.
	/// </summary>
	public float stretchStartTime;
	/// <summary>
	/// After the curve, the x rotation goes from the curve's last value to maxFlightRotation as the fall speed reaches maxFlightRotationSpeedY.
	/// </summary>
	public bool modifyFlightRotation;
	public float maxFlightRotationSpeedY;
	public float maxFlightRotation;
}
