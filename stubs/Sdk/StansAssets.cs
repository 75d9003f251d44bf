// Stand-in for Stan's Assets plugins (Ultimate Mobile game services, in-app store, notifications
// and share; iOS/Android native popups, rating page and share intent). Game services keep the
// achievements and scores they are given; the store connects and answers every purchase unpaid
// unless a test armed the next one; popups, shares and notifications are kept and printed.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject(typeof(T).Name);
                    instance = go.AddComponent<T>();
                    EngineHost.Loop.KeepAcrossScenes(go);
                }
                return instance;
            }
        }
    }
}

// Namespaces the game names only in platform-specific using directives.
namespace SA.Android.App { internal static class Namespace { } }
namespace SA.IOSNative.StoreKit { internal static class Namespace { } }
namespace SA.IOSNative.Social { internal static class Namespace { } }

// ---------------------------------------------------------------- game services

public enum UM_ConnectionState { UNDEFINED, CONNECTING, CONNECTED, DISCONNECTED }
public enum UM_TimeSpan { ALL_TIME, WEEK, TODAY }
public enum UM_CollectionType { GLOBAL, PUBLIC }

public class UM_Result
{
    public UM_Result(bool succeeded) { IsSucceeded = succeeded; }
    public bool IsSucceeded { get; private set; }
}

public class UM_Player
{
    public UM_Player(string name) { Name = name; }
    public string Name { get; private set; }
}

public class UM_Score
{
    public UM_Score(UM_Player player, long score) { Player = player; LongScore = score; }
    public UM_Player Player { get; private set; }
    public long LongScore { get; internal set; }
    public int Rank { get; internal set; }
}

public class UM_Leaderboard
{
    readonly List<UM_Score> scores = new List<UM_Score>();

    public UM_Leaderboard(string id) { Id = id; }
    public string Id { get; private set; }

    // Keeps each player's best score; ranks follow the scores, best first.
    internal void Submit(string playerName, long score)
    {
        UM_Score entry = scores.Find(s => s.Player.Name == playerName);
        if (entry == null) scores.Add(new UM_Score(new UM_Player(playerName), score));
        else if (score > entry.LongScore) entry.LongScore = score;
        scores.Sort((a, b) => b.LongScore.CompareTo(a.LongScore));
        for (int i = 0; i < scores.Count; i++) scores[i].Rank = i + 1;
    }

    /// <summary>
    /// Both arguments are ignored in this stub: the player's single best score comes back whatever
    /// time span or collection is asked for, unlike the platform game services, which keep daily,
    /// weekly and all-time results apart.
    /// </summary>
    public UM_Score GetCurrentPlayerScore(UM_TimeSpan timeSpan, UM_CollectionType collection)
    {
        return scores.Find(s => s.Player.Name == UM_GameServiceManager.PlayerName);
    }

    /// <summary>
    /// Time span and collection are ignored here too; rank 1 is the highest score, and a rank below
    /// 1 or above the number of scores gives null.
    /// </summary>
    public UM_Score GetScore(int rank, UM_TimeSpan timeSpan, UM_CollectionType collection)
    {
        return rank >= 1 && rank <= scores.Count ? scores[rank - 1] : null;
    }
}

public class UM_GameServiceManager : SA.Common.Pattern.Singleton<UM_GameServiceManager>
{
    internal const string PlayerName = "Player";

    public static event Action<UM_Result> ActionLeaderboardsInfoLoaded;

    static UM_GameServiceManager()
    {
        EngineHost.Loop.WorldReset += () => ActionLeaderboardsInfoLoaded = null;
    }

    readonly HashSet<string> achievements = new HashSet<string>();
    readonly Dictionary<string, UM_Leaderboard> boards = new Dictionary<string, UM_Leaderboard>();
    UM_ConnectionState state = UM_ConnectionState.UNDEFINED;

    public UM_ConnectionState ConnectionSate { get { return state; } }
    public bool IsConnected { get { return state == UM_ConnectionState.CONNECTED; } }
    internal IEnumerable<string> UnlockedAchievements { get { return achievements; } }

