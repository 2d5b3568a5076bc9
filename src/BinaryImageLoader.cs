/*
 * Decodes encoded image bytes, taken from a serialized TextAsset in Awake or passed to Load, into
 * a texture and shows it as a sprite on this object's Image.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class BinaryImageLoader : MonoBehaviour
{
    [SerializeField]
    private TextAsset binaryImage;
    private Image image;

    private void Awake() {
        image = GetComponent<Image>();
        if(binaryImage) {
            Load(binaryImage.bytes);
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Load(byte[] imageBytes)
    {
        // LoadImage resizes the texture to the decoded image, so the 1440 by 1800 start size is
        // replaced, and the rect reads width and height after decoding.
        var texture = new Texture2D(1440, 1800, TextureFormat.ARGB32, false);
        texture.LoadImage(imageBytes);
        image.sprite = UnityEngine.Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f), 1);
    }
}
