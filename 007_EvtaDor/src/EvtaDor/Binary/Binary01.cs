/*
 * Sign-extends raw two's-complement readings of 8, 10 or 12 bits into signed integers, testing the
 * top bit and, when it is set, negating the inverted low bits plus one.
 */
using System;
using EvtaDor.Binary;

namespace EvtaDor.Binary
{
    public static class Binary01
    {

        public static sbyte TwosComplement8bits(byte value)
        {
            if ((value & 0x80) == 0)
            {
                return (sbyte)value;
            }
            else
            {
                // Example: 0x80 gives (0x00 ^ 0x7F) + 1 = 128, so -128; 0xFF gives 0 + 1, so -1.
                return (sbyte)(-1 * ((value & 0x7F ^ 0x7F) + 1));
            }
        }

        public static Int16 TwosComplement10bits(UInt16 value)
        {
            if ((value & 0x200) == 0)
            {
                return (Int16)value;
            }
            else
            {
                return (Int16)(-1 * ((value & 0x1FF ^ 0x1FF) + 1));
            }
        }

        public static Int16 TwosComplement12bits(UInt16 value)
        {
            if ((value & 0x800) == 0)
            {
                return (Int16)value;
            }
            else
            {
                return (Int16)(-1 * ((value & 0x7FF ^ 0x7FF) + 1));
            }
        }

    }
}
