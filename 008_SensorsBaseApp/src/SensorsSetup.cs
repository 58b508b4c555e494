using System;
using System.Collections.Generic;
using EvtaDor.Math;
using EvtaDor.IOPorts;
using System.Xml.Serialization;

namespace SensorsBaseApp
{
    /// <summary>
    /// Only for setup dialog
    /// - do not make it public for apps
    /// </summary>
    public class SensorsSetup
    {
        #region ---------- Setup items, to something for communication ----------


        #region ---------- Device ----------
        /// <summary>
        /// Type of device connection
        /// </summary>
        [XmlElement("ConnectType")]
        public EnumConnectType connectType = EnumConnectType.None;

        /// <summary>
        /// Sensor. COM port name
        /// </summary>
        [XmlElement("ConnectCOMPort")]
        public string sensorComPort = "---";

        /// <summary>
        /// Sensor com port speed
        /// </summary>
        [XmlElement("ConnectCOMPortSpeed")]
        public SerialPortV01.EnumBaudRate sensorComPortSpeed =  SerialPortV01.EnumBaudRate.Use_2000000_TeensyDef;

        /// <summary>
        /// Sensor. USBFTDI - description
        /// </summary>
        [XmlElement("ConnectUSBFTDIDesc")]
        public string sensorUSBFTDIDesc = "---";

        /// <summary>
        /// Sensor. USBFTDI - serial number
        /// </summary>
        [XmlElement("ConnectUSBFTDIIdent")]
        public string sensorUSBFTDIIdent = "---";

        /// <summary>
        /// Sensor. USBFTDI port speed
        /// </summary>
        [XmlElement("ConnectUSBFTDISpeed")]
        public SerialPortV01.EnumBaudRate sensorUSBFTDISpeed = SerialPortV01.EnumBaudRate.Use_2000000_TeensyDef;

        /// <summary>
        /// Sensor. BlueTooth. dev name
        /// </summary>
        [XmlElement("ConnectBlueToothName")]
        public string sensorBlueToothName = "---";

        /// <summary>
        /// Sensor. BlueTooth. dev addr.
        /// </summary>
        [XmlElement("ConnectBlueToothAddr")]
        public string sensorBlueToothAddr = "---";

        /// <summary>
        /// Sensor orientation for device setting.
        /// Orientation of the x,y,z axes.
        /// </summary>
        [XmlElement("Orientation")]
        public EnumOrientation sensorOrientation = EnumOrientation.XfrontYrightZdown;

        /// <summary>
        /// Sensor speed
        /// </summary>
        [XmlElement("SensorSpeed")]
        public int sensorSpeed = 50;

        /// <summary>
        /// Ceka na ukonceni vypoctu z draw a naslednym skokem na hradlo
        /// !! Funguje pouze v pripade posilani signalu triggerem !!
        /// </summary>
        [XmlElement("QueueEnable")]
        public bool queueEnable = false;

        /// <summary>
        /// Queue size
        /// </summary>
        [XmlElement("QueueItems")]
        public int queueItems = 50;

        /// <summary>
        /// Everage type
        /// </summary>
        [XmlElement("EverageType")]
        public EnumEverageType everageType = EnumEverageType.None;

        /// <summary>
        /// Everage items count
        /// </summary>
        [XmlElement("EverageCount")]
        public int everageCount = 10;

        /// <summary>
        /// Cas v ms
        /// </summary>
        [XmlElement("ButtonStart")]
        public int buttonStartTimeTo = 1000;

        /// <summary>
        /// Cas v ms
        /// </summary>
        [XmlElement("ButtonCalib")]
        public int buttonCalibTimeFrom = 1000;

        /// <summary>
        /// +- bez vlivu
        /// </summary>
        [XmlElement("RangeMin")]
        public int rangeMin = -50;

        /// <summary>
        /// +- bez vlivu (center value is bias value)
        /// </summary>
        [XmlElement("RangeCenter")]
        public int rangeCenter = 0; 

        /// <summary>
        /// +- ovlivni vystup
        /// </summary>
        [XmlElement("RangeMax")]
        public int rangeMax = 50;

        /// <summary>
        /// Extra sensor calibration, manual data change
        /// </summary>
        [XmlElement("ExtUnitCalibEnable")]
        public bool extUnitCalibEnable = true;

        /// <summary>
        /// 2D->3D calculated vector X,Y position divide
        /// </summary>
        [XmlElement("AngleDivideXY")]
        public int range3D = 50;

        /// <summary>
        /// number of samples for test
        /// </summary>
        [XmlElement("TestItems")]
        public int testItems = 10000;

        /// <summary>
        /// If is sensor opened
        /// </summary>
        [XmlIgnore]
        public bool sensorOpened = false;

        /// <summary>
        /// Socet min-, max- dvoupolohovy senzor
        /// </summary>
        [XmlIgnore]
        public bool CalibRange01Yes = false;

        /// <summary>
        /// Sockets magnetometr XY
        /// </summary>
        [XmlIgnore]
        public bool CalibMagYes = false;

        /// <summary>
        /// The calibration fields below are XmlIgnore, so they are never written to the file and
        /// return to 0 for centers and 1 for scales on every load. The fields above are stored
        /// under their XmlElement names, not their field names. A field can therefore be renamed
        /// freely, but changing an element name stops older files from loading that value.
        /// </summary>
        [XmlIgnore]
        public double CalibMagCenterX = 0.0;
        [XmlIgnore]
        public double CalibMagCenterY = 0.0;
        /// <summary>
        /// The scales start at 1 and the centers at 0, which are the values present before any
        /// magnetometer calibration has run.
        /// </summary>
        [XmlIgnore]
        public double CalibMagScaleX = 1.0;
        [XmlIgnore]
        public double CalibMagScaleY = 1.0;