    /// <summary>
    /// Connects at once, on the same call and with no sign-in, unlike the platform services, which
    /// connect asynchronously; it also sets GooglePlayConnection to connected.
    /// </summary>
    public void Connect()
    {
        state = UM_ConnectionState.CONNECTED;
        GooglePlayConnection.State = GPConnectionState.STATE_CONNECTED;
        EngineHost.Out.Say("[game services] connected as " + PlayerName);
    }

    public void UnlockAchievement(string id)
    {
        if (achievements.Add(id)) EngineHost.Out.Say("[game services] achievement unlocked: " + id);
    }

    public void SubmitScore(string leaderboardId, long score)
    {
        Board(leaderboardId).Submit(PlayerName, score);
        EngineHost.Out.Say("[game services] score " + score + " submitted to " + leaderboardId);
    }

    public UM_Leaderboard GetLeaderboard(string id)
    {
        return IsConnected ? Board(id) : null;
    }

    /// <summary>
    /// Nothing is loaded: on a later loop turn listeners get a result whose success only reflects
    /// whether Connect was called.
    /// </summary>
    public void LoadLeaderboardsInfo()
    {
        EngineHost.Loop.Later(() =>
        {
            Action<UM_Result> handler = ActionLeaderboardsInfoLoaded;
            if (handler != null) handler(new UM_Result(IsConnected));
        });
    }

    /// <summary>
    /// In this stub the call only prints; no scores are fetched and no result is delivered, unlike
    /// the real game services.
    /// </summary>
    public void LoadPlayerCenteredScores(string leaderboardId, int maxResults, UM_TimeSpan timeSpan, UM_CollectionType collection)
    {
        EngineHost.Out.Say("[game services] scores around the player requested from " + leaderboardId);
    }

    public void ShowLeaderBoardsUI()
    {
        foreach (UM_Leaderboard board in boards.Values)
        {
            UM_Score s = board.GetCurrentPlayerScore(UM_TimeSpan.ALL_TIME, UM_CollectionType.PUBLIC);
            EngineHost.Out.Say("[leaderboard] " + board.Id + ": " + (s == null ? "no score" : "#" + s.Rank + " " + s.Player.Name + " " + s.LongScore));
        }
        if (boards.Count == 0) EngineHost.Out.Say("[leaderboard] no scores");
    }

    public void ShowAchievementsUI()
    {
        EngineHost.Out.Say("[achievements] " + (achievements.Count == 0 ? "none" : string.Join(", ", achievements)));
    }

    UM_Leaderboard Board(string id)
    {
        if (!boards.TryGetValue(id, out UM_Leaderboard board)) boards[id] = board = new UM_Leaderboard(id);
        return board;
    }
}

public enum GPConnectionState { STATE_UNCONFIGURED, STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }

public static class GooglePlayConnection
{
    static GooglePlayConnection()
    {
        EngineHost.Loop.WorldReset += () => State = GPConnectionState.STATE_DISCONNECTED;
    }

    public static GPConnectionState State { get; internal set; } = GPConnectionState.STATE_DISCONNECTED;
}

// ---------------------------------------------------------------- in-app store

public enum UM_PlatformDependencies { Google, AMAZON }

public class UltimateMobileSettings
{
    public static readonly UltimateMobileSettings Instance = new UltimateMobileSettings();
    public UM_PlatformDependencies PlatformEngine = UM_PlatformDependencies.Google;
    public bool Is_InApps_EditorTestingEnabled = false;
}

public class UM_InAppProduct
{
    public UM_InAppProduct(string id, string price) { this.id = id; LocalizedPrice = price; }
    public string id { get; private set; }
    public string LocalizedPrice { get; private set; }
}

public class UM_BillingConnectionResult
{
    public bool isSuccess;
}

public class GooglePurchaseTemplate
{
    public string OriginalJson;
    public string Signature;
}

public class IOSStoreKitResult
{
    public string Receipt;
}

public class UM_PurchaseResult
{
    public bool isSuccess;
    public UM_InAppProduct product;
    public GooglePurchaseTemplate Google_PurchaseInfo;
    public IOSStoreKitResult IOS_PurchaseInfo;
}

