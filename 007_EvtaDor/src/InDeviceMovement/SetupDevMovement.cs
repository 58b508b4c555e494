/*
 * XML-serialized averaging settings for the movement device, with per-axis window lengths
 * defaulting to 3.
 */
using DeviceBase;
using System.Xml.Serialization;
using System.Drawing.Design;
using EvtaDor.Math;



namespace InDeviceMovement
{
    public class SetupDevMovement : SetupDevSetupThreatCommunProtocolBase
    {

        /// <summary>
        /// Despite the element name EverageYes, it stores the averaging type, not a flag.
        /// </summary>
        [XmlElement("EverageYes")]
        public EnumEverageType everageType = EnumEverageType.None;

        [XmlElement("EverageItemsX")]
        public int everageItemsX = 3 ;

        [XmlElement("EverageItemsY")]
        public int everageItemsY = 3 ;

        [XmlElement("EverageItemsZ")]
        public int everageItemsZ = 3 ; 

    }
}
