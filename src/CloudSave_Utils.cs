using System;
using System.Text;

/// <summary>
/// Base64 of UTF-8 text, for the strings of the Steam save document.
/// </summary>
public static class CloudSave_Utils
{
    public static string EncodeBase64(string text)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
    }

    public static string DecodeBase64(string text)
    {
        return Encoding.UTF8.GetString(Convert.FromBase64String(text));
    }
}
