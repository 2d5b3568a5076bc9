/*
 * Switches this object's Animator straight to the EggOpen or Idle state, using hashes computed
 * once per class. The Animator is fetched on first use and cached, and RequireComponent guarantees
 * it exists.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class EggOpenAnimation: MonoBehaviour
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
    /// The names must match states in the controller.
    /// </summary>
    static readonly int hashOpen = Animator.StringToHash("EggOpen");
    static readonly int hashIdle = Animator.StringToHash("Idle");

    public void Play()
    {
        Animator.Play(hashOpen);
    }

    public void Idle()
    {
        Animator.Play(hashIdle);
    }
}
