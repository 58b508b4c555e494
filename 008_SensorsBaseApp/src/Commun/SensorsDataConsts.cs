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
            // names WindowsRehabMovement uses: short press = Start, long press = Calib
            Button = None,
            TaskLogic1 = Start, CalibRange2 = Start, ButtonDown = Start,
            TaskLogic2 = Calib, Zero = Calib, CalibRange1 = Calib, CalibrPositionU = Calib,
            }
        }
    }
