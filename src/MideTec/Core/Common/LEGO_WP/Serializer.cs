using System;
using System.Text;
using Lorrorio.Core;

namespace Lego
{
    public class Serializer
    {
        /// <summary>
        /// Serialize an object into an XML string
        /// </summary>
        /// <param name="obj">The object to serialize (must be serializer capable)</param>
        /// <returns>The output string</returns>
        public static string SerializeObjectToString<T>(T obj)
        {
            return Lorrorio.Core.Serializer.XmlEncode<T>(obj);
        }

        /// <summary>
        /// Deserialize an XML string into an object
        /// </summary>
        /// <typeparam name="T">The type expected as output</typeparam>
        /// <param name="xml">The input string</param>
        /// <returns>The deserialized object</returns>
        public static T DeserializeStringToObject<T>(string xml)
        {
            return Lorrorio.Core.Serializer.XmlDecode<T>(xml);
        }

        #region Compress
        /// <summary>
        /// Text is encoded as UTF-8, compressed with CLZF2, then written as Base64. Null or empty
        /// input gives an empty string.
        /// </summary>
        public static string Compress(string text)
        {
            if (string.IsNullOrEmpty(text) || text.Length <= 0)
            {
                return string.Empty;
            }

            byte[] textToEncrypt = Encoding.UTF8.GetBytes(text);
            byte[] compressedBytes = CLZF2.Compress(textToEncrypt);
            
            try
            {
                string compressedString = Convert.ToBase64String(compressedBytes);
                // '+' becomes '_'; Decompress reverses this. '/' and '=' stay as they are.
                return compressedString.Replace('+', '_');
            }
            catch (Exception)
            {
                // Returns the input unchanged; Decompress passes through text that starts with '<'
                // or is not valid Base64.
                return text;
            }
        }
        #endregion


        #region Decompress
        public static string Decompress(string compressedText)
        {
            if (string.IsNullOrEmpty(compressedText) || compressedText.Length <= 0)
            {
                return string.Empty;
            }

            // '<' never occurs in Base64 output, so plain XML cannot be mistaken for compressed
            // data.
            if (compressedText[0] == '<') //Old mode
            {
                return compressedText;
            }

            byte[] uncompressedBytes;
            try
            {
                uncompressedBytes = Convert.FromBase64String(compressedText.Replace('_', '+')); //Can fail as the string is not encoded correctly on the desktop version
            }
            catch (FormatException)//old mode text can jump here
            {
                return compressedText;
            }
            byte[] decompressedBytes = CLZF2.Decompress(uncompressedBytes);
            string decompressedText = Encoding.UTF8.GetString(decompressedBytes);
            return decompressedText;
        }
        #endregion
    }
}
