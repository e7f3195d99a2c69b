using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encrypts the save file (and its cloud copy) with AES-256 in CBC mode under the project's own key.
/// </summary>
public static class AES
{
    static readonly byte[] Key = SHA256.HashData(Encoding.UTF8.GetBytes("woodpecker-save-data-key"));
    static readonly byte[] IV = MD5.HashData(Encoding.UTF8.GetBytes("woodpecker-save-data-iv"));

    public static byte[] AESEncrypt(string plainText)
    {
        using (Aes aes = Aes.Create())
        {
            byte[] plain = Encoding.UTF8.GetBytes(plainText);
            return aes.CreateEncryptor(Key, IV).TransformFinalBlock(plain, 0, plain.Length);
        }
    }

    public static string AESDecrypt(byte[] cipherText)
    {
        using (Aes aes = Aes.Create())
        {
            return Encoding.UTF8.GetString(aes.CreateDecryptor(Key, IV).TransformFinalBlock(cipherText, 0, cipherText.Length));
        }
    }
}
