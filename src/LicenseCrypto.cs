/*
 * Encrypts and decrypts strings with Rijndael in CBC mode, returning ciphertext as Base64.
 * EncryptDate and DecryptDate wrap this for dates: each reads the serial number of the same volume
 * and uses it as the key, with the same resource strings and numbers for the other arguments.
 * Decrypting therefore needs the serial seen when encrypting. GetVolumeSerial gets the serial from
 * the Windows GetVolumeInformation function and formats it as a decimal string.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

internal sealed class LicenseCrypto
{
    [DllImport("kernel32.dll", EntryPoint = "GetVolumeInformation")]
    private static extern long GetVolumeInformation(string volume, StringBuilder volumeName, uint volumeNameSize, ref uint volumeSerialNumber, ref uint maxComponentLength, ref uint flags, StringBuilder fileSystemName, uint fileSystemNameSize);

    public LicenseCrypto()
    {
    }

    public static String EncryptString(string plainString, string machineSerialNumber, string encVector, string userLogin, int algPos, string privateKey, int privateHash)
    {
        byte[] vectorBytes;
        byte[] plainText;
        byte[] keyBytes;
        RijndaelManaged managed;
        ICryptoTransform transform;
        MemoryStream stream;
        CryptoStream stream1;
        byte[] numArray;
        String returnData;
        // The IV is the ASCII bytes of privateKey and the key is the ASCII bytes of
        // machineSerialNumber; Rijndael accepts only certain lengths for each, and CreateEncryptor
        // throws on any other.
        vectorBytes = Encoding.ASCII.GetBytes(privateKey);
        Encoding.ASCII.GetBytes(encVector);
        plainText = Encoding.UTF8.GetBytes(plainString);
        keyBytes = Encoding.ASCII.GetBytes(machineSerialNumber);

        managed = new RijndaelManaged();
        managed.Mode = CipherMode.CBC;
        transform = managed.CreateEncryptor(keyBytes, vectorBytes);
        stream = new MemoryStream();
        stream1 = new CryptoStream(stream, transform, CryptoStreamMode.Write);
        stream1.Write(plainText, 0, plainText.Length);
        // FlushFinalBlock writes the last block with its padding; without it the output would lack
        // that block.
        stream1.FlushFinalBlock();
        numArray = stream.ToArray();
        stream.Close();
        stream1.Close();

        returnData = Convert.ToBase64String(numArray);

        return returnData;
    }

    public static String DecryptString(string plainString, string machineSerialNumber, string encVector, string userLogin, int algPos, string privateKey, int privateHash)
    {
        byte[] vectorBytes;
        byte[] cipherText;
        byte[] keyBytes;
        RijndaelManaged managed;
        ICryptoTransform transform;
        MemoryStream stream;
        CryptoStream stream1;
        byte[] numArray;
        String returnData;
        vectorBytes = Encoding.ASCII.GetBytes(privateKey);
        Encoding.ASCII.GetBytes(encVector);
        // plainString here holds the Base64 ciphertext, and FromBase64String throws
        // FormatException on anything else.
        cipherText = Convert.FromBase64String(plainString);
        keyBytes = Encoding.ASCII.GetBytes(machineSerialNumber);

        managed = new RijndaelManaged();
        managed.Mode = CipherMode.CBC;
        transform = managed.CreateDecryptor(keyBytes, vectorBytes);
        stream = new MemoryStream(cipherText);
        stream1 = new CryptoStream(stream, transform, CryptoStreamMode.Read);
        // Padded plaintext is never longer than its ciphertext, so this buffer has room; num is
        // the count actually produced, and it bounds the UTF-8 decode.
        numArray = new byte[cipherText.Length];
        int num = stream1.Read(numArray, 0, numArray.Length);
        stream.Close();
        stream1.Close();

        returnData = Encoding.UTF8.GetString(numArray, 0, num);

        return returnData;
    }

    internal static string GetVolumeSerial(string root)
    {
        uint num = 0;
        uint num1 = 0;
        StringBuilder stringBuilder = new StringBuilder(256);
        uint num2 = 0;
        StringBuilder stringBuilder1 = new StringBuilder(256);
        // The root gets a resource suffix before the call; the serial lands in num as a uint,
        // which Convert.ToString renders in decimal.
        root += Resources.GetString(1576925434);
        LicenseCrypto.GetVolumeInformation(root, stringBuilder, (uint)stringBuilder.Capacity, ref num, ref num1, ref num2, stringBuilder1, (uint)stringBuilder1.Capacity);
        return Convert.ToString(num);
    }

    internal static string EncryptDate(DateTime value)
    {
        String str;
        String str1;
        String str2;
        Int32 num;
        String str3;
        Int32 num1;
        String str4;
        String str5;

        // ToShortDateString here and Convert.ToDateTime in DecryptDate both follow the current
        // culture, so a value written under one culture may not parse under another.
        str5 = value.ToShortDateString();

        str = LicenseCrypto.GetVolumeSerial(Resources.GetString(1576925425));
        str1 = Resources.GetString(1576925321);
        str2 = Resources.GetString(1576925337);
        num = 2;
        str3 = Resources.GetString(1576925334);
        num1 = 256;
        str4 = LicenseCrypto.EncryptString(str5, str, str1, str2, num, str3, num1);

        return str4;
    }

    internal static DateTime DecryptDate(string value)
    {
        String str;
        String str1;
        String str2;
        Int32 num;
        String str3;
        Int32 num1;
        String str4;

        // Uses the same volume and arguments as EncryptDate so the text round-trips.
        str = LicenseCrypto.GetVolumeSerial(Resources.GetString(1576925425));
        str1 = Resources.GetString(1576925321);
        str2 = Resources.GetString(1576925337);
        num = 2;
        str3 = Resources.GetString(1576925334);
        num1 = 256;
        str4 = LicenseCrypto.DecryptString(value, str, str1, str2, num, str3, num1);
        return Convert.ToDateTime(str4);
    }
}
