/*
 * Switches this object's Animator straight to its Open or Close state by hash; the Animator is
 * looked up on first use and cached.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class ClearedImageAnimation : MonoBehaviour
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
    /// Hashing once when the class loads means Open and Close pass precomputed ints rather than
    /// strings.
    /// </summary>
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
