/*
 * Encrypts and decrypts single JSON values while Newtonsoft.Json serializes them. On write, a
 * string, int, DateTime or bool is formatted with a fixed culture, encoded as UTF-8, AES-encrypted
 * and written as Base64. On read, the same steps run in reverse and the text is converted back to
 * the target type. The key is derived once in the constructor, and each call builds its own Aes
 * instance. Failures are logged and yield null or a default value instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

using Velnonor.Licensing.Logging;

using Newtonsoft.Json;

namespace Velnonor.Licensing.Server.Helpers;

internal class EncryptingJsonConverter : JsonConverter
{
    private readonly byte[] _encryptionKeyBytes;
    /// <summary>
    /// Used both to format values on write and to parse them on read, so numbers and dates
    /// round-trip whatever the machine's current culture is.
    /// </summary>
    private readonly CultureInfo _encryptionCultureInfo = new CultureInfo(1033);

    // The only supported properties are those that are used in the SavedLogin model
    private readonly IEnumerable<Type> _possibleTypes = new List<Type>
    {
        typeof(string), typeof(int), typeof(DateTime), typeof(bool)
    };

    public EncryptingJsonConverter(string encryptionKey)
    {
        if (encryptionKey == null)
        {
            throw new ArgumentNullException(nameof(encryptionKey));
        }

        _encryptionKeyBytes = ConvertEncryptionKeyToByteArray(encryptionKey);
    }

    /// <summary>
    /// The types are compared exactly, so typeof(int?) does not match typeof(int).
    /// </summary>
    public override bool CanConvert(Type objectType) => _possibleTypes.Contains(objectType);

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        // Only a non-empty string can hold Base64 ciphertext, so a raw JSON true, a number or null
        // comes back unchanged.
        if (reader.Value is not string cipherTextString || string.IsNullOrEmpty(cipherTextString))
        {
            return reader.Value;
        }

        try
        {
            var cipherBytes = Convert.FromBase64String(cipherTextString);

            string plainString;

            using (var csp = AesCryptoServiceProvider())
            using (var decryptor = csp.CreateDecryptor())
            {
                var decryptedBytes = decryptor.TransformFinalBlock(cipherBytes, 0, cipherBytes.Length);

                plainString = Encoding.UTF8.GetString(decryptedBytes);
            }

            // Parses with the culture that WriteJson used to format; for example, a bool written
            // as "True" reads back as true.
            return Convert.ChangeType(plainString, objectType, _encryptionCultureInfo);
        }
        catch (Exception ex)
        {
            Log.For(this).Error(ex, string.Empty);

            // On bad Base64, a wrong key, a padding error or unparsable text, a value type gets
            // its default (0 or false), while reference and Nullable types get null.
            return objectType.IsValueType && Nullable.GetUnderlyingType(objectType) == null
                ? Activator.CreateInstance(objectType)
                : null;
        }
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        if (value == null)
        {
            writer.WriteNull();
            return;
        }

        // An empty formatted string is written as null rather than encrypted.
        var plainString = Convert.ToString(value, _encryptionCultureInfo);

        if (string.IsNullOrEmpty(plainString))
        {
            writer.WriteNull();
            return;
        }

        try
        {
            var plainBytes = Encoding.UTF8.GetBytes(plainString);

            using (var csp = AesCryptoServiceProvider())
            using (var encryptor = csp.CreateEncryptor())
            {
                var encryptedBytes = encryptor.TransformFinalBlock(plainBytes, 0, plainBytes.Length);

                writer.WriteValue(Convert.ToBase64String(encryptedBytes));
            }
        }
        catch (Exception ex)
        {
            Log.For(this).Error(ex, string.Empty);

            writer.WriteNull();
        }
    }

    private static byte[] ConvertEncryptionKeyToByteArray(string encryptionKey)
    {
        // This initial value is replaced by the length of a freshly generated AES key.
        int encryptionKeyLength = 32;

        byte[] encryptionKeyBytes;

        using (var aes = Aes.Create())
        {
            aes.GenerateKey();
            encryptionKeyLength = aes.Key.Length;
        }

        using (var sha = SHA1.Create())
        {
            // SHA1 yields 20 bytes, and Array.Resize pads with zero bytes up to the AES key
            // length; for example, a 32-byte key gives 20 hash bytes followed by 12 zeros.
            encryptionKeyBytes = sha.ComputeHash(Encoding.UTF8.GetBytes(encryptionKey));
        }

        if (encryptionKeyBytes.Length != encryptionKeyLength)
        {
            Array.Resize(ref encryptionKeyBytes, encryptionKeyLength);
        }

        return encryptionKeyBytes;
    }

    /// <summary>
    /// Encryption and decryption both use this setup with the same key, IV, CBC mode and PKCS7
    /// padding, so they match; the caller disposes the instance.
    /// </summary>
    private Aes AesCryptoServiceProvider()
    {
        Aes csp = Aes.Create();

        csp.IV = new byte[16]; // 128 bit
        csp.Key = _encryptionKeyBytes;

        csp.Mode = CipherMode.CBC;
        csp.Padding = PaddingMode.PKCS7;

        return csp;
    }
}
