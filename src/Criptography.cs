/*
 * Decrypts the messages the server sends on the WebSocket: Base64 of a 16-byte IV followed by the
 * AES-256-CBC (PKCS7) ciphertext of the UTF-8 text.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class Criptography
{
    private const string Key = "3nK9pQ2vX7wL4mR8tY1bC6dF0hJ5sG2a";

    // Returns null when the text is not a message encrypted this way.
    public static string Decrypt(string cipherText)
    {
        try
        {
            byte[] data = Convert.FromBase64String((cipherText ?? "").Trim());
            if (data.Length <= 16) return null;
            byte[] iv = new byte[16];
            Array.Copy(data, iv, 16);
            using (Aes aes = Aes.Create())
            {
                aes.Key = Encoding.UTF8.GetBytes(Key);
                byte[] plain = aes.DecryptCbc(new ReadOnlySpan<byte>(data, 16, data.Length - 16), iv, PaddingMode.PKCS7);
                return Encoding.UTF8.GetString(plain);
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("Decrypt failed: " + e.Message);
            return null;
        }
    }
}
