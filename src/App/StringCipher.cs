/*
 * Encrypts and decrypts strings with AES. A 256-bit key is derived with Rfc2898DeriveBytes from a
 * constant passphrase and a salt made for each value. Encrypt and Decrypt share CreateAes, so the
 * same salt always yields the same key. Decrypt reads the layout Encrypt writes: 16 salt bytes,
 * one IV block, then the cipher text.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace App
{
    /// <summary>
    /// Reversible encryption of the passwords in the connection settings file: AES with a key
    /// derived from a passphrase and a random salt, written as base64 of salt, IV and cipher text.
    /// </summary>
    static class StringCipher
    {
        const string Passphrase = "MocaConnectionService.StoredPassword";
        const int SaltSize = 16;
        const int Iterations = 10000;

        public static string Encrypt(string plainText) {
            // A new salt and IV on every call make two encryptions of the same text produce
            // different strings.
            byte[] salt = new byte[SaltSize];
            using (var random = RandomNumberGenerator.Create()) {
                random.GetBytes(salt);
            }
            using (var aes = CreateAes(salt)) {
                aes.GenerateIV();
                using (var output = new MemoryStream()) {
                    output.Write(salt, 0, salt.Length);
                    output.Write(aes.IV, 0, aes.IV.Length);
                    // The CryptoStream is disposed before output.ToArray so the final padded block
                    // is written; reading earlier would lose it.
                    using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write)) {
                        byte[] data = Encoding.UTF8.GetBytes(plainText);
                        crypto.Write(data, 0, data.Length);
                    }
                    return Convert.ToBase64String(output.ToArray());
                }
            }
        }

        public static string Decrypt(string cipherText) {
            byte[] data = Convert.FromBase64String(cipherText);
            byte[] salt = new byte[SaltSize];
            Array.Copy(data, salt, SaltSize);
            using (var aes = CreateAes(salt)) {
                // The AES block size is 128 bits, so the IV is 16 bytes and the cipher text starts
                // at offset 32.
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, SaltSize, iv, 0, iv.Length);
                aes.IV = iv;
                int offset = SaltSize + iv.Length;
                using (var input = new MemoryStream(data, offset, data.Length - offset))
                using (var crypto = new CryptoStream(input, aes.CreateDecryptor(), CryptoStreamMode.Read))
                using (var reader = new StreamReader(crypto, Encoding.UTF8)) {
                    return reader.ReadToEnd();
                }
            }
        }

        static Aes CreateAes(byte[] salt) {
            var aes = Aes.Create();
            using (var key = new Rfc2898DeriveBytes(Passphrase, salt, Iterations)) {
                // 32 bytes gives a 256-bit AES key.
                aes.Key = key.GetBytes(32);
            }
            return aes;
        }
    }
}
