/*
 * Base for block task items, holding the XML Ident attribute, empty by default.
 */
namespace FrameworkClasses.Common
{
  using System.Xml.Serialization;

  public class FrmItemBase
  {
    [XmlAttribute("Ident")]
    public string Ident = string.Empty;
  }
}
