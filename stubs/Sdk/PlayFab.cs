// Stand-in for the PlayFab client SDK: device login always succeeds; title data, server time
// offset and coupons come from the settings file playfab.json beside the build; receipts are
// checked against the store stand-in's signature; user data is kept per device in
// playfab-userdata.json beside the PlayerPrefs file (in memory when there is none).
// Every answer arrives on a later frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab.GroupsModels
{
    internal static class Namespace { }
}

namespace PlayFab.ClientModels
{
    public class LoginWithAndroidDeviceIDRequest
    {
        public string AndroidDeviceId { get; set; }
        public bool? CreateAccount { get; set; }
    }

    public class LoginWithIOSDeviceIDRequest
    {
        public string DeviceId { get; set; }
        public bool? CreateAccount { get; set; }
    }

    public class LoginResult
    {
        public string PlayFabId { get; set; }
    }

    public class GetTitleDataRequest { }

    public class GetTitleDataResult
    {
        public Dictionary<string, string> Data { get; set; }
    }

    public class GetTimeRequest { }

    public class GetTimeResult
    {
        public DateTime Time { get; set; }
    }

    public class RedeemCouponRequest
    {
        public string CouponCode { get; set; }
    }

    public class ItemInstance
    {
        public string ItemId { get; set; }
    }

    public class RedeemCouponResult
    {
        public List<ItemInstance> GrantedItems { get; set; }
    }

    public class ValidateIOSReceiptRequest
    {
        public string ReceiptData { get; set; }
    }

    public class ValidateIOSReceiptResult { }

    public class ValidateGooglePlayPurchaseRequest
    {
        public string ReceiptJson { get; set; }
        public string Signature { get; set; }
    }

    public class ValidateGooglePlayPurchaseResult { }

    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data { get; set; }
    }

    public class UpdateUserDataResult { }

    public class GetUserDataRequest { }

    public class UserDataRecord
    {
        public string Value { get; set; }
    }

    public class GetUserDataResult
    {
        public Dictionary<string, UserDataRecord> Data { get; set; }
    }
}

namespace PlayFab
{
    /// <summary>
    /// The error carries only a message here; PlayFab's error also has an error code and an HTTP
    /// status.
    /// </summary>
    public class PlayFabError
    {
        public string ErrorMessage { get; set; }
    }

    public static class PlayFabSettings
    {
        public static string TitleId { get; set; }
    }

    public static class PlayFabClientAPI
    {
        static string deviceId;
        static JsonObject settingsOverride;
        static JsonObject memoryStore;

        // A fresh world is logged out, with no in-memory user data and the settings file's values.
        static PlayFabClientAPI()
        {
            EngineHost.Loop.WorldReset += () =>
            {
                deviceId = null;
                memoryStore = null;
                settingsOverride = null;
            };
        }

        public static bool IsClientLoggedIn() { return deviceId != null; }

        /// <summary>
        /// The CreateAccount flag is ignored, so any device gets an account, whereas PlayFab fails
        /// the login when it is false and no account exists; the PlayFabId returned is the device
        /// id itself, not a server-made id, and customData is dropped in every call here instead of
        /// coming back on the result.
        /// </summary>
        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Login(request.AndroidDeviceId, resultCallback, errorCallback);
        }

        public static void LoginWithIOSDeviceID(LoginWithIOSDeviceIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            Login(request.DeviceId, resultCallback, errorCallback);
        }

