/*
 * Holds two string constants and two independent helpers. EncryptDecrypt applies a repeating-key
 * character shift, and a call with enc false and the same key reverses a call with enc true. Value
 * builds a machine identifier: DiskId joins four Win32_DiskDrive properties read through WMI,
 * GetHash takes the MD5 of that text, and GetHexString renders the digest as uppercase hex, of
 * which the first twelve characters are returned.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Management;
using System.Security.Cryptography;

namespace AlvoFen.HelperClasses
{
    public static class GlobVar
    {
        public const string SifrRaktas = "XXXXX-XXXXX-XXXXX-XXXXX";
        public const string RegAddress = "https://registration.example/Update/Slopintuvai/Registracija2.php";

        /// <summary>
        /// Each character is shifted by its key character minus 33, and the key index wraps to 0 at
        /// the key's end. Input is trimmed first, so leading and trailing spaces are lost. Example:
        /// 'A' (65) with key char 'B' (66) encrypts to 65+66-33 = 98 'b' and decrypts back to
        /// 98-66+33 = 65.
        /// </summary>
        public static string EncryptDecrypt(bool enc, string stringas, string Raktas)
        {
            int bazePoz = 33;
            int RaktoPoz = 0;
            int Raidekod;
            int kint;
            string Rezultatas = string.Empty;
            stringas = stringas.Trim();
            for (int i = 0; i < stringas.Length; i++)
            {
                Raidekod = stringas[i];
                kint = Raktas[RaktoPoz];
                if (enc)
                {
                    Rezultatas = Rezultatas + ((char)(Raidekod + kint - bazePoz)).ToString();
                }
                else
                {
                    Rezultatas = Rezultatas + ((char)(Raidekod - kint + bazePoz)).ToString();
                }
                RaktoPoz = RaktoPoz + 1;
                if (RaktoPoz == Raktas.Length)
                    RaktoPoz = 0;
            }
            return Rezultatas;
        }

        public static string Value()
        {
            return GetHash(DiskId());
        }

        private static string DiskId()
        {
            return Identifier("Win32_DiskDrive", "Model")
            + Identifier("Win32_DiskDrive", "Manufacturer")
            + Identifier("Win32_DiskDrive", "Signature")
            + Identifier("Win32_DiskDrive", "TotalHeads");
        }

        private static string Identifier(string wmiClass, string wmiProperty)
        {
            string result = "";
            System.Management.ManagementClass mc = new System.Management.ManagementClass(wmiClass);
            ManagementObjectCollection moc = mc.GetInstances();

            // Each property comes from the first instance whose value reads without an exception,
            // such as a null value throwing on ToString. If no instance gives a value, the result
            // is empty and adds nothing to the joined text.
            foreach (ManagementObject mo in moc)
            {
                if (result == "")
                {
                    try
                    {
                        result = mo[wmiProperty].ToString();
                        break;
                    }
                    catch
                    {
                    }
                }
            }
            return result;
        }
        private static string GetHash(string s)
        {
            MD5 sec = new MD5CryptoServiceProvider();
            // ASCIIEncoding turns every non-ASCII character into '?', so such characters hash
            // alike.
            ASCIIEncoding enc = new ASCIIEncoding();

            byte[] bt = enc.GetBytes(s);
            // With the dashes removed, the 16-byte digest gives 32 hex digits; the first 12 of
            // them come from the first six bytes.
            return GetHexString(sec.ComputeHash(bt)).Replace("-", "").Substring(0, 12);
        }
        /// <summary>
        /// Writes each byte as two uppercase hex digits, high nibble first, with a dash after every
        /// second byte except the last. Example: the bytes 0x1F, 0xA0, 0x3B give "1FA0-3B".
        /// </summary>
        private static string GetHexString(byte[] bt)
        {
            string s = string.Empty;
            for (int i = 0; i < bt.Length; i++)
            {
                byte b = bt[i];
                int n, n1, n2;
                n = (int)b;
                n1 = n & 15;
                n2 = (n >> 4) & 15;
                if (n2 > 9)
                    s += ((char)(n2 - 10 + (int)'A')).ToString();
                else
                    s += n2.ToString();
                if (n1 > 9)
                    s += ((char)(n1 - 10 + (int)'A')).ToString();
                else
                    s += n1.ToString();
                if ((i + 1) != bt.Length && (i + 1) % 2 == 0) s += "-";
            }
            return s;
        }
    }
}
