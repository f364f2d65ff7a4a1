/*
 * Gathers static helpers used across the game: raw Deflate compression, encryption of byte arrays
 * with Rijndael, and encryption of strings with DES and Base64. It also covers filling an object's
 * properties from a dictionary by reflection, classifying characters as Latin, Hangul, CJK, digit
 * or space, and extracting keywords from tagged text. The rest are tab-separated parsing, list
 * splitting and shuffling, and transform helpers. The methods share no state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace UtilSys
{
    public class JUtil
    {
        /// <summary>
        /// Categories returned by GetStrType; eSTR_Invalid is -1, so the rest count up from 0.
        /// </summary>
        public enum EJStrType
        {
            eSTR_Invalid = -1,
            eSTR_CapitalLetter,
            eSTR_SmallLetter,
            eSTR_JamoHangul,
            eSTR_SyllablesHangul,
            eSTR_Unified,
            eSTR_Number,
            eSTR_Space,
        }

        /// <summary>
        /// The DeflateStream must be closed before ToArray, because closing writes the final
        /// compressed block. The output is raw Deflate with no zlib or gzip header. A null input
        /// throws.
        /// </summary>
        public static byte[] BytesCompress(byte[] compressByte)
        {
            byte[] arRet = null;
            using (MemoryStream ms = new MemoryStream())
            {
                using (DeflateStream cs = new DeflateStream(ms, System.IO.Compression.CompressionMode.Compress))
                {
                    cs.Write(compressByte, 0, compressByte.Length);
                    cs.Flush();
                    cs.Close();
                }
                arRet = ms.ToArray();
            }

            return arRet;
        }

        /// <summary>
        /// leaveOpen is true, so the compressed MemoryStream outlives the DeflateStream. Data is
        /// read in 32768-byte chunks (64 × 512) until Read returns 0, which marks the end of the
        /// stream.
        /// </summary>
        public static byte[] BytesDeCompress(byte[] compressedBytes)
        {
            MemoryStream memoryCompressed = new MemoryStream(compressedBytes);
            MemoryStream memoryUncompressed = null;
            using (DeflateStream inputStream = new DeflateStream(memoryCompressed, CompressionMode.Decompress, true))
            {
                byte[] buffer = new byte[64 * 512];

                memoryUncompressed = new MemoryStream();
                while (true)
                {
                    int read = inputStream.Read(buffer, 0, buffer.Length);
                    if (read <= 0)
                    {
                        break;
                    }
                    memoryUncompressed.Write(buffer, 0, read);
                }

                memoryUncompressed.Flush();
                memoryUncompressed.Seek(0, SeekOrigin.Begin);
                inputStream.Flush();
                inputStream.Close();
            }
            return memoryUncompressed.ToArray();
        }

        /// <summary>
        /// Key and IV are the UTF-8 bytes of the strings, so their byte lengths must be valid
        /// Rijndael sizes, such as a 32-byte key and a 16-byte IV, or the setters throw. The output
        /// buffer is sized to the ciphertext, which is never shorter than the padded plaintext.
        /// ReadAtLeast with throwOnEndOfStream false returns how many bytes came out, and the array
        /// is trimmed to that count.
        /// </summary>
        public static void DecryptData(byte[] arEncryptedData, string strPassword, string strIV, out byte[] arOriData)
        {
            RijndaelManaged rmCrypto = new RijndaelManaged();
            rmCrypto.Key = System.Text.Encoding.UTF8.GetBytes(strPassword);
            rmCrypto.IV = Encoding.UTF8.GetBytes(strIV);
            ICryptoTransform ctTransform = rmCrypto.CreateDecryptor(rmCrypto.Key, rmCrypto.IV);
            MemoryStream msDecrypto = new MemoryStream(arEncryptedData);
            CryptoStream csDecrypto = new CryptoStream(msDecrypto, ctTransform, CryptoStreamMode.Read);
            arOriData = new byte[arEncryptedData.Length];
            int nSize = csDecrypto.ReadAtLeast(arOriData, arOriData.Length, false);
            Array.Resize(ref arOriData, nSize);
            msDecrypto.Close();
            csDecrypto.Close();
        }

        /// <summary>
        /// Uses the same built-in key and IV strings as the one-argument EncryptData, so data
        /// encrypted there can be decrypted here. The IV is the key's length in decimal followed by
        /// a fixed suffix.
        /// </summary>
        public static void DecryptData(byte[] arEncryptedData, out byte[] arOriData)
        {
            string strKey = "KEY_PLACEHOLDER_KEY_PLACEHOLDER_";
            string strIv = strKey.Length.ToString() + "_IV_PLACEHOLDR";
            DecryptData(arEncryptedData, strKey, strIv, out arOriData);
        }

        /// <summary>
        /// Reverses EncryptString. The Base64 text is decoded, decrypted with DES in CBC mode with
        /// PKCS7 padding under the same 8-byte key and IV, and read as UTF-8. Invalid Base64 or a
        /// bad final padding block throws.
        /// </summary>
        public static string DecryptString(string strKey)
        {
            DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
            provider.Mode = CipherMode.CBC;
            provider.Padding = PaddingMode.PKCS7;
            string str1 = "DESKEY__";
            string str2 = str1.Length.ToString() + "DES_IV_";
            provider.Key = Encoding.UTF8.GetBytes(str1);
            provider.IV = Encoding.UTF8.GetBytes(str2);
            MemoryStream stream = new MemoryStream();
            CryptoStream stream2 = new CryptoStream(stream, provider.CreateDecryptor(), CryptoStreamMode.Write);
            // A space is not a Base64 character while '+' is. Text that went through form encoding
            // can arrive with its '+' signs turned into spaces, and this turns them back.
            strKey = strKey.Replace(" ", "+");
            byte[] buffer = Convert.FromBase64String(strKey);
            stream2.Write(buffer, 0, buffer.Length);
            stream2.FlushFinalBlock();
            string str3 = Encoding.UTF8.GetString(stream.ToArray());
            stream2 = null;
            stream = null;
            provider = null;
            return str3;
        }

        /// <summary>
        /// The checks count characters, 32 and 16, which match a 256-bit key and a 128-bit IV when
        /// the strings are ASCII. A wrong length returns null instead of throwing. FlushFinalBlock
        /// adds the padding block, so the output length rounds up to the next multiple of 16: 20
        /// bytes become 32, and 16 bytes also become 32.
        /// </summary>
        public static byte[] EncryptData(byte[] arSrc, string strPassword, string strIV)
        {
            RijndaelManaged rmCrypto = new RijndaelManaged();
            if (strPassword.Length != 32)
            {
                return null;
            }
            if (strIV.Length != 16)
            {
                return null;
            }
            rmCrypto.Key = System.Text.Encoding.UTF8.GetBytes(strPassword);
            rmCrypto.IV = Encoding.UTF8.GetBytes(strIV);
            ICryptoTransform ctTransform = rmCrypto.CreateEncryptor(rmCrypto.Key, rmCrypto.IV);
            MemoryStream msEncrypto = new MemoryStream();
            CryptoStream csEncrypto = new CryptoStream(msEncrypto, ctTransform, CryptoStreamMode.Write);
            csEncrypto.Write(arSrc, 0, arSrc.Length);
            csEncrypto.FlushFinalBlock();
            return msEncrypto.ToArray();
        }

        public static byte[] EncryptData(byte[] arSrc)
        {
            string strKey = "KEY_PLACEHOLDER_KEY_PLACEHOLDER_";
            // The IV built here is 16 characters long, so the length checks in the three-argument
            // overload pass.
            string strIv = strKey.Length.ToString() + "_IV_PLACEHOLDR";
            return EncryptData(arSrc, strKey, strIv);
        }

        /// <summary>
        /// DES needs an 8-byte key and an 8-byte IV. The key has 8 characters, and the IV is its
        /// length as text followed by seven more characters, giving 8. The ciphertext is
        /// Base64-encoded so it can travel as a string.
        /// </summary>
        public static string EncryptString(string strKey)
        {
            DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
            provider.Mode = CipherMode.CBC;
            provider.Padding = PaddingMode.PKCS7;
            string str1 = "DESKEY__";
            string str2 = str1.Length.ToString() + "DES_IV_";
            provider.Key = Encoding.UTF8.GetBytes(str1);
            provider.IV = Encoding.UTF8.GetBytes(str2);
            MemoryStream stream = new MemoryStream();
            CryptoStream stream2 = new CryptoStream(stream, provider.CreateEncryptor(), CryptoStreamMode.Write);
            byte[] buffer = Encoding.UTF8.GetBytes(strKey.ToCharArray());
            stream2.Write(buffer, 0, buffer.Length);
            stream2.FlushFinalBlock();
            string str3 = Convert.ToBase64String(stream.ToArray());
            stream2 = null;
            stream = null;
            provider = null;
            return str3;
        }

        /// <summary>
        /// T needs a public parameterless constructor. Each key must name a public property of T,
        /// otherwise GetProperty returns null and the call throws. Each value is converted with
        /// Convert.ChangeType to the property's type, unwrapping Nullable first; for example, the
        /// string "5" for an int? property is set as 5.
        /// </summary>
        public static T GetObject<T>(Dictionary<string, object> dict)
        {
            Type type = typeof(T);
            object obj = Activator.CreateInstance(type);

            foreach (KeyValuePair<string, object> kvp in dict)
            {
                object[] args = new object[] { };
                var proType = Nullable.GetUnderlyingType(type.GetProperty(kvp.Key).PropertyType) ?? type.GetProperty(kvp.Key).PropertyType;
                var changedType = Convert.ChangeType(kvp.Value, proType);
                type.GetProperty(kvp.Key).SetValue(obj, changedType, args);
            }

            return (T)obj;
        }

        /// <summary>
        /// Ranges are checked in this order: ASCII A–Z and a–z, Hangul Compatibility Jamo
        /// U+3131–U+318E, Hangul Syllables U+AC00–U+D7A3, CJK Unified Ideographs U+4E00–U+9FCF,
        /// ASCII and fullwidth digits, then the space. Any other character, including the double
        /// quote, is eSTR_Invalid. Example: 'B' is 0x42, so it is eSTR_CapitalLetter.
        /// </summary>
        public static EJStrType GetStrType(char cCheck)
        {
            if (cCheck == '\"')
                return EJStrType.eSTR_Invalid;

            if (cCheck >= 0x41 && cCheck <= 0x5A)
                return EJStrType.eSTR_CapitalLetter;
            if (cCheck >= 0x61 && cCheck <= 0x7A)
                return EJStrType.eSTR_SmallLetter;
            if (cCheck >= '\u3131' && cCheck <= '\u318E')
                return EJStrType.eSTR_JamoHangul;
            if (cCheck >= '\uAC00' && cCheck <= '\uD7A3')
                return EJStrType.eSTR_SyllablesHangul;

            if (cCheck >= '\u4E00' && cCheck <= '\u9FCF')
                return EJStrType.eSTR_Unified;

            if (cCheck >= 0x30 && cCheck <= 0x39)
                return EJStrType.eSTR_Number;
            if (cCheck >= 0xFF10 && cCheck <= 0xFF19)
                return EJStrType.eSTR_Number;

            if (cCheck == ' ')
                return EJStrType.eSTR_Space;

            return EJStrType.eSTR_Invalid;
        }

        /// <summary>
        /// Applies the '&gt;' limit check by default.
        /// </summary>
        public static bool Load_Keyword(ref string strAll, out string str, string keyS, string keyE)
        {
            return Load_Keyword(ref strAll, out str, keyS, keyE, true);
        }

        /// <summary>
        /// On success, str holds the text between keyS and the next keyE, and strAll keeps only
        /// what follows keyE; on failure, str is empty and strAll is unchanged. An empty keyS
        /// starts at index 0. Example: with strAll "&lt;a=1&gt;rest", keyS "a=" and keyE "&gt;",
        /// the start is 3 and the end is 4, so str is "1" and strAll becomes "rest".
        /// </summary>
        public static bool Load_Keyword(ref string strAll, out string str, string keyS, string keyE, bool checklimit)
        {
            int nStartpos = 0;
            if (keyS.Length > 0)
            {
                nStartpos = strAll.IndexOf(keyS);
                if (nStartpos < 0)
                {
                    str = string.Empty;
                    return false;
                }
                nStartpos += keyS.Length;
            }
            if (nStartpos >= strAll.Length)
            {
                str = string.Empty;
                return false;
            }
            // With checklimit, the first '>' bounds the search. A match that starts before it but
            // ends after it fails. When keyE is not '>', a start already past it also fails, so
            // keys are read only inside the first tag.
            int limit = strAll.IndexOf(">");
            int nEndpos = strAll.IndexOf(keyE, nStartpos, strAll.Length - nStartpos);
            if (nEndpos < 0 || (nEndpos > limit && nStartpos < limit && checklimit))
            {
                str = string.Empty;
                return false;
            }
			if (keyE != ">" && limit < nStartpos && limit > -1 && limit < strAll.Length)
			{
				if (checklimit)
				{
					str = string.Empty;
					return false;
				}
			}
            str = strAll.Substring(nStartpos, nEndpos - nStartpos);
            strAll = strAll.Substring(nEndpos + keyE.Length);
            return true;
        }

        public static bool ReadTabTxt(List<string> listSheet, out List<List<Dictionary<string, string>>> dictData)
        {
            return ReadTabTxt(string.Empty, listSheet, out dictData);
        }

        public static bool ReadTabTxt(string strPath, List<string> listSheet, out List<List<Dictionary<string, string>>> dictData)
        {
            dictData = new List<List<Dictionary<string, string>>>();
            for (int i = 0; i < listSheet.Count; i++)
            {
                List<Dictionary<string, string>> unit = new List<Dictionary<string, string>>();
                string file = string.Empty;

                string[] splStr = file.Split('\n');
                if (splStr.Length == 0) return false;

                // The first line holds the column names. RemoveLast drops one character from the
                // final field, such as the '\r' of a CRLF line end. Columns are counted up to the
                // first empty name.
                string[] strIndexKey = splStr[0].Split('\t');
                RemoveLast(ref strIndexKey[strIndexKey.Length-1]);
                int nEndCount = 0;
                for (int idx = 0; idx < strIndexKey.Length; ++idx)
                {
                    if (strIndexKey[idx] == string.Empty)
                        break;
                    nEndCount++;
                }

                // The last split piece is not read, as text ending in a newline leaves an empty
                // piece there. Each row maps column names to fields by position. A row with fewer
                // fields than columns, or a repeated column name, throws.
                for (int a = 1; a < splStr.Length - 1; a++)
                {
                    Dictionary<string, string> dic = new Dictionary<string, string>();

                    string[] strSpl = splStr[a].Split('\t');
                    RemoveLast(ref strSpl[strSpl.Length-1]);

                    for (int b = 0; b < nEndCount; b++)
                    {
                        dic.Add(strIndexKey[b], strSpl[b]);
                    }
                    unit.Add(dic);
                }

                dictData.Add(unit);
            }
            return true;
        }

        /// <summary>
        /// Drops the final character; an empty string is left as it is.
        /// </summary>
        public static void RemoveLast(ref string str)
        {
            if (str.Length == 0)
                return;

            str = str.Remove(str.Length - 1);
        }

        /// <summary>
        /// Example: 5 items with count 2 give 3 lists holding 2, 2 and 1 items. The index moves on
        /// as soon as a list fills, and the ceiling makes the array exactly long enough, so the
        /// index passes the end only after the last item. An empty list gives an empty array.
        /// </summary>
        public static List<T>[] SplitList<T>(List<T> origin, int count)
        where T : class
        {
            int cnt = Mathf.CeilToInt(origin.Count / (float)count);
            List<T>[] result = new List<T>[cnt];

            int index = 0;
            foreach (var item in origin)
            {
                if (result[index] == null)
                    result[index] = new List<T>();

                result[index].Add(item);
                if (result[index].Count >= count)
                    index++;
            }

            return result;
        }

        /// <summary>
        /// Resets local position, rotation and scale to identity, so the transform sits exactly on
        /// its parent's origin.
        /// </summary>
        public static void InitTransform(RectTransform tran)
        {
            tran.localPosition = Vector3.zero;
            tran.localRotation = Quaternion.identity;
            tran.localScale = Vector3.one;
        }

        public static void InitTransform(Transform tran)
        {
            tran.localPosition = Vector3.zero;
            tran.localRotation = Quaternion.identity;
            tran.localScale = Vector3.one;
        }

        /// <summary>
        /// Walks up the parent chain, prepending each name: leaf C under B under root A gives
        /// "/A/B/C".
        /// </summary>
        public static string GetFullPath(Transform tran)
        {
            var prevParent = tran;
            string result = "/" + prevParent.name;
            while(prevParent.parent != null)
            {
                prevParent = prevParent.parent;
                result = "/" + prevParent.name + result;
            }

            return result;
        }

        /// <summary>
        /// Returns a new list and leaves source unchanged; each step moves one randomly chosen
        /// remaining element to the result. Random.Range with int arguments excludes the maximum,
        /// so n runs from 0 to Count - 1 and every element can be picked.
        /// </summary>
        public static List<T> Shuffle<T>(List<T> source) where T : IComparable<T>//向数组中随机输入数据
        {
            List<T> resultValue = new List<T>();
            List<T> tempValue = new List<T>();
            tempValue.AddRange(source);
            while (tempValue.Count > 0)//tempValue.Count==0,跳出循环
            {
                int n = UnityEngine.Random.Range(0, tempValue.Count);//确保能随机到最后一个值
                resultValue.Add(tempValue[n]);
                tempValue.RemoveAt(n);
            }

            return resultValue;
        }
    }
}
