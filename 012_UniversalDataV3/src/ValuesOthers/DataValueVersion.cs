/*
 * Represents a four-part version (major, minor, build, revision) as a named value of the Version
 * kind, each part one byte. Typed properties update the fields and raise the change flag. The XML
 * attributes M, N, B and R convert each part through ValueToString and ValueFromString. Those
 * calls find the part by the same keys that InitExt registers with getter and setter lambdas.
 * ToString builds its text in the shared builder between ToStringStart and ToStringEnd, and Clone
 * copies through the copy constructor.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using UniversalDataV3.Convert;
using SConstants = UniversalDataV3.Constants.ConstantTypes;
using SConvert = UniversalDataV3.Convert;
using SValues = UniversalDataV3.Values;

namespace UniversalDataV3.ValuesOthers
{
    /// <summary>
    /// Вид данных - значение - версия
    /// </summary>
    public class DataValueVersion : SValues.DataValueExtBase
    {
        /// <summary>
        /// Each part holds 0 to 255 and starts at 0, so an unset version reads as all zeros.
        /// </summary>
        protected byte major = 0;
        protected byte minor = 0;
        protected byte build = 0;
        protected byte revision = 0;
        /// <summary>
        /// Версия, Без значений и имени
        /// </summary>
        public DataValueVersion()
            : base(SConstants.EnumDataValueType.Version)
        {

        }
        /// <summary>
        /// Версия, Без значений с имени
        /// </summary>
        /// <param name="name">Имя</param>
        public DataValueVersion(string name)
            : base(SConstants.EnumDataValueType.Version, name)
        {

        }
        /// <summary>
        /// Версия
        /// </summary>
        /// <param name="name">Имя</param>
        /// <param name="major">Главная</param>
        /// <param name="minor">Неглавная</param>
        /// <param name="build">Сборка</param>
        /// <param name="revision">Перерыз</param>
        public DataValueVersion(string name, byte major, byte minor, byte build, byte revision)
            : base(SConstants.EnumDataValueType.Version, name)
        {
            // The constructors fill the fields directly and leave the change flag alone.
            this.major = major;
            this.minor = minor;
            this.build = build;
            this.revision = revision;
        }
        /// <summary>
        /// Конструктор копирования
        /// </summary>
        /// <param name="source">Исходные данные</param>
        public DataValueVersion(DataValueVersion source)
            : base(source)
        {
            // The byte fields are copied by value, so the copy and the source never share state
            // afterwards.
            this.major = source.major;
            this.minor = source.minor;
            this.build = source.build;
            this.revision = source.revision;
        }

        protected override void InitExt()
        {
            // The keys "M", "N", "B" and "R" must match the strings used by the XML properties and
            // by ToString. Renaming one side breaks that lookup. The setter lambdas write the
            // fields rather than the properties, so a write through this table does not raise
            // change. They also unbox with a direct cast, so only a boxed byte is accepted.
            converInfos = new SConvert.Convernfo[]{
                new SConvert.Convernfo(){dataType = SConvert.Convernfo.EnumValueType.Value, nameValue = "M",
                    type = typeof(byte),
                    delegateGetValue = () => { return major;},
                    delegateSetValue = (object valueObj) => { major = (byte)valueObj;}},
                new SConvert.Convernfo(){dataType = SConvert.Convernfo.EnumValueType.Value, nameValue = "N",
                    type = typeof(byte),
                    delegateGetValue = () => { return minor;},
                    delegateSetValue = (object valueObj) => { minor = (byte)valueObj;}},
                new SConvert.Convernfo(){dataType = SConvert.Convernfo.EnumValueType.Value, nameValue = "B",
                    type = typeof(byte),
                    delegateGetValue = () => { return build;},
                    delegateSetValue = (object valueObj) => { build = (byte)valueObj;}},
                new SConvert.Convernfo(){dataType = SConvert.Convernfo.EnumValueType.Value, nameValue = "R",
                    type = typeof(byte),
                    delegateGetValue = () => { return revision;},
                    delegateSetValue = (object valueObj) => { revision = (byte)valueObj;}},
            };
        }

        [XmlIgnore]
        public byte Major
        {
            get { return major; }
            set
            {
                major = value;
                // Marks the value modified; Minor, Build and Revision do the same.
                change =true;
            }
        }
        [XmlIgnore]
        public byte Minor
        {
            get { return minor; }
            set
            {
                minor = value;
                change =true;
            }
        }
        [XmlIgnore]
        public byte Build
        {
            get { return build; }
            set
            {
                build = value;
                change =true;
            }
        }
        [XmlIgnore]
        public byte Revision
        {
            get { return revision; }
            set
            {
                revision = value;
                change =true;
            }
        }

        #region Для Serialize и Deserialize(XMLSerializer)
        /// <summary>
        /// Written as attribute "M". The getter formats with XmlSmall but the setter parses with
        /// Default, so the two directions use different format settings.
        /// </summary>
        [XmlAttribute(AttributeName = "M")]
        public string MajorXml
        {
            get
            {
                string result;
                this.ValueToString("M", out result, SConvert.DataConvert.EnumStringFormat.XmlSmall);
                return result;
            }
            set
            {
                this.ValueFromString("M", value, SConvert.DataConvert.EnumStringFormat.Default);
            }
        }
        [XmlAttribute(AttributeName = "N")]
        public string MinorXml
        {
            get
            {
                string result;
                this.ValueToString("N", out result, SConvert.DataConvert.EnumStringFormat.XmlSmall);
                return result;
            }
            set
            {
                this.ValueFromString("N", value, SConvert.DataConvert.EnumStringFormat.Default);
            }
        }
        [XmlAttribute(AttributeName = "B")]
        public string BuildXml
        {
            get
            {
                string result;
                this.ValueToString("B", out result, SConvert.DataConvert.EnumStringFormat.XmlSmall);
                return result;
            }
            set
            {
                this.ValueFromString("B", value, SConvert.DataConvert.EnumStringFormat.Default);
            }
        }
        [XmlAttribute(AttributeName = "R")]
        public string RevXml
        {
            get
            {
                string result;
                this.ValueToString("R", out result, SConvert.DataConvert.EnumStringFormat.XmlSmall);
                return result;
            }
            set
            {
                this.ValueFromString("R", value, SConvert.DataConvert.EnumStringFormat.Default);
            }
        }
        #endregion

        /// <summary>
        /// ToStringStart must run first so the shared builder is ready. Each part is formatted in
        /// Info style and appended as "Value = " M.N.B.R followed by ", ". ToStringEnd then
        /// completes the text before it is returned.
        /// </summary>
        public override string ToString()
        {
            this.ToStringStart();
            string M;
            this.ValueToString("M", out M, SConvert.DataConvert.EnumStringFormat.Info);
            string N;
            this.ValueToString("N", out N, SConvert.DataConvert.EnumStringFormat.Info);
            string B;
            this.ValueToString("B", out B, SConvert.DataConvert.EnumStringFormat.Info);
            string R;
            this.ValueToString("R", out R, SConvert.DataConvert.EnumStringFormat.Info);
            this.sb.Append("Value = ").Append(M).Append(".").Append(N).Append(".").Append(B).Append(".").Append(R).Append(", ");
            this.ToStringEnd();
            return this.sb.ToString();
        }

        /// <summary>
        /// Returns an independent copy made by the copy constructor, so changing the clone's parts
        /// leaves this instance unchanged.
        /// </summary>
        public override SValues.DataValueExtBase Clone()
        {
            return new DataValueVersion(this);
        }
    }
}
