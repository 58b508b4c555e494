/*
 * Holds server-related user settings as XML: a login flag, the target area and location, the user
 * ident and password, and whether data is sent, which defaults to true. userLoggedYesIdentLast is
 * runtime only.
 */
using System.Xml.Serialization;

namespace FrameworkClasses.Common
{
    public class SetupServer
    {
        //--------------------------------------------------
        [XmlElement("UserLoggedYes")]
        public bool userLoggedYes { get; set; } = false;


        /// <summary>
        /// The element is named TaskArea but the field is targetArea. Renaming the field keeps
        /// existing files readable; renaming the element does not.
        /// </summary>
        [XmlElement("TaskArea")]
        public string targetArea = string.Empty;


        [XmlElement("TaskLocation")]
        public string targetLocation = string.Empty;


        [XmlElement("UserIdent")]
        public string userIdent = Common.FrameworkConstants.userCodeNone;


        [XmlElement("UserPswd")]
        public string userPswd = "----------";


        [XmlElement("UserDataSend")]
        public bool userDataSend = true;

        //----------------------------------------

        [XmlIgnore]
        public string userLoggedYesIdentLast = string.Empty;
        //--------------------------------------------------
    }
}
