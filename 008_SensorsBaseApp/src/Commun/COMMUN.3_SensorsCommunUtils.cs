/*
 * Parses one received text packet into device data. ZpracujPaket reads the decimal address after
 * byte 0 and takes the first byte at or above 'A' as the packet type. It then hands off to the
 * matching sub-parser, which fills device info, magnetometer adjustment values,
 * orientation-remapped accel/gyro/mag axes or button state. The static paketPos and paketAdr carry
 * the cursor and address from ZpracujPaket into the sub-parsers, so those only make sense when
 * called after it.
 */
using System;
using System.Linq;
using System.Text;
using EvtaDor.USB.FTDI;
using SensorsBaseApp.Data;
using Orientation = SensorsBaseApp.SensorsSetup.EnumOrientation;

namespace SensorsBaseApp.Commun
{
    internal class SensorsCommunUtils<T> where T: DataAccelGyroMag, new()
    {
        /// <summary>
        /// Cursor into the current packet; each number or string reader leaves it on the first byte
        /// after what it consumed. Being static in a generic class, there is one copy per T.
        /// </summary>
        static int paketPos = 0;
        static int paketAdr = 0;

        public static SensorsCommunConsts.EnumPaketType ZpracujPaket(DataDevice<T> dataDevice, DataButtons dataButtons, ref byte[] paket, int paketPocet)
        {
            // identifikace pocatku paketu a adresy
            paketPos = 1;
            paketAdr = 0;
            // Example: bytes 'x','1','2',' ','D' give paketAdr 12 and stop at index 3; the loop
            // below skips the space, 'D' is taken and paketPos is left at 5.
            while(('0' <= paket[paketPos])&&(paket[paketPos]<='9'))
            {                
                paketAdr *= 10;
                paketAdr += paket[paketPos] - '0';
                paketPos++;
            }

            // identifikace druhu paketu
            while ((paketPos < paketPocet) && (paket[paketPos] < 'A')) paketPos++;
            if (paketPos >= paketPocet) return SensorsCommunConsts.EnumPaketType.None;
            // 'C', unknown letters and a sub-parser returning false all end as None; only a
            // successful parse sets a bit in updated.
            switch ((char)paket[paketPos++])
            {
                case 'I':
                    if (ZpracujPaketInfo(dataDevice, ref paket, paketPocet))
                    {
                        dataDevice.updated |= DataDevice<T>.EnumItem.Info;  // imu in device - info updated
                        return SensorsCommunConsts.EnumPaketType.Info;
                    }
                    break;
                case 'X':
                    if (ZpracujPaketExtra(dataDevice, ref paket, paketPocet))
                    {
                        // The adjustment values are marked valid only once an X packet has been
                        // parsed.
                        dataDevice.info.magAsaValid = true;
                        return SensorsCommunConsts.EnumPaketType.Extra;
                    }
                    break;
                case 'D':
                    if (ZpracujPaketData(dataDevice, ref paket, paketPocet))
                    {
                        dataDevice.updated |= DataDevice<T>.EnumItem.Data;  // imu in device - data updated
                        return SensorsCommunConsts.EnumPaketType.Data;
                    }
                    break;
                case 'B':
                    if (ZpracujPaketButtons(dataButtons, ref paket, paketPocet))
                    {
                        dataDevice.updated |= DataDevice<T>.EnumItem.Buttons;
                        return SensorsCommunConsts.EnumPaketType.Buttons;
                    }
                    break;
                case 'C':
                    break;
            }
            return SensorsCommunConsts.EnumPaketType.None;
        }


        public static bool ZpracujPaketInfo(DataDevice<T> dataDevice, ref byte[] paket, int count)
        {
            int paketCount = count;

            // Each T, S or D marker is followed by one alphanumeric word, e.g. "T IMU" sets Type
            // to "IMU"; other bytes are stepped over one at a time.
            dataDevice.address = paketAdr;

            while (paketPos < paketCount)
            {
                if (paket[paketPos] == 'T')
                { dataDevice.info.Type = GetStringFromPaket(ref paket, ref paketPos, paketCount); }
                else if (paket[paketPos] == 'S')
                { dataDevice.info.Sensor = GetStringFromPaket(ref paket, ref paketPos, paketCount); }
                else if (paket[paketPos] == 'D')
                { dataDevice.info.Data = GetStringFromPaket(ref paket, ref paketPos, paketCount); }

                paketPos++;
            }
            return true;
        }

        public static bool ZpracujPaketExtra(DataDevice<T> dataDevice, ref byte[] paket, int count)
        {
            int paketCount = count;

            while (paketPos < paketCount)
            {
                if (paket[paketPos] == 'M')  // magnetometer
                {
                    // The three numbers after M are cast to byte, so only their low eight bits are
                    // kept.
                    dataDevice.info.magAsaX = (byte)GetNumberFromPaket(ref paket, ref paketPos, paketCount);
                    dataDevice.info.magAsaY = (byte)GetNumberFromPaket(ref paket, ref paketPos, paketCount);
                    dataDevice.info.magAsaZ = (byte)GetNumberFromPaket(ref paket, ref paketPos, paketCount);
                }

                paketPos++;
            }

            return true;
        }

