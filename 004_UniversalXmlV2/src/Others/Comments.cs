/*
 * Writes the comments of a value to an XML file with the .cmt extension beside it, and reads them
 * back into a CommentsMain. Each comment becomes one Comment element whose attributes hold its
 * key, value, level and time. The time uses a fixed text pattern that both methods share, so
 * changing it in one method breaks reading files written by the other.
 */
#undef TraceWriteLogAll // A symbol for logging in a file on/off of all sequences

using System;
using System.IO;
using System.Xml;

using UniversalDataV3.Constants;
using UniversalDataV3.DataStore;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesOthers;
using UniversalDataV3.Comments;

namespace UniversalXmlV2.Others
{
    class Comments
    {
        private const string comments = "Comments";
        private const string comment = "Comment";
        private const string key = "Key";
        private const string value = "Value";
        private const string level = "Level";
        private const string dateTime = "DateTime";

        public static void ToXml(string directory, string fileName, CommentsMain commentsMain)
        {
            // File.Create replaces any earlier file with the same name.
            string fileNameAll = Path.Combine(directory, fileName + ".cmt");

            using (XmlTextWriter xmlWriterValues = new XmlTextWriter(File.Create(fileNameAll), null))
            {
                xmlWriterValues.Formatting = Formatting.Indented;

                xmlWriterValues.WriteStartDocument();
                xmlWriterValues.WriteStartElement(comments);

                foreach (CommentItem iComment in commentsMain.Comments)
                {
                    xmlWriterValues.WriteStartElement(comment);

                    xmlWriterValues.WriteAttributeString(key, iComment.Key);
                    xmlWriterValues.WriteAttributeString(value, iComment.Value);
                    xmlWriterValues.WriteAttributeString(level, iComment.Level.ToString());
                    // The quoted letters are literal markers after each number, with milliseconds
                    // last; FromXml parses with exactly this pattern.
                    xmlWriterValues.WriteAttributeString(dateTime, iComment.DateTime.ToString("yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'fff"));

                    xmlWriterValues.WriteEndElement();
                }

                xmlWriterValues.WriteEndElement();
                xmlWriterValues.WriteEndDocument();

                xmlWriterValues.Close();
            }
        }

        public static void FromXml(string directory, string fileName, CommentsMain commentsMain)
        {
            using (XmlTextReader toLoad = new XmlTextReader(Path.Combine(directory, fileName + ".cmt")))
            {
                toLoad.XmlResolver = null;
                toLoad.WhitespaceHandling = WhitespaceHandling.None;

                // With whitespace skipped, three reads pass the XML declaration and the Comments
                // element and stop on the first Comment element.
                toLoad.Read();
                toLoad.Read();
                toLoad.Read();

                // The do-while reads the current element before searching, so the first Comment
                // must already be current; ReadToFollowing then moves to each later Comment until
                // none is left.
                do
                {
                    CommentItem iComment = new CommentItem();

                    iComment.Key = toLoad.GetAttribute(key);
                    iComment.Value = toLoad.GetAttribute(value);
                    // A missing or non-numeric level attribute makes byte.Parse throw.
                    iComment.Level = byte.Parse(toLoad.GetAttribute(level));

                    iComment.DateTime = DateTime.ParseExact(toLoad.GetAttribute(dateTime), "yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'fff", null);

                    commentsMain.Add(iComment);
                }
                while (toLoad.ReadToFollowing(comment));
            }
        }
    }
}
