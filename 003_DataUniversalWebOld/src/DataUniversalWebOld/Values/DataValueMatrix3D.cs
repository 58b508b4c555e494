using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Text;
using System.Xml.Serialization;

namespace DataUniversalWebOld.Values
{
    /// <summary>
    /// Klasa DataValueMatrix3DBase - klasa bazowa macierzy trójwymiarowej
    /// </summary>
    public abstract class DataValueMatrix3DBase : DataValueExtBase
    {
        #region zmienne prywatne

        /// <summary>
        /// Wielkość macierzy w pionie
        /// </summary>
        protected int sizeX = 0;

        /// <summary>
        /// Wielkość macierzy w poziomie
        /// </summary>
        protected int sizeY = 0;

        /// <summary>
        /// Wielkość macierzy z głębi
        /// </summary>
        protected int sizeZ = 0;

        #endregion

        #region konstruktor

        /// <summary>
        /// Konstruktor klasy DataValueMatrix3DBase
        /// </summary>
        public DataValueMatrix3DBase()
            : base()
        {
            // The type markers are set after the base constructor has run, so they take precedence
            // over its defaults.
            type.dataType = DataValueType.EnumDataType.Data;
            type.formatType = DataValueType.EnumFormatType.Matrix3D;
        }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix3DBase
        /// </summary>
        /// <param name="valueType">typ wartości</param>
        public DataValueMatrix3DBase(
            DataValueType.EnumValueType valueType)
            : base()
        {
            type.dataType = DataValueType.EnumDataType.Data;
            type.formatType = DataValueType.EnumFormatType.Matrix3D;
            type.valueType = valueType;
        }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix3DBase
        /// </summary>
        /// <param name="valueType">typ wartości</param>
        /// <param name="name">nazwa wartości</param>
        public DataValueMatrix3DBase(
            DataValueType.EnumValueType valueType, 
            string name)
            : base(name)
        {
            type.dataType = DataValueType.EnumDataType.Data;
            type.formatType = DataValueType.EnumFormatType.Matrix3D;
            type.valueType = valueType;
        }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix3DBase
        /// </summary>
        /// <param name="valueType">typ wartości</param>
        /// <param name="name">nazwa wartości</param>
        /// <param name="sizeX">rozmiar tablicy w poziomie</param>
        /// <param name="sizeY">rozmiar tablicy w pionie</param>
        /// <param name="sizeZ">rozmiar tablicy z głębi</param>
        public DataValueMatrix3DBase(
            DataValueType.EnumValueType valueType, 
            string name, 
            int sizeX, 
            int sizeY,
            int sizeZ)
            : base(name)
        {
            type.dataType = DataValueType.EnumDataType.Data;
            type.formatType = DataValueType.EnumFormatType.Matrix3D;
            type.valueType = valueType;
            // Only the sizes are stored here. The cell array is created by the generic subclass,
            // by the ValueXml setter, or by Init.
            this.sizeX = sizeX;
            this.sizeY = sizeY;
            this.sizeZ = sizeZ;
        }

        /// <summary>
        /// Konstruktor kopiujący klasy DataValueMatrix3DBase
        /// </summary>
        /// <param name="source">źródło</param>
        public DataValueMatrix3DBase(DataValuePrimitiveBase source)
        {
            // The parameterless base constructor runs first, and then CopyTo overwrites this
            // instance from the source.
            source.CopyTo(this);
        }

        #endregion

        #region właściwości

        /// <summary>
        /// Właściwość DataValueMatrix3DBase zwracjąca wartość w postaci STRING
        /// </summary>
        [XmlIgnore] public override string ValueAsString
        {
            get 
            {
                // This text uses only the sizes and never the cells. For example, sizes 2, 3 and 4
                // give "Size = 2x3x4, Data = ...".
                return "Size = " + sizeX + "x" + sizeY + "x" + sizeZ + ", Data = ...";
            }
        }

        /// <summary>
        /// Właściwość DataValueMatrix3DBase zwracjąca lub ustawiająca wartość w postaci XML
        /// </summary>
        [XmlElement("Values")]
        public virtual string ValueXml
        {
            get
            { 
                // The base class has no cells to write. The generic subclass overrides this
                // property.
                return string.Empty;
            }
            set
            { }
        }

        /// <summary>
        /// Właściwość DataValueMatrix3DBase zwracjąca lub ustawiająca wielkość macierzy w pionie
        /// </summary>
        [XmlAttribute("SizeX")] public int SizeX
        {
            // XmlSerializer applies attributes before the Values element, so all three sizes are
            // known before the array is allocated.
            get { return sizeX; }
            set { sizeX = value; }
        }
        /// <summary>
        /// Właściwość DataValueMatrix3DBase zwracjąca lub ustawiająca wielkość macierzy w poziomie
        /// </summary>
        [XmlAttribute("SizeY")] public int SizeY
        {
            get { return sizeY; }
            set { sizeY = value; }
        }

