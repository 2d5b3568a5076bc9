/*
 * Switches this object's Animator straight to its Open or Close state by precomputed hash. The
 * Animator is looked up on first use and cached, and RequireComponent ensures it exists.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class TutorialImageAnimation : MonoBehaviour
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
