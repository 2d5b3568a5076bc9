using UnityEngine;

/// <summary>
/// Item lying on the board (egg, heart, hint, key, rewind) that the player picks by tapping it.
/// </summary>
[RequireComponent(typeof(Animator))]
public class StageItem : MonoBehaviour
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

    public void Pick()
    {
        Animator.SetTrigger("pick");
    }
}