        /// <summary>
        /// Właściwość DataValueMatrix3DBase zwracjąca lub ustawiająca wielkość macierzy z głębi
        /// </summary>
        [XmlAttribute("SizeZ")] public int SizeZ
        {
            get { return sizeZ; }
            set { sizeZ = value; }
        } 
        #endregion

    }

    /// <summary>
    /// Klasa DataValueMatrix3DBase - klasa bazowa macierzy macierzy
    /// </summary>
    public abstract class DataValueMatrix3DBase<T> : DataValueMatrix3DBase
    {
        #region Zmienne prywatne

        /// <summary>
        /// Wartość
        /// </summary>
        protected T[,,] values = null;

        #endregion

        #region konstruktor

        /// <summary>
        /// Konstruktor klasy DataValueMatrix3DBase
        /// </summary>
        public DataValueMatrix3DBase()
            : base()
        {
        }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix3DBase
        /// </summary>
        /// <param name="valueType">typ wartości</param>
        /// <param name="name">nazwa wartości</param>
        public DataValueMatrix3DBase
            (
            DataValueType.EnumValueType valueType, 
            string name)
            : base(valueType, name)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix3DBase
        /// </summary>
        /// <param name="valueType">typ wartości</param>
        /// <param name="name">nazwa wartości</param>
        /// <param name="values">tablica wartości</param>
        public DataValueMatrix3DBase(
            DataValueType.EnumValueType valueType, 
            string name, 
            T[,,] values)
            : base(valueType, name)
        {
            // The caller's array is kept by reference, not copied.
            this.values = values;

            if (values != null)
            {
                // Each length passes through a ushort cast, so a value above 65535 wraps. For
                // example, 70000 becomes 4464.
                sizeX = (ushort)(values.GetLength(0));
                sizeY = (ushort)(values.GetLength(1));
                sizeZ = (ushort)(values.GetLength(2));
            }
        }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix3DBase
        /// </summary>
        /// <param name="valueType">typ wartości</param>
        /// <param name="name">nazwa wartości</param>
        /// <param name="sizeX">rozmiar tablicy w poziomie</param>
        /// <param name="sizeY">rozmiar tablicy w pionie</param>
        /// <param name="sizeZ">rozmiar tablicy z głębi</param>
        public DataValueMatrix3DBase(
            DataValueType.EnumValueType valueType, 
            string name, 
            ushort sizeX, 
            ushort sizeY,
            ushort sizeZ)
            : base(valueType, name)
        {
            this.sizeX = sizeX;
            this.sizeY = sizeY;
            this.sizeZ = sizeZ;
            // The new array holds default cells: false, 0, 0.0, or null for strings.
            values = new T[sizeX, sizeY, sizeZ];
        }

        #endregion

        #region właściwości

        /// <summary>
        /// Właściwość zwracająca lub ustawiająca wartość
        /// </summary>
        [XmlIgnore]
        public T[, ,] Values
        {
            get { return values; }
            set
            {
                values = value;
                if (value != null)
                {
                    sizeX = value.GetLength(0);
                    sizeY = value.GetLength(1);
                    sizeZ = value.GetLength(2);
                }
                // The change flag marks that the whole array was replaced.
                change = true;
            }
        }

