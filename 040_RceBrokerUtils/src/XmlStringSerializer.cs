/*
 * Wraps XmlSerializer to turn objects into XML strings or files and back. File output is written
 * as UTF-16 text (Encoding.Unicode). Parsing prohibits DTDs and uses no resolver, so no external
 * entities are fetched.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace RceBrokerUtils
{
    class XmlStringSerializer
    {
        public static void WriteToFile<T>(T t, string fileName)
        {
            var xmlString = ToXmlString(t);
            File.WriteAllText(fileName, xmlString, Encoding.Unicode);
        }

        public static string ToXmlString<T>(T t)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, t);
            return writer.ToString();
        }

        /// <summary>
        /// When ids are not 64-bit, each long is cast to int before serializing, so the XML holds
        /// an int array instead of a long array.
        /// </summary>
        public static string ToXmlString(bool isElementId64Bit, long[] longs)
        {
            if (isElementId64Bit)
            { 
                return XmlStringSerializer.ToXmlString(longs);
            }
            else
            {
                return XmlStringSerializer.ToXmlString(Array.ConvertAll(longs, item => (int)item));
            }
        }

        public static T FromXmlString<T>(string xmlString)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            XmlTextReader reader = new XmlTextReader(new StringReader(xmlString));
            reader.DtdProcessing = DtdProcessing.Prohibit;
            reader.XmlResolver = null;
            return (T)serializer.Deserialize(reader);
        }
    }
}