// Signs receipts with a secret shared with the PlayFab stand-in, which checks them.
internal static class StoreReceipts
{
    /// <summary>
    /// A new random key is made in each process, so a receipt signed in one run fails Verify in the
    /// next; real Google Play purchase signatures are RSA signatures, not an HMAC.
    /// </summary>
    static readonly byte[] Secret = RandomNumberGenerator.GetBytes(32);

    internal static string Sign(string json)
    {
        return Convert.ToBase64String(HMACSHA256.HashData(Secret, Encoding.UTF8.GetBytes(json)));
    }

    internal static bool Verify(string json, string signature)
    {
        if (json == null || signature == null) return false;
        return CryptographicOperations.FixedTimeEquals(
            Encoding.ASCII.GetBytes(Sign(json)), Encoding.ASCII.GetBytes(signature));
    }

    // An iOS receipt: base64 of the json, a dot, then its signature.
    internal static string IOSReceipt(string json)
    {
        // Real StoreKit receipts are signed PKCS #7 containers, not this form; for json {} the
        // receipt is "e30=", a dot, then the signature of {}.
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(json)) + "." + Sign(json);
    }

    internal static bool VerifyIOSReceipt(string receipt)
    {
        int dot = receipt == null ? -1 : receipt.IndexOf('.');
        if (dot < 0) return false;
        try
        {
            return Verify(Encoding.UTF8.GetString(Convert.FromBase64String(receipt.Substring(0, dot))), receipt.Substring(dot + 1));
        }
        catch (FormatException) { return false; }
    }
}

public class UM_InAppClient
{
    public event Action<UM_BillingConnectionResult> OnServiceConnected;
    public event Action<UM_PurchaseResult> OnPurchaseFinished;

    public bool IsConnected { get; private set; }

    public void Connect()
    {
        EngineHost.Loop.Later(() =>
        {
            IsConnected = true;
            Action<UM_BillingConnectionResult> handler = OnServiceConnected;
            if (handler != null) handler(new UM_BillingConnectionResult { isSuccess = true });
        });
    }

    public void Purchase(string productId)
    {
        // No payment is made in this stub: a purchase succeeds only if a test armed it, the client
        // has connected and the id is in the price table, and the arm is used up even when one of
        // the other checks fails.
        bool paid = UM_InAppPurchaseManager.TakeArmedPurchase();
        UM_InAppProduct product = UM_InAppPurchaseManager.GetProductById(productId);
        var result = new UM_PurchaseResult { isSuccess = paid && IsConnected && product != null };
        if (result.isSuccess)
        {
            result.product = product;
            string json = "{\"orderId\":\"" + Guid.NewGuid().ToString("N") + "\",\"productId\":\"" + productId
                + "\",\"purchaseTime\":" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + "}";
            result.Google_PurchaseInfo = new GooglePurchaseTemplate { OriginalJson = json, Signature = StoreReceipts.Sign(json) };
            result.IOS_PurchaseInfo = new IOSStoreKitResult { Receipt = StoreReceipts.IOSReceipt(json) };
        }
        EngineHost.Out.Say("[store] purchase " + productId + ": " + (result.isSuccess ? "paid" : "unpaid"));
        EngineHost.Loop.Later(() =>
        {
            Action<UM_PurchaseResult> handler = OnPurchaseFinished;
            if (handler != null) handler(result);
        });
    }

    /// <summary>
    /// Restores nothing and raises no event, unlike the real store, which reports products already
    /// bought.
    /// </summary>
    public void RestorePurchases()
    {
        EngineHost.Out.Say("[store] restore purchases: nothing to restore");
    }
}

