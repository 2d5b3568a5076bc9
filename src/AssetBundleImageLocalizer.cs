/*
 * Keeps this object's Image invisible until the asset bundle group chosen in loadAssetType is
 * loaded, then shows the localized image named by imageAssetName.
 */
using UnityEngine;
using UnityEngine.UI;

public class AssetBundleImageLocalizer : MonoBehaviour
{
    Image image;
    public AssetBundleLoader.AssetType loadAssetType;
    public string imageAssetName;
    string originalSpriteName;

    void Awake()
    {
        image = gameObject.GetComponent<Image>();
        // An Image must be on this object; Color.clear hides whatever sprite it starts with until
        // LoadImage sets the colour back to white.
        image.color = Color.clear;
        // imageAssetName must belong to the awaited group, otherwise the cache lookup in LoadImage
        // throws KeyNotFoundException.
        StartCoroutine(AssetBundleLoader.GetInstance().WhenLoaded(loadAssetType, () =>
        {
            this.LoadImage();
        }));
    }


    void LoadImage()
    {
        Object imageObject = AssetBundleLoader.GetInstance().LoadObject(imageAssetName);

        Sprite sprite = null;
        if (imageObject is Sprite)
        {
            sprite = (Sprite)imageObject;
        }
        else
        {
            Texture2D texture = (Texture2D)imageObject;
            sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f), 1);
        }

        if (sprite)
        {
            image.sprite = sprite;
        }
        image.color = Color.white;
    }
}
