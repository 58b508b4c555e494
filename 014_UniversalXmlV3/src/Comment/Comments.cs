using System;
using System.Text;
using System.Xml;
using System.IO;
using UniversalDataV3.Comments;

namespace UniversalXmlV3.Comment
{
    /// <summary>
    /// Komentare v datovem prostoru v XML formatu a pro jeho ulozeni na disk v tomto specifickem formatu 
    /// </summary>
    class Comments
    {
        private const string comments = "Comments";
        private const string comment = "Comment";
        private const string key = "Key";
        private const string value = "Value";
        private const string level = "Level";
        private const string dateTime = "DateTime";

        /// <summary>
        /// Ulozeni komentaru ve XML formatu na disk
        /// </summary>
        /// <param name="directory">adresar pro ulozeni xml souboru k aktualni hodnote</param>
        /// <param name="fileName">Jmeno ukladaneho souboru</param>
        /// <param name="commentsMain">komentare pro aktualni hodotu v datovem prostoru</param>
        public static void ToXml(string directory, string fileName, CommentsMain commentsMain)
        {
            // Comments are stored next to the value as "<fileName>.cmt".
            string comFile = Path.Combine(directory, fileName + ".cmt");
            // A null encoding writes UTF-8 with no encoding attribute in the declaration, and
            // File.Create overwrites any existing file.
            using (XmlTextWriter xtw = new XmlTextWriter(File.Create(comFile), null)) // null is Encoding
            {
                xtw.Formatting = Formatting.Indented;
                xtw.WriteStartDocument();

                xtw.WriteStartElement(comments); // <Comments>

                foreach (CommentItem com in commentsMain.Comments)
                {
                    xtw.WriteStartElement(comment);
                    xtw.WriteAttributeString(key, com.Key);
                    xtw.WriteAttributeString(value, com.Value);
                    xtw.WriteAttributeString(level, com.Level.ToString());
                    // This date format must match the ParseExact pattern in FromXml exactly or
                    // reading fails.
                    xtw.WriteAttributeString(dateTime, com.DateTime.ToString(@"yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'fff"));
                    xtw.WriteEndElement();
                }
                xtw.WriteEndElement();  //comments
                xtw.WriteEndDocument();
                xtw.Close();
            }
        }

        /// <summary>
        /// Nacteni komentaru ve XML formatu z disku
        /// </summary>
        /// <param name="directory">adresar pro ulozeni xml souboru k aktualni hodnote</param>
        /// <param name="fileName">Jmeno ukladaneho souboru</param>
        /// <param name="commentsMain">komentare pro aktualni hodotu v datovem prostoru</param>
        public static void FromXml(string directory, string fileName, CommentsMain commentsMain)
       {
           string comFile = Path.Combine(directory, fileName + ".cmt");
           using (XmlTextReader xtr = new XmlTextReader(comFile))
           {
               xtr.WhitespaceHandling = WhitespaceHandling.None;
               // The three Read calls step over the declaration and the root element to the first
               // Comment, so the file must keep the layout ToXml writes.
               xtr.Read(); // <comments
               xtr.Read();
               xtr.Read(); // <comment
               CommentItem comi;
               // The do-while reads one item before checking, so a file with no Comment element
               // still adds an item built from null attributes, and byte.Parse then throws.
               do
               {
                   comi = new CommentItem();
                   comi.Key = xtr.GetAttribute(key);
                   comi.Value = xtr.GetAttribute(value);
                   comi.Level = byte.Parse(xtr.GetAttribute(level));
                   comi.DateTime = DateTime.ParseExact(xtr.GetAttribute(dateTime), @"yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'fff", null);
                   commentsMain.Add(comi);
               }
               while (xtr.ReadToFollowing(comment));
            }

       }
    }
}
