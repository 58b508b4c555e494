/*
 * Serializes per-user app setup under the UserSetupApp root: the window position, and whether the
 * primary monitor is used, which defaults to true.
 */
using System.Xml.Serialization;
using EvtaDor.Setup;

namespace FrameworkClasses.Common
{
    [XmlRoot("UserSetupApp")]
    public class UserSetupApp
    {
        //--------------------------------------------------

        [XmlElement("WindowPosition")]
        public SetupDialogPosition WindowPosition = new SetupDialogPosition();


        // framework params

        [XmlElement("MonitorPrimary")]
        public bool MonitorPrimary = true;
  
        //--------------------------------------------------
    }
}
