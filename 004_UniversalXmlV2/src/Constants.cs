using System;

namespace UniversalXmlV2
{
    static class Constants
    {
        /// <summary>
        /// The names are persisted or compared as text, so renaming a member, including its
        /// spelling, changes the stored form.
        /// </summary>
        public enum EnumStoreValuesType { ExernalBinary, ExternalText, InternalBase64, InternalBinHex };

        public const string fileBaseExtension = "xml";
        public const string fileDataExtension = "dat";
        public const string fileCommentExtension = "cmt";

        public const string dirInfoGroups = "InfoGroups";
        public const string dirRelations = "Relations";

        public const string dataValue = "DataValue";
        public const string valueType = "ValueType";
        public const string userIdent = "UserIdent";
        public const string name = "Name";
        public const string dateTime = "DateTime";
        public const string descIdent = "DescIdent";
        public const string valid = "Valid";

        public const string time = "Time";
        public const string value = "Value";
        public const string valueX = "ValueX";
        public const string valueY = "ValueY";
        public const string valueZ = "ValueZ";

        public const string values = "Values";
        public const string size = "Size";
        public const string sizeX = "SizeX";
        public const string sizeY = "SizeY";

        public const string major = "Major";
        public const string minor = "Minor";
        public const string build = "Build";
        public const string revision = "Revision";

        public const string valueFormat = "ValueFormat";

        /// <summary>
        /// The letters are quoted literals so the result can be used in file names; path-reserved
        /// characters must stay out.
        /// </summary>
        public const string dateTimeFormat = "yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'fff"; //(php like), do not use: ':', '?', '/', '\\'
        /// <summary>
        /// Identical to dateTimeFormat; both already include milliseconds through fff.
        /// </summary>
        public const string dateTimeFormatWithMillis = "yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'fff"; //(php like with milliseconds), do not use: ':', '?', '/', '\\'
        /// <summary>
        /// dd counts whole days, so spans of 100 days or more need more than two digits.
        /// </summary>
        public const string timeSpanFormatWithMillis = "dd'd'hh'h'mm'm'ss's'fff"; 

        public const string items = "Items";

        /// <summary>
        /// D7 pads the index to seven digits: 42 gives "V0000042". Indexes above 9999999 give eight
        /// digits and no longer match the seven '?' load patterns.
        /// </summary>
        public const string storeFileNameFormat = @"V{0:D7}"; //*The format of nonexistent file, entry (index is int32)
        /// <summary>
        /// Matches only the seven-digit names produced by storeFileNameFormat plus the base
        /// extension.
        /// </summary>
        public const string loadFileNameFormat = @"V???????.xml"; //*The format of existent file in the directory /Note: files must ends with .xml
        public const string loadDirectoryFormat = @"V???????"; //*The format of existent dir in the directory
        public const string loadEntryFormat = @"V???????.*"; //*The format of existent file or dir in the directory
    } // class Constants
} // namespace UniversalXmlV2
