/*
 * Converts objects to XML and back with XmlSerializer, through a file, a string, or a text reader
 * or writer supplied by the caller. The file and string forms open a stream and pass it to the two
 * stream methods, which do the serializing.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace EvtaDor.Xml
{
    /// <summary>
    /// XmlSerializer helpers. Readers return null and ClassToXmlFile returns false on any failure;
    /// ClassToXmlString lets serializer exceptions propagate.
    /// </summary>
    public static class XmlSerialization
    {
        public enum EnumParams { None }

        /// <summary>
        /// Creates dir when it is missing and overwrites the file.
        /// </summary>
        public static bool ClassToXmlFile<T>(string dir, string file, T t, EnumParams param = EnumParams.None)
        {
            try
            {
                // With no dir, the file name is taken relative to the current folder.
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                using (TextWriter writer = new StreamWriter(Path.Combine(dir ?? string.Empty, file)))
                {
                    ClassToXmlTextStream(writer, t);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static T XmlFileToClass<T>(string dir, string file) where T : class
        {
            try
            {
                // A missing file and malformed XML both yield null.
                using (TextReader reader = new StreamReader(Path.Combine(dir ?? string.Empty, file)))
                {
                    return XmlTextStreamToClass<T>(reader);
                }
            }
            catch
            {
                return null;
            }
        }

        public static string ClassToXmlString<T>(T t, EnumParams param)
        {
            using (var writer = new StringWriter())
            {
                ClassToXmlTextStream(writer, t);
                return writer.ToString();
            }
        }

        public static T XmlStringToClass<T>(string xml) where T : class
        {
            // Null input gives null; XML that does not fit T also gives null, through the stream
            // reader.
            if (xml == null) return null;
            using (var reader = new StringReader(xml))
            {
                return XmlTextStreamToClass<T>(reader);
            }
        }

        public static void ClassToXmlTextStream<T>(TextWriter writer, T t)
        {
            new XmlSerializer(typeof(T)).Serialize(writer, t);
            // The caller owns the writer and it stays open, so the flush pushes buffered text
            // through before the caller reads or closes it.
            writer.Flush();
        }

        public static T XmlTextStreamToClass<T>(TextReader reader) where T : class
        {
            try
            {
                // A new serializer is built for T on each call, and content that does not fit T
                // throws here and comes back as null. The reader is not disposed here.
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
            catch
            {
                return null;
            }
        }
    }
}