        #endregion ---------- Device ----------


        #region ---------- enums ----------

        /// <summary>
        /// Type of device connection
        /// </summary>
        public enum EnumConnectType
        {
            /// <summary>
            /// XmlSerializer writes enum members by name, so renaming a member makes older setup
            /// files fail to load. COM goes with sensorComPort and sensorComPortSpeed. USBFTDI goes
            /// with the description, ident and speed fields. BlueTooth goes with the name and
            /// address fields.
            /// </summary>
            None = 0,
            COM = 1,
            USBFTDI = 2,
            BlueTooth = 3
        }

        /// <summary>
        /// Senzor orientation in plane XYZ for device setting
        /// https://github.com/bolderflight/MPU9250/blob/master/examples/MPU9250ExtendedFIFO/MPU9250ExtendedFIFO.ino
        /// </summary>
        public enum EnumOrientation : uint
        {
            #region real x,y,z sensor axis  -   dostupne pro app
           
            
            /// <summary>
            /// X - front,  tlacitky dole, chips nahore
            /// </summary>
            _Xfront = 0x02, // 0b000000000000000000000010,

            /// <summary>
            /// X - back, tlacitky dole, chips nahore
            /// </summary>
            _Xback = 0x04, // 0b000000000000000000000100,

            /// <summary>
            /// X - left, tlacitky dole, chips nahore
            /// </summary>
            _Xleft = 0x08, // 0b000000000000000000001000,

            /// <summary>
            /// X - right, tlacitky dole, chips nahore
            /// </summary>
            _Xright = 0x10, // 0b000000000000000000010000,

            /// <summary>
            /// X - up, tlacitky dole, chips nahore
            /// </summary>
            _Xup = 0x20, // 0b000000000000000000100000,

            /// <summary>
            /// X - down, tlacitky dole, chips nahore
            /// </summary>
            _Xdown = 0x40, // 0b000000000000000001000000,


            //----------------------- osa y + - -------------


            /// <summary>
            /// Y - front,  tlacitky dole, chips nahore
            /// </summary>
            _Yfront = 0x100, // 0b000000000000000100000000,

            /// <summary>
            /// Y - back, tlacitky dole, chips nahore
            /// </summary>
            _Yback = 0x200, // 0b000000000000001000000000,

            /// <summary>
            /// Y - left, tlacitky dole, chips nahore
            /// </summary>
            _Yleft = 0x400, // 0b000000000000010000000000,

            /// <summary>
            /// Y - right, tlacitky dole, chips nahore
            /// </summary>
            _Yright = 0x800, // 0b000000000000100000000000,

            /// <summary>
            /// Y - up, tlacitky dole, chips nahore
            /// </summary>
            _Yup = 0x1000, // 0b000000000001000000000000,

            /// <summary>
            /// Y - down, tlacitky dole, chips nahore
            /// </summary>
            _Ydown = 0x2000, // 0b000000000010000000000000,


            //----------------------- osa z + - -------------

            /// <summary>
            /// Z - front,  tlacitky dole, chips nahore
            /// </summary>
            _Zfront = 0x10000, // 0b000000010000000000000000,

            /// <summary>
            /// Z - back, tlacitky dole, chips nahore
            /// </summary>
            _Zback = 0x20000, // 0b000000100000000000000000,

            /// <summary>
            /// Z - left, tlacitky dole, chips nahore
            /// </summary>
            _Zleft = 0x40000, // 0b000001000000000000000000,

            /// <summary>
            /// Z - right, tlacitky dole, chips nahore
            /// </summary>
            _Zright = 0x80000, // 0b000010000000000000000000,

            /// <summary>
            /// Z - up, tlacitky dole, chips nahore
            /// </summary>
            _Zup = 0x100000, // 0b000100000000000000000000,

            /// <summary>
            /// Z - down, tlacitky dole, chips nahore
            /// </summary>
            _Zdown = 0x200000, // 0b001000000000000000000000,

            #endregion real x,y,z sensor axis  -   dostupne pro app

            // ..........

            #region preset values in bits, do not use in progr. - made simple in app


            /// <summary>
            /// defaultni, x-front, y-right, z-down
            /// </summary>
            Default = 0x0000,

            /// <summary>
            /// defaultni, x-front, y-right, z-down
            /// </summary>
            XfrontYrightZdown = 0x200802,
             // _Zdown | _Yright | _Xfront



            // ------------------------

            /// <summary>
            /// vzhuru nohama, x-back, y-left, z-down
            /// </summary>
            XbackYleftZdown =  0x200404,
            // _Zdown | _Yleft | _Xback


            /// <summary>
            /// vzhuru nohama, x-up, y-left, z-back
            /// </summary>
            XupYleftZback =  0x20420,
            // _Zback | _Yleft | _Xup


            // ------------------------------

            /// <summary>
            /// vzhri, X-up, y-right, z-front
            /// </summary>
            XupYrightZfront = 0x10820,
            // _Zfront | _Yright | _Xup


            // ------------------------------

            /// <summary>
            /// vzhri, X-dow, y-left,  z-front
            /// </summary>
            XDownYleftZfront = 0x10440,
            // _Zfront | _Yleft | _Xdown

#endregion preset values in bits, do not use in progr. - made simple in app
        }

        #endregion ---------- enums ----------

        #endregion ---------- Setup items, to something for communication ----------
    }
}
