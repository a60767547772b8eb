/*
 * Wraps PlayerPrefs so that each value can carry a check string, stored under the key plus
 * "_HASH". The check string is the string hash of the key, the value's text and a constant, joined
 * together. Hashed reads recompute it and compare. On a mismatch the read returns the default and
 * writes that default back with a fresh hash. Int, string and float reads and writes default to
 * hashed, while the two-argument bool overloads default to unhashed.
 */
using UnityEngine;

public static class RejectedPrefs
{
    private const string Secret = "PLACEHOLDER_SALT";
    private const string KeySuffix = "_HASH";

    /// <summary>
    /// For example, the key "Coins" keeps its hash under "Coins_HASH".
    /// </summary>
    private static string HashKey(string originalKey)
    {
        return originalKey + KeySuffix;
    }

    static string ComputeHash(string value)
    {
        // The hash is the string's GetHashCode result written as decimal text, so the stored value
        // and the recomputed one are compared as strings.
        return value.GetHashCode().ToString();
    }

    private static string SecretValue(string originalKey, int originalValue)
    {
        // The value becomes text through concatenation. For example, key "Lives" and value 3 hash
        // the text "Lives3" followed by Secret.
        return originalKey + originalValue + Secret;
    }

    private static string SecretValue(string originalKey, string originalValue)
    {
        return originalKey + originalValue + Secret;
    }

    private static string SecretValue(string originalKey, float originalValue)
    {
        return originalKey + originalValue + Secret;
    }

    public static int GetInt(string key)
    {
        return GetInt(key, 0);
    }

    public static int GetInt(string key, int defaultValue)
    {
        return GetInt(key, defaultValue, true);
    }

    public static void SetInt(string key, int value)
    {
        SetInt(key, value, true);
    }

    /// <summary>
    /// The hash is always computed but only stored when hashed is true. An unhashed write leaves
    /// any hash stored earlier under the same key in place.
    /// </summary>
    public static void SetInt(string key, int value, bool hashed)
    {
        string computedHash = ComputeHash(SecretValue(key, value));

        if (hashed)
        {
            PlayerPrefs.SetString(HashKey(key), computedHash);
        }

        PlayerPrefs.SetInt(key, value);
    }

    /// <summary>
    /// A missing key returns defaultValue with nothing written, and so does a read with hashed
    /// false. For example, with "Coins" saved as 50 through SetInt, a later edit to 500 makes the
    /// recomputed hash differ. The read then returns defaultValue and stores it again with its own
    /// hash.
    /// </summary>
    public static int GetInt(string key, int defaultValue, bool hashed)
    {
        int result = defaultValue;
        string savedHash = string.Empty;
        var keyExists = false;

        keyExists = PlayerPrefs.HasKey(key);
        result = PlayerPrefs.GetInt(key, defaultValue);
        savedHash = PlayerPrefs.GetString(HashKey(key));

        if (keyExists && hashed)
        {
            var computedHash = ComputeHash(SecretValue(key, result));
            if (computedHash != savedHash)
            {
                result = defaultValue;
                SetInt(key, result, true);
            }
        }

        return result;
    }

    public static bool GetBool(string key, bool defaultValue, bool hashed)
    {
        // Booleans are stored as 1 or 0, so any other stored int reads as false.
        return GetInt(key, defaultValue ? 1 : 0, hashed) == 1;
    }

    public static bool GetBool(string key, bool defaultValue)
    {
        // Unlike the int, string and float shortcuts, this overload and the two-argument SetBool
        // skip the hash check.
        return GetBool(key, defaultValue, false);
    }

    public static void SetBool(string key, bool value, bool hashed)
    {
        SetInt(key, value ? 1 : 0, hashed);
    }

    public static void SetBool(string key, bool value)
    {
        SetBool(key, value, false);
    }

    public static string GetString(string key)
    {
        return GetString(key, string.Empty);
    }

    public static string GetString(string key, string defaultValue)
    {
        return GetString(key, defaultValue, true);
    }

    public static void SetString(string key, string value)
    {
        SetString(key, value, true);
    }

    public static void SetString(string key, string value, bool hashed)
    {
        string computedHash = ComputeHash(SecretValue(key, value));

        if (hashed)
        {
            PlayerPrefs.SetString(HashKey(key), computedHash);
        }

        PlayerPrefs.SetString(key, value);
    }

    /// <summary>
    /// Follows the same check-and-reset steps as the hashed GetInt, using the string value's text.
    /// </summary>
    public static string GetString(string key, string defaultValue, bool hashed)
    {
        string result = defaultValue;
        string savedHash = string.Empty;
        var keyExists = false;

        keyExists = PlayerPrefs.HasKey(key);
        result = PlayerPrefs.GetString(key, defaultValue);
        savedHash = PlayerPrefs.GetString(HashKey(key));

        if (keyExists && hashed)
        {
            var computedHash = ComputeHash(SecretValue(key, result));
            if (computedHash != savedHash)
            {
                result = defaultValue;
                SetString(key, result, true);
            }
        }

        return result;
    }

    public static float GetFloat(string key)
    {
        return GetFloat(key, 0);
    }

    public static float GetFloat(string key, float defaultValue)
    {
        return GetFloat(key, defaultValue, true);
    }

    public static void SetFloat(string key, float value)
    {
        SetFloat(key, value, true);
    }

    public static void SetFloat(string key, float value, bool hashed)
    {
        string computedHash = ComputeHash(SecretValue(key, value));

        if (hashed)
        {
            PlayerPrefs.SetString(HashKey(key), computedHash);
        }

        PlayerPrefs.SetFloat(key, value);
    }

    /// <summary>
    /// Follows the same steps as the hashed GetInt. The float is turned into text the same way here
    /// as in SetFloat, so the two hashes match when the value is unchanged.
    /// </summary>
    public static float GetFloat(string key, float defaultValue, bool hashed)
    {
        float result = defaultValue;
        string savedHash = string.Empty;
        var keyExists = false;

        keyExists = PlayerPrefs.HasKey(key);
        result = PlayerPrefs.GetFloat(key, defaultValue);
        savedHash = PlayerPrefs.GetString(HashKey(key));

        if (keyExists && hashed)
        {
            var computedHash = ComputeHash(SecretValue(key, result));
            if (computedHash != savedHash)
            {
                result = defaultValue;
                SetFloat(key, result, true);
            }
        }

        return result;
    }

    public static void Delete(string key)
    {
        // Only the value key is removed and its "_HASH" entry stays. With the key gone, a later
        // read returns the default without checking.
        PlayerPrefs.DeleteKey(key);
    }

    public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }

    public static bool HasKey(string key)
    {
        // Checks only the value key, not its hash entry.
        return PlayerPrefs.HasKey(key);
    }
}
