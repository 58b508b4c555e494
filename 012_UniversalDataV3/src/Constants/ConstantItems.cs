/*
 * Supplies the fixed text keys for a nested data model of patients, visits, measures, devices,
 * settings and value lists, plus the date and time format patterns. Each nested static class
 * groups the names used at one level: info groups first, and then the item or data names inside
 * each group. Nothing here holds state beyond these values, so there is no call order. Most keys
 * are public static fields that are not readonly, so they can be reassigned at run time. The const
 * members are copied into calling code when it is compiled.
 */
using System;

namespace UniversalDataV3.Constants
{
    /// <summary>
    /// Non-static and with no members of its own, so it can be created, but its content lives only
    /// in the nested static classes.
    /// </summary>
    public class ConstantItems
    { 
        /// <summary>
        /// Patient keys come in two layers: the group names Basic, Doctor and Hide, and the item
        /// names within each of those groups.
        /// </summary>
        public static class Patient
        {
            public static class InfoGroups
            {
                // patient info groups
                public static string Basic = "Basic";
                public static string Doctor = "Doctor";
                public static string Hide = "Hide";

                // basic info items for the patient info group
                public static class BasicItems
                {
                    /// <summary>
                    /// FirstName and NameFirst, and LastName and NameLast, are distinct keys with
                    /// different text, so code using one will not find a value stored under the
                    /// other.
                    /// </summary>
                    public static string FirstName = "FirstName";
                    public static string LastName = "LastName";
                    public static string NameFirst = "NameFirst";
                    public static string NameLast = "NameLast";
                    public static string Ident = "Ident";
                    public static string Note = "Note";
                }

                // doctor info items for the patient info group
                public static class DoctorItems
                {
                    public static string Name = "Name";
                    public static string Names = "Names";
                }

                // hide info items for the patient info group
                public static class HideItems
                {
                    /// <summary>
                    /// These texts match entries in BasicItems, so the same item name can appear in
                    /// the Basic and Hide groups; only the group name tells them apart.
                    /// </summary>
                    public static string NameFirst = "NameFirst";
                    public static string NameLast = "NameLast";
                    public static string Ident = "Ident";
                }
            }
        }

        /// <summary>
        /// Visit and Measure define the same group and item texts, so the entity being read, not
        /// the key, tells their data apart.
        /// </summary>
        public static class Visit
        {
            public static class InfoGroups
            {
                public static string Basic = "Basic";
                public static class BasicItems
                {
                    public static string Name = "Name";
                    public static string DateTime = "DateTime";
                    public static string Note = "Note";
                }
            }
        }

        public static class Measure
        {
            public static class InfoGroups
            {
                public static string Basic = "Basic";
                public static class BasicItems
                {
                    public static string Name = "Name";
                    public static string DateTime = "DateTime";
                    public static string Note = "Note";
                }
            }
        }

        /// <summary>
        /// Unlike the other entities, device group names sit in their own Names class, and each
        /// group has a matching class of item names below it.
        /// </summary>
        public static class Device
        {
            public static class InfoGroups
            {
                public static class Names
                {
                    public static string Basic = "Basic";
                    public static string DeviceType = "DeviceType";
                    public static string DeviceParams = "DeviceParams";
                    public static string TaskType = "TaskType";
                    public static string TaskParams = "TaskParams";
                    public static string UserIdent = "UserIdent";
                    public static string SupVisor = "SupVisor";
                    public static string Diagnosis = "Diagnosis";
                }

                public static class BasicItems
                {
                    public static string Name = "Name";
                    public static string DateTime = "DateTime";
                    public static string Note = "Note";
                    /// <summary>
                    /// The same Setup text also appears in DeviceParamsDataNames and
                    /// TaskParamsDataNames, so a Setup key alone does not show which group it
                    /// belongs to.
                    /// </summary>
                    public static string Setup = "Setup";
                }

                public static class DeviceTypeDataNames
                {
                    public static string Name = "Name";
                    public static string Version = "Version";
                    public static string Note = "Note";
                    public static string DateTimeCreated = "DateTimeCreated";
                    public static string DateTime = "DateTime";
                    public static string Desc = "Desc";
                }

                public static class DeviceParamsDataNames
                {
                    public static string Setup = "Setup";
                }

                public static class TaskTypeDataNames
                {
                    public static string Title = "Title";
                    public static string TitleShort = "TitleShort";
                    /// <summary>
                    /// The field is called Type, but the key text is Ttype; code using this field
                    /// gets the text on the right, not the field name.
                    /// </summary>
                    public static string Type = "Ttype";
                    public static string Name = "Name";
                    public static string Area = "Area";
                    public static string Module = "Module";
                    public static string Version = "Version";
                    public static string Note = "Note";
                    public static string DateTimeCreated = "DateTimeCreated";
                    public static string DateTime = "DateTime";
                    public static string TimeDuration = "TimeDuration";
                }

                public static class TaskParamsDataNames
                {
                    public static string DateTime = "DateTime";
                    public static string Note = "Note";
                    public static string Setup = "Setup";
                    public static string Level = "Level";
                    /// <summary>
                    /// The field is called Size, but the key text is Sise, while SizeX and SizeY
                    /// match their field names.
                    /// </summary>
                    public static string Size = "Sise";
                    public static string SizeX = "SizeX";
                    public static string SizeY = "SizeY";
                    public static string Points = "Points";
                    public static string Image = "Image";
                    public static string TaskColor = "TaskColor";
                    public static string StimulColor = "StimulColor";
                    public static string UserColor = "UserColor";


                }

