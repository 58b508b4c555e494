using System;

namespace SensorsBaseApp.Commun
    {
    /// <summary>
    /// Parameters and enums
    /// </summary> 
    public class SensorsDataConsts
        {
        /// <summary>
        /// Type of received measured data, event
        /// </summary>
        public enum EnumCommandType
            {
            None = 0x00,
            Start = 0x01,
            Calib = 0x02,
            }
        }
    }
