/*
 * Saved copy of fetched remote settings: the id, display ratio and limit, image path, store links,
 * next fetch time and show count. Clear resets every field to null or zero.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using LitJson;

public class RemoteData : SavableSingleton<RemoteData>
{
    public String id;
    public int ratio;
    public int maxCount;
    public String imagePath;
    public String googlePlayUrl;
    public String appStoreUrl;

    public long nextFetchDate;

    public int showCount;


    public void Clear()
    {
        id = null ;
        ratio = 0;
        maxCount = 0;
        showCount = 0;
        imagePath = null;
        googlePlayUrl = null;
        appStoreUrl = null;
        nextFetchDate = 0;
    }
}
