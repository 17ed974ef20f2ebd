using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Helpers shared by the game's scripts.
/// </summary>
public static class Utilities
{
    /// <summary>
    /// Lower-case hex MD5 of the value salted with salt; each stored key uses its own salt, so the
    /// check string of one key can't pass for another's.
    /// </summary>
    public static string Md5Sum(string value, int salt)
    {
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(value + ":" + salt));
        return Convert.ToHexStringLower(hash);
    }
}
