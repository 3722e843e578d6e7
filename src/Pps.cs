/*
 * Stores integers in PlayerPrefs under SHA-256 hex names instead of readable keys. SetInt writes
 * two entries: the value XORed with 256, and an integer hash of the plain value kept under the
 * hashed "_" + key. GetInt reverses the XOR and recomputes the hash. It returns the default when
 * the key is absent or the stored hash does not match. The two methods must share the constant and
 * the key scheme.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

public static class pps
{
    public static void SetInt(string key, int value)
        
    {
        
        string k = StringHash(key);
        var intValueHash = IntHash(value);
        const int IntKey = 256;
        // XOR with 256 flips only bit 8, so 5 is stored as 261 and 300 as 44. Applying it again
        // restores the value.
        var encValue = value ^ IntKey;

        PlayerPrefs.SetInt(k, encValue);//как сохраняемое записывается обфусцированное
        // The companion hash lets GetInt detect a stored value that no longer matches its hash.
        PlayerPrefs.SetInt(StringHash("_" + key), intValueHash);
    }

    public static int GetInt(string key, int defaultValue)
    {
        string k = StringHash(key);
        
        if (!PlayerPrefs.HasKey(k))
        {
            return defaultValue;
        }
        
        const int IntKey = 256;
        var encValue = PlayerPrefs.GetInt(k);//извлекается обфусцированное
        var value = encValue ^ IntKey;//дезобфусцируется
        
        // Without a companion entry, PlayerPrefs returns 0. The read then fails unless the value's
        // hash happens to be 0, which holds for a stored 0.
        if (PlayerPrefs.GetInt(StringHash("_" + key)) != IntHash(value))
        {
           
            return defaultValue;
        }

        return value;
    }
    public static int GetInt(string key)
    {
        return GetInt(key, 0);
    }

    /// <summary>
    /// Shifts, XORs and multiplies to mix the bits. Integer multiplication wraps on overflow in the
    /// default unchecked context.
    /// </summary>
    private static int IntHash(int x)
    {
               x = ((x >> 16) ^ x) * 0x45d9f3b;
        x = ((x >> 16) ^ x) * 0x45d9f3b;
        x = ((x >> 16) ^ x);
        return x;
    }

    public static string StringHash(string x)
    {
        var sha = SHA256.Create();
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        // The key text is hashed as UTF-8, and each of the 32 digest bytes becomes two uppercase
        // hex digits, giving a 64-character name.
        byte[] data = sha.ComputeHash(Encoding.UTF8.GetBytes(x));
        for (int i = 0; i < data.Length; i++)
        { sb.Append(data[i].ToString("X2")); }
        return sb.ToString();
    }
}