        public static bool ZpracujPaketData(DataDevice<T> dataDevice, ref byte[] paket, int count)
        {
            // identifikace sekvence
            int sekv = 0;
            // A non-space byte right after 'D' is taken as a one-digit sequence value, so a group
            // marker placed directly after 'D' would be consumed here.
            if (paket[paketPos] != ' ')
            {
                sekv = paket[paketPos] - '0';
                paketPos++;
            }

            DataAccelGyroMag data = dataDevice.GetData(paketAdr);
            // With no data object for this address the packet counts as not parsed, and no Data
            // bit is set.
            if (data == null) return false;

            data.ResetData();

            int paketCount = count;


            while (paketPos < paketCount)
            {
                if (paket[paketPos] == 'A')
                {
                    // Example: from "A 5 -3 100" the three reads give 5, -3 and 100; the cursor
                    // ends on the byte after 100, which the paketPos++ below steps past.
                    double axf = GetNumberFromPaket(ref paket, ref paketPos, paketCount);
                    double ayf = GetNumberFromPaket(ref paket, ref paketPos, paketCount);
                    double azf = GetNumberFromPaket(ref paket, ref paketPos, paketCount);

                    Orient(axf, ayf, azf, ref data.Ax, ref data.Ay, ref data.Az);
                }

                else if (paket[paketPos] == 'G')
                {
                    double gxf = GetNumberFromPaket(ref paket, ref paketPos, paketCount);
                    double gyf = GetNumberFromPaket(ref paket, ref paketPos, paketCount);
                    double gzf = GetNumberFromPaket(ref paket, ref paketPos, paketCount);
                    Orient(gxf, gyf, gzf, ref data.Gx, ref data.Gy, ref data.Gz);
                }

                else if (paket[paketPos] == 'M')
                {
                    double mxf = GetNumberFromPaket(ref paket, ref paketPos, paketCount);
                    double myf = GetNumberFromPaket(ref paket, ref paketPos, paketCount);
                    double mzf = GetNumberFromPaket(ref paket, ref paketPos, paketCount);
                    Orient(mxf, myf, mzf, ref data.Mx, ref data.My, ref data.Mz);
                }
                paketPos++;
            }
            return true;
        }

        /// <summary>
        /// Raw X, Y and Z are placed in that order, so when the flags send two raw axes to the same
        /// output the later one wins. A raw axis with none of its flags set keeps its own axis.
        /// Example: with _Xright and _Yback set and no Z flag, (5, 2, 9) gives y = 5, x = -2, z =
        /// 9.
        /// </summary>
        static void Orient(double axf, double ayf, double azf, ref double x, ref double y, ref double z)
        {
            Orientation o = SensorsForApp.Setup.Items.sensorOrientation;
            if (!Place(o, axf, Orientation._Xfront, Orientation._Xback, Orientation._Xright, Orientation._Xleft, Orientation._Xup, Orientation._Xdown, ref x, ref y, ref z)) x = axf;
            if (!Place(o, ayf, Orientation._Yfront, Orientation._Yback, Orientation._Yright, Orientation._Yleft, Orientation._Yup, Orientation._Ydown, ref x, ref y, ref z)) y = ayf;
            if (!Place(o, azf, Orientation._Zfront, Orientation._Zback, Orientation._Zright, Orientation._Zleft, Orientation._Zup, Orientation._Zdown, ref x, ref y, ref z)) z = azf;
        }

        /// <summary>
        /// One raw axis: false when none of its flags is set.
        /// </summary>
        static bool Place(Orientation o, double v, Orientation front, Orientation back, Orientation right, Orientation left, Orientation up, Orientation down, ref double x, ref double y, ref double z)
        {
            // Flags are tested in this order, so the first one set decides; up stores the negated
            // value and down the value itself.
            if (o.HasFlag(front)) x = v;
            else if (o.HasFlag(back)) x = -v;
            else if (o.HasFlag(right)) y = v;
            else if (o.HasFlag(left)) y = -v;
            else if (o.HasFlag(up)) z = -v;
            else if (o.HasFlag(down)) z = v;
            else return false;
            return true;
        }

        public static bool ZpracujPaketButtons(DataButtons dataButtons, ref byte[] paket, int count)
        {
            int paketCount = count;

            while (paketPos < paketCount)
            {
                if (paket[paketPos] == 'V')
                {
                    // Only a V marker sets the address, ident 1 and timeActive; a B packet without
                    // V still returns true and sets the Buttons bit while these fields keep their
                    // old values.
                    dataButtons.address = paketAdr;
                    dataButtons.ident = 1;
                    dataButtons.timeActive = GetNumberFromPaket(ref paket, ref paketPos, paketCount);
                }
                
                paketPos++;
            }

            return true;
        }
       

        /// <summary>
        /// First steps past the byte under the cursor, then keeps stepping one byte at a time until
        /// a run of digits is found, which is accumulated into a short. A '-' met on the way
        /// negates the result, and the value stays 0 if no digit appears.
        /// </summary>
        private static short GetNumberFromPaket(ref byte[] paket, ref int paketPos, int paketCount)
        {
            bool fl = false;
            short num = 0;
            bool znMinus = false;

            while (!fl && paketPos < paketCount)
            {
                paketPos++;
                if (paket[paketPos] == '-') znMinus = true;

                while ((paket[paketPos] >= '0') && (paket[paketPos] <= '9'))
                {
                    num *= 10;
                    num += (short)(paket[paketPos] - '0');
                    paketPos++;
                    fl = true;
                }
                if (fl)
                {
                    if (znMinus) num *= -1;
                }
            }

            return num;
        }

        /// <summary>
        /// Uses the same stepping as the number reader and returns the first run of letters and
        /// digits, or an empty string if none is found.
        /// </summary>
        private static String GetStringFromPaket(ref byte[] paket, ref int paketPos, int paketCount)
        {
            StringBuilder str = new StringBuilder();
            bool fl = false;
            while (!fl && paketPos < paketCount)
            {
                paketPos++;

                while (char.IsLetterOrDigit((char)paket[paketPos]))
                {
                    str.Append((char)paket[paketPos]);
                    paketPos++;
                    fl = true;
                }
            }
            return str.ToString();
        }
    }

}
