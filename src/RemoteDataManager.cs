using System;
using UnityEngine;
using System.IO;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class RemoteDataManager : MonoBehaviour
{

    static GameSaveData gameSaveData;
    bool isInitialized = false;
    static RemoteDataManager instance;


    public static RemoteDataManager GetInstance()
    {
        return instance;
    }


    void Awake()
    {
        if (instance != null)
        {
            // 2つ目以降は削除
            Destroy(gameObject);
        }
        else
        {
            instance = this;

            gameSaveData = SavableSingleton<GameSaveData>.Instance;

            DontDestroyOnLoad(gameObject);

        }
    }

    void Start()
    {
        Init();
    }

    void Init()
    {
        if (IsFetchNeeded())
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                // 通信可能な時
                StartCoroutine(FetchRemoteData(() =>
                {
                    isInitialized = true;
                }));
            }
            else
            {
                isInitialized = true;
            }
        }
        else
        {
            isInitialized = true;
        }
    }

    private bool IsFetchNeeded()
    {
        if (gameSaveData.nextFetchRemoteDataUnixtime < Unixtime.Now())
        {
            return true;
        }
        return false;
    }

    IEnumerator FetchRemoteData(Action action)
    {
        UnityWebRequest request = UnityWebRequest.Get("https://app.example/monster_sandwich.json");
        yield return request.Send();
        if (request.responseCode == 200)
        {

            // JSONを取得した場合
            JsonData remoteDataJson = null;
            try
            {
                remoteDataJson = JsonMapper.ToObject(request.downloadHandler.text);
            }
            catch (JsonException e)
            {
                Debug.LogError(e);
            }
            if (remoteDataJson != null)
            {
                yield return StartCoroutine(ParseRemoteDataJson(remoteDataJson));
            }

        }
        else
        {
            // 失敗したら次回のチェック日を1週間後にする
            gameSaveData.nextFetchRemoteDataUnixtime = Unixtime.FromDateTime(DateTime.Now.AddDays(7));
        }
        request.Dispose();

        action.Invoke();

    }

    IEnumerator ParseRemoteDataJson(JsonData remoteDataJson)
    {

        String id = (String)remoteDataJson["id"];
        int ratio = (int)remoteDataJson["ratio"];
        int maxCount = (int)remoteDataJson["max_count"];
        int nextFetchDate = (int)remoteDataJson["next_fetch"];


        String imageUrl = (String)remoteDataJson["app"]["image"];

        if (remoteDataJson["app"].Keys.Contains("image_" + GameConstants.SYSTEM_LANGUAGE))
        {
            imageUrl = (String)remoteDataJson["app"]["image_" + GameConstants.SYSTEM_LANGUAGE];
        }

        String googlePlayUrl = (String)remoteDataJson["app"]["google_play"];
        String appStoreUrl = (String)remoteDataJson["app"]["app_store"];

        string saveImagePath = string.Format("{0}/{1}", Application.persistentDataPath, "app.png");



        yield return StartCoroutine(DownloadImage(imageUrl, saveImagePath, (bool result) =>
        {

            // 画像の保存ができた時
            if (result)
            {
                RemoteData remoteData = SavableSingleton<RemoteData>.Instance;
                remoteData.id = id;
                remoteData.ratio = ratio;
                remoteData.maxCount = maxCount;
                remoteData.nextFetchDate = nextFetchDate;
                remoteData.imagePath = saveImagePath;
                remoteData.googlePlayUrl = googlePlayUrl;
                remoteData.appStoreUrl = appStoreUrl;

                remoteData.Save();

                if (nextFetchDate == 0)
                {
                    gameSaveData.nextFetchRemoteDataUnixtime = Unixtime.FromDateTime(DateTime.Now.AddDays(7));
                }
                else if (nextFetchDate < Unixtime.Now())
                {
                    gameSaveData.nextFetchRemoteDataUnixtime = Unixtime.FromDateTime(DateTime.Now.AddDays(7));
                }
                else
                {
                    gameSaveData.nextFetchRemoteDataUnixtime = nextFetchDate;
                }


                gameSaveData.remoteDataShownCount = 0;
                gameSaveData.Save();

            }

        }));

    }


    IEnumerator DownloadImage(string url, string saveImagePath, Action<bool> action)
    {

        bool result = false;

        if (url == null || saveImagePath == null)
        {
            action.Invoke(result);
            yield break;
        }

        WWW www = new WWW(url);
        yield return www;

        if (www.error == null)
        {
            try
            {
                // ファイルがあったら削除
                if (File.Exists(saveImagePath))
                {
                    File.Delete(saveImagePath);

                }

                File.WriteAllBytes(saveImagePath, www.bytes);
                result = true;

            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
        else
        {
            Debug.LogError(www.error);
        }

        action.Invoke(result);
    }


    public void Show()
    {

        if (!isInitialized)
        {
            return;
        }


        var remoteData = SavableSingleton<RemoteData>.Instance;

        if (remoteData.imagePath == null) {
            return;
        }


        if (remoteData.maxCount <= SavableSingleton<GameSaveData>.Instance.remoteDataShownCount)
        {

            return;
        }

        int rand = UnityEngine.Random.Range(0, 100);
        if (remoteData.ratio > rand)
        {
            return;
        }

        try
        {

            // 画像の読み込み
            byte[] bytes = File.ReadAllBytes(remoteData.imagePath);

            Texture2D tex = new Texture2D(1, 1);
            tex.LoadImage(bytes);


            String url = remoteData.googlePlayUrl;



            #if UNITY_EDITOR || UNITY_STANDALONE_WIN
                        url = remoteData.googlePlayUrl;
            #elif UNITY_IOS
                        url = remoteData.appStoreUrl;
            #elif UNITY_ANDROID
                    url = remoteData.googlePlayUrl;
            #else
            
            #endif

            AdPopupData data = new AdPopupData(remoteData.id, tex, url);
            showPopup(data);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            return;
        }


    }

    void showPopup(AdPopupData data)
    {

        // 広告表示
        SSSceneManager.Instance.PopUp("Popup_Ad", data);

    }
}