public static class UM_InAppPurchaseManager
{
    /// <summary>
    /// A fixed price table takes the place of the store's product catalogue; an id outside it gives
    /// null from GetProductById and makes Purchase report unpaid.
    /// </summary>
    static readonly Dictionary<string, string> Prices = new Dictionary<string, string>
    {
        { "CASH_01", "$0.99" }, { "CASH_02", "$4.99" }, { "CASH_03", "$9.99" }, { "CASH_04", "$29.99" }, { "CASH_05", "$99.99" },
        { "CASH_01_JPN", "¥120" }, { "CASH_02_JPN", "¥240" }, { "CASH_03_JPN", "¥480" }, { "CASH_04_JPN", "¥960" },
        { "CASH_05_JPN", "¥3,000" }, { "CASH_06_JPN", "¥4,900" }, { "CASH_07_JPN", "¥9,800" },
        { "AdRemove", "$2.99" }, { "Package_00", "$1.99" }, { "Package_01", "$4.99" },
    };

    static UM_InAppClient client = new UM_InAppClient();
    static bool succeedNext;

    // A fresh world gets a fresh, unconnected client with nothing armed.
    static UM_InAppPurchaseManager()
    {
        EngineHost.Loop.WorldReset += () =>
        {
            client = new UM_InAppClient();
            succeedNext = false;
        };
    }

    public static UM_InAppClient Client { get { return client; } }

    public static UM_InAppProduct GetProductById(string id)
    {
        return id != null && Prices.TryGetValue(id, out string price) ? new UM_InAppProduct(id, price) : null;
    }

    // Test hook: the next purchase is paid. Nothing outside the test assembly can reach it.
    internal static void SucceedNextPurchase() { succeedNext = true; }

    internal static bool TakeArmedPurchase()
    {
        bool armed = succeedNext;
        succeedNext = false;
        return armed;
    }
}

// ---------------------------------------------------------------- notifications, share, natives

public class UM_NotificationController : SA.Common.Pattern.Singleton<UM_NotificationController>
{
    internal readonly List<string> Scheduled = new List<string>();
    int lastId;

    public void CancelAllLocalNotifications()
    {
        Scheduled.Clear();
        EngineHost.Out.Say("[notification] all cancelled");
    }

    /// <summary>
    /// Nothing is scheduled on the device; ids count up from 1 for each controller instance and are
    /// not stored with the lines, so only cancelling everything is possible.
    /// </summary>
    public int ScheduleLocalNotification(string title, string message, int seconds)
    {
        lastId++;
        string line = title + ": " + message + " (in " + seconds + " s)";
        Scheduled.Add(line);
        EngineHost.Out.Say("[notification] " + line);
        return lastId;
    }
}

public static class UM_ShareUtility
{
    internal static readonly List<string> Shared = new List<string>();

    static UM_ShareUtility()
    {
        EngineHost.Loop.WorldReset += () => Shared.Clear();
    }

    public static void ShareMedia(string caption, string message, Texture2D texture)
    {
        string line = caption + ": " + message + (texture != null ? " (with image)" : "");
        Shared.Add(line);
        EngineHost.Out.Say("[share] " + line);
    }
}

public static class AndroidSocialGate
{
    public static void StartShareIntent(string caption, string message, string subject)
    {
        string line = caption + ": " + message + " (" + subject + ")";
        UM_ShareUtility.Shared.Add(line);
        EngineHost.Out.Say("[share] " + line);
    }
}

public class AndroidMessage
{
    public string title;
    public string message;

    public static AndroidMessage Create(string title, string message)
    {
        EngineHost.Out.Say("[popup] " + title + ": " + message);
        return new AndroidMessage { title = title, message = message };
    }
}

public class IOSMessage
{
    public string title;
    public string message;

    public static IOSMessage Create(string title, string message)
    {
        EngineHost.Out.Say("[popup] " + title + ": " + message);
        return new IOSMessage { title = title, message = message };
    }
}

public static class MNIOSNative
{
    public static void RedirectToAppStoreRatingPage(string appleId)
    {
        EngineHost.Out.Say("[rate] app store page of app " + appleId);
    }
}

public class IOSNativeSettings
{
    public static readonly IOSNativeSettings Instance = new IOSNativeSettings();
    public string AppleId = "000000000";
}

public class ISN_LocalNotificationsController
{
    public static readonly ISN_LocalNotificationsController Instance = new ISN_LocalNotificationsController();
    public void RequestNotificationPermissions()
    {
        EngineHost.Out.Say("[notification] permission requested");
    }
}
