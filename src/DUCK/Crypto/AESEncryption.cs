/*
 * Wraps SimpleAESEncryption for byte arrays: AESEncrypt returns the UTF-8 bytes of its Base64
 * ciphertext, and AESDecrypt takes those bytes back and returns the plaintext's UTF-8 bytes.
 */
using System.Text;

namespace DUCK.Crypto
{
public class AESEncryption
{
    public static byte[] AESEncrypt(string plainText, string strKey) {//加密
        var encryptedText = SimpleAESEncryption.Encrypt(plainText, strKey);
        return Encoding.UTF8.GetBytes(encryptedText.EncryptedText);
    }

    public static byte[] AESDecrypt(byte[] cipherText, string strKey)//解密
    {
        var encrypted = Encoding.UTF8.GetString (cipherText);
        string deEncryptedString = SimpleAESEncryption.Decrypt(encrypted, strKey);
        return Encoding.UTF8.GetBytes(deEncryptedString);
    }
}
}
