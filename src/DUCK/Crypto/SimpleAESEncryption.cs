using System;
using System.Text;
using System.Security.Cryptography;

namespace DUCK.Crypto
{

    /// <summary>
    /// A simple AES encryption/decryption implementation.
    /// </summary>    
    public static class SimpleAESEncryption
    {
        // NOTE - this MUST be the same value on encrypt/decrypt side, and also the same length as the AES block size (128 bits)
        private static readonly byte[] CIPHER_IV = {0x12, 0x34, 0x57, 0x78, 0x90, 0xAB, 0xCD, 0xEF, 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF};

        /// <summary>
        /// Encryption
        /// </summary>
        /// <param name="plainText"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public static AESEncryptedText Encrypt(string plainText, string password)
        {
            // Create AES encrypted byte array
            using (var aesConfig = Aes.Create())
            {
                // Every Encrypt call uses this same 16-byte IV; the IV-less Decrypt overload falls
                // back to it.
                aesConfig.IV = CIPHER_IV;
                // ConvertToKeyBytes first puts a random key on aesConfig, and this assignment
                // replaces it with the password bytes.
                aesConfig.Key = ConvertToKeyBytes(aesConfig, password);
                var plainTextBytes = Encoding.UTF8.GetBytes(plainText);
                // Aes defaults to CBC with PKCS7 padding, so output is the next multiple of 16
                // bytes: 5 bytes become 16, and 16 become 32.
                var encryptedBytes = aesConfig.CreateEncryptor()
                    .TransformFinalBlock(plainTextBytes, 0, plainTextBytes.Length);

                // Both fields are Base64 strings, so Decrypt(AESEncryptedText) can return them to
                // their byte form.
                return new AESEncryptedText {IV = Convert.ToBase64String(aesConfig.IV), 
                    EncryptedText = Convert.ToBase64String(encryptedBytes)};
            }
        }
        
        /// <summary>
        /// Decrypts an encrypted text.
        /// </summary>
        /// <param name="encryptedText">The encrypted text.</param>
        /// <param name="password">The password.</param>
        /// <returns>The decrypted text.</returns>
        /// <exception cref="CryptographicException"> is thrown when the key/IV combination is incorrect.</exception>
        public static string Decrypt(AESEncryptedText encryptedText, string password)
        {
            // A default struct has a null IV, which selects CIPHER_IV.
            return Decrypt(encryptedText.EncryptedText, password, encryptedText.IV);
        }
        

        /// <summary>
        /// Both fields hold Base64 text, and a default value has both fields null.
        /// </summary>
        public struct AESEncryptedText
        {
            public string IV;
            public string EncryptedText;
        }
        
        /// <summary>
        /// A non-null iv must be Base64 for 16 bytes. Bad Base64 throws FormatException, and a
        /// wrong key or IV usually throws CryptographicException on padding.
        /// </summary>
        public static string Decrypt(string encryptedText, string password, string iv = null)
        {
            // Create AES decrypted byte array
            using (var aesConfig = Aes.Create())
            {
                byte[] iVBytes = null;
                if (iv == null)
                {
                    iVBytes = CIPHER_IV;
                }
                else
                {
                    iVBytes = Convert.FromBase64String(iv);
                }

                var encryptedBytes = Convert.FromBase64String(encryptedText);
                // The key is the password bytes; the key that ConvertToKeyBytes generates on
                // aesConfig only supplies the length.
                var decryptedBytes = aesConfig
                    .CreateDecryptor(ConvertToKeyBytes(aesConfig, password), iVBytes)
                    .TransformFinalBlock(encryptedBytes, 0, encryptedBytes.Length);

                return Encoding.UTF8.GetString(decryptedBytes);
            }
        }
        
        

        /// <summary>
        /// The length comes from the algorithm's default key size, which for Aes is 32 bytes. "abc"
        /// gives 3 bytes then 29 zero bytes, so passwords that differ only after byte 32 give the
        /// same key.
        /// </summary>
        private static byte[] ConvertToKeyBytes(SymmetricAlgorithm algorithm, string password)
        {
            // Generate and set key of valid length
            algorithm.GenerateKey();
            var passwordBytes = Encoding.UTF8.GetBytes(password);
            
            // Ensure our password matches key length
            var goalLength = algorithm.Key.Length;
            if (passwordBytes.Length != goalLength)
            {
                var goodPassword = new byte[goalLength];
                // Short passwords are zero-padded and long ones are truncated.
                Array.Copy(passwordBytes, goodPassword, Math.Min(passwordBytes.Length, goodPassword.Length));
                passwordBytes = goodPassword;
            }

            return passwordBytes;
        }
    }
}
