/*
 * Sends Unity Analytics custom events for app and game milestones: boot, game start, stage start,
 * clear and fail, infinite-stage floors, item use, rewarded-movie views and monster catches. Some
 * methods fold the number into the event name, which gives one event name per stage or floor.
 * Others keep a fixed event name and send the number as a prefixed string parameter. A single
 * shared instance is created eagerly and handed out by GetInstance.
 */
using UnityEngine.Analytics;
using System.Collections.Generic;

public class AnalyticsManager
{
    public void BootedApp(int stage) {
        string eventName = "AppBoot";
        var dic = new Dictionary<string, object>();
        // The parameter value is a string, not the int, so stage 3 is sent as "stage_3".
        dic.Add("stage", "stage_" + stage);
        Analytics.CustomEvent(eventName, dic);
    }
        
    public void StartedGame(int stage) {
        string eventName = "GameStart";
        var dic = new Dictionary<string, object>();
        dic.Add("stage", "stage_" + stage);
        Analytics.CustomEvent(eventName, dic);
    }
        
    public void StartedStage(int stage) {
        // The stage number is part of the event name itself, so stage 5 logs "StageStart_5" with
        // an empty parameter dictionary.
        Analytics.CustomEvent("StageStart_" + stage, new Dictionary<string, object>());
    }

    public void StartedInfiniteStage(int floor) {
        Analytics.CustomEvent("InfiniteStageStart_" + floor, new Dictionary<string, object>());
    }
        
    public void ClearedStage(int stage,int count,int min) {
        string eventName = "StageClear_" + stage;
        var dic = new Dictionary<string, object>();
        // Both values are sent as prefixed strings; count 12 and min 3 give "placed_count_12" and
        // "min_3".
        dic.Add("placed_count", "placed_count_" + count);
        dic.Add("time", "min_" + min);
        Analytics.CustomEvent(eventName, dic);
    }
        
    public void FailedStage(int stage,int count) {
        string eventName = "StageFail_" + stage;
        var dic = new Dictionary<string, object>();
        dic.Add("placed_count", "placed_count_" + count);
        Analytics.CustomEvent(eventName, dic);
    }

    public void ClearedInfiniteStage(int floor) {
        // Uses the overload with no parameter dictionary, so only the floor-specific event name is
        // recorded.
        Analytics.CustomEvent("InifiniteStageClear_" + floor);
    }

    public void UsedOneStepBackItem(int stage) {
        string eventName = "OneStepBackItem";
        var dic = new Dictionary<string, object>();
        dic.Add("stage", "stage_" + stage);
        Analytics.CustomEvent(eventName, dic);
    } 

    public void UsedHintItem(int stage) {
        string eventName = "HintItem";
        var dic = new Dictionary<string, object>();
        dic.Add("stage", "stage_" + stage);
        Analytics.CustomEvent(eventName, dic);
    }

    public void WatchedMovieRewardLife(int stage) {
        string eventName = "MovieRewardWatched_Life";
        var dic = new Dictionary<string, object>();
        dic.Add("stage", "stage_" + stage);
        Analytics.CustomEvent(eventName, dic);
    }

    public void WatchedMovieRewardContinue(int floor) {
        string eventName = "MovieRewardWatched_Continue";
        var dic = new Dictionary<string, object>();
        // Keyed by floor rather than stage, because this reward belongs to infinite-stage play.
        dic.Add("floor", "floor_" + floor);
        Analytics.CustomEvent(eventName, dic);
    }

    public void CaughtMonster(int monsterId) {
        // One event name per monster id, for example "CaughtMonster_7", with no parameters.
        Analytics.CustomEvent("CaughtMonster_" + monsterId);
    }

    public void WatchedMovieRewardRewindItem(int stage) {
        string eventName = "MovieRewardWatched_RewindItem";
        var dic = new Dictionary<string, object>();
        dic.Add("stage", "stage_" + stage);
        Analytics.CustomEvent(eventName, dic);
    }


    public AnalyticsManager(){}
    /// <summary>
    /// The static initializer creates the instance when the class is first used. GetInstance always
    /// returns this same object, although the public constructor still allows other instances to be
    /// made.
    /// </summary>
    private static AnalyticsManager instance = new AnalyticsManager();
    public static AnalyticsManager GetInstance() {
        return instance;
    }
}
