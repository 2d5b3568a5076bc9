using UnityEngine;

/// <summary>
/// What the "Popup_Ad" popup shows: the ad's image and the store page it opens.
/// </summary>
public class AdPopupData
{
    public string id;
    public Texture2D texture;
    public string url;

    public AdPopupData(string id, Texture2D texture, string url)
    {
        this.id = id;
        this.texture = texture;
        this.url = url;
    }
}
