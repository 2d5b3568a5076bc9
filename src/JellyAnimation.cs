/*
 * Holds a lazily fetched Animator; Show can receive SendMessage("Show") calls, but its body does
 * nothing.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class JellyAnimation : MonoBehaviour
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
    }
}
