/*
 * Converts objects to and from XML strings with XmlSerializer, using an in-memory writer and
 * reader. It also exposes a UTF-8 encoding that writes no byte-order mark.
 */
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace JDRModel
{
    public sealed class XmlParser
    {
        public static Encoding UTF8 = new UTF8Encoding(false);

        public static string Serialize<T>(T obj)
        {            
            var s = new XmlSerializer(typeof(T));
            var sb = new StringBuilder();
            using (var w = new StringWriter(sb))
            {
                // A StringWriter reports UTF-16, so the XML declaration written here names utf-16
                // even though the result is a .NET string.
                s.Serialize(w, obj);
            }
            return sb.ToString();
        }

        public static T DeSerialize<T>(string xml)
        {
            var s = new XmlSerializer(typeof(T));
            using (var reader = new StringReader(xml))
            {
                // Malformed XML, or XML that does not match T, surfaces as an
                // InvalidOperationException from Deserialize.
                return (T)s.Deserialize(reader);
            }
        }
    }
}
