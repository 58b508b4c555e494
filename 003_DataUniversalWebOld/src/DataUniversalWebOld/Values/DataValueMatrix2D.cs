using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Text;
using System.Xml.Serialization;

namespace DataUniversalWebOld.Values
{
    /// <summary>
    /// Klasa DataValueMatrix2DBase - klasa bazowa macierzy
    /// </summary>
    public abstract class DataValueMatrix2DBase : DataValueExtBase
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

        #endregion

        #region konstruktor

        /// <summary>
        /// Konstruktor klasy DataValueMatrix2DBase
        /// </summary>
        public DataValueMatrix2DBase()
            : base()
        {
            // The base constructor has already run, so these assignments decide the type markers
            // whatever the base set. The value type is left at its default for the parameterless
            // path used by XmlSerializer.
            type.dataType = DataValueType.EnumDataType.Data;
            type.formatType = DataValueType.EnumFormatType.Matrix2D;
        }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix2D
        /// </summary>
        /// <param name="valueType">typ wartości</param>
        public DataValueMatrix2DBase(
            DataValueType.EnumValueType valueType)
            : base()
        {
            // The type markers are set after the base constructor so that they take precedence
            // over its defaults.
            type.dataType = DataValueType.EnumDataType.Data;
            type.formatType = DataValueType.EnumFormatType.Matrix2D;
            type.valueType = valueType;
        }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix2DBase
        /// </summary>
        /// <param name="valueType">typ wartości</param>
        /// <param name="name">nazwa wartości</param>
        public DataValueMatrix2DBase(
            DataValueType.EnumValueType valueType,
            string name)
            : base(name)
        {
            type.dataType = DataValueType.EnumDataType.Data;
            type.formatType = DataValueType.EnumFormatType.Matrix2D;
            type.valueType = valueType;
        }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix2DBase
        /// </summary>
        /// <param name="valueType">typ wartości</param>
        /// <param name="name">nazwa wartości</param>
        /// <param name="sizeX">rozmiar tablicy w poziomie</param>
        /// <param name="sizeY">rozmiar tablicy w pionie</param>
        public DataValueMatrix2DBase(
            DataValueType.EnumValueType valueType, 
            string name, 
            int sizeX, 
            int sizeY)
            : base(name)
        {
            type.dataType = DataValueType.EnumDataType.Data;
            type.formatType = DataValueType.EnumFormatType.Matrix2D;
            type.valueType = valueType;
            // Only the sizes are stored here and no cell array is allocated. Allocation happens in
            // the generic subclass, in the ValueXml setter or in Init, all of which read these
            // sizes.
            this.sizeX = sizeX;
            this.sizeY = sizeY;
        }

        /// <summary>
        /// Konstruktor kopiujący klasy DataValueMatrix2DBase
        /// </summary>
        /// <param name="source">źródło</param>
        public DataValueMatrix2DBase(DataValuePrimitiveBase source)
        {
            // No base constructor is named, so the parameterless base constructor runs first.
            // CopyTo then fills this instance from the source, overwriting whatever that
            // constructor set.
            source.CopyTo(this);
        }

        #endregion

        #region właściwości

        /// <summary>
        /// Właściwość DataValueMatrix2DBase zwracjąca wartość w postaci STRING
        /// </summary>
        [XmlIgnore] public override string ValueAsString
        {
            get 
            {
                // This text is built from the sizes alone and never reads the cells, so it works
                // even before any array exists. For example, sizes 3 and 4 give "Size = 3x4, Data
                // = ...".
                return "Size = " + sizeX + "x" + sizeY + ", Data = ...";
            }
        }

        /// <summary>
        /// Właściwość DataValueMatrix2DBase zwracjąca lub ustawiająca wartość w postaci XML
        /// </summary>
        [XmlElement("Values")]
        public virtual string ValueXml
        {
            get
            { 
                // The base class holds no cells, so it has nothing to write. The generic subclass
                // overrides this property with the real text form.
                return string.Empty;
            }
            set
            { }
        }

