/*
 * Animator state behaviour with an empty body; it overrides no callbacks.
 */
using UnityEngine;

public class JumpTypeSaltoForward : StateMachineBehaviour
{
}
