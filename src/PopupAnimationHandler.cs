/*
 * When a clip named Show reports completion, sends Show to each listed object in order, a quarter
 * second apart.
 */
using System.Collections;
using UnityEngine;

public class PopupAnimationHandler : MonoBehaviour
{
    // For animation
    [SerializeField]
    private GameObject[] showGameObjects;

    public void OnAnimationComplete(string animationName)
    {
        if (animationName == "Show")
        {
            StartCoroutine(showInOrder());
        }
    }

    IEnumerator showInOrder()
    {
        foreach (GameObject go in showGameObjects)
        {
            go.SendMessage("Show");
            // With three objects, they receive Show at 0, 0.25 and 0.5 seconds.
            yield return new WaitForSeconds(0.25f);
        }
    }
}
