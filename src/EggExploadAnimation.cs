/*
 * Switches this object's Animator straight to the EggExplode or Idle state. The state hashes are
 * computed once per class, and the Animator is looked up on first use and then cached.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class EggExploadAnimation: MonoBehaviour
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

    static readonly int hashExplode = Animator.StringToHash("EggExplode");
    static readonly int hashIdle = Animator.StringToHash("Idle");

    public void Play()
    {
        Animator.Play(hashExplode);
    }

    public void Idle()
    {
        Animator.Play(hashIdle);
    }
}
