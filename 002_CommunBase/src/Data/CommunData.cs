/*
 * Holds a byte buffer with a separate count of valid bytes, and formats those bytes as text.
 * CopyFrom fills the buffer and grows it only when it is too small. ToText walks the first length
 * bytes and writes each one as a character, a number or both, depending on the flags.
 */
using CommunBase.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CommunBase.Data
{
    public class CommunData
    {
        private StringBuilder sb = new StringBuilder();

        /// <summary>
        /// Example: bytes 41h and 0Dh with PrimaryNumbers | NumberHex | NumberDec give
        /// "41h065d.0Dh013d (TotalLength = 2d)"; with PrimaryText | NumberHex they give "A(0Dh)
        /// (TotalLength = 2d)". At least one primary flag is needed: with none, nothing is appended
        /// and reading the last character of the empty builder throws. length must not exceed
        /// values.Length.
        /// </summary>
        public string ToText(EnumCommunToTextFormat toTextFormat)
        {
            if (length == 0) return string.Empty;

            byte value;
            // The builder is shared by all calls on this instance and is cleared each time.
            sb.Remove(0, sb.Length);
            for (long i = 0; i < length; i++)
            {
                value = values[i];
                if ((toTextFormat & EnumCommunToTextFormat.PrimaryFormat) == EnumCommunToTextFormat.PrimaryText ||
                    (toTextFormat & EnumCommunToTextFormat.PrimaryFormat) == EnumCommunToTextFormat.PrimaryTextAndNumbers)
                {
                    if (32 <= value && value <= 127)
                    {
                        sb.Append((char)value);
                    }
                    else
                    {
                        // Without a number flag, a non-printable byte shows as "*".
                        if ((toTextFormat & (EnumCommunToTextFormat.NumberHex | EnumCommunToTextFormat.NumberDec)) == 0)
                        {
                            sb.Append("*");
                        }
                        else
                        {
                            sb.Append("(");
                            if ((toTextFormat & EnumCommunToTextFormat.NumberHex) != 0)
                            {
                                sb.Append(value.ToString("X2")).Append("h");
                            }
                            if ((toTextFormat & EnumCommunToTextFormat.NumberDec) != 0)
                            {
                                sb.Append(value.ToString("D3")).Append("d");
                            }
                            sb.Append(")");
                        }
                    }
                }

                if ((toTextFormat & EnumCommunToTextFormat.PrimaryFormat) == EnumCommunToTextFormat.PrimaryNumbers ||
                    (toTextFormat & EnumCommunToTextFormat.PrimaryFormat) == EnumCommunToTextFormat.PrimaryTextAndNumbers)
                {
                    if ((toTextFormat & EnumCommunToTextFormat.PrimaryFormat) == EnumCommunToTextFormat.PrimaryTextAndNumbers)
                    {
                        sb.Append("(");
                    }
                    if ((toTextFormat & EnumCommunToTextFormat.NumberHex) != 0)
                    {
                        sb.Append(value.ToString("X2")).Append("h");
                    }
                    if ((toTextFormat & EnumCommunToTextFormat.NumberDec) != 0)
                    {
                        sb.Append(value.ToString("D3")).Append("d");
                    }
                    if ((toTextFormat & EnumCommunToTextFormat.PrimaryFormat) == EnumCommunToTextFormat.PrimaryTextAndNumbers)
                    {
                        sb.Append(")");
                    }
                    sb.Append(".");
                }
            }

            // Only the numeric branch ends a byte with "."; the last separator is dropped before
            // the total is added.
            if (sb[sb.Length - 1] == '.')
            {
                sb.Remove(sb.Length - 1, 1);
            }
            sb.Append(" (TotalLength = ").Append(length).Append("d)");
            return sb.ToString();
        }

        /// <summary>
        /// values may be longer than the data; only the first length bytes count.
        /// </summary>
        public byte[] values = null;
        public uint length = 0;

        public CommunData()
        {
        }
        public CommunData(uint bufferLength)
        {
            values = new byte[bufferLength];
        }
        public void CopyFrom(byte[] inValues, ushort inLength)
        {
            //Check internal buffer
            if (!(values != null && values.Length >= inLength))
            {
                // Grows with 100 spare bytes, so copying 50 bytes into an empty object allocates
                // 150, and later copies of up to 150 bytes reuse that buffer; bytes past the new
                // length keep their old content.
                values = new byte[inLength + 100];
            }
            Array.Copy(inValues, values, inLength);
            length = inLength;

        }
        /// <summary>
        /// Text only, with "*" marking non-printable bytes, because NumberNone selects no number
        /// format.
        /// </summary>
        public override string ToString()
        {
            return ToText(EnumCommunToTextFormat.PrimaryText | EnumCommunToTextFormat.NumberNone);
        }
    }
}
