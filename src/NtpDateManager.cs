using System;
using System.Net;
using System.Net.Sockets;

/// <summary>
/// The game's clock: the device time, corrected by the offset found at the last sync with a time
/// server. The server is the setting NTP_HOST (default: this machine).
/// </summary>
public class NtpDateManager
{
    private const int NTP_PORT = 123;
    private const int TIMEOUT_IN_MILLISECONDS = 3000;
    private static readonly DateTime NTP_EPOCH = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    private static NtpDateManager instance = new NtpDateManager();

    private TimeSpan offset = TimeSpan.Zero;

    public static NtpDateManager GetInstance()
    {
        return instance;
    }

    private NtpDateManager()
    {
    }

    public DateTime Date
    {
        get { return DateTime.Now + offset; }
    }

    /// <summary>
    /// Asks the time server once; on an answer the offset is kept and onSuccess runs, otherwise
    /// onFailure gets the reason and the offset stays as it was.
    /// </summary>
    public void SyncDate(Action onSuccess, Action<string> onFailure)
    {
        string host = Environment.GetEnvironmentVariable("NTP_HOST");
        if (string.IsNullOrEmpty(host))
        {
            host = "localhost";
        }
        try
        {
            // SNTP request: leap indicator 0, version 3, mode 3 (client).
            byte[] message = new byte[48];
            message[0] = 0x1B;
            using (var client = new UdpClient())
            {
                client.Client.ReceiveTimeout = TIMEOUT_IN_MILLISECONDS;
                client.Connect(host, NTP_PORT);
                DateTime sentAt = DateTime.UtcNow;
                client.Send(message, message.Length);
                IPEndPoint remote = null;
                byte[] answer = client.Receive(ref remote);
                DateTime receivedAt = DateTime.UtcNow;

                // The server's transmit time: seconds and fraction since 1900, big-endian, at 40.
                ulong seconds = (ulong)answer[40] << 24 | (ulong)answer[41] << 16 | (ulong)answer[42] << 8 | answer[43];
                ulong fraction = (ulong)answer[44] << 24 | (ulong)answer[45] << 16 | (ulong)answer[46] << 8 | answer[47];
                DateTime serverTime = NTP_EPOCH.AddSeconds(seconds + fraction / 4294967296.0);
                offset = serverTime - (sentAt + TimeSpan.FromTicks((receivedAt - sentAt).Ticks / 2));
            }
        }
        catch (Exception e)
        {
            onFailure(e.Message);
            return;
        }
        onSuccess();
    }
}
