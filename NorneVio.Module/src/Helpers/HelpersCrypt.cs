/*
 * Encrypts and decrypts stored setting strings, including dates and booleans kept as text. Crypt
 * and Decrypt go through StringCipher with one fixed passphrase, while the Old pair uses Windows
 * DPAPI at machine scope. The typed decoders return a default value for blank or unparseable input
 * instead of throwing.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects.Enums;

namespace NorneVio.Module.Helpers
{
    public static class HelpersCrypt
    {
        private const string psw = "REPLACE_WITH_PASSPHRASE";

        public static string Crypt(string text)
        {
            return StringCipher.Encrypt(text, psw);
        }

        public static string Decrypt(string text)
        {
            return StringCipher.Decrypt(text, psw);
        }

        public static string EncryptOld(string text)
        {
            // LocalMachine scope means only the same machine can decrypt the result, under any
            // account on it.
            return Convert.ToBase64String(ProtectedData.Protect(Encoding.Unicode.GetBytes(text), null, DataProtectionScope.LocalMachine));
        }

        public static string DecryptOld(string text)
        {
            // Blank input, and any failure to decode or unprotect, yields an empty string.
            if (text.IsNullOrWhiteSpace())
                return "";

            try
            {
                return Encoding.Unicode.GetString(ProtectedData.Unprotect(Convert.FromBase64String(text), null, DataProtectionScope.LocalMachine));
            }
            catch (Exception ex)
            {
                return "";
            }
        }


        public static DateTime DecryptDate(string text)
        {
            if (text.IsNullOrWhiteSpace())
                return DateTime.MinValue;

            // Decrypt runs outside the try, so only parsing errors fall back to MinValue.
            var s = Decrypt(text);
            try
            {
                return DateTime.Parse(s);
            }
            catch (Exception ex)
            {
                return DateTime.MinValue;
            }
        }

        public static string EncryptDate(DateTime date)
        {
            // The round-trip format keeps the full value and its kind, and DateTime.Parse in
            // DecryptDate reads it back.
            return Crypt(date.ToString("O"));
        }

        public static string EncryptBool(bool value)
        {
            return Crypt(value.ToString());
        }

        public static bool DecryptBool(string text)
        {
            if (text.IsNullOrWhiteSpace())
                return false;

            var s = Decrypt(text);
            try
            {
                // bool.ToString produces True or False, which bool.Parse accepts; any other
                // decrypted text yields false.
                return bool.Parse(s);
            }
            catch (Exception ex)
            {
                return false;
            }

        }
    }
}
