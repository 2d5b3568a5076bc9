/*
 * Fires the Hide trigger on this object's Animator, fetched on first use; OnAnimationComplete
 * accepts clip names but takes no action.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class StageFailAnimation : MonoBehaviour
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

    public void Hide()
    {
        Animator.SetTrigger("Hide");
    }

    public void OnAnimationComplete(string animationName)
    {
    }
}
