/*
 * Wraps the Windows per-user data protection API (ProtectedData) with a fixed entropy. Failures
 * come back as null for byte arrays and as an empty string for text. The string overloads turn
 * text into UTF-16 bytes and then into Base64, so Unprotect(string) reverses Protect(string).
 */
using System;
using System.Text;
using System.Security.Cryptography;

public class DataProtection
{
    /// <summary>
    /// The same entropy must be given to both protect and unprotect. If it changes, values
    /// protected earlier no longer unprotect and come back as null or an empty string.
    /// </summary>
    public static byte[] entropy = ASCIIEncoding.Unicode.GetBytes("Dradavio");

    public static byte[] Protect(byte[] data)
    {
        try
        {
            // Encrypt the data using DataProtectionScope.CurrentUser. The result can be decrypted
            //  only by the same current user.
            return ProtectedData.Protect(data, entropy, DataProtectionScope.CurrentUser);
        }
        catch (CryptographicException)
        {
            return null;
        }
    }
    public static byte[] Unprotect(byte[] data)
    {
        try
        {
            //Decrypt the data using DataProtectionScope.CurrentUser.
            return ProtectedData.Unprotect(data, entropy, DataProtectionScope.CurrentUser);
        }
        catch (CryptographicException)
        {
            return null;
        }
    }

    public static string Protect(string data)
    {
        byte[] bytes = Encoding.Unicode.GetBytes(data);
        bytes = DataProtection.Protect(bytes);
        return Convert.ToBase64String(bytes);
    }

    /// <summary>
    /// Each stage turns its failure into an empty string instead of throwing: bad Base64, failed
    /// decryption, or bytes that can't be decoded.
    /// </summary>
    public static string Unprotect(string data)
    {
        byte[] bytes;

        try
        {
            bytes = Convert.FromBase64String(data);
        }
        catch (FormatException)
        {
            return "";
        }

        bytes = Unprotect(bytes);

        if (bytes == null)
            return "";

        try
        {
            return Encoding.Unicode.GetString(bytes);
        }
        catch (DecoderFallbackException)
        {
            return "";
        }
    }
}
