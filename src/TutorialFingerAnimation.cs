/*
 * Switches this object's Animator to the state named by the caller. The name is hashed on every
 * call, so it must match a state name in the controller.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class TutorialFingerAnimation : MonoBehaviour
{
    Animator animator;
    Animator Animator
    {
        get
        {
            if (animator == null)
            {
                animator = GetComponent<Animator>();
            }
            return animator;
        }
    }

    public void Play(string animationStateName)
    {
        Animator.Play(Animator.StringToHash(animationStateName));
    }
}
