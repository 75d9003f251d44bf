// Stand-in for the encrypted PlayerPrefs helper: values are AES-encrypted with keys derived from
// `keys`, stored in UnityEngine.PlayerPrefs under a hashed name, and signed with an HMAC over the
// key name, a type tag and the value. GetX(key) only decrypts; GetX(key, default) also checks the
// HMAC, so a stored value copied under another name reads back as the default there.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EncryptedPlayerPrefs
{
    public static string[] keys;

    const char Separator = '|';

    static EncryptedPlayerPrefs()
    {
        keys = new string[] { "r7Qm2xVb", "Kp0sWe9L", "zH4tNc8Y", "uJ6gDf1A", "mB3vXo5T" };
    }

    public static bool HasKey(string key) { return PlayerPrefs.HasKey(StoreName(key)); }

    public static void SetInt(string key, int value) { Write(key, "i", value.ToString(CultureInfo.InvariantCulture)); }
    public static void SetFloat(string key, float value) { Write(key, "f", value.ToString("R", CultureInfo.InvariantCulture)); }
    public static void SetString(string key, string value) { Write(key, "s", value ?? string.Empty); }

    public static int GetInt(string key) { return ParseInt(Read(key, "i", false)) ?? 0; }
    public static int GetInt(string key, int defaultValue) { return ParseInt(Read(key, "i", true)) ?? defaultValue; }
    public static float GetFloat(string key) { return ParseFloat(Read(key, "f", false)) ?? 0f; }
    public static float GetFloat(string key, float defaultValue) { return ParseFloat(Read(key, "f", true)) ?? defaultValue; }
    public static string GetString(string key) { return Read(key, "s", false) ?? string.Empty; }
    public static string GetString(string key, string defaultValue) { return Read(key, "s", true) ?? defaultValue ?? string.Empty; }

    static int? ParseInt(string s)
    {
        return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : (int?)null;
    }

    static float? ParseFloat(string s)
    {
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : (float?)null;
    }

    static string StoreName(string key)
    {
        using (var md5 = MD5.Create())
            return Convert.ToHexString(md5.ComputeHash(Encoding.UTF8.GetBytes(key + keys[0]))).ToLowerInvariant();
    }

    static byte[] AesKey() { return SHA256.HashData(Encoding.UTF8.GetBytes(keys[1] + keys[2])); }
    static byte[] MacKey() { return SHA256.HashData(Encoding.UTF8.GetBytes(keys[3] + keys[4])); }

    static string Mac(string key, string tag, string value)
    {
        return Convert.ToBase64String(HMACSHA256.HashData(MacKey(), Encoding.UTF8.GetBytes(key + tag + value)));
    }

    static void Write(string key, string tag, string value)
    {
        byte[] cipher;
        using (var aes = Aes.Create())
        {
            aes.Key = AesKey();
            aes.GenerateIV();
            byte[] body = aes.EncryptCbc(Encoding.UTF8.GetBytes(tag + value), aes.IV);
            cipher = new byte[aes.IV.Length + body.Length];
            aes.IV.CopyTo(cipher, 0);
            body.CopyTo(cipher, aes.IV.Length);
        }
        PlayerPrefs.SetString(StoreName(key), Convert.ToBase64String(cipher) + Separator + Mac(key, tag, value));
    }

    // The stored value of the wanted type, or null when absent, undecryptable, of another type,
    // or (when checkMac) not signed for this key.
    static string Read(string key, string tag, bool checkMac)
    {
        string name = StoreName(key);
        if (!PlayerPrefs.HasKey(name)) return null;
        string stored = PlayerPrefs.GetString(name);
        int cut = stored == null ? -1 : stored.IndexOf(Separator);
        if (cut < 0) return null;
        string plain;
        try
        {
            byte[] cipher = Convert.FromBase64String(stored.Substring(0, cut));
            using (var aes = Aes.Create())
            {
                aes.Key = AesKey();
                byte[] iv = cipher.AsSpan(0, 16).ToArray();
                plain = Encoding.UTF8.GetString(aes.DecryptCbc(cipher.AsSpan(16).ToArray(), iv));
            }
        }
        catch (Exception) { return null; }
        if (!plain.StartsWith(tag, StringComparison.Ordinal)) return null;
        string value = plain.Substring(tag.Length);
        if (checkMac && stored.Substring(cut + 1) != Mac(key, tag, value)) return null;
        return value;
    }
}
