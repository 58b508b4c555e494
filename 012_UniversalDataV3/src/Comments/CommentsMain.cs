/*
 * Keeps the timestamped, levelled key/value comments of one value in insertion order, plus a
 * Change flag that Add sets to true and nothing here resets.
 */
using System;
using System.Collections.Generic;
using UniversalDataV3.Constants;

namespace UniversalDataV3.Comments
{
    public class CommentItem
    {
        public string Key { get; set; }
        public string Value { get; set; }
        public byte Level { get; set; }
        public DateTime DateTime { get; set; }

        public override string ToString()
        {
            // The layout is the date, then the level in brackets such as ' [2] ', then 'Key:
            // Value'.
            return DateTime.ToString(ConstantItems.FormatItems.dateTimeFormat) + " [" + Level + "] " + Key + ": " + Value;
        }
    }

    /// <summary>
    /// The comments of one value; adding one sets the change flag.
    /// </summary>
    public class CommentsMain
    {
        List<CommentItem> comments = new List<CommentItem>();

        public IEnumerable<CommentItem> Comments
        {
            get { return comments; }
        }

        public bool Change { get; set; }

        public bool IsComments
        {
            get { return comments.Count > 0; }
        }

        public void Add(CommentItem commentItem)
        {
            comments.Add(commentItem);
            Change = true;
        }

        public void CopyTo(CommentsMain target)
        {
            foreach (CommentItem item in comments)
            {
                // Each item is copied into a new object, so later edits to source items do not
                // reach the target; the target's Change is set whenever the source has any item.
                target.Add(new CommentItem() { Key = item.Key, Value = item.Value, Level = item.Level, DateTime = item.DateTime });
            }
        }
    }
}
