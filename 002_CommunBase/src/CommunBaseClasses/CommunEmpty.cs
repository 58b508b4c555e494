/*
 * Reads and writes setup objects as XML through XmlSerializer, and wraps one setup object together
 * with the folder and file name it is stored under. SetupWrapper keeps the current object in
 * memory. Load replaces it from disk, Save writes it out, and LoadOrCreate combines the two; each
 * first creates the folder if it is missing. XmlSerialization holds static helpers for round trips
 * through files and strings; the file reader turns every failure into default(T), while writers
 * pass exceptions on to the caller.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;

namespace CommunBase.CommunBaseClasses
{
    public class CommunEmpty
    {

        protected class XmlSerialization
        {
            /// <summary>
            /// StreamWriter creates the file or overwrites an existing one; serialization errors
            /// reach the caller as exceptions.
            /// </summary>
            public static bool ClassToXmlFile<T>(T outObject, string filePathName)
            {
                //Save an object to an XML file
                try
                {
                    using (TextWriter writer = new StreamWriter(filePathName))
                    {
                        //Create an XmlSerializer for the object type.
                        XmlSerializer serializer = new XmlSerializer(typeof(T));

                        //Serialize the object and write it to the file.
                        serializer.Serialize(writer, outObject);
                    }
                    return true;
                }
                catch (Exception e) { throw e; }
            }
            /// <summary>
            /// Any failure, whether a missing file, a locked file or XML that does not match T,
            /// returns default(T) instead of throwing; this is null for the class types CommBase
            /// stores.
            /// </summary>
            public static T XmlFileToClass<T>(string filePathName, bool showInvalidItems)
            {
                //Load an object from an XML file
                try
                {
                    T result = default(T);

                    using (FileStream fileStream = new FileStream(filePathName, FileMode.Open))
                    {
                        //Create an XmlSerializer for the object type.
                        XmlSerializer xs = new XmlSerializer(typeof(T));
                        // When requested, each unrecognised node, element or attribute opens a
                        // message box while deserialization continues; unknown items do not make
                        // the read fail either way.
                        if (showInvalidItems)
                        {
                            xs.UnknownNode += new XmlNodeEventHandler(XmlSerializerUnknownNode);
                            xs.UnknownElement += new XmlElementEventHandler(XmlSerializerUnknownElement);
                            xs.UnknownAttribute += new XmlAttributeEventHandler(XmlSerializerUnknownAttribute);
                        }

                        result = (T)(xs.Deserialize(fileStream));
                    }

                    return result;
                }
                catch
                {
                    return default(T);
                }
            }
            private static void XmlSerializerUnknownNode(object sender, XmlNodeEventArgs e)
            {
                string title = "!!! Invalid / Unknown node was detected in XML file !!!";
                MessageBox.Show("text", title);
            }
            private static void XmlSerializerUnknownElement(object sender, XmlElementEventArgs e)
            {
                string title = "!!! Invalid / Unknown element was detected in XML file !!!";
                string text =
                    "\t" + e.Element.Name +
                    " " + e.Element.InnerText +
                    "\n\tLineNumber: " + (e.LineNumber - 1) +
                    "\n\tLinePosition: " + e.LinePosition;

                MessageBox.Show(text, title);
            }
            private static void XmlSerializerUnknownAttribute(object sender, XmlAttributeEventArgs e)
            {
                string title = "!!! Invalid / Unknown attribute was detected in XML file !!!";
                string text =
                    "\t" + e.Attr.Name +
                    " " + e.Attr.InnerText +
                    "\n\tLineNumber: " + (e.LineNumber - 1) +
                    "\n\tLinePosition: " + e.LinePosition;

                MessageBox.Show(text, title);
            }

            /// <summary>
            /// Serializes into memory instead of a file; xmlString stays empty if an exception is
            /// thrown.
            /// </summary>
            public static bool ClassToXmlString<T>(T outObject, out string xmlString)
            {
                // create empty string
                xmlString = String.Empty;
                // serialize the object to an XML string
                try
                {
                    // stringWriter allows the serialized XML to be output as a string instead of a file
                    StringWriter stringWriter = new StringWriter();

                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    serializer.Serialize(stringWriter, outObject);

                    // get the string that contains serialized XML
                    xmlString = stringWriter.ToString();
                    return true;
                }
                catch (Exception e) { throw e; }
            }
            /// <summary>
            /// Unlike the file reader, this reports failure by returning false, with t left at
            /// default(T).
            /// </summary>
            public static bool XmlStringToClass<T>(string xmlString, out T t, bool showInvalidItems)
            {
                t = default(T);
                // deserialize the xmlString and output an object
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    if (showInvalidItems)
                    {
                    }

                    t = (T)serializer.Deserialize(new StringReader(xmlString));
                    return true;
                }
                catch { return false; }
            }
        }


        //Deklaration
        public partial class SetupWrapper<T> where T : new()
        {
            /// <summary>
            /// The current setup object, replaced by the Items setter and by every Load.
            /// </summary>
            private T t;
            private string filePath;
            private string fileName;

            /// <summary>
            /// Defaults to "Setup.xml" in the application startup folder.
            /// </summary>
            public SetupWrapper()
            {
                t = new T();
                filePath = string.Empty;
                fileName = string.Empty;
                filePath = Application.StartupPath;
                fileName = "Setup.xml";
            }
            /// <summary>
            /// The given name gets ".xml" appended, so "Dev1" gives "Dev1.xml" in the startup
            /// folder.
            /// </summary>
            public SetupWrapper(string fileName)
            {
                t = new T();
                filePath = string.Empty;
                this.fileName = string.Empty;
                filePath = Application.StartupPath;
                this.fileName = fileName + ".xml";
            }
        }
        //Properties
        public partial class SetupWrapper<T> where T : new()
        {
            public T Items
            {
                get { return t; }
                set { t = value; }
            }
            public string FilePath
            {
                get { return filePath; }
                set { filePath = value; }
            }

            /// <summary>
            /// Builds the folder from the parts with Path.Combine; for example, "Cfg" and "Dev1"
            /// give "Cfg\Dev1" on Windows, and a rooted later part discards the earlier ones. With
            /// no parts the path becomes empty, which Directory.CreateDirectory rejects on the next
            /// Load or Save.
            /// </summary>
            public void CreateFilePath(params string[] parts)
            {
                filePath = string.Empty;
                foreach (string part in parts)
                {
                    filePath = Path.Combine(filePath, part);
                }
            }

            public string FileName
            {
                get { return fileName; }
                set { fileName = value; }
            }
        }
        //Methods
        public partial class SetupWrapper<T> where T : new()
        {
            /// <summary>
            /// Returns true when an existing file was read. Otherwise it returns false and, only
            /// when no file exists yet, writes the current defaults to disk.
            /// </summary>
            public bool LoadOrCreate()
            {
                DirectoryExist();
                if (Load())
                    return true;
                else
                {
                    if (!File.Exists(Path.Combine(filePath, fileName)))
                        Save();
                    return false;
                }
            }
            public bool Load()
            {
                DirectoryExist();
                // On failure the in-memory object is replaced by fresh defaults, so values set
                // before a failed Load are lost. The null test relies on T being a reference type.
                t = XmlSerialization.XmlFileToClass<T>(Path.Combine(filePath, fileName), false);
                if (t == null)
                {
                    t = new T();
                    return false;
                }
                else
                    return true;
            }
            public bool Save()
            {
                DirectoryExist();
                // The folder is created first because StreamWriter does not create missing
                // folders.
                XmlSerialization.ClassToXmlFile(t, Path.Combine(filePath, fileName));
                return true;
            }
            private void DirectoryExist()
            {
                // CreateDirectory also creates any missing parent folders.
                if (!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                }
            }
        }
    }
}