        /// <summary>
        /// Title data and time are answered here without a login, while the PlayFab client SDK
        /// refuses these calls until one has been made.
        /// </summary>
        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            var data = new Dictionary<string, string>();
            if (Settings()["titleData"] is JsonObject titleData)
                foreach (var pair in titleData) data[pair.Key] = pair.Value == null ? null : pair.Value.ToString();
            Answer(resultCallback, new GetTitleDataResult { Data = data });
        }

        /// <summary>
        /// The time is this machine's UTC clock shifted by the settings offset, not a server's
        /// clock.
        /// </summary>
        public static void GetTime(GetTimeRequest request, Action<GetTimeResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            double offset = 0;
            if (Settings()["serverTimeOffsetSeconds"] is JsonValue v) v.TryGetValue(out offset);
            EngineHost.Loop.Later(() => { if (resultCallback != null) resultCallback(new GetTimeResult { Time = DateTime.UtcNow.AddSeconds(offset) }); });
        }

        // A coupon entry is either "CODE": "itemId" (once per device) or
        // "CODE": {"item": "itemId", "reusable": true}.
        public static void RedeemCoupon(RedeemCouponRequest request, Action<RedeemCouponResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            if (!LoggedIn(errorCallback)) return;
            string code = (request.CouponCode ?? string.Empty).Trim();
            JsonNode entry = Settings()["coupons"] is JsonObject coupons && coupons.ContainsKey(code) ? coupons[code] : null;
            string item = null;
            bool reusable = false;
            if (entry is JsonValue plain) plain.TryGetValue(out item);
            else if (entry is JsonObject o)
            {
                if (o["item"] is JsonValue i) i.TryGetValue(out item);
                if (o["reusable"] is JsonValue f) f.TryGetValue(out reusable);
            }
            if (item == null) { Fail(errorCallback, "Invalid coupon"); return; }

            JsonObject store = LoadStore();
            JsonObject device = Device(store);
            if (!(device["coupons"] is JsonArray used)) device["coupons"] = used = new JsonArray();
            if (!reusable)
            {
                foreach (JsonNode n in used)
                    if ((string)n == code) { Fail(errorCallback, "Coupon already redeemed"); return; }
                used.Add(code);
                SaveStore(store);
            }
            Answer(resultCallback, new RedeemCouponResult { GrantedItems = new List<ItemInstance> { new ItemInstance { ItemId = item } } });
        }

        public static void ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest request, Action<ValidateGooglePlayPurchaseResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            if (StoreReceipts.Verify(request.ReceiptJson, request.Signature)) Answer(resultCallback, new ValidateGooglePlayPurchaseResult());
            else Fail(errorCallback, "Invalid receipt");
        }

        public static void ValidateIOSReceipt(ValidateIOSReceiptRequest request, Action<ValidateIOSReceiptResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            if (StoreReceipts.VerifyIOSReceipt(request.ReceiptData)) Answer(resultCallback, new ValidateIOSReceiptResult());
            else Fail(errorCallback, "Invalid receipt");
        }

        // A null value removes the key, as on the server.
        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            if (!LoggedIn(errorCallback)) return;
            JsonObject store = LoadStore();
            JsonObject device = Device(store);
            if (!(device["data"] is JsonObject data)) device["data"] = data = new JsonObject();
            if (request.Data != null)
                foreach (var pair in request.Data)
                {
                    if (pair.Value == null) data.Remove(pair.Key);
                    else data[pair.Key] = pair.Value;
                }
            SaveStore(store);
            Answer(resultCallback, new UpdateUserDataResult());
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            if (!LoggedIn(errorCallback)) return;
            var result = new Dictionary<string, UserDataRecord>();
            if (Device(LoadStore())["data"] is JsonObject data)
                foreach (var pair in data) result[pair.Key] = new UserDataRecord { Value = (string)pair.Value };
            Answer(resultCallback, new GetUserDataResult { Data = result });
        }

        // Test hook: replace the settings file's content until the next world reset (null goes
        // back to the file).
        internal static void UseSettings(string json)
        {
            settingsOverride = json == null ? null : JsonNode.Parse(json).AsObject();
        }

        static void Login(string id, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (string.IsNullOrEmpty(id)) { Fail(errorCallback, "Missing device id"); return; }
            EngineHost.Loop.Later(() =>
            {
                deviceId = id;
                if (resultCallback != null) resultCallback(new LoginResult { PlayFabId = id });
            });
        }

        /// <summary>
        /// Without a login this stub reports the error through errorCallback on a later frame,
        /// whereas the PlayFab SDK throws a PlayFabException carrying this message.
        /// </summary>
        static bool LoggedIn(Action<PlayFabError> errorCallback)
        {
            if (IsClientLoggedIn()) return true;
            Fail(errorCallback, "Must be logged in to call this method");
            return false;
        }

        static void Answer<T>(Action<T> callback, T result)
        {
            EngineHost.Loop.Later(() => { if (callback != null) callback(result); });
        }

        static void Fail(Action<PlayFabError> callback, string message)
        {
            EngineHost.Loop.Later(() => { if (callback != null) callback(new PlayFabError { ErrorMessage = message }); });
        }

        static JsonObject Settings()
        {
            if (settingsOverride != null) return settingsOverride;
            string path = Path.Combine(AppContext.BaseDirectory, "playfab.json");
            return File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)).AsObject() : new JsonObject();
        }

        static string StorePath()
        {
            string prefs = PlayerPrefs.FilePath;
            return string.IsNullOrEmpty(prefs) ? null : Path.Combine(Path.GetDirectoryName(Path.GetFullPath(prefs)), "playfab-userdata.json");
        }

        static JsonObject LoadStore()
        {
            string path = StorePath();
            if (path == null) return memoryStore ?? (memoryStore = new JsonObject());
            return File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)).AsObject() : new JsonObject();
        }

        static void SaveStore(JsonObject store)
        {
            string path = StorePath();
            if (path == null) memoryStore = store;
            else File.WriteAllText(path, store.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }

        static JsonObject Device(JsonObject store)
        {
            if (!(store[deviceId] is JsonObject device)) store[deviceId] = device = new JsonObject();
            return device;
        }
    }
}
