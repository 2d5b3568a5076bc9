/*
 * Switches this object's Animator straight to the EggShake or Idle state. The state hashes are
 * computed once per class, and the Animator is looked up on first use and then cached.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class EggShakeAnimation: MonoBehaviour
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

    static readonly int hashShake = Animator.StringToHash("EggShake");
    static readonly int hashIdle = Animator.StringToHash("Idle");

    public void Play()
    {
        Animator.Play(hashShake);
    }

    public void Idle()
    {
        Animator.Play(hashIdle);
    }
}
