using System;
using System.Collections.Generic;

namespace DeviceBase.Data
{
    /// <summary>
    /// One value of a packet. Each type reads itself (Size bytes, high byte first); one that takes a
    /// number (FromInt) also writes itself.
    /// </summary>
    public class DevDataValueBase
    {
        public bool valid = false;
        public string name = string.Empty;
        public EnumDevDataValueType valueType = EnumDevDataValueType.None;

        public virtual string ValueAsString() { return string.Empty; }
        public virtual int Size { get { return 0; } }
        /// <summary>
        /// False when the type takes no single number or the number is out of its range.
        /// </summary>
        public virtual bool FromInt(int value) { return false; }
        public virtual void Decode(byte[] paket, ref int pos) { }
        public virtual void Encode(byte[] paket, ref int pos) { }

        /// <summary>
        /// The value class of the type part of valueType; null for an unknown type.
        /// </summary>
        public static DevDataValueBase Create(EnumDevDataValueType valueType, string name)
        {
            DevDataValueBase value;
            switch (valueType & EnumDevDataValueType.TypeMask)
            {
                case EnumDevDataValueType.U8: value = new DevDataValueU8(); break;
                case EnumDevDataValueType.I8: value = new DevDataValueI8(); break;
                case EnumDevDataValueType.U8Bitfield: value = new DevDataValueU8Bitfield(); break;
                case EnumDevDataValueType.Point3D: value = new DevDataValuePoint3DInt16(); break;
                default: return null;
            }
            value.valueType = valueType;
            value.name = name;
            return value;
        }
    }

    public class DevDataValueU8 : DevDataValueBase
    {
        public byte value = 0;
        public override string ValueAsString() { return value.ToString(); }
        public override int Size { get { return 1; } }
        public override bool FromInt(int v)
        {
            if (v < byte.MinValue || v > byte.MaxValue) return false;
            value = (byte)v;
            return true;
        }
        public override void Decode(byte[] paket, ref int pos) { value = paket[pos++]; }
        public override void Encode(byte[] paket, ref int pos) { paket[pos++] = value; }
    }

    /// <summary>
    /// Eight switches; shown as binary digits, bit 7 first.
    /// </summary>
    public class DevDataValueU8Bitfield : DevDataValueU8
    {
        public override string ValueAsString() { return Convert.ToString(value, 2).PadLeft(8, '0'); }
    }

    public class DevDataValueI8 : DevDataValueBase
    {
        public sbyte value = 0;
        public override string ValueAsString() { return value.ToString(); }
        public override int Size { get { return 1; } }
        public override bool FromInt(int v)
        {
            if (v < sbyte.MinValue || v > sbyte.MaxValue) return false;
            value = (sbyte)v;
            return true;
        }
        public override void Decode(byte[] paket, ref int pos) { value = (sbyte)paket[pos++]; }
        public override void Encode(byte[] paket, ref int pos) { paket[pos++] = (byte)value; }
    }

    public class DevDataValuePoint3DInt16 : DevDataValueBase
    {
        public Int16 valueX = 0, valueY = 0, valueZ = 0;
        public override string ValueAsString() { return valueX + "; " + valueY + "; " + valueZ; }
        public override int Size { get { return 6; } }
        public override void Decode(byte[] paket, ref int pos)
        {
            valueX = (Int16)(paket[pos++] << 8 | paket[pos++]);
            valueY = (Int16)(paket[pos++] << 8 | paket[pos++]);
            valueZ = (Int16)(paket[pos++] << 8 | paket[pos++]);
        }
    }

    /// <summary>
    /// One decoded frame: the command's name and code and its values in packet order.
    /// </summary>
    public class DataFromDevice
    {
        public string cmdStr = string.Empty;
        public byte code = 0;
        public DateTime time = DateTime.Now;
        public List<DevDataValueBase> dataValues = new List<DevDataValueBase>();
    }
}
