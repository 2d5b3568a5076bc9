/*
 * Plays a ripple when the button is pressed: four images grow and fade to transparent white
 * together over one second, and the serialized event fires halfway through.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class StartButtonAnim : MonoBehaviour
{
    [SerializeField] UnityEvent ev;
    public Image image1;
    public Image image2;
    public Image image3;
    public Image image4;
    public Image image5;
    const float duration = 1;
    readonly Color endColor = new Color(1f, 1f, 1f, 0f);

    void Awake()
    {
    }

    public void StartRippleAnim()
    {
        // All four tweens start at once, so the larger targets spread further within the same
        // second: 6.5, 5, 3.5 and 2 times scale.
        image1.transform.DOScale(6.5f, duration);
        image1.DOColor(endColor, duration);
        image2.transform.DOScale(5f, duration);
        image2.DOColor(endColor, duration);
        image3.transform.DOScale(3.5f, duration);
        image3.DOColor(endColor, duration);
        image4.transform.DOScale(2, duration);
        image4.DOColor(endColor, duration);

        StartCoroutine(fireEvent());
    }

    IEnumerator fireEvent()
    {
        // duration / 2 is 0.5 seconds, so ev fires while the tweens are still running.
        yield return new WaitForSeconds(duration / 2);
        ev.Invoke();
    }
}