        /// <summary>
        /// Właściwość DataValueMatrix3D zwracjąca lub ustawiająca wartość w postaci XML
        /// </summary>
        [XmlIgnore] public override string ValueXml
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // Cells are written row by row with ',' between cells and ';' between rows; the
                // rows of layer z follow those of layer z - 1.
                for (int z = 0; z < sizeZ; ++z )
                {
                    for (int y = 0; y < sizeY; ++y )
                    {
                        for (int x = 0; x < sizeX; ++x )
                        {
                            sb.Append(ValueToString(x,y,z)).Append(",");
                        }

                        sb.Remove(sb.Length - 1, 1);
                        sb.Append(";");
                    }
                }
                // With no rows the builder is empty and the text too.
                if (sb.Length > 0) sb.Remove(sb.Length - 1, 1);
                return sb.ToString();
            }
            set
            {

                if (values == null)
                {
                    // The array is sized from the SizeX, SizeY and SizeZ attributes, which have
                    // already been read.
                    values = new T[sizeX, sizeY, sizeZ];
                }

                char[] delimiter = { ';' };
                string[] splitedY = value.Split(delimiter);


                for (int z = 0; z < splitedY.Length; z++)
                {
                    string[] values = splitedY[z].Split(',');
                    // Row z is row z % sizeY of layer z / sizeY; cells outside the array are skipped.
                    for (int x = 0; x < values.Length && x < sizeX && z < sizeY * sizeZ; x++)
                    {
                        ValueFromString(x, z % sizeY, z / sizeY, values[x]);
                    }
                }

            }
        }

        #endregion

        #region metody

        /// <summary>
        /// Konwertuje komórkę macierzy na string
        /// </summary>
        /// <returns>string</returns>
        public virtual string ValueToString(int x,int y, int z)
        {
            // The default conversion uses the element's ToString under the current culture.
            return values[x, y, z].ToString();
        }

        /// <summary>
        /// Konwertuje tekst na komórkę macierzy
        /// </summary>
        public virtual void ValueFromString(int x, int y, int z, string value)
        { }

        /// <summary>
        /// Method Init - init value
        /// </summary>
        public override void Init()
        {
            // An existing array is kept as it is, including its cells and its dimensions.
            if (values == null) values = new T[sizeX, sizeY, sizeZ];
        }

        /// <summary>
        /// Method ToString
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            ToStringStart(DataValueBase.EnumToStringFormat.OneLine);
            sb.Append("SizeX = ").Append(sizeX).Append(", ");
            sb.Append("SizeY = ").Append(sizeY).Append(", ");
            sb.Append("SizeZ = ").Append(sizeZ).Append(", ");
            sb.Append("Value = ").Append("...").Append(", ");

            ToStringEnd(DataValueBase.EnumToStringFormat.OneLine);

            return sb.ToString();
        }

        #endregion
    }
    /// <summary>
    /// Klasa DataValueMatrix3DBool - klasa macierzy
    /// </summary>
    public class DataValueMatrix3DBool : DataValueMatrix3DBase<bool>
    {
        /// <summary>
        /// Konstruktor klasy DataValueMatrix3DBool
        /// </summary>
        public DataValueMatrix3DBool()
            : base(DataValueType.EnumValueType.Byte, string.Empty, null)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix3DBool
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        public DataValueMatrix3DBool(string name)
            : base(DataValueType.EnumValueType.Byte, name, null)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix3DBool
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="values">tablica wartosci</param>
        public DataValueMatrix3DBool(string name, bool[,,] values)
            : base(DataValueType.EnumValueType.Byte, name, values)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix3DBool
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="sizeX">rozmiar tablicy w poziomie</param>
        /// <param name="sizeY">rozmiar tablicy w pionie</param>
        /// <param name="sizeZ">rozmiar tablicy z głębi</param>
        public DataValueMatrix3DBool(string name, ushort sizeX, ushort sizeY, ushort sizeZ)
            : base(DataValueType.EnumValueType.Byte, name, sizeX, sizeY, sizeZ)
        { }

        /// <summary>
        /// Konwertuje tekst na macierze
        /// </summary>
        /// <param name="x">pozycja w pionie</param>
        /// <param name="y">pozycja w poziomie</param>
        /// <param name="z">pozycja w głąb</param>
        /// <param name="value">tekst</param>
        public override void ValueFromString(int x, int y, int z, string value)
        {
            // bool.Parse accepts "True" and "False" in any case. Any other text throws
            // FormatException.
            values[x, y, z] = bool.Parse(value); 
        }
    }

    /// <summary>
    /// Klasa DataValueMatrix3DInt32 - klasa macierzy
    /// </summary>
    public class DataValueMatrix3DInt32 : DataValueMatrix3DBase<int>
    {
        /// <summary>
        /// Konstruktor klasy DataValueMatrix3DInt32
        /// </summary>
        public DataValueMatrix3DInt32()
            : base(DataValueType.EnumValueType.Int32, string.Empty, null)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix3DInt32
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        public DataValueMatrix3DInt32(string name)
            : base(DataValueType.EnumValueType.Int32, name, null)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix3DInt32
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="values">tablica wartosci</param>
        public DataValueMatrix3DInt32(string name, int[,,] values)
            : base(DataValueType.EnumValueType.Int32, name, values)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix3DInt32
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="sizeX">rozmiar tablicy w poziomie</param>
        /// <param name="sizeY">rozmiar tablicy w pionie</param>
        /// <param name="sizeZ">rozmiar tablicy z głębi</param>
        public DataValueMatrix3DInt32(string name, ushort sizeX, ushort sizeY, ushort sizeZ)
            : base(DataValueType.EnumValueType.Int32, name, sizeX, sizeY, sizeZ)
        { }

        /// <summary>
        /// Konwertuje tekst na macierze
        /// </summary>
        /// <param name="x">pozycja w pionie</param>
        /// <param name="y">pozycja w poziomie</param>
        /// <param name="z">pozycja w głąb</param>
        /// <param name="value">tekst</param>
        public override void ValueFromString(int x, int y, int z, string value)
        {
            // int.Parse uses the current culture and throws FormatException or OverflowException
            // on bad input.
            values[x, y, z] = int.Parse(value);
        }
    }

    /// <summary>
    /// Klasa DataValueMatrix3DDouble - klasa macierzy
    /// </summary>
    public class DataValueMatrix3DDouble : DataValueMatrix3DBase<double>
    {
        /// <summary>
        /// Konstruktor klasy DataValueMatrix3DDouble
        /// </summary>
        public DataValueMatrix3DDouble()
            : base(DataValueType.EnumValueType.Single, string.Empty, null)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix3DDouble
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        public DataValueMatrix3DDouble(string name)
            : base(DataValueType.EnumValueType.Single, name, null)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix3DDouble
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="values">tablica wartosci</param>
        public DataValueMatrix3DDouble(string name, double[,,] values)
            : base(DataValueType.EnumValueType.Single, name, values)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix3DDouble
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="sizeX">rozmiar tablicy w poziomie</param>
        /// <param name="sizeY">rozmiar tablicy w pionie</param>
        /// <param name="sizeZ">rozmiar tablicy z głębi</param>
        public DataValueMatrix3DDouble(string name, ushort sizeX, ushort sizeY, ushort sizeZ)
            : base(DataValueType.EnumValueType.Single, name, sizeX, sizeY, sizeZ)
        { }

        /// <summary>
        /// Konwertuje komórkę macierzy na tekst
        /// </summary>
        /// <param name="x">pozycja w pionie</param>
        /// <param name="y">pozycja w poziomie</param>
        /// <param name="z">pozycja w głąb</param>
        /// <returns>string</returns>
        public override string ValueToString(int x, int y, int z)
        {
            // "F10" always writes ten decimals, so 2.25 becomes "2.2500000000". Anything finer
            // than that is lost.
            return values[x, y, z].ToString("F10", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Konwertuje tekst na macierze
        /// </summary>
        /// <param name="x">pozycja w pionie</param>
        /// <param name="y">pozycja w poziomie</param>
        /// <param name="z">pozycja w głąb</param>
        /// <param name="value">tekst</param>
        public override void ValueFromString(int x, int y, int z, string value)
        {
            // Invariant culture: the decimal separator must never be the cell separator ",".
            values[x, y, z] = double.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Klasa DataValueMatrix3DString - klasa macierzy
    /// </summary>
    public class DataValueMatrix3DString : DataValueMatrix3DBase<string>
    {
        /// <summary>
        /// Konstruktor klasy DataValueMatrix3DString
        /// </summary>
        public DataValueMatrix3DString()
            : base(DataValueType.EnumValueType.String, string.Empty, null)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix3DString
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        public DataValueMatrix3DString(string name)
            : base(DataValueType.EnumValueType.String, name, null)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix3DString
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="values">tablica wartosci</param>
        public DataValueMatrix3DString(string name, string[,,] values)
            : base(DataValueType.EnumValueType.String, name, values)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix3DString
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="sizeX">rozmiar tablicy w poziomie</param>
        /// <param name="sizeY">rozmiar tablicy w pionie</param>
        /// <param name="sizeZ">rozmiar tablicy z głębi</param>
        public DataValueMatrix3DString(string name, ushort sizeX, ushort sizeY, ushort sizeZ)
            : base(DataValueType.EnumValueType.String, name, sizeX, sizeY, sizeZ)
        { }

        /// <summary>
        /// Konwertuje komórkę macierzy na tekst
        /// </summary>
        /// <param name="x">pozycja w pionie</param>
        /// <param name="y">pozycja w poziomie</param>
        /// <param name="z">pozycja w głąb</param>
        /// <returns>string</returns>
        public override string ValueToString(int x, int y, int z)
        {
            // An empty cell is written as empty text. '%', ',' and ';' are written as %25, %2C and
            // %3B, so a cell's text never splits into other cells.
            return (values[x, y, z] ?? string.Empty).Replace("%", "%25").Replace(",", "%2C").Replace(";", "%3B");
        }

        /// <summary>
        /// Konwertuje tekst na macierze
        /// </summary>
        /// <param name="x">pozycja w pionie</param>
        /// <param name="y">pozycja w poziomie</param>
        /// <param name="z">pozycja w głąb</param>
        /// <param name="value">tekst</param>
        public override void ValueFromString(int x, int y, int z, string value)
        {
            // This undoes what ValueToString escaped.
            values[x, y, z] = value.Replace("%2C", ",").Replace("%3B", ";").Replace("%25", "%");
        }
    }
}
