/*
 * XML payloads that describe a user for exchange with a server. The base class carries the
 * application code and name, target area and location, user ident, password and user state as
 * attributes. The two subclasses add no members and differ only in their root element name, so the
 * same fields serialize under SrvUserStartUp or SrvUserSetCode.
 */
namespace FrameworkClasses.Common
{
  using System;
  using System.Xml.Serialization;

  [XmlRoot("SrvUserBaseInfo")]
  public class SrvUserBaseInfo
  {
    string appCode;
    string appName;
    string targetArea;
    string targetLocation;
    string userIdent;
    string userPswd;
    FrameworkConstsBase.EnumUserState userState;
    string dateTime;

    [XmlAttribute("AppCode")]
    public string AppCode { get { return appCode; } set { appCode = value; } }
    [XmlAttribute("AppName")]
    public string AppName { get { return appName; } set { appName = value; } }
    [XmlAttribute("TarArea")]
    public string TargetArea { get { return targetArea; } set { targetArea = value; } }
    [XmlAttribute("TarLoc")]
    public string TargetLocation { get { return targetLocation; } set { targetLocation = value; } }
    [XmlAttribute("UserIdent")]
    public string UserIdent { get { return userIdent; } set { userIdent = value; } }
    [XmlAttribute("UserPswd")]
    public string UserPswd { get { return userPswd; } set { userPswd = value; } }
    [XmlAttribute("UserState")]
    public FrameworkConstsBase.EnumUserState UserState { get { return userState; } set { userState = value; } }
    /// <summary>
    /// Marked XmlIgnore, so the serializer neither writes this value nor reads it back.
    /// </summary>
    [XmlIgnore]
    public string DateTime { get { return dateTime; } set { dateTime = value; } }

  }

  [XmlRoot("SrvUserStartUp")]
  public class SrvUserStartUp : SrvUserBaseInfo
  {
  }


  [XmlRoot("SrvUserSetCode")]
  public class SrvUserSetCode : SrvUserBaseInfo
  {
  }
}