                /// <summary>
                /// UserIdent, SupVisor and Diagnosis items each pair with the group of the same
                /// name in Names.
                /// </summary>
                public static class UserIdentDataNames
                {
                    public static string Area = "Area";
                    public static string Location = "Location";
                    public static string Ident = "Ident";
                    public static string Name = "Name";
                }

                public static class SupVisorDataNames
                {
                    public static string Name = "Name";
                    public static string Address = "Address";
                    public static string Contact = "Contact";

                }

                /// <summary>
                /// Unlike the other device item classes, this one ends in Items rather than
                /// DataNames.
                /// </summary>
                public static class DiagnosisItems
                {
                    public static string Status = "Status";
                    public static string Codes = "Codes";

                }
            }
        }

        /// <summary>
        /// Only one settings group is defined; its items describe graph text and the X axis range,
        /// step and type.
        /// </summary>
        public static class Set
        {
            public static class InfoGroups
            {
                public static string GraphGlobal = "GraphGlobal";
                public static class GraphGlobalItems
                {
                    public static string TextDialog = "TextDialog";

                    public static string TextHeader = "TextHeader";

                    public static string AxisXTest = "AxisXTest";
                    public static string AxisXMin = "AxisXMin";
                    public static string AxisXMax = "AxisXMax";
                    public static string AxisXStep = "AxisXStep";
                    public static string AxisXType = "AxisXType";
                }
            }
        }

        public static class List
        {
            // lists of data item names
            public static string[] ValueOnly = new string[] { string.Empty };
            /// <summary>
            /// These arrays list the value names of one-, two- and three-component data, so a loop
            /// over them runs once, twice or three times. Their elements can be replaced by any
            /// caller.
            /// </summary>
            public static string[] ValuesXY = new string[] { "X", "Y" }; 
            public static string[] ValuesXYZ = new string[] { "X", "Y", "Z" };

            public static class InfoGroups
            {
                // data info group
                public static string ValueInfo = "ValueInfo"; // data info group
                /// <summary>
                /// Each axis group name is the base group name with an axis letter from ValuesXYZ
                /// added, for example ValueInfo plus X gives ValueInfoX. The params and graph
                /// groups follow the same pattern.
                /// </summary>
                public static string ValueInfoX = "ValueInfoX";
                public static string ValueInfoY = "ValueInfoY";
                public static string ValueInfoZ = "ValueInfoZ";

                // data params group
                public static string ValueParams = "ValueParams"; // data params group
                public static string ValueParamsX = "ValueParamsX"; // data params group
                public static string ValueParamsY = "ValueParamsY"; // data params group
                public static string ValueParamsZ = "ValueParamsZ"; // data params group

                // data graphics group
                public static string ValueGraph = "ValueGraph";
                public static string ValueGraphX = "ValueGraphX";
                public static string ValueGraphY = "ValueGraphY";
                public static string ValueGraphZ = "ValueGraphZ";

                // data info item names
                public static class ValueInfoItems
                {
                    public static string Name = "Name";
                    public static string Text = "Text";
                }

                // data params item names
                public static class ValueParamsItems
                {
                    /// <summary>
                    /// Min, Max and Step are stored per value params group, so each axis group
                    /// ValueParamsX to ValueParamsZ can hold its own range.
                    /// </summary>
                    public static string Min = "Min";
                    public static string Max = "Max";
                    public static string Step= "Step";
                }

                // data graphics item names
                public static class ValueGraphicsItems
                {
                    public static string Color = "Color";
                }
            }

            public static class Names
            {
                /// <summary>
                /// These dataset names are const, so a switch statement can use them as case
                /// labels, which the static fields elsewhere cannot be.
                /// </summary>
                public const string Task = "Task";
                public const string Stimul = "Stimul";
                // dataset value names
                public const string User = "User";
                public const string UserLeft = "UserLeft";
                public const string UserRight = "UserRight";
                public const string Mouse = "Mouse";
                public const string GlobalEvaluation = "GlobalEvaluation";
            }
        }


        /// <summary>
        /// Holds the text patterns for formatting dates and time spans. In these patterns, letters
        /// in single quotes are printed as they are, and fff is milliseconds.
        /// </summary>
        public class FormatItems
        {
            /// <summary>
            /// Prints year y month m day d, then the 24-hour time as hours h minutes m seconds s
            /// and milliseconds. The same letter m follows both the month and the minutes.
            /// </summary>
            public const string dateTimeFormat = "yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'fff";
            /// <summary>
            /// Identical to dateTimeFormat, so both give the same text for the same value.
            /// </summary>
            public const string dateTimeFormatWithMillisDefault = "yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'fff";
            /// <summary>
            /// Differs from the default only in the literal after the year, r instead of y.
            /// </summary>
            public const string dateTimeFormatWithMillisInfo = "yyyy'r'MM'm'dd'd' HH'h'mm'm'ss's'fff";
            /// <summary>
            /// For a TimeSpan, hh is the hours part without whole days: 1 h 2 min 3.004 s gives
            /// 01h02m03s004, while 26 hours prints as 02h.
            /// </summary>
            public const string timeSpanFormatWithMillisDefault = "hh'h'mm'm'ss's'fff";

            /// <summary>
            /// Needed only to create an instance; all its members are const and can be read through
            /// the type.
            /// </summary>
            public FormatItems() {}

        }

    }
}
