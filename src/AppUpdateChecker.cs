/*
 * On Start, fetches a version JSON file and raises a flag if the server version for the current
 * platform is newer than Application.version. Awake stores the component in a static field, so
 * GetInstance returns null until some instance has woken. The check is skipped when the device is
 * offline or when the game save data says not to check. Other code reads the flag through
 * ExistsNewVersion and can reset it with SetExistsNewVersion.
 */
using UnityEngine;
using UnityEngine.Networking;
using System;
using System.Collections;

public class AppUpdateChecker : MonoBehaviour {

    public const string KEY_ANDROID = "android_version";
    public const string KEY_IOS = "ios_version";

    private static AppUpdateChecker instance;

    private bool existsNewVersion = false;

    private void Awake() {
        instance = this;
    }

    private void Start() {
        StartCoroutine(CheckUpdate());
    }

    public static AppUpdateChecker GetInstance() {
        return instance;
    }

    private IEnumerator CheckUpdate() {
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            yield break;
        }
        if (!SavableSingleton<GameSaveData>.Instance.CheckAppNewVersion()) {
            yield break;
        }

        // Appending the current Unix seconds makes each request URL differ from the previous one.
        string URL = "https://updates.example/monster_sandwich_version.json?t=" + getUTCTime();

        using (UnityWebRequest request = UnityWebRequest.Get(URL)) {
            yield return request.Send();

            // Bad JSON, a missing platform key or a malformed version string throws inside
            // VerifyNewUpdateExists. The exception is caught here and the flag stays false.
            try {
                if (!request.isError) {
                    string jsonStr = request.downloadHandler.text;
                    VerifyNewUpdateExists(jsonStr);
                }
            } catch (Exception e) {
                string msg = e.Message;
                msg = string.Empty;
                Debug.Log(msg);
            }
        }
    }

    private void VerifyNewUpdateExists(string jsonStr) {
        // Every platform that is not Android, the editor included, reads the iOS key.
        string key = KEY_IOS;
        if (Application.platform == RuntimePlatform.Android) {
            key = KEY_ANDROID;
        }

        var json = LitJson.JsonMapper.ToObject(jsonStr);
        string serverVersion = (string)json[key];
        var latestVersion = new System.Version(serverVersion);
        var currentVersion = new System.Version(Application.version);
        // System.Version compares field by field, so "1.2.10" counts as newer than "1.2.9" because
        // 10 > 9. A plain string comparison would rank them the other way.
        if (latestVersion.CompareTo(currentVersion) > 0) {
            existsNewVersion = true;
        }
    }

    public bool ExistsNewVersion() {
        return existsNewVersion;
    }

    public void SetExistsNewVersion(bool exists) {
        existsNewVersion = exists;
    }

    private string getUTCTime() {
        // Seconds since the Unix epoch, truncated to an int.
        int unixTime = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds; //UNIX秒を取得
        return unixTime.ToString();
    }
}
