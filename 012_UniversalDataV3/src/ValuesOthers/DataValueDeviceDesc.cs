/*
 * Describes a display device as three text fields and four ushort fields, stored as a value of the
 * DevDesc kind. The public properties are hidden from XmlSerializer. InitExt instead builds a
 * table where each entry pairs a key, a CLR type and getter and setter lambdas over one property,
 * so generic code can read and write every field by its name. These setters assign the field and
 * nothing else; unlike DataValueVersion, no change flag is raised here.
 */
using System;
using System.Xml.Serialization;
using UniversalDataV3.Convert;
using SConstants = UniversalDataV3.Constants.ConstantTypes;
using SConvert = UniversalDataV3.Convert;
using SValues = UniversalDataV3.Values;

namespace UniversalDataV3.ValuesOthers
{
    /// <summary>
    /// Вид данных - значение - описание устройства отображения
    /// </summary>
    public class DataValueDeviceDesc : SValues.DataValueExtBase
    {
        string manuf;
        /// <summary>
        /// Устройства отображения
        /// </summary>
        [XmlIgnore]
        public string Manuf
        {
            get { return manuf; }
            set { manuf = value; }
        }
        string product;
        /// <summary>
        /// Устройства отображения
        /// </summary>
        [XmlIgnore]
        public string Product
        {
            get { return product; }
            set { product = value; }
        }
        string model;
        /// <summary>
        /// Устройства отображения
        /// </summary>
        [XmlIgnore]
        public string Model
        {
            get { return model; }
            set { model = value; }
        }

        /// <summary>
        /// The four ushort fields accept 0 to 65535 and default to 0 until set.
        /// </summary>
        ushort resX;
        [XmlIgnore]
        public ushort ResX
        {
            get { return resX; }
            set { resX = value; }
        }
        ushort resY;
        [XmlIgnore]
        public ushort ResY
        {
            get { return resY; }
            set { resY = value; }
        }
        ushort sizeX;
        [XmlIgnore]
        public ushort SizeX
        {
            get { return sizeX; }
            set { sizeX = value; }
        }
        ushort sizeY;
        [XmlIgnore]
        public ushort SizeY
        {
            get { return sizeY; }
            set { sizeY = value; }
        }
        /// <summary>
        /// The parameterless form passes no name to the base, unlike the named overload below.
        /// </summary>
        public DataValueDeviceDesc() : base(SConstants.EnumDataValueType.DevDesc)
        {
        }
        public DataValueDeviceDesc(string name)
            : base(SConstants.EnumDataValueType.DevDesc, name)
        {
        }

        /// <summary>
        /// Builds the per-field accessor table that the base type's name-based conversion works
        /// through; the entries are declared in the same order as the properties.
        /// </summary>
        protected override void InitExt()
        {
            // Each key equals its property name, so a lookup by "ResX" reaches ResX. A setter
            // unboxes with a direct cast, so the object must be boxed as exactly the listed type.
            // For example, an int 5 passed for "ResX" throws InvalidCastException instead of
            // converting to ushort 5. The string entries accept null, since a string cast lets
            // null pass.
            this.converInfos = new SConvert.Convernfo[]{
                new SConvert.Convernfo(){dataType = SConvert.Convernfo.EnumValueType.Value, nameValue = "Manuf",
                    type = typeof(string),
                    delegateGetValue = () => { return this.Manuf;},
                    delegateSetValue = (object valueObj) => { this.Manuf = (string)valueObj;}},
                new SConvert.Convernfo(){dataType = SConvert.Convernfo.EnumValueType.Value, nameValue = "Product",
                    type = typeof(string),
                    delegateGetValue = () => { return this.Product;},
                    delegateSetValue = (object valueObj) => { this.Product = (string)valueObj;}},
                new SConvert.Convernfo(){dataType = SConvert.Convernfo.EnumValueType.Value, nameValue = "Model",
                    type = typeof(string),
                    delegateGetValue = () => { return this.Model;},
                    delegateSetValue = (object valueObj) => { this.Model = (string)valueObj;}},
                new SConvert.Convernfo(){dataType = SConvert.Convernfo.EnumValueType.Value, nameValue = "ResX",
                    type = typeof(ushort),
                    delegateGetValue = () => { return this.ResX;},
                    delegateSetValue = (object valueObj) => { this.ResX = (ushort)valueObj;}},
                new SConvert.Convernfo(){dataType = SConvert.Convernfo.EnumValueType.Value, nameValue = "ResY",
                    type = typeof(ushort),
                    delegateGetValue = () => { return this.ResY;},
                    delegateSetValue = (object valueObj) => { this.ResY = (ushort)valueObj;}},
                new SConvert.Convernfo(){dataType = SConvert.Convernfo.EnumValueType.Value, nameValue = "SizeX",
                    type = typeof(ushort),
                    delegateGetValue = () => { return this.SizeX;},
                    delegateSetValue = (object valueObj) => { this.SizeX = (ushort)valueObj;}},
                new SConvert.Convernfo(){dataType = SConvert.Convernfo.EnumValueType.Value, nameValue = "SizeY",
                    type = typeof(ushort),
                    delegateGetValue = () => { return this.SizeY;},
                    delegateSetValue = (object valueObj) => { this.SizeY = (ushort)valueObj;}},
            };
        }
    }
}
