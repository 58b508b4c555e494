/*
 * Stores a two-dimensional grid of one element type, tagged Matrix2D combined with that type. The
 * non-generic base owns the two sizes and the text form used by XmlSerializer. The generic class
 * owns the T[,] array and converts single cells through DataConvert. Each change to SizeX or SizeY
 * reallocates the array, so sizes must be set before cells are written. Assigning a whole array
 * through Values takes the sizes from it instead. Cells are addressed as [x, y], with x below
 * SizeX and y below SizeY.
 */
using System.Linq;
using System.Xml.Serialization;
using UniversalDataV3.Constants;
using UniversalDataV3.Convert;

namespace UniversalDataV3.Values
{
    /// <summary>
    /// A SizeX x SizeY matrix; the cells are allocated once both sizes are known. Cells are read
    /// and written one by one, as objects or as text.
    /// </summary>
    public abstract class DataValueMatrix2DBase : DataValueExtBase
    {
        protected ushort sizeX = 0;
        protected ushort sizeY = 0;

        public DataValueMatrix2DBase(ConstantTypes.EnumDataValueType valueType, string name)
            : base(ConstantTypes.EnumDataValueType.Matrix2D | valueType, name)
        {
        }

        [XmlAttribute("SizeX")]
        public ushort SizeX
        {
            get { return sizeX; }
            // Every assignment throws away the cells and allocates afresh, even when the size is
            // unchanged, so setting a size after filling the matrix loses the data.
            set { sizeX = value; Allocate(); change = true; }
        }

        [XmlAttribute("SizeY")]
        public ushort SizeY
        {
            get { return sizeY; }
            set { sizeY = value; Allocate(); change = true; }
        }

        /// <summary>
        /// The cells row by row (y outer, x inner), separated by ';', for the XmlSerializer form.
        /// </summary>
        [XmlAttribute("V")]
        public string ValuesXml
        {
            get
            {
                string str;
                // Cell i maps to x = i % sizeX and y = i / sizeX, so x runs fastest. With SizeX 3
                // and SizeY 2, i = 4 is cell [1, 1], and the text lists
                // [0,0];[1,0];[2,0];[0,1];[1,1];[2,1]. A cell that fails to convert is written as
                // an empty part. When either size is 0 the range is empty and the result is an
                // empty string.
                return string.Join(";", Enumerable.Range(0, sizeX * sizeY).Select(i => ValueToString(i % sizeX, i / sizeX, out str, DataConvert.EnumStringFormat.XmlSmall) ? str : string.Empty));
            }
            set
            {
                string[] cells = value.Split(';');
                // Only as many parts as both the text and the current sizes allow are read.
                // Surplus parts are ignored, missing parts leave their cells as they were, and
                // with either size 0 nothing is read, so the sizes must be applied before this
                // text.
                for (int i = 0; i < cells.Length && i < sizeX * sizeY; i++)
                {
                    // The result is not checked, so a part that ValueFromString rejects is simply
                    // skipped.
                    ValueFromString(i % sizeX, i / sizeX, cells[i], DataConvert.EnumStringFormat.XmlSmall);
                }
            }
        }

        protected abstract void Allocate();
        public abstract object GetValue(int x, int y);
        public abstract void SetValue(int x, int y, object value);
        public abstract bool ValueToString(int x, int y, out string valueStr, DataConvert.EnumStringFormat stringFormat);
        public abstract bool ValueFromString(int x, int y, string valueStr, DataConvert.EnumStringFormat stringFormat);
    }

    public class DataValueMatrix2DBase<T> : DataValueMatrix2DBase
    {
        protected T[,] values = null;

        public DataValueMatrix2DBase(ConstantTypes.EnumDataValueType valueType, string name)
            : base(valueType, name)
        {
        }

        public DataValueMatrix2DBase(ConstantTypes.EnumDataValueType valueType, string name, T[,] values)
            : base(valueType, name)
        {
            Values = values;
        }

        public DataValueMatrix2DBase(ConstantTypes.EnumDataValueType valueType, string name, ushort sizeX, ushort sizeY)
            : base(valueType, name)
        {
            // SizeX is set while SizeY is still 0, so the array stays null until SizeY is set;
            // then the grid of default cells is allocated.
            SizeX = sizeX;
            SizeY = sizeY;
        }

        /// <summary>
        /// Setting the array sets both sizes from it.
        /// </summary>
        [XmlIgnore]
        public T[,] Values
        {
            get { return values; }
            set
            {
                values = value;
                // The size fields are written directly, not through SizeX and SizeY, so Allocate
                // does not run and the given array is kept. Dimension 0 gives SizeX and dimension
                // 1 gives SizeY; a null array sets both to 0.
                sizeX = (ushort)(value == null ? 0 : value.GetLength(0));
                sizeY = (ushort)(value == null ? 0 : value.GetLength(1));
                change = true;
            }
        }

        protected override void Allocate()
        {
            // A new array starts with default(T) in every cell: 0, false, or null for strings.
            values = (sizeX > 0 && sizeY > 0) ? new T[sizeX, sizeY] : null;
        }

        public override object GetValue(int x, int y)
        {
            // There is no bounds check: an index outside the array throws
            // IndexOutOfRangeException.
            return values[x, y];
        }