        /// <summary>
        /// Właściwość DataValueMatrix2DBase zwracjąca lub ustawiająca wielkość macierzy w pionie
        /// </summary>
        [XmlAttribute("SizeX")] public int SizeX
        {
            // XmlSerializer reads attributes before child elements. That means SizeX and SizeY are
            // already set when the Values text arrives and the array is allocated from them.
            get { return sizeX; }
            set { sizeX = value; }
        }
        /// <summary>
        /// Właściwość DataValueMatrix2DBase zwracjąca lub ustawiająca wielkość macierzy w poziomie
        /// </summary>
        [XmlAttribute("SizeY")] public int SizeY
        {
            get { return sizeY; }
            set { sizeY = value; }
        }
        #endregion

    }

    /// <summary>
    /// Klasa DataValueMatrix2DBase - klasa bazowa macierzy macierzy
    /// </summary>
    public abstract class DataValueMatrix2DBase<T> : DataValueMatrix2DBase
    {
        #region Zmienne prywatne

        /// <summary>
        /// Wartość
        /// </summary>
        protected T[,] values = null;

        #endregion

        #region konstruktor

        /// <summary>
        /// Konstruktor klasy DataValueMatrix2DBase
        /// </summary>
        public DataValueMatrix2DBase()
            : base()
        {
        }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix2DBase
        /// </summary>
        /// <param name="valueType">typ wartości</param>
        /// <param name="name">nazwa wartości</param>
        public DataValueMatrix2DBase
            (
            DataValueType.EnumValueType valueType, 
            string name)
            : base(valueType, name)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix2DBase
        /// </summary>
        /// <param name="valueType">typ wartości</param>
        /// <param name="name">nazwa wartości</param>
        /// <param name="values">tablica wartości</param>
        public DataValueMatrix2DBase(
            DataValueType.EnumValueType valueType, 
            string name, 
            T[,] values)
            : base(valueType, name)
        {
            // The caller's array is kept by reference, not copied, so later edits through either
            // reference change the same cells.
            this.values = values;

            if (values != null)
            {
                // The lengths pass through a ushort cast, so a length above 65535 wraps. For
                // example, a length of 70000 is stored as 4464.
                sizeX = (ushort)(values.GetLength(0));
                sizeY = (ushort)(values.GetLength(1));
            }
        }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix2DBase
        /// </summary>
        /// <param name="valueType">typ wartości</param>
        /// <param name="name">nazwa wartości</param>
        /// <param name="sizeX">rozmiar tablicy w poziomie</param>
        /// <param name="sizeY">rozmiar tablicy w pionie</param>
        public DataValueMatrix2DBase(
            DataValueType.EnumValueType valueType, 
            string name, 
            ushort sizeX, 
            ushort sizeY)
            : base(valueType, name)
        {
            this.sizeX = sizeX;
            this.sizeY = sizeY;
            // A new array holds default cells: false, 0, 0.0, or null for strings.
            values = new T[sizeX, sizeY];
        }

        #endregion

        #region właściwości

        /// <summary>
        /// Właściwość zwracająca lub ustawiająca wartość
        /// </summary>
        [XmlIgnore]
        public T[,] Values
        {
            get { return values; }
            set
            {
                values = value;
                if (value != null)
                {
                    sizeX = value.GetLength(0);
                    sizeY = value.GetLength(1);
                }
                // The change flag records that the whole array was replaced.
                change = true;
            }
        }

        /// <summary>
        /// Właściwość DataValueMatrix2D zwracjąca lub ustawiająca wartość w postaci XML
        /// </summary>
        [XmlIgnore] public override string ValueXml
        {
            get
            {
                // Cells are written row by row: x runs along a row with ',' between cells, and
                // rows are joined with ';'. For example, a 2x2 int matrix with [0,0]=1, [1,0]=2,
                // [0,1]=3 and [1,1]=4 gives "1,2;3,4".
                StringBuilder sb = new StringBuilder();

                for (int y = 0; y < sizeY; ++y )
                {
                    for (int x = 0; x < sizeX; ++x )
                    {
                        sb.Append(ValueToString(x,y)).Append(",");
                    }

                    // This drops the trailing ',' of the row just written.
                    sb.Remove(sb.Length - 1, 1);
                    sb.Append(";");
                }
                // This drops the final ';'. When sizeY is 0 the builder is empty and the text too.
                if (sb.Length > 0) sb.Remove(sb.Length - 1, 1);

                return sb.ToString();
            }
            set
            {

                if (values == null)
                {
                    // The array is sized from the SizeX and SizeY attributes, which XmlSerializer
                    // has already applied at this point.
                    values = new T[sizeX, sizeY];
                }

                char[] delimiter = { ';' };
                string[] splitedY = value.Split(delimiter);
              

                for (int y = 0; y < splitedY.Length && y < sizeY; y++)
                {
                    // This local hides the field of the same name. ValueFromString still writes to
                    // the field.
                    string[] values = splitedY[y].Split(',');
                    for (int x = 0; x < values.Length; x++)
                    {
                        // The text's position maps straight to the cell index. Rows past the
                        // array are skipped; a text with more columns than the array makes
                        // ValueFromString throw IndexOutOfRangeException.
                        ValueFromString(x, y, values[x]);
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
        public virtual string ValueToString(int x,int y)
        {
            // The default conversion uses the element's ToString under the current culture.
            return values[x,y].ToString();
        }

        /// <summary>
        /// Konwertuje tekst na komórkę macierzy
        /// </summary>
        public virtual void ValueFromString(int x, int y, string value)
        { }

        /// <summary>
        /// Method Init - init value
        /// </summary>
        public override void Init()
        {
            // An existing array is left untouched, including its cells and its dimensions.
            if (values == null) values = new T[sizeX, sizeY];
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
            sb.Append("Value = ").Append("...").Append(", ");

            ToStringEnd(DataValueBase.EnumToStringFormat.OneLine);

            return sb.ToString();
        }

        #endregion
    }

    /// <summary>
    /// Klasa DataValueMatrix2DBool - klasa macierzy
    /// </summary>
    public class DataValueMatrix2DBool : DataValueMatrix2DBase<bool>
    {
        /// <summary>
        /// Konstruktor klasy DataValueMatrix2DBool
        /// </summary>
        public DataValueMatrix2DBool()
            : base(DataValueType.EnumValueType.Bool, string.Empty, null)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix2DBool
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        public DataValueMatrix2DBool(string name)
            : base(DataValueType.EnumValueType.Bool, name, null)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix2DBool
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="values">tablica wartosci</param>
        public DataValueMatrix2DBool(string name, bool[,] values)
            : base(DataValueType.EnumValueType.Bool, name, values)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix2DBool
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="sizeX">rozmiar tablicy w poziomie</param>
        /// <param name="sizeY">rozmiar tablicy w pionie</param>
        public DataValueMatrix2DBool(string name, ushort sizeX, ushort sizeY)
            : base(DataValueType.EnumValueType.Bool, name, sizeX, sizeY)
        { }

        /// <summary>
        /// Konwertuje tekst na macierze
        /// </summary>
        /// <param name="x">pozycja w pionie</param>
        /// <param name="y">pozycja w poziomie</param>
        /// <param name="value">tekst</param>
        public override void ValueFromString(int x, int y, string value)
        {
            // bool.Parse accepts "True" and "False" in any letter case, which matches what
            // bool.ToString writes. Any other text throws FormatException.
            values[x, y] = bool.Parse(value); 
        }
    }

    /// <summary>
    /// Klasa DataValueMatrix2DInt32 - klasa macierzy
    /// </summary>
    public class DataValueMatrix2DInt32 : DataValueMatrix2DBase<int>
    {
        /// <summary>
        /// Konstruktor klasy DataValueMatrix2DInt32
        /// </summary>
        public DataValueMatrix2DInt32()
            : base(DataValueType.EnumValueType.Int32, string.Empty, null)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix2DInt32
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        public DataValueMatrix2DInt32(string name)
            : base(DataValueType.EnumValueType.Int32, name, null)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix2DInt32
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="values">tablica wartosci</param>
        public DataValueMatrix2DInt32(string name, int[,] values)
            : base(DataValueType.EnumValueType.Int32, name, values)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix2DInt32
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="sizeX">rozmiar tablicy w poziomie</param>
        /// <param name="sizeY">rozmiar tablicy w pionie</param>
        public DataValueMatrix2DInt32(string name, ushort sizeX, ushort sizeY)
            : base(DataValueType.EnumValueType.Int32, name, sizeX, sizeY)
        { }

        /// <summary>
        /// Konwertuje tekst na macierze
        /// </summary>
        /// <param name="x">pozycja w pionie</param>
        /// <param name="y">pozycja w poziomie</param>
        /// <param name="value">tekst</param>
        public override void ValueFromString(int x, int y, string value)
        {
            // int.Parse uses the current culture and throws FormatException or OverflowException
            // on bad input.
            values[x, y] = int.Parse(value);
        }
    }

    /// <summary>
    /// Klasa DataValueMatrix2DDouble - klasa macierzy
    /// </summary>
    public class DataValueMatrix2DDouble : DataValueMatrix2DBase<double>
    {
        /// <summary>
        /// Konstruktor klasy DataValueMatrix2DDouble
        /// </summary>
        public DataValueMatrix2DDouble()
            : base(DataValueType.EnumValueType.Double, string.Empty, null)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix2DDouble
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        public DataValueMatrix2DDouble(string name)
            : base(DataValueType.EnumValueType.Double, name, null)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix2DDouble
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="values">tablica wartosci</param>
        public DataValueMatrix2DDouble(string name, double[,] values)
            : base(DataValueType.EnumValueType.Double, name, values)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix2DDouble
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="sizeX">rozmiar tablicy w poziomie</param>
        /// <param name="sizeY">rozmiar tablicy w pionie</param>
        public DataValueMatrix2DDouble(string name, ushort sizeX, ushort sizeY)
            : base(DataValueType.EnumValueType.Double, name, sizeX, sizeY)
        { }

        /// <summary>
        /// Konwertuje komórkę macierzy na tekst
        /// </summary>
        /// <param name="x">pozycja w pionie</param>
        /// <param name="y">pozycja w poziomie</param>
        /// <returns>string</returns>
        public override string ValueToString(int x, int y)
        {
            // "F10" always writes ten decimal places, so 1.5 becomes "1.5000000000". Digits past
            // the tenth decimal are lost, so 1e-11 becomes "0.0000000000".
            return values[x, y].ToString("F10", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Konwertuje tekst na macierze
        /// </summary>
        /// <param name="x">pozycja w pionie</param>
        /// <param name="y">pozycja w poziomie</param>
        /// <param name="value">tekst</param>
        public override void ValueFromString(int x, int y, string value)
        {
            // Invariant culture: the decimal separator must never be the cell separator ",".
            values[x, y] = double.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Klasa DataValueMatrix2DString - klasa macierzy
    /// </summary>
    public class DataValueMatrix2DString : DataValueMatrix2DBase<string>
    {
        /// <summary>
        /// Konstruktor klasy DataValueMatrix2DString
        /// </summary>
        public DataValueMatrix2DString()
            : base(DataValueType.EnumValueType.String, string.Empty, null)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix2DString
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        public DataValueMatrix2DString(string name)
            : base(DataValueType.EnumValueType.String, name, null)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix2DString
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="values">tablica wartosci</param>
        public DataValueMatrix2DString(string name, string[,] values)
            : base(DataValueType.EnumValueType.String, name, values)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueMatrix2DString
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="sizeX">rozmiar tablicy w poziomie</param>
        /// <param name="sizeY">rozmiar tablicy w pionie</param>
        public DataValueMatrix2DString(string name, ushort sizeX, ushort sizeY)
            : base(DataValueType.EnumValueType.String, name, sizeX, sizeY)
        { }

        /// <summary>
        /// Konwertuje komórkę macierzy na tekst
        /// </summary>
        /// <param name="x">pozycja w pionie</param>
        /// <param name="y">pozycja w poziomie</param>
        /// <returns>string</returns>
        public override string ValueToString(int x, int y)
        {
            // An empty cell is written as empty text. '%', ',' and ';' are written as %25, %2C and
            // %3B, so a cell's text never splits into other cells.
            return (values[x, y] ?? string.Empty).Replace("%", "%25").Replace(",", "%2C").Replace(";", "%3B");
        }

        /// <summary>
        /// Konwertuje tekst na macierze
        /// </summary>
        /// <param name="x">pozycja w pionie</param>
        /// <param name="y">pozycja w poziomie</param>
        /// <param name="value">tekst</param>
        public override void ValueFromString(int x, int y, string value)
        {
            // This undoes what ValueToString escaped.
            values[x, y] = value.Replace("%2C", ",").Replace("%3B", ";").Replace("%25", "%");
        }
    }

}
