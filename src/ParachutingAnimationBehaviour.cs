/*
 * Animator state behaviour that picks a random parachuting animation when the state is entered,
 * then picks again after a random 2 to 5 seconds. The integer Random.Range excludes its upper
 * bound, so 3 states give indices 0, 1 or 2.
 */
using UnityEngine;

public class ParachutingAnimationBehaviour : StateMachineBehaviour
{
	float nextAnimationUpdate;

	public int animationStates = 3;

	public void NextAnimation(Animator animator)
	{
		animator.SetInteger("parachuteAnimationIndex", Random.Range(0, animationStates) );
		nextAnimationUpdate = Random.Range(2.0f, 5.0f);
	}


	public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		NextAnimation(animator);
	}

	public override void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		nextAnimationUpdate -= Time.deltaTime;
		if (nextAnimationUpdate <= 0)
		{
			NextAnimation(animator);
		}
	}
}
