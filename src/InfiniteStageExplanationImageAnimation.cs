/*
 * Switches this object's Animator straight to its Open or Close state by hash; the hashes are
 * computed once per class.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class InfiniteStageExplanationImageAnimation : MonoBehaviour
{
    Animator animator;
    /// <summary>
    /// Looks the Animator up on first use and caches it; RequireComponent ensures one is present.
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

    static readonly int hashOpen = Animator.StringToHash("Open");
    static readonly int hashClose = Animator.StringToHash("Close");

    public void Open()
    {
        Animator.Play(hashOpen);
    }

    public void Close()
    {
        Animator.Play(hashClose);
    }
}
