using UnityEngine;

/// <summary>
/// A character model with a ragdoll: animated by its owner's Animator, or left to physics.
/// </summary>
public class GameEngineAnimatedCharacter : MonoBehaviour
{
	public Rigidbody[] ragdollBodyParts;
	public Rigidbody bodyHead;
	public Rigidbody bodyPelvis;
	public Transform transformLeftHand;
	public Transform transformRightHand;

	Animator animator;

	/// <summary>
	/// Makes a copy of this character (or of overrideCharacter when set) under parent, driven by
	/// animator.
	/// </summary>
	public GameEngineAnimatedCharacter InstantiateCharacter(Transform parent, GameEngineAnimatedCharacter overrideCharacter, Vector3 position, Quaternion rotation, Animator animator)
	{
		GameEngineAnimatedCharacter source = overrideCharacter != null ? overrideCharacter : this;
		GameObject character = Instantiate(source.gameObject, position, rotation);
		character.transform.SetParent(parent, true);
		GameEngineAnimatedCharacter animatedCharacter = character.GetComponent<GameEngineAnimatedCharacter>();
		animatedCharacter.animator = animator;
		return animatedCharacter;
	}

	/// <summary>
	/// The animator moves the body: the ragdoll parts are kinematic and their colliders off.
	/// </summary>
	public void EnableAnimation()
	{
		SetRagdoll(false);
	}

	/// <summary>
	/// Physics moves the body: the animator stops, the parts are free and their colliders on.
	/// </summary>
	public void EnableRagdoll()
	{
		SetRagdoll(true);
	}

	void SetRagdoll(bool ragdoll)
	{
		animator.enabled = !ragdoll;
		foreach (Rigidbody body in ragdollBodyParts)
		{
			body.isKinematic = !ragdoll;
			body.GetComponent<Collider>().enabled = ragdoll;
		}
	}
}
