/*
 * Switches the board's effect animation by jumping the Animator straight to a state, one public
 * method per state, each passing a precomputed name hash.
 */
using UnityEngine;

/// <summary>
/// Plays the board's effects; the controller needs states named Idle, Smoke, Twinkle and
/// TwinkleFast.
/// </summary>
[RequireComponent(typeof(Animator))]
public class EffectPlayer : MonoBehaviour
{
    Animator animator;
    /// <summary>
    /// Looked up on first use and then cached; RequireComponent keeps an Animator on this object.
    /// </summary>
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
    /// Hashed once for the class, so playing a state does no string hashing.
    /// </summary>
    static readonly int hashIdle = Animator.StringToHash("Idle");
    static readonly int hashSmoke = Animator.StringToHash("Smoke");
    static readonly int hashTwinkle = Animator.StringToHash("Twinkle");
    static readonly int hashTwinkleFast = Animator.StringToHash("TwinkleFast");

    public void Idle()
    {
        Animator.Play(hashIdle);
    }

    public void PlaySmoke()
    {
        Animator.Play(hashSmoke);
    }

    public void PlayTwinkle()
    {
        Animator.Play(hashTwinkle);
    }

    public void PlayTwinkleFast()
    {
        Animator.Play(hashTwinkleFast);
    }
}
