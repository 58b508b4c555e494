namespace DataUniversalWebOld
{
    /// <summary>
    /// Type triple of an old web value: its level in the tree, its shape and its element type.
    /// </summary>
    public class DataValueType
    {
        public enum EnumDataType { Data, DataItemsDateTime, DataItemsTimeSpan, InfoList, InfoSubList, InfoSet, InfoDevice, InfoMeasure, InfoVisit, InfoPatient, InfoDoctor, InfoRoot }
        public enum EnumFormatType { Primitive, Point2D, Point3D, Matrix2D, Matrix3D, Graphics }
        public enum EnumValueType { Bool, Byte, Int32, Single, Double, String, DateTime, TimeSpan, Version, Bitmap, Color }

        public EnumDataType dataType = EnumDataType.Data;
        public EnumFormatType formatType = EnumFormatType.Primitive;
        public EnumValueType valueType = EnumValueType.Bool;
    }
}
