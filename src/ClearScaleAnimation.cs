/*
 * Fires the Show trigger on this object's Animator, which is looked up on first use and then
 * cached.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class ClearScaleAnimation : MonoBehaviour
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

    public void Show()
    {
        Animator.SetTrigger("Show");
    }
}
