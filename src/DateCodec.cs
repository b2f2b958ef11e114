/*
 * Turns a DateTime into a Base64 string bound to the local machine, and turns it back. EncodeDate
 * formats the date as short-date text and builds the key from a drive's volume serial number, read
 * through GetVolumeInformation. It passes the text, the key and a resolved IV string to
 * EncryptText, which runs Rijndael in CBC mode and Base64-encodes the ciphertext. DecodeDate
 * derives the key the same way, so a string decodes correctly only where that volume serial
 * matches the one used when encoding. DecryptText reverses the cipher, and Convert.ToDateTime
 * parses the recovered text.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Security.Cryptography;

internal sealed class DateCodec
{
    [DllImport("kernel32.dll")]
    static extern long GetVolumeInformation(string drive, StringBuilder volumeName, uint volumeNameSize,
        ref uint volumeSerialNumber, ref uint maximumComponentLength, ref uint fileSystemFlags,
        StringBuilder fileSystemName, uint fileSystemNameSize);

    /// <summary>
    /// Plaintext is taken as UTF-8, while the key and IV strings are taken as ASCII bytes and
    /// passed straight to CreateEncryptor, so their byte lengths must be sizes Rijndael accepts,
    /// such as a 16-byte IV for the default 128-bit block.
    /// </summary>
    public static string EncryptText(string plainStr, string myKey, string c, string d, int e, string myIV, int f)
    {
        byte[] ivBytes = System.Text.Encoding.ASCII.GetBytes(myIV);
        System.Text.Encoding.ASCII.GetBytes(c);
        byte[] plainText = System.Text.Encoding.UTF8.GetBytes(plainStr);
        byte[] keyBytes = System.Text.Encoding.ASCII.GetBytes(myKey);

        RijndaelManaged rijndael = new RijndaelManaged();
        rijndael.Mode = CipherMode.CBC;

        ICryptoTransform encryptor = rijndael.CreateEncryptor(keyBytes, ivBytes);
        MemoryStream output = new MemoryStream();
        CryptoStream dec = new CryptoStream(output, encryptor, CryptoStreamMode.Write);
        dec.Write(plainText, 0, plainText.Length);
        // Writes the final padded block; without this step the last partial block would be missing
        // from outputBytes and the ciphertext could not be decrypted.
        dec.FlushFinalBlock();
        byte[] outputBytes = output.ToArray();
        output.Close();
        dec.Close();

        string output64 = Convert.ToBase64String(outputBytes);
        return output64;
    }

    /// <summary>
    /// Mirrors EncryptText: the key and IV must be the same strings used to encrypt, and cipherStr
    /// must be valid Base64.
    /// </summary>
    public static string DecryptText(string cipherStr, string myKey, string c, string d, int e, string myIV, int f)
    {
        byte[] ivBytes = System.Text.Encoding.ASCII.GetBytes(myIV);
        System.Text.Encoding.ASCII.GetBytes(c);
        byte[] cipherText = Convert.FromBase64String(cipherStr);
        byte[] keyBytes = System.Text.Encoding.ASCII.GetBytes(myKey);

        RijndaelManaged rijndael = new RijndaelManaged();
        rijndael.Mode = CipherMode.CBC;

        ICryptoTransform decryptor = rijndael.CreateDecryptor(keyBytes, ivBytes);
        MemoryStream input = new MemoryStream(cipherText);
        CryptoStream dec = new CryptoStream(input, decryptor, CryptoStreamMode.Read);
        // With padding the ciphertext is never shorter than the plaintext, so a buffer of
        // cipherText.Length bytes can hold the result, and len marks how many of its bytes were
        // decrypted.
        byte[] text = new byte[cipherText.Length];
        int len = dec.Read(text, 0, text.Length);
        input.Close();
        dec.Close();

        return System.Text.Encoding.UTF8.GetString(text, 0, len);
    }

    /// <summary>
    /// Returns the serial number as decimal text, for example a serial of 305419896 gives
    /// "305419896"; vsn starts at 0, so that value is returned unless the API writes a serial.
    /// </summary>
    internal static string GetVolumeSerial(string drive)
    {
        uint vsn = 0,maxlen=0,fsf=0;

        // Each buffer's capacity of 256 is passed to the API as that buffer's size.
        StringBuilder sVolName = new StringBuilder(256), sFSName = new StringBuilder(256);
        drive += StringResources2.ResolveString(-1873029625);
        GetVolumeInformation(drive, sVolName, (uint)sVolName.Capacity,
            ref vsn, ref maxlen, ref fsf, sFSName, (uint)sFSName.Capacity);
        return Convert.ToString(vsn);
    }

    internal static string EncodeDate(DateTime StringToEncrypt)
    {
        // ToShortDateString uses the current culture, and DecodeDate parses with
        // Convert.ToDateTime under the current culture, so encoding and decoding need matching
        // culture settings.
        string sourceText = StringToEncrypt.ToShortDateString();
        string aDevice = GetVolumeSerial(StringResources2.ResolveString(-1873029572));
        string aDrive = StringResources2.ResolveString(-1873029580);
        string aName = StringResources2.ResolveString(-1873029596);
        int val = 2;
        string iv = StringResources2.ResolveString(-1873029549);
        int iterations = 256;

        string output = DateCodec.EncryptText(sourceText, aDevice, aDrive, aName, val, iv, iterations);
        return output;
    }

    internal static DateTime DecodeDate(string encryptedText)
    {
        // These values must match EncodeDate's exactly, or the key or IV differs and the text
        // cannot be recovered.
        string aDevice = GetVolumeSerial(StringResources2.ResolveString(-1873029572));
        string aDrive = StringResources2.ResolveString(-1873029580);
        string aName = StringResources2.ResolveString(-1873029596);
        int val = 2;
        string iv = StringResources2.ResolveString(-1873029549);
        int iterations = 256;

        string text = DateCodec.DecryptText(encryptedText, aDevice, aDrive, aName, val, iv, iterations);
        return Convert.ToDateTime(text);
    }
}
