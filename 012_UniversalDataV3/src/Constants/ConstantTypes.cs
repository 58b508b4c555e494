/*
 * Declares the one enumeration used as a type tag, holding the tag fields, masks to split them,
 * the tag of each stored class, and alias names that share another member's value.
 */
namespace UniversalDataV3.Constants
{
    /// <summary>
    /// Type tag of every value: structure code in bits 0-7 (container levels also carry IsAnyType,
    /// bit 16), value type in bits 8-15, graphics kind in bits 24-31. Codes are not bits: a tag is
    /// one structure code ORed with one value type. Not [Flags], so a tag without a name prints as
    /// its number, which Enum.Parse still reads (the XML stores use the name as an element name).
    /// </summary>
    public static class ConstantTypes
    {
        public enum EnumDataValueType : uint
        {
            /// <summary>
            /// Zero carries no structure and no value type.
            /// </summary>
            Nulovy = 0,
            // structure codes
            Primitive = 0x01, Point2D = 0x02, Point3D = 0x03, Matrix2D = 0x04, List = 0x05,
            /// <summary>
            /// The structure codes run 0x01..0x17, below the container levels 0x20..0x28, so the
            /// low byte alone tells a structure from a level.
            /// </summary>
            ItemsTimeSpanPrimitive = 0x06, ItemsTimeSpanPoint2D = 0x07, ItemsTimeSpanPoint3D = 0x08,
            ItemsDateTimePrimitive = 0x09, ItemsNamePrimitive = 0x0A, ItemsNumberPrimitive = 0x0B, ItemsNumberPoint3D = 0x0C,
            /// <summary>
            /// Of the codes 0x0D..0x17, only Graphics is combined with other bits below; the rest
            /// appear only on their own.
            /// </summary>
            Version = 0x0D, DevDesc = 0x0E, DateTime = 0x0F, TimeSpan = 0x10, BitmapImage = 0x11, ImageBytes = 0x12,
            WrBitmap = 0x13, Graphics = 0x14, Image = 0x15, Binary = 0x16, Info = 0x17,
            // container flag and levels
            IsAnyType = 0x10000, HighFlag = IsAnyType,
            /// <summary>
            /// A level keeps its code in the low byte and adds bit 16; Patient is 0x10022, which
            /// PrimitiveMask cuts to 0x22 and DataTypeMask keeps whole.
            /// </summary>
            Root = IsAnyType | 0x20, Doctor = IsAnyType | 0x21, Patient = IsAnyType | 0x22, Visit = IsAnyType | 0x23,
            Measure = IsAnyType | 0x24, Device = IsAnyType | 0x25, DataSet = IsAnyType | 0x26, DataList = IsAnyType | 0x27,
            Items = IsAnyType | 0x28,
            // value types
            Bool = 0x0100, Byte = 0x0200, Int8 = 0x0300, Int16 = 0x0400, Int32 = 0x0500, Int64 = 0x0600, UInt16 = 0x0700,
            /// <summary>
            /// Value types fill bits 8-15 with 0x01..0x0D; PrimitiveDouble is 0x0B01, so
            /// ValueTypeMask gives 0x0B00 (Double) and PrimitiveMask gives 0x01 (Primitive).
            /// </summary>
            UInt32 = 0x0800, UInt64 = 0x0900, Single = 0x0A00, Double = 0x0B00, String = 0x0C00, Percents = 0x0D00,
            // graphics kinds
            GraphicsColorArgb = 0x01000000, GraphicsArrayLines = 0x02000000, GraphicsRectangle = 0x03000000,
            // masks
            PrimitiveMask = 0xFF, DataTypeMask = IsAnyType | 0xFF, ValueTypeMask = 0xFF00, VTMaskSub = ValueTypeMask,
            /// <summary>
            /// VTMaskSub equals ValueTypeMask and VTMask equals MaskSecondLevel, while
            /// VTBitmapImage equals GraphicsArrayLines, which is a graphics kind rather than a
            /// mask.
            /// </summary>
            MaskSecondLevel = 0xFF000000, VTMask = MaskSecondLevel, VTBitmapImage = GraphicsArrayLines,
            // other names of the same codes
            PrimitiveBase = Primitive, Point2DBase = Point2D, StringData = Primitive,
            /// <summary>
            /// Enum.Parse reads any alias, but ToString of a value with several names may return
            /// any one of them, so the name written for a tag need not be the one used in this
            /// list.
            /// </summary>
            IntList = List, MatrixDouble = Matrix2D, ImageBitesList = ImageBytes, DataValueBitmapImage = BitmapImage,
            DVTTimeValues = ItemsTimeSpanPrimitive, DVTTimePoint3D = ItemsTimeSpanPoint3D, DVTNameValues = ItemsNamePrimitive,
            DVTPrimitiveValues = ItemsNumberPrimitive, DVTPoint3D = ItemsNumberPoint3D,
            /// <summary>
            /// Each ListTime alias is a bare Items structure code with no value-type bits;
            /// ListTimeDouble is 0x06, the same as ItemsTimeSpanPrimitive and DVTTimeValues.
            /// </summary>
            ListTimeDouble = ItemsTimeSpanPrimitive, ListTimeFloat = ItemsTimeSpanPoint2D, ListTimeInt = ItemsTimeSpanPoint3D,
            ListTimeLong = ItemsNamePrimitive, ListTimeShort = ItemsNumberPrimitive, ListTimeByte = ItemsNumberPoint3D,
            ListAny = List, ListAnyValue = ItemsNumberPrimitive, ListAnyValueFile = ItemsNumberPoint3D,
            ListAnyValueTimeSpan = ItemsTimeSpanPrimitive, ListListValueTimeSpan = ItemsTimeSpanPoint3D,
            /// <summary>
            /// The Info names equal the levels, so they also carry bit 16.
            /// </summary>
            DoctorInfo = Doctor, PatientInfo = Patient, VisitInfo = Visit, MeasureInfo = Measure, DeviceInfo = Device,
            DataSetInfo = DataSet, DataListInfo = DataList, ItemsInfo = Items,
            /// <summary>
            /// Two names can map to one level: Pacient and SetPacienti are both Patient, 0x10022.
            /// </summary>
            Pacient = Patient, Navsteva = Visit, Mereni = Measure, Program = Device, Set = DataSet,
            SetPacienti = Patient, SetNavstevy = Visit, SetMereni = Measure, SetProgramy = Device,
            // the tag of each stored class
            PrimitiveBool = Primitive | Bool, PrimitiveByte = Primitive | Byte, PrimitiveInt8 = Primitive | Int8, PrimitiveInt16 = Primitive | Int16, PrimitiveInt32 = Primitive | Int32, PrimitiveInt64 = Primitive | Int64, PrimitiveUInt16 = Primitive | UInt16, PrimitiveUInt32 = Primitive | UInt32, PrimitiveUInt64 = Primitive | UInt64, PrimitiveSingle = Primitive | Single, PrimitiveDouble = Primitive | Double, PrimitiveString = Primitive | String, PrimitivePercents = Primitive | Percents,
            /// <summary>
            /// Each tag ORs one structure code with one value type; Point2DInt16 is 0x02 | 0x0400 =
            /// 0x0402.
            /// </summary>
            Point2DBool = Point2D | Bool, Point2DByte = Point2D | Byte, Point2DInt8 = Point2D | Int8, Point2DInt16 = Point2D | Int16, Point2DInt32 = Point2D | Int32, Point2DInt64 = Point2D | Int64, Point2DUInt16 = Point2D | UInt16, Point2DUInt32 = Point2D | UInt32, Point2DUInt64 = Point2D | UInt64, Point2DDouble = Point2D | Double, Point2DString = Point2D | String,
            /// <summary>
            /// Not every pair is named: Point3D has no Int16 member, so 0x03 | 0x0400 = 0x0403 has
            /// no name.
            /// </summary>
            Point3DBool = Point3D | Bool, Point3DByte = Point3D | Byte, Point3DInt32 = Point3D | Int32, Point3DInt64 = Point3D | Int64, Point3DDouble = Point3D | Double, Point3DString = Point3D | String,
            /// <summary>
            /// Among Point3D, Matrix2D and List, only List is named with Single.
            /// </summary>
            Matrix2DBool = Matrix2D | Bool, Matrix2DByte = Matrix2D | Byte, Matrix2DInt32 = Matrix2D | Int32, Matrix2DInt64 = Matrix2D | Int64, Matrix2DDouble = Matrix2D | Double, Matrix2DString = Matrix2D | String,
            ListBool = List | Bool, ListByte = List | Byte, ListInt32 = List | Int32, ListInt64 = List | Int64, ListDouble = List | Double, ListString = List | String, ListSingle = List | Single,
            ItemsTimeSpanPrmBool = ItemsTimeSpanPrimitive | Bool, ItemsTimeSpanPrmByte = ItemsTimeSpanPrimitive | Byte, ItemsTimeSpanPrmInt32 = ItemsTimeSpanPrimitive | Int32, ItemsTimeSpanPrmInt64 = ItemsTimeSpanPrimitive | Int64, ItemsTimeSpanPrmDouble = ItemsTimeSpanPrimitive | Double, ItemsTimeSpanPrmString = ItemsTimeSpanPrimitive | String,
            ItemsTimeSpanPnt2DBool = ItemsTimeSpanPoint2D | Bool, ItemsTimeSpanPnt2DByte = ItemsTimeSpanPoint2D | Byte, ItemsTimeSpanPnt2DInt32 = ItemsTimeSpanPoint2D | Int32, ItemsTimeSpanPnt2DInt64 = ItemsTimeSpanPoint2D | Int64, ItemsTimeSpanPnt2DDouble = ItemsTimeSpanPoint2D | Double, ItemsTimeSpanPnt2DString = ItemsTimeSpanPoint2D | String,
            ItemsTimeSpanPnt3DBool = ItemsTimeSpanPoint3D | Bool, ItemsTimeSpanPnt3DByte = ItemsTimeSpanPoint3D | Byte, ItemsTimeSpanPnt3DInt32 = ItemsTimeSpanPoint3D | Int32, ItemsTimeSpanPnt3DInt64 = ItemsTimeSpanPoint3D | Int64, ItemsTimeSpanPnt3DDouble = ItemsTimeSpanPoint3D | Double, ItemsTimeSpanPnt3DString = ItemsTimeSpanPoint3D | String,
            /// <summary>
            /// This row names every value type except Percents, which is named only with Primitive.
            /// </summary>
            ItemsDateTimePrmBool = ItemsDateTimePrimitive | Bool, ItemsDateTimePrmByte = ItemsDateTimePrimitive | Byte, ItemsDateTimePrmInt8 = ItemsDateTimePrimitive | Int8, ItemsDateTimePrmInt16 = ItemsDateTimePrimitive | Int16, ItemsDateTimePrmInt32 = ItemsDateTimePrimitive | Int32, ItemsDateTimePrmInt64 = ItemsDateTimePrimitive | Int64, ItemsDateTimePrmUInt16 = ItemsDateTimePrimitive | UInt16, ItemsDateTimePrmUInt32 = ItemsDateTimePrimitive | UInt32, ItemsDateTimePrmUInt64 = ItemsDateTimePrimitive | UInt64, ItemsDateTimePrmSingle = ItemsDateTimePrimitive | Single, ItemsDateTimePrmDouble = ItemsDateTimePrimitive | Double, ItemsDateTimePrmString = ItemsDateTimePrimitive | String,
            ItemsNamePrmBool = ItemsNamePrimitive | Bool, ItemsNamePrmByte = ItemsNamePrimitive | Byte, ItemsNamePrmInt32 = ItemsNamePrimitive | Int32, ItemsNamePrmInt64 = ItemsNamePrimitive | Int64, ItemsNamePrmDouble = ItemsNamePrimitive | Double, ItemsNamePrmString = ItemsNamePrimitive | String,
            ItemsNumberPrmBool = ItemsNumberPrimitive | Bool, ItemsNumberPrmByte = ItemsNumberPrimitive | Byte, ItemsNumberPrmInt32 = ItemsNumberPrimitive | Int32, ItemsNumberPrmInt64 = ItemsNumberPrimitive | Int64, ItemsNumberPrmDouble = ItemsNumberPrimitive | Double, ItemsNumberPrmString = ItemsNumberPrimitive | String,
            /// <summary>
            /// ItemsNumberPoint3D is named only with Int32 and Double.
            /// </summary>
            ItemsNumberPnt3DInt32 = ItemsNumberPoint3D | Int32, ItemsNumberPnt3DDouble = ItemsNumberPoint3D | Double,
            /// <summary>
            /// A graphics tag ORs the structure code Graphics (0x14) with a kind in bits 24-31;
            /// GraphicsLines is 0x02000014, from which VTMask recovers 0x02000000.
            /// </summary>
            GraphicsColor = Graphics | GraphicsColorArgb, GraphicsLines = Graphics | GraphicsArrayLines, GraphicsRect = Graphics | GraphicsRectangle,
        }
    }
}
