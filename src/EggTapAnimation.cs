/*
 * Switches this object's Animator straight to the EggTap or Idle state, using hashes computed once
 * per class. The Animator is fetched on first use and cached, and RequireComponent guarantees it
 * exists.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class EggTapAnimation: MonoBehaviour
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

    /// <summary>
    /// The strings must match the controller's state names.
    /// </summary>
    static readonly int hashTap = Animator.StringToHash("EggTap");
    static readonly int hashIdle = Animator.StringToHash("Idle");

    public void Play()
    {
        Animator.Play(hashTap);
    }

    public void Idle()
    {
        Animator.Play(hashIdle);
    }
}
