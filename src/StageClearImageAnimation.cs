/*
 * Plays the Show state on an assigned Animator and turns on the shadow Image at the same moment.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageClearImageAnimation : MonoBehaviour
{
    [SerializeField]
    private Animator animator;

    [SerializeField]
    private Image shadow;

    static readonly int show = Animator.StringToHash("Show");

    public void ShowAnim()
    {
        animator.Play(show);
        shadow.enabled = true;
    }
}
