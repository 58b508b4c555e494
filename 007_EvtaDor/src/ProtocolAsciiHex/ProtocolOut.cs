// ASCII-hex packet framing (no device specification exists; this is the framing the device follows).
//
//   ':'  CC  LL  D0 .. Dn-1  SS  CR LF
//
// Every field is one byte written as two ASCII hex digits, high nibble first (sent upper case,
// either case accepted). CC = command code, LL = n, the number of data bytes (0..255),
// SS = (0x100 - ((CC + LL + sum of D) & 0xFF)) & 0xFF, so all bytes of a frame sum to 0 mod 256.
// Example: Speed = 2 is ":0B0102F2" CR LF.
//
// Receiver: bytes outside a frame are ignored; ':' starts a frame (inside one it restarts it and
// drops the partial frame); CR or LF ends it. A non-hex character, an odd number of digits, fewer
// than 3 bytes, LL not equal to n, a wrong SS or more than 258 bytes drop the frame. A frame split
// across reads is joined, since the state is kept between Decode calls.
using System;
using System.Text;
using DeviceBase;

namespace ProtocolAsciiHex
{
    public class ProtocolOut : ProtocolOutBase
    {
        public override IProtocol GetIProtocol()
        {
            return new ProtocolCoder();
        }
    }

    internal class ProtocolCoder : IProtocol
    {
        const int cMaxBytes = 258;
        byte[] frame = new byte[cMaxBytes];
        int frameCount = 0;
        int highNibble = -1;
        bool inFrame = false, frameBad = false;

        public void Reset()
        {
            inFrame = false;
        }

        public byte[] Encode(byte code, byte[] data, int length)
        {
            StringBuilder sb = new StringBuilder(":");
            int sum = code + length;
            sb.Append(code.ToString("X2")).Append(length.ToString("X2"));
            for (int i = 0; i < length; i++)
            {
                sb.Append(data[i].ToString("X2"));
                sum += data[i];
            }
            sb.Append(((0x100 - (sum & 0xFF)) & 0xFF).ToString("X2")).Append("\r\n");
            return Encoding.ASCII.GetBytes(sb.ToString());
        }

        public bool Decode(byte[] buf, int count, ref int pos, ProtocolData paket)
        {
            while (pos < count)
            {
                byte c = buf[pos++];
                if (c == ':')
                {
                    inFrame = true;
                    frameBad = false;
                    frameCount = 0;
                    highNibble = -1;
                }
                else if (!inFrame)
                {
                }
                else if (c == '\r' || c == '\n')
                {
                    inFrame = false;
                    if (FrameDone(paket)) return true;
                }
                else
                {
                    int digit = Uri.IsHexDigit((char)c) ? Uri.FromHex((char)c) : -1;
                    if (digit < 0 || frameCount == cMaxBytes) frameBad = true;
                    else if (highNibble < 0) highNibble = digit;
                    else
                    {
                        frame[frameCount++] = (byte)(highNibble << 4 | digit);
                        highNibble = -1;
                    }
                }
            }
            return false;
        }

        bool FrameDone(ProtocolData paket)
        {
            int sum = 0;
            for (int i = 0; i < frameCount; i++) sum += frame[i];
            if (frameBad || highNibble >= 0 || frameCount < 3 || frame[1] != frameCount - 3 || (sum & 0xFF) != 0) return false;
            paket.paketInCode = frame[0];
            paket.paketInLength = frame[1];
            Array.Copy(frame, 2, paket.paketInValues, 0, frame[1]);
            return true;
        }
    }
}
