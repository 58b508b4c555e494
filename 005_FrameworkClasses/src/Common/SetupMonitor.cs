/*
 * Stores the chosen monitor type name, its parameters and a patient distance that defaults to 50,
 * all as XML elements.
 */
using System.Xml.Serialization;

namespace FrameworkClasses.Common
{
    public class SetupMonitor
    {
        [XmlElement("MonitorType")]
        public string monitorType = "---";
        

        [XmlElement("MonitorParams")]
        public MonitorParams monitorParams = new MonitorParams();
        

        [XmlElement("PatientDistance")]
        public int patientDistance = 50;
    }
}
