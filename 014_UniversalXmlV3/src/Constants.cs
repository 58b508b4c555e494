/*
 * Holds the shared names used when values are written to and read from XML: file extensions,
 * folder names, element and attribute names, date and time format patterns, and the name patterns
 * for stored entries. The serializers and deserializers both use these names, so changing one
 * changes the stored format, and files written with the old name no longer match when they are
 * read.
 */
using System;

namespace UniversalXmlV3
{
    static class Constants
    {
        public const string fileBaseExtension = "xml";
        public const string fileDataExtension = "dat";
        public const string fileCommentExtension = "cmt";

        public const string dirInfoGroups = "InfoGroups";
        public const string dirRelations = "Relations";

        public const string dataValue = "DV";
        public const string valueType = "ValueType";

        public const string userIdent = "UsrId";
        public const string name = "Name";
        public const string dateTime = "Time";
        public const string descIdent = "DscId";
        public const string valid = "Valid";

        public const string value = "V";
        public const string values = "VS";

        public const string sizeX = "Sy";
        public const string sizeY = "Sx";


        public const string valueFormat="ValForm";
        public const string valueCount = "ValCount";

        /// <summary>
        /// Quoted letters are literal unit markers placed between the numeric fields, and fff adds
        /// milliseconds.
        /// </summary>
        public const string dateTimeFormat = "yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'fff";
        public const string dateTimeFormatWithMillis = "yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'fff";
        public const string timeSpanFormatWithMillis = "dd'd'hh'h'mm'm'ss's'fff";

        public const string items = "Items";

        /// <summary>
        /// D7 pads the index to seven digits, so index 42 gives V0000042. The load patterns use
        /// seven ? wildcards to match exactly such names.
        /// </summary>
        public const string storeFileNameFormat = "V{0:D7}";
        public const string loadFileNameFormat = "V???????.xml";
        public const string loadDirectoryFormat = "V???????";
        public const string loadEntryFormat = "V???????.*";

        /// <summary>
        /// The member name is written as text into the ValForm attribute and parsed back with
        /// Enum.Parse, so renaming a member stops existing files from being read.
        /// </summary>
        public enum EnumStoreValuesType
        {
            ExtBin = 0,
            ExtTxt = 1,
            IntBase64 = 2,
            IntHex = 3
        };
    }
}
