/*
 * Holds a sensor's info text fields and magnetometer adjustment values, with ReetAll returning
 * them to an unset state.
 */
using System;

namespace SensorsBaseApp.Data
{
    public class InfoBase
    {
      public InfoBase()
        {
        }
    }

    public class InfoAccelGyroMag : InfoBase
    {
        public string Type = string.Empty;

        public string Sensor = string.Empty;

        public string Data = string.Empty;

        // navrat z kalibracniho rezimu sensoru = kalibrace
        // puvodni hodnoty
        public double magAsaX = 0;
        public double magAsaY = 0;
        public double magAsaZ = 0;

        // platne hodnoty z info
        public bool magAsaValid = false;

        public void ReetAll()
        {
            Type = Sensor = Data = string.Empty; ;
            // Cleared values become NaN, not the initial 0, so a reset differs from a reported
            // zero.
            magAsaX = magAsaY = magAsaZ = double.NaN;
            magAsaValid = false;

        }
}
}
