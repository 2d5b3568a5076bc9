/*
 * Fires the Hide trigger on this object's Animator and, once the Show clip reports completion,
 * reveals the listed objects one by one.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class StageClearAnimation : MonoBehaviour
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

    // For animation
    [SerializeField]
    private GameObject[] showGameObjects;

    public void Hide()
    {
        Animator.SetTrigger("Hide");
    }

    /// <summary>
    /// The string parameter fits AnimationCompleteEvent; every clip name other than "Show" is
    /// ignored.
    /// </summary>
    public void OnAnimationComplete(string animationName)
    {
        if(animationName == "Show")
        {
            StartCoroutine(showInOrder());
        }
    }

    IEnumerator showInOrder()
    {
        foreach(GameObject go in showGameObjects)
        {
            go.SendMessage("Show");
            // SendMessage calls Show on each component of the target; with four objects, the last
            // one starts 0.75 seconds after the first.
            yield return new WaitForSeconds(0.25f);
        }
    }
}
