// Stand-in for the AndroidProtector licence check. Its answers are hashes of "true" or "false" salted with the index
// the caller gives. This machine has no signed app bundle and no store install, so both checks always answer the
// hash of "false": the check never passes.
using System.Security.Cryptography;
using System.Text;

public static class AndroidProtector
{
    /// <summary>Checks the app bundle's signature hash; there is no signed bundle here, so the answer is "false".</summary>
    public static string CheckBundle(string hash, string key, string index)
    {
        return GetHash("false", index);
    }

    /// <summary>Checks that the app was installed from the store; there is no store here, so the answer is "false".</summary>
    public static string CheckStore(string index)
    {
        return GetHash("false", index);
    }

    /// <summary>SHA-256 (lower-case hex) of the value and the index joined by ':'.</summary>
    public static string GetHash(string value, string index)
    {
        byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(value + ":" + index));
        return System.Convert.ToHexString(hash).ToLowerInvariant();
    }
}
