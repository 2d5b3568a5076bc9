/*
 * Switches this object's Animator straight to the EggTwinkle or Idle state. The state hashes are
 * computed once per class, and the Animator is looked up on first use and then cached.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class EggTwinkleAnimation: MonoBehaviour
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

    static readonly int hashTwinkle = Animator.StringToHash("EggTwinkle");
    static readonly int hashIdle = Animator.StringToHash("Idle");

    public void Play()
    {
        Animator.Play(hashTwinkle);
    }

    public void Idle()
    {
        Animator.Play(hashIdle);
    }
}
