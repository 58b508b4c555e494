/*
 * Describes monitor catalogs for XML. MonitorsTypesAndFiles lists MonitorsType entries, each
 * naming a type and a file, and MonitorsParams holds the MonitorParams list from such a file.
 * MonitorsType.monitorsParams is XmlIgnore, so it stays null after deserialization until code
 * attaches parameters. MonitorParams formats itself for display and can be copied.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace FrameworkClasses.Common
{
    public class MonitorsTypesAndFiles
    {
        [XmlArray("Monitors")]
        [XmlArrayItem("MonitorsType", typeof(MonitorsType))]
        public List<MonitorsType> monitorsFiles = null;
    }


    public class MonitorsType
    {
        /// <summary>
        /// Returning the type name makes list controls show it.
        /// </summary>
        public override string ToString()
        {
            return monitorsType;
        }


        [XmlAttribute("MonitorsType")]
        public string monitorsType = string.Empty;


        [XmlAttribute("MonitorsFile")]
        public string monitorsFile = string.Empty;

        /// <summary>
        /// Not read from or written to the XML.
        /// </summary>
        [XmlIgnore]
        public MonitorsParams monitorsParams = null;
    }

    public class MonitorsParams
    {
        [XmlArray("Monitors")]
        [XmlArrayItem("MonitorParams", typeof(MonitorParams))]
        public List<MonitorParams> Monitors = new List<MonitorParams>();
    }


    public class MonitorParams
    {
        [XmlIgnore]
        public const string vlastni = "Vlastni nastaveni";


        /// <summary>
        /// For example, firm "F", type "T", panel "IPS", size "24", ration "16:9", 1920 x 1080 and
        /// 53.5 x 30 give: F T IPS 24" 16:9 [ 1920 x 1080 ] ( 53.5 x 30 cm ). The floats use the
        /// current culture's decimal separator.
        /// </summary>
        public override string ToString()
        {
            // An entry whose firm begins with vlastni shows only the firm text.
            if (firm.StartsWith(vlastni))
            {
                return firm;
            }
            else
            {
                return firm + " " + type + " " + panel + " " + size + "\" " + ration + " [ " + resWidth + " x " + resHeight 
                    + " ] ( " + sizeWidth + " x " + sizeHeight + " cm )";
            }
        }

        /// <summary>
        /// A runtime flag that is never serialized.
        /// </summary>
        [XmlIgnore]
        public bool stored = false;


        [XmlAttribute("Firm")]
        public string firm = string.Empty;


        [XmlAttribute("Type")]
        public string type = string.Empty;


        [XmlAttribute("Panel")]
        public string panel = string.Empty;                  // stat. obsah, statický pixel, ...


        [XmlAttribute("Size")]
        public string size = string.Empty;                  // velikost


        [XmlAttribute("Ratio")]
        public string ration = string.Empty;                 // poměr stran

        /// <summary>
        /// A ushort holds 0 to 65535. The default resolution is 801 x 601.
        /// </summary>
        [XmlAttribute("ResWidth")]
        public ushort resWidth = 801;                 // rozlišení

        [XmlAttribute("ResHeight")]
        public ushort resHeight = 601;                 // rozlišení


        [XmlAttribute("SizeWidth")]
        public float sizeWidth = 50f;                // velikost displaye X

        [XmlAttribute("SizeHeight")]
        public float sizeHeight = 30f;               // velikost displaye Y


        public MonitorParams()
        {

        }


        /// <summary>
        /// Copies every serialized field. stored is not copied, so the copy keeps false.
        /// </summary>
        public MonitorParams(MonitorParams monitorParamsIn)
        {
            this.firm = monitorParamsIn.firm;
            this.type = monitorParamsIn.type;
            this.panel = monitorParamsIn.panel;
            this.size = monitorParamsIn.size;
            this.ration = monitorParamsIn.ration;

            this.resWidth = monitorParamsIn.resWidth;
            this.resHeight = monitorParamsIn.resHeight;
            this.sizeWidth = monitorParamsIn.sizeWidth;
            this.sizeHeight = monitorParamsIn.sizeHeight;
        }
    }
}
