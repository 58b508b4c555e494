/*
 * Extends DataValueBase with an optional timestamp, an optional validity flag, two identifier
 * strings, lazily created comments, and a converInfos table through which values are named, read
 * and written as strings. Each nullable or string field is paired with a *Specified property so
 * XmlSerializer leaves its attribute out when unset or blank. Cloning runs through the copy
 * constructor into CopyTo, which subclasses extend. ToString fills one reused StringBuilder as
 * header, converInfos text, then trailer. Compare checks identity fields and then each converInfos
 * value, and records the first mismatch in a caller's list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UniversalDataV3.Comments;
using UniversalDataV3.Convert;
using UniversalDataV3.Compare;
using UniversalDataV3.Constants;
using System.Xml.Serialization;

namespace UniversalDataV3.Values
{
    public class DataValueExtBase : DataValueBase
    {
        /// <summary>
        /// Null means no time was set; the DateTime and DateTimeXML getters read .Value and throw
        /// InvalidOperationException in that case.
        /// </summary>
        protected DateTime? dateTime;
        /// <summary>
        /// Null means unset; the Valid getter throws while it is null, and ValidSpecified keeps the
        /// serializer from reading it then.
        /// </summary>
        protected bool? valid = null;
        protected string descIdent = string.Empty;
        protected string userIdent = string.Empty;
        /// <summary>
        /// Stays null until the Comments getter first runs; IsComments and ChangeComments test for
        /// null so that they do not create it.
        /// </summary>
        protected CommentsMain comments = null;

        /// <summary>
        /// Each entry supplies nameValue and delegateGetValue; the DataConvert helpers, ToString
        /// and Compare all read values through this table, and null means the value exposes no
        /// named parts.
        /// </summary>
        [XmlIgnore]
        public Convernfo[] converInfos = null;

        /// <summary>
        /// Not serialized and not copied by CopyTo, so a clone starts with no tag.
        /// </summary>
        object tag = null; // для пользователя
        /// <summary>
        /// One builder per instance, cleared and refilled on each ToString call; the returned
        /// string is taken from it at the end.
        /// </summary>
        protected StringBuilder sb = null;

        //----------------------------------------
        public DataValueExtBase()
        {
            InitExt();
        }

        //---
        public DataValueExtBase(ConstantTypes.EnumDataValueType dataValueType)
            : this(dataValueType, string.Empty)
        {
            // The chained constructor has already called InitExt, so on this path InitExt runs
            // twice and overrides must allow a repeat call.
            InitExt();
        }

        //---
        public DataValueExtBase(ConstantTypes.EnumDataValueType dataValueType, string name)
            : base(dataValueType, name)
        {
            InitExt();
        }

        //---
        public DataValueExtBase(DataValueExtBase source)
        {
            // InitExt runs before the copy so that the source's fields overwrite whatever the
            // subclass set up.
            InitExt();
            source.CopyTo(this);
        }
        //----------------------------------------
        [XmlIgnore]
        public DateTime DateTime
        {
            get { return dateTime.Value; }
            set { dateTime = value; change = true; }
        }

        //--
        [XmlAttribute("Time")]
        public string DateTimeXML
        {
            get { return DataConvert.DateTimeToString(dateTime.Value, DataConvert.EnumStringFormat.XmlSmall); }
            // The string is parsed in the XmlSmall format, and a value read from XML counts as a
            // change.
            set { dateTime = DataConvert.DateTimeFromString(value, DataConvert.EnumStringFormat.XmlSmall); change = true; }
        }

        //--
        [XmlAttribute("Valid")]
        public bool Valid
        {
            get { return valid.Value; }
            set { valid = value; change = true; }
        }

        //--
        [XmlAttribute("DscId"),]
        public string DescIdent
        {
            get { return descIdent; }
            set { descIdent = value; change = true; }
        }

        //--
        [XmlAttribute("UsrId")]
        public string UserIdent
        {
            get { return userIdent; }
            set { userIdent = value; change = true; }
        }

        //--
        [XmlIgnore]
        public bool DateTimeXMLSpecified
        {
            // XmlSerializer checks a property named after the member plus "Specified" to decide
            // whether to write the Time attribute.
            get { return dateTime.HasValue; }
        }

        //--
        [XmlIgnore]
        public bool ValidSpecified
        {
            get { return valid.HasValue; }
        }

        //--
        [XmlIgnore]
        public bool DescIdentSpecified
        {
            // Empty or whitespace identifiers are left out of the XML; when the attribute is
            // missing on read, the field keeps string.Empty.
            get { return !string.IsNullOrWhiteSpace(descIdent); }
        }

        //--
        [XmlIgnore]
        public bool UserIdentSpecified
        {
            get { return !string.IsNullOrWhiteSpace(userIdent); }
        }

        //----------------------------------------
        public string DateTimeStrX
        {
            // Letters in quotes are inserted literally between the date and time fields; returns
            // "---" when no time is set instead of throwing.
            get { return dateTime.HasValue ? dateTime.Value.ToString("yyyy'r'MM'm'dd'd' HH'h'mm'm'ss's'fff") : "---"; }
        }

        //----------------------------------------
        virtual public void Init()
        {
        }

        //--
        virtual protected void InitExt()
        {
        }

        //--
        virtual public DataValueExtBase Clone()
        {
            // Returns a plain DataValueExtBase, so a subclass that does not override Clone loses
            // its own type and fields in the copy.
            return new DataValueExtBase(this);
        }

        //--
        virtual public void CopyTo(DataValueExtBase target)
        {
            // Copies only the fields declared here on top of the base copy; tag and converInfos
            // stay as the target had them.
            base.CopyTo(target);
            target.dateTime = dateTime;
            target.valid = valid;
            target.descIdent = descIdent;
            target.userIdent = userIdent;

            // Reading target.Comments creates the target's comments if needed; when the source has
            // none, the target's existing comments are left untouched.
            if (IsComments)
            {
                 comments.CopyTo(target.Comments);
            }

        }
        //----------------------------------------
        [XmlIgnore]
        public override bool ChangeGlobal
        {
            // The getter ORs in the comments flag; the setter writes the comments flag first and
            // then the base flag, both to the same value.
            get { return base.ChangeGlobal | ChangeComments; }
            set { base.ChangeGlobal = ChangeComments = value; }
        }
        //---------------------------------------- comments
        //--
        [XmlIgnore]
        public bool IsComments
        {
            get { if (comments != null && comments.IsComments) return true; else return false; }
        }

        //--
        [XmlIgnore]
        public CommentsMain Comments
        {
            get
            {
                // Reading this property always yields an object, allocating one on first use; use
                // IsComments to test without allocating.
                if (comments == null)
                {
                    comments = new CommentsMain();
                }
                return comments;
            }
        }

        //---
        [XmlIgnore]
        public bool ChangeComments
        {
            get { if (comments == null) { return false; } else { return comments.Change; } }
            // Setting has no effect when no comments object exists yet.
            set { if (comments != null) { comments.Change = value; } }
        }

        //----------------------------------------
        virtual public double ValueAsDouble()
        {
            // double.MaxValue is the result for types that do not override this to give a numeric
            // value.
            return double.MaxValue;
        }

        //--
        virtual public double ValueAsDouble(int index)
        {
            return double.MaxValue;
        }

        //----------------------------------------
        virtual public string[] ValueNames
        {
            get { return DataConvert.GetValueNames(converInfos); }
        }

        //--
        virtual public bool ValueToString(string valueName, out string valueStr, DataConvert.EnumStringFormat stringFormat = DataConvert.EnumStringFormat.Default)
        {
            return DataConvert.GetValueStr(converInfos, valueName, out valueStr, stringFormat);
        }

        //--
        virtual public bool ValueFromString(string valueName, string valueStr, DataConvert.EnumStringFormat stringFormat = DataConvert.EnumStringFormat.Default)
        {
            return DataConvert.SetValueStr(converInfos, valueName, valueStr, stringFormat);
        }

        //----------------------------------------
        public override string ToString()
        {
            return ToString(DataConvert.EnumOutType.Full, DataConvert.EnumStringFormat.Info);
        }

        //--
        public string ToString(DataConvert.EnumOutType type, DataConvert.EnumStringFormat format)
        {
            // The builder is cleared before each call.
            if (sb == null)
            {
                sb = new StringBuilder();
            }
            else
            {
                sb.Remove(0, sb.Length);
            }

            // Only Full output gets the header and trailer; other output types return just the
            // converInfos text.
            if (type == DataConvert.EnumOutType.Full)
            {
                // ToStringStart clears the builder again before writing, so it has to run before
                // anything else is appended.
                ToStringStart();
            }

            sb.Append(DataConvert.ToString(converInfos, type, format));

            if (type == DataConvert.EnumOutType.Full)
            {
                ToStringEnd();
            }

            return sb.ToString();
        }

        //--
        virtual protected void ToStringStart()
        {
            if (sb == null)
            {
                sb = new StringBuilder();
            }
            else
            {
                sb.Remove(0, sb.Length);
            }

            // For an InfoGroup named g, the header reads "InfoGroup ( Type=Info, Name=g, ".
            sb.Append(GetType().Name).Append(" ");
            sb.Append("( ");
            sb.Append("Type=").Append(dataValueType.ToString()).Append(", ");
            sb.Append("Name=").Append(Name).Append(", ");

        }

        //--
        virtual protected void ToStringEnd()
        {
            if (sb == null)
            {
                sb = new StringBuilder();
            }

            sb.Append("Time=");
            if (DateTimeXMLSpecified)
            {
                sb.Append(dateTime.Value.ToString("yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'fff"));
            }
            else
            {
                sb.Append("...");
            }
            sb.Append(", ");
            // Identifiers start as string.Empty, so an unset one still prints as "DscId=, "; only
            // a null assigned through the setter skips it.
            if (descIdent != null)
            {
                sb.Append("DscId=").Append(descIdent).Append(", ");
            }

            if (userIdent != null)
            {
                sb.Append("UsrId=").Append(userIdent);
            }
            else
            {
                sb.Append("UserIdent = NULL");
            }
            sb.Append(" )");
        }

        //----------------------------------------
        virtual public void Compare(DataValueExtBase dataValueTarget, ref List<CompareResult> compareResult)
        {
            // Each failed check throws ExceptionCompare, which ends the checks. One call adds at
            // most one result: the first mismatch in the order Name, type, DescIdent, UserIdent,
            // then converInfos entries. Time, Valid and comments are not compared.
            try
            {
                if (Name != dataValueTarget.Name)
                {
                    throw (new ExceptionCompare() { Desc = "Name" });
                }

                if (DataValueType != dataValueTarget.DataValueType)
                {
                    throw (new ExceptionCompare() { Desc = "DataValueType" });
                }

                if (DescIdent != dataValueTarget.DescIdent)
                {
                    throw (new ExceptionCompare() { Desc = "DescIdent" });
                }
                if (UserIdent != dataValueTarget.UserIdent)
                {
                    throw (new ExceptionCompare() { Desc = "UserIdent" });
                }

                // конкретные
                if (converInfos != null)
                {
                    // The target is read at the same index, so its converInfos has to be non-null
                    // and at least as long as this one's.
                    for (int i = 0, n = converInfos.Length; i < n; i++)
                    {
                        object val1 = converInfos[i].delegateGetValue();
                        object val2 = dataValueTarget.converInfos[i].delegateGetValue();
                        // A null value matches only another null value.
                        if (!object.Equals(val1, val2))
                        {
                            throw (new ExceptionCompare() { Desc = converInfos[i].nameValue });
                        }
                    };
                }
            }
            catch (ExceptionCompare e)
            {
                // With a null list the mismatch is swallowed and the call ends silently.
                if (compareResult != null)
                {
                    compareResult.Add(new CompareResult() { NameClass = GetType().Name, NameValue = e.Desc });
                }
            }
        }

        //--
        [XmlIgnore]
        public Object Tag
        {
            get { return tag; }
            set { tag = value; }
        }
    }
}
