/*
 * Serializes one user's permission record under the UserPermission root: the ident, state flags
 * and a list of blocked passwords.
 */
using FrameworkClasses.Common;
using System.Collections.Generic;
using System.Xml.Serialization;
using static FrameworkClasses.Common.FrameworkConstants;

namespace FrameworkClasses.Common
{
    [XmlRoot("UserPermission")]
    public class UserPermission
    {
        //--------------------------------------------------

        [XmlElement("UserIdent")]
        public string UserIdent { get; set; } = string.Empty;


        [XmlElement("State")]
        public EnumUserPermissionState state { get; set; } = EnumUserPermissionState.None;


        /// <summary>
        /// Written as one BlockedPswds element with a UserPswd child per entry. If the element is
        /// absent, the empty list remains.
        /// </summary>
        [XmlArray("BlockedPswds")]
        [XmlArrayItem("UserPswd", typeof(string))]
        public List<string> blockedUserPswds = new List<string>();

        //--------------------------------------------------
    }
}
