/*
 * Internal contracts for a Play Games client. IClientImpl creates the platform configuration and a
 * token client, and fetches player stats through a callback that also carries a status code.
 * TokenClient returns the email and access token, gives authorization codes or ID tokens for a
 * server client ID, and sets a rationale. ReportProgress reports progress for an ID and answers
 * through a bool callback.
 */
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    internal delegate void ReportProgress(string id, double progress,
                                          System.Action<bool> callback);

    internal interface IClientImpl
    {
        GooglePlayGames.Native.PInvoke.PlatformConfiguration
            CreatePlatformConfiguration();

        TokenClient CreateTokenClient(bool reset);

        void GetPlayerStats(System.IntPtr apiClient, System.Action<CommonStatusCodes, PlayGamesLocalUser.PlayerStats> callback);
    }


    internal interface TokenClient {

        string GetEmail();

        string GetAccessToken();

        string GetAuthorizationCode(string serverClientId);

        string GetIdToken(string serverClientId);

        void SetRationale(string rationale);
    }
}
