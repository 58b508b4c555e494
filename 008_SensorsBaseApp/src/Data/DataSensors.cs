using System.Collections.Generic;
using System.Linq;

namespace SensorsBaseApp.Data
{
    /// <summary>
    /// This is an empty base type; it adds no members or behaviour.
    /// </summary>
    public class DataBase
        {
        public DataBase()
            {
            }
        }

    /// <summary>
    /// Time and values of all device in one for the 2dsignal draw
    /// </summary>
    public class DataAccelGyroMag : DataBase
        {
        // 2dsignal draw
        public double Ax = 0, Ay = 0, Az = 0;
        public double Gx = 0, Gy = 0, Gz = 0;
        public double Mx = 0, My = 0, Mz = 0;

        /// <summary>
        /// The sample counter. ResetData leaves it as it is, and only ResetAll sets it back to 0.
        /// </summary>
        public uint item = 0;  // poradove cislo itemu

        /// <summary>
        /// The values become NaN, not 0, so a reset sample reads as no measurement rather than a
        /// zero reading. A new object still starts at 0.
        /// </summary>
        public void ResetData()
            {
            Ax = Ay = Az = Gx = Gy = Gz = Mx = My = Mz = double.NaN;   
            }

        public void ResetAll()
            {
            ResetData();
            item = 0; // init en start
            }

        /// <summary>
        /// This copies the nine axis values but not item. The target must not be null.
        /// </summary>
        public void CopyDataTo(DataAccelGyroMag dataAGM)
            {
            dataAGM.Ax = this.Ax;
            dataAGM.Ay = this.Ay;
            dataAGM.Az = this.Az;
            dataAGM.Gx = this.Gx;
            dataAGM.Gy = this.Gy;
            dataAGM.Gz = this.Gz;
            dataAGM.Mx = this.Mx;
            dataAGM.My = this.My;
            dataAGM.Mz = this.Mz;
            }

        /// <summary>
        /// This is the same as CopyDataTo and also copies item.
        /// </summary>
        public void CopyAllTo(DataAccelGyroMag dataAGM)
            {
            CopyDataTo(dataAGM);
            dataAGM.item = this.item;
            }
        }

    /// <summary>
    /// Stav tlacitek kapacitniho senzoru
    /// </summary>
    public class DataButtons
        {

        public int address = 0;

        /// <summary>
        /// ident=0. Ident dev. Can be use for more dev.on one port
        /// </summary>
        public int ident = 0;

        /// <summary>
        /// vsechny touchbuttons zpracovane v 1 packetu jednoho sensoru
        /// v 32bit bity 31..0. Touchbutton dev.s LSB.
        /// Bit je = 0  Tlacitko je stlacene
        /// Bit je = 1 Tlacitko je volne
        /// </summary>
        public int timeActive = 0;
        } // DataButtons





    /// <summary>
    /// Sensor data
    /// </summary>
    public class DataDevice<T>
        where T : DataAccelGyroMag, new()
        {
        public int address = 0;

        /// <summary>
        /// Information - headers
        /// </summary>
        public InfoAccelGyroMag info = new InfoAccelGyroMag();

        /// <summary>
        /// Sensor data, more sensors use num from buttons
        /// </summary>
        public Dictionary<int, T> data = new Dictionary<int, T>();

        /// <summary>
        /// Button values
        /// </summary>
        public DataButtons butons = new DataButtons();

        /// <summary>
        /// Updated flags
        /// </summary>
        public EnumItem updated = EnumItem.None;

        public enum EnumItem
            {
            None = 0x00,
            Info = 0x01,
            Data = 0x02,
            Buttons = 0x03
            }

        /// <summary>
        /// A missing key returns null instead of throwing, so callers must check the result.
        /// </summary>
        public T GetData(int key = 0)
            {
            if (data.ContainsKey(key))
                return data[key];
            else
                return null;
            }

        /// <summary>
        /// Reset all informations and data values
        /// </summary>
        public void Reset()
            {
            // Only info and data are reset. The address, butons and updated fields keep their
            // values.
            info.ReetAll();
            data.Clear();
            }
        } // DataDevice
}
