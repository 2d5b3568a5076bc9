/*
 * Drifts a map cloud across the screen. It starts at a random x in [minX, maxX] with a y jitter of
 * ±25, then moves by moveVector2 per second. When x drops below minX, the cloud wraps back to
 * maxX. The sprite is assigned only after the Map asset bundle has loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MapCloud : MonoBehaviour
{
    [SerializeField]
    private string cloudSpriteName;
    [SerializeField]
    private Vector2 moveVector2;
    [SerializeField]
    private float minX;
    [SerializeField]
    private float maxX;

    RectTransform rectTransform;

    // Use this for initialization
    void Start ()
    {
        rectTransform = GetComponent<RectTransform>();

        rectTransform.anchoredPosition = new Vector2(UnityEngine.Random.Range(minX, maxX),
            rectTransform.anchoredPosition.y + UnityEngine.Random.Range(-25f, 25f));

        StartCoroutine(AssetBundleLoader.GetInstance ().LoadAsset (AssetBundleLoader.AssetType.Map));
        // The first coroutine starts the Map bundle load; this one waits for it and then sets the
        // sprite.
        StartCoroutine(AssetBundleLoader.GetInstance().WhenLoaded(AssetBundleLoader.AssetType.Map,
            () => { LoadCloudSprite(); }));
    }

    private void LoadCloudSprite() {
        var image = GetComponent<Image>();
        image.sprite = AssetBundleLoader.GetInstance().LoadSprite(cloudSpriteName);
    }
    
    // Update is called once per frame
    void Update ()
    {
        rectTransform.anchoredPosition += moveVector2 * Time.deltaTime;
        // Only the left edge is checked, so wrapping happens only for clouds moving toward smaller
        // x.
        if (rectTransform.anchoredPosition.x < minX) {
            rectTransform.anchoredPosition = new Vector2(maxX, rectTransform.anchoredPosition.y);
        }
    }
}