        public override void SetValue(int x, int y, object value)
        {
            // The object is unboxed to T, so a boxed int put into a DataValueMatrix2DDouble throws
            // InvalidCastException.
            values[x, y] = (T)value;
        }

        public override bool ValueToString(int x, int y, out string valueStr, DataConvert.EnumStringFormat stringFormat)
        {
            valueStr = DataConvert.ObjectToString(values[x, y], stringFormat);
            return true;
        }

        public override bool ValueFromString(int x, int y, string valueStr, DataConvert.EnumStringFormat stringFormat)
        {
            // Null text is refused for value types, which have no null; the string matrix passes
            // null on to the converter.
            if (valueStr == null && typeof(T) != typeof(string)) return false;
            values[x, y] = (T)DataConvert.ObjectFromString(valueStr, typeof(T), stringFormat);
            return true;
        }

        public override void CopyTo(DataValueExtBase target)
        {
            // Array.Clone gives the copy its own array, so changing a cell in one matrix leaves
            // the other alone. Going through Values also sets the target's sizes and marks it
            // changed.
            base.CopyTo(target);
            ((DataValueMatrix2DBase<T>)target).Values = values == null ? null : (T[,])values.Clone();
        }

        public override DataValueExtBase Clone()
        {
            // The fresh instance from its parameterless constructor has a null array until CopyTo
            // supplies one.
            DataValueExtBase target = Others.TableOfClasses.GetInstance(dataValueType, userIdent);
            CopyTo(target);
            return target;
        }
    }

    public class DataValueMatrix2DBool : DataValueMatrix2DBase<bool>
    {
        public DataValueMatrix2DBool() : base(ConstantTypes.EnumDataValueType.Bool, string.Empty) { }
        public DataValueMatrix2DBool(string name) : base(ConstantTypes.EnumDataValueType.Bool, name) { }
        public DataValueMatrix2DBool(string name, bool[,] values) : base(ConstantTypes.EnumDataValueType.Bool, name, values) { }
        public DataValueMatrix2DBool(string name, ushort sizeX, ushort sizeY) : base(ConstantTypes.EnumDataValueType.Bool, name, sizeX, sizeY) { }
    }

    public class DataValueMatrix2DByte : DataValueMatrix2DBase<byte>
    {
        public DataValueMatrix2DByte() : base(ConstantTypes.EnumDataValueType.Byte, string.Empty) { }
        public DataValueMatrix2DByte(string name) : base(ConstantTypes.EnumDataValueType.Byte, name) { }
        public DataValueMatrix2DByte(string name, byte[,] values) : base(ConstantTypes.EnumDataValueType.Byte, name, values) { }
        public DataValueMatrix2DByte(string name, ushort sizeX, ushort sizeY) : base(ConstantTypes.EnumDataValueType.Byte, name, sizeX, sizeY) { }
    }

    public class DataValueMatrix2DInt32 : DataValueMatrix2DBase<int>
    {
        public DataValueMatrix2DInt32() : base(ConstantTypes.EnumDataValueType.Int32, string.Empty) { }
        public DataValueMatrix2DInt32(string name) : base(ConstantTypes.EnumDataValueType.Int32, name) { }
        public DataValueMatrix2DInt32(string name, int[,] values) : base(ConstantTypes.EnumDataValueType.Int32, name, values) { }
        public DataValueMatrix2DInt32(string name, ushort sizeX, ushort sizeY) : base(ConstantTypes.EnumDataValueType.Int32, name, sizeX, sizeY) { }
    }

    public class DataValueMatrix2DInt64 : DataValueMatrix2DBase<long>
    {
        public DataValueMatrix2DInt64() : base(ConstantTypes.EnumDataValueType.Int64, string.Empty) { }
        public DataValueMatrix2DInt64(string name) : base(ConstantTypes.EnumDataValueType.Int64, name) { }
        public DataValueMatrix2DInt64(string name, long[,] values) : base(ConstantTypes.EnumDataValueType.Int64, name, values) { }
        public DataValueMatrix2DInt64(string name, ushort sizeX, ushort sizeY) : base(ConstantTypes.EnumDataValueType.Int64, name, sizeX, sizeY) { }
    }

    public class DataValueMatrix2DDouble : DataValueMatrix2DBase<double>
    {
        public DataValueMatrix2DDouble() : base(ConstantTypes.EnumDataValueType.Double, string.Empty) { }
        public DataValueMatrix2DDouble(string name) : base(ConstantTypes.EnumDataValueType.Double, name) { }
        public DataValueMatrix2DDouble(string name, double[,] values) : base(ConstantTypes.EnumDataValueType.Double, name, values) { }
        public DataValueMatrix2DDouble(string name, ushort sizeX, ushort sizeY) : base(ConstantTypes.EnumDataValueType.Double, name, sizeX, sizeY) { }
    }

    public class DataValueMatrix2DString : DataValueMatrix2DBase<string>
    {
        public DataValueMatrix2DString() : base(ConstantTypes.EnumDataValueType.String, string.Empty) { }
        public DataValueMatrix2DString(string name) : base(ConstantTypes.EnumDataValueType.String, name) { }
        public DataValueMatrix2DString(string name, string[,] values) : base(ConstantTypes.EnumDataValueType.String, name, values) { }
        public DataValueMatrix2DString(string name, ushort sizeX, ushort sizeY) : base(ConstantTypes.EnumDataValueType.String, name, sizeX, sizeY) { }
    }
}
