using UnityEngine;
using System;

/// <summary>
/// 게임 저장 데이터
/// </summary>
public class GameSaveData : SavableSingleton<GameSaveData>
{
    /// <summary>
    /// Life recovery is stored as one timestamp, fullRecoveryAt, rather than a count; every life
    /// figure below is derived from it and the NTP clock.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// 데이터 버전
        /// </summary>
        public const int VERSION = 1;
        /// <summary>
        /// 생명 회복 시간(단위: 초)
        /// </summary>
        public const int RECOVERY_LIFE_IN_SEC = 600; // 10 * 60
    }

    /// <summary>
    /// 데이터 버전
    /// </summary>
    public int version = Constants.VERSION;
    /// <summary>
    /// 생명 최대치
    /// </summary>
    public int maxLifeCount = 5;
    /// <summary>
    /// 완전 생명 충전시점 = 마지막 생명이 소모되었던 시점 + 생명 회복 시간 * 소모된 생명의 개수
    /// </summary>
    public long fullRecoveryAt = 0L;
    /// <summary>
    /// 스테이지
    /// </summary>
    public int stage = 0;
    /// <summary>
    /// 층
    /// </summary>
    public int floor = 0;
    /// <summary>
    /// 되돌리기 아이템 개수
    /// </summary>
    public int rewindItemCount = 10;
    /// <summary>
    /// 힌트 아이템 개수
    /// </summary>
    public int hintItemCount = 3;
    /// <summary>
    /// Flag: 배경음 끔 여부
    /// </summary>
    public bool muteBgm = false;
    /// <summary>
    /// Flag: 효과음 끔 여부
    /// </summary>
    public bool muteSe = false;
    /// <summary>
    /// 마지막 플레이 에포크 시간
    /// </summary>
    public long playedAt = 0;
    /// <summary>
    /// 마지막 버전 체크 에포크 시간
    /// </summary>
    public long checkedVersionAt = 0;
    /// <summary>
    /// 마지막 플레이 이후 며칠동안 연속 플레이 했는지
    /// </summary>
    public int playedDaysInRow = 0;
    /// <summary>
    /// Asset Bundle이 다운로드 된 시점의 App Version Identifier
    /// </summary>
    public string appVersionIdentifierOfAassetBundleDownload = null;
    /// <summary>
    /// 원격 데이터 업데이트 시간
    /// </summary>
    public long nextFetchRemoteDataUnixtime = 0L;
    /// <summary>
    /// 원격 데이터 노출 횟수
    /// </summary>
    public int remoteDataShownCount;
    /// <summary>
    /// 무한층 입장 발생 여부
    /// </summary>
    public bool readInfinite;

    /// <summary>
    /// The base load must run first so UpdateVersion sees the loaded version field.
    /// </summary>
    override public void AfterLoad()
    {
        base.AfterLoad();

        UpdateVersion();
    }

    /// <summary>
    /// 현재 스테이지 반환
    /// </summary>
    /// <returns></returns>
    public int GetStage()
    {
        return stage;
    }

    /// <summary>
    /// 스테이지 저장
    /// </summary>
    /// <param name="stage"></param>
    public void SetStage(int stage)
    {
        this.stage = stage;
    }

    /// <summary>
    /// 현재 층 반환
    /// </summary>
    /// <returns></returns>
    public int GetFloor()
    {
        return floor;
    }

    /// <summary>
    /// 층 저장
    /// </summary>
    /// <param name="floor"></param>
    public void SetFloor(int floor)
    {
        this.floor = floor;
    }

    #region 생명

    /// <summary>
    /// 생명 개수 반환
    /// </summary>
    /// <returns></returns>
    public int GetLifeCount()
    {
        // With fullRecoveryAt at or before now, lives are full. Example: 1500 seconds left gives
        // ceil(1500/600) = 3 missing, so 5 - 3 = 2 lives.
        int lifeCount = maxLifeCount;
        var utcNow = getUtcNow();
        if (utcNow < fullRecoveryAt)
        {
            var delta = fullRecoveryAt - utcNow;
            // Ceiling counts a life as missing until its full 600 seconds have passed; 1 second
            // left still means one life missing.
            var lifeDecrement = (int)Math.Ceiling(delta / (double)Constants.RECOVERY_LIFE_IN_SEC);
            lifeCount = maxLifeCount - lifeDecrement;
        }
        return lifeCount;
    }

    /// <summary>
    /// 생명 개수 소모
    /// </summary>
    /// <param name="lifeCount">소모할 생명의 개수</param>
    /// <returns></returns>
    public bool ConsumeLife(int lifeCount)
    {
        // Zero or negative amounts are refused so fullRecoveryAt can never move backwards here.
        if (lifeCount <= 0)
        {
            return false;
        }
        var nowLifeCount = GetLifeCount();
        if (nowLifeCount >= lifeCount)
        {
            // At full lives fullRecoveryAt may be long in the past, so it is first pulled up to
            // now; otherwise the added seconds would land in the past and no life would be lost.
            if (nowLifeCount == maxLifeCount)
            {
                fullRecoveryAt = getUtcNow();
            }
            // Each consumed life pushes full recovery 600 seconds later. Example: 4 lives with 300
            // seconds left, consume 1, and 900 seconds are left, giving 3 lives.
            fullRecoveryAt += lifeCount * Constants.RECOVERY_LIFE_IN_SEC;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 한개의 생명이 회복될 시간 반환
    /// </summary>
    /// <returns></returns>
    public long GetNextRecoveryAt()
    {
        var utcNow = getUtcNow();
        var recoveryLeftInSec = GetNextRecoveryInSec();
        if (recoveryLeftInSec == 0)
        {
            // Zero means no recovery is pending, not a time at the epoch.
            return 0L;
        }
        return utcNow + recoveryLeftInSec;
    }

    /// <summary>
    /// 완전 회복 시간 반환
    /// </summary>
    /// <returns></returns>
    public long GetFullRecoveryAt()
    {
        var lifeCount = GetLifeCount();
        if (lifeCount == maxLifeCount)
        {
            // Zero is the "already full" marker that GetFullRecoveryInSec and GetNextRecoveryAt
            // check for.
            return 0L;
        }
        return this.fullRecoveryAt;
    }

    /// <summary>
    /// 완전 회복까지 남은 시간(단위: 초) 반환
    /// </summary>
    /// <returns></returns>
    public long GetFullRecoveryInSec()
    {
        var fullRecoveryAt = GetFullRecoveryAt();
        if (fullRecoveryAt == 0)
        {
            return 0L;
        }
        var utcNow = getUtcNow();
        return fullRecoveryAt - utcNow;
    }

    /// <summary>
    /// 한개 생명 회복까지 남은 시간(단위: 초) 반환
    /// </summary>
    /// <returns></returns>
    public long GetNextRecoveryInSec()
    {
        var recoveryLeftInSec = GetFullRecoveryInSec();
        if (recoveryLeftInSec == 0)
        {
            return 0L;
        }
        // The remainder is the part of the current 600-second slot still to run. Example: 1500
        // seconds left gives 300 until the next life.
        var remainder = recoveryLeftInSec % Constants.RECOVERY_LIFE_IN_SEC;
        if (remainder == 0)
        {
            // An exact multiple means a whole slot is still left, so this returns 600 and not 0,
            // because 0 would read as fully recovered.
            return Constants.RECOVERY_LIFE_IN_SEC;
        }
        return remainder;
    }

    /// <summary>
    /// 즉시 완전 회복
    /// </summary>
    public void RecoverFull()
    {
        this.fullRecoveryAt = 0L;
    }

    /// <summary>
    /// 생명 최대치 증가
    /// </summary>
    /// <param name="life"></param>
    public void AddMaxLife(int life)
    {
        // Raising the maximum without refilling would make the lives derived from the old
        // fullRecoveryAt look short by the added amount.
        this.maxLifeCount += life;
        RecoverFull();
    }

    #endregion

    #region 일일 보상

    /// <summary>
    /// 오늘 처음 플레이하였는지 여부
    /// </summary>
    /// <returns></returns>
    public bool Play()
    {
        // The day comparison uses NTP-based time, not the device clock. With playedAt at 0 the
        // first call always counts as a new day.
        var lastPlayed = Unixtime.FromUnixTime(playedAt);
        var now = getNow();
        if (lastPlayed.Year != now.Year
            || lastPlayed.Month != now.Month
            || lastPlayed.Day != now.Day)
        {
            // 오늘 처음 플레이
            hintItemCount++;
            // playedAt is overwritten only after lastPlayed was read, so the streak check below
            // still sees the previous play day.
            playedAt = Unixtime.FromDateTime(now);
            bool isConsecutive = IsYesterday(lastPlayed, now);
            if (isConsecutive)
            {
                // 연속 플레이
                playedDaysInRow++;
            }
            else
            {
                // 비연속
                playedDaysInRow = 1;
            }
            // Saved at once so the daily hint bonus cannot be granted twice if the app closes.
            Save();
            return true;
        }
        return false;
    }

    #endregion

    #region ETC

    /// <summary>
    /// 오늘 처음 앱 버전을 체크하였는지 여부
    /// </summary>
    /// <returns></returns>
    public bool CheckAppNewVersion()
    {
        var lastCheckedVersion = Unixtime.FromUnixTime(checkedVersionAt);
        var now = getNow();
        if (lastCheckedVersion.Year != now.Year
            || lastCheckedVersion.Month != now.Month
            || lastCheckedVersion.Day != now.Day)
        {
            // 오늘 처음 체크
            this.checkedVersionAt = Unixtime.FromDateTime(now);
            Save();
            return true;
        }
        return false;
    }

    /// <summary>
    /// 주어진 날짜가 어제인지 여부
    /// </summary>
    /// <param name="date">대상 날짜</param>
    /// <param name="today">기준 날짜</param>
    /// <returns></returns>
    public bool IsYesterday(DateTime date, DateTime today)
    {
        // AddDays(-1) handles month and year boundaries. Example: Mar 1 gives Feb 28 or 29.
        var yesterday = today.AddDays(-1);
        if (yesterday.Year == date.Year
            && yesterday.Month == date.Month
            && yesterday.Day == date.Day)
        {
            return true;
        }
        return false;
    }
    
    public bool ConsumeHintItem() {
        if (this.hintItemCount > 0) {
            this.hintItemCount--;
            return true;
        }
        return false;
    }

    public bool ConsumeRewindItem() {
        if (this.rewindItemCount > 0) {
            this.rewindItemCount--;
            return true;
        }
        return false;
    }

    public void DownloadedAssetBundle() {
        this.appVersionIdentifierOfAassetBundleDownload = GetAppVersionIdentifier();
        Save();
    }

    public void ClearCachedAssetBundle() {
        // The cache is cleared only when the bundle was downloaded under a different app version
        // identifier than the current build.
        if (this.appVersionIdentifierOfAassetBundleDownload != GetAppVersionIdentifier()) {
            Caching.CleanCache();
        }
    }

    /// <summary>
    /// Unity에는 Application.Quit()으로 앱이 종료됩니다.
    /// 야생에서는 Application.Quit()을 사용하지 못하므로 게임을 처음부터 시작할 수 없습니다.
    /// 이 함수는 데이터를 야생에서 게임을 처음부터 시작할 수 있도록 초기화시킵니다.
    /// </summary>
    public void Clear() {
        // Resets to the same values as the field initializers; version is kept.
        maxLifeCount = 5;
        fullRecoveryAt = 0L;
        stage = 0;
        floor = 0;
        rewindItemCount = 10;
        hintItemCount = 3;
        playedAt = 0L;
        playedDaysInRow = 0;
        checkedVersionAt = 0L;
        muteBgm = false;
        muteSe = false;
        nextFetchRemoteDataUnixtime = 0L;
        remoteDataShownCount = 0;
        appVersionIdentifierOfAassetBundleDownload = null;
        readInfinite = false;
    }

    #endregion

    public long getUtcNow() {
        // All life timing goes through NTP time, so changing the device clock does not refill
        // lives.
        return Unixtime.FromDateTime(NtpDateManager.GetInstance().Date);
    }

    public DateTime getNow() {
        return NtpDateManager.GetInstance().Date;
    }

    public static string GetAppVersionIdentifier() {
        var textAsset = Resources.Load("AppVersionIdentifier") as TextAsset;
        // A missing resource gives an empty identifier rather than null, so comparisons never see
        // null from this method.
        return (textAsset != null) ? textAsset.text.Trim() : string.Empty;
    }

    public void UpdateVersion() {
        if (this.version != Constants.VERSION) {
        }

    }
}
