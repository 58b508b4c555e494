using System.Text;
using System.Xml.Serialization;

namespace FrameworkClasses.Common
{
    [XmlRoot("SrvUserTechMsg")]
    public class SrvUserTechMsg : SrvUserBaseInfo
    {
        private string m_txt;
        [XmlIgnore]
        public string Text { get { return m_txt; } set { m_txt = value; } }

        /// <summary>
        /// Writing HTML-encodes Text, so "a&lt;b" is stored as "a&amp;lt;b", and reading decodes it
        /// back into Text.
        /// </summary>
        [XmlAttribute("Text")]
        public string TextXml
        {
            get { return System.Net.WebUtility.HtmlEncode(this.Text); }
            set { this.Text = System.Net.WebUtility.HtmlDecode(value); }
        }

        private string m_fileName;
        /// <summary>
        /// The file name is excluded from XML, so it does not survive a serialize and deserialize
        /// round trip.
        /// </summary>
        [XmlIgnore]
        public string FileName { get { return m_fileName; } set { m_fileName = value; } }

        /// <summary>
        /// Puts the message text first, followed by a blank line and one "Name: value" line per
        /// inherited field.
        /// </summary>
        public override string ToString()
        {
            StringBuilder b = new StringBuilder();
            b.Append("Text:\n").Append(Text).Append("\n\n");
            b.Append("AppCode: ").Append(this.AppCode).Append("\n");
            b.Append("AppName: ").Append(this.AppName).Append("\n");
            b.Append("TargetArea: ").Append(this.TargetArea).Append("\n");
            b.Append("TargetLocation: ").Append(this.TargetLocation).Append("\n");
            b.Append("UserIdent: ").Append(this.UserIdent).Append("\n");
            b.Append("UserState: ").Append(this.UserState.ToString()).Append("\n");
            return b.ToString();
        }
    }  

    /// <summary>
    /// The XML root is "UserTaskInfo", not the class name.
    /// </summary>
    [XmlRoot("UserTaskInfo")]
    public class SrvUserTaskInfo : SrvUserBaseInfo
    {
        private string m_task;
        [XmlAttribute("Task")]
        public string Task { get { return m_task; } set { m_task = value; } }
        private string m_ver;
        [XmlAttribute("Ver")]
        public string Ver { get { return m_ver; } set { m_ver = value; } }
        private string m_spec;
        [XmlAttribute("Spec")]
        public string Spec { get { return m_spec; } set { m_spec = value; } }    

        private int m_level;
        [XmlAttribute("Level")]
        public int Level { get { return m_level; } set { m_level = value; } }
        private int m_score;
        [XmlAttribute("Score")]
        public int Score { get { return m_score; } set { m_score = value; } }
        private int m_time;
        [XmlAttribute("Time")]
        public int Time { get { return m_time; } set { m_time = value; } }
    }
}
