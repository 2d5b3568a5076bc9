// Stand-in for the ad service (Adfurikun): no ad is ever ready or shown here. A movie becomes
// ready only through a test's own call to PrepareMovie.
using System;
using UnityEngine;

public class AdfurikunMovieRewardManager : MonoBehaviour
{
    static AdfurikunMovieRewardManager instance;
    bool moviePrepared;

    public static AdfurikunMovieRewardManager GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Makes one movie ready to play (for tests).
    /// </summary>
    internal void PrepareMovie()
    {
        moviePrepared = true;
    }

    public bool IsMoviePrepared()
    {
        return moviePrepared;
    }

    /// <summary>
    /// Calls back true when a ready movie was played to its end, false when none was ready.
    /// </summary>
    public void Play(Action<bool> onFinished)
    {
        bool played = moviePrepared;
        moviePrepared = false;
        onFinished(played);
    }
}

public class AdfurikunBannerInterstitialManager : MonoBehaviour
{
    static AdfurikunBannerInterstitialManager instance;

    public static AdfurikunBannerInterstitialManager GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    public void ShowBanner(bool show)
    {
    }

    public void ShowInterstitial()
    {
    }
}
