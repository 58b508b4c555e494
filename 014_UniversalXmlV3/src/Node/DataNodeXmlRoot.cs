using UniversalDataV3.Node;
using UniversalDataV3.DataStore;
using UniversalDataV3.Main;
using UniversalDataV3.ValuesInfos;

namespace UniversalXmlV3.Node
{
    /// <summary>
    /// Trida pro praci s korenovym uzlem v XML formatu a a ulozeni jeji hodnoty na disk v tomto specifickem formatu 
    /// </summary>
    public class DataNodeXmlRoot : DataNodeXml
    {
        /// <summary>
        /// Korenova uzel v konfiguraci, jmeno adresare je jmeno tohoto korenoveho uzlu
        /// </summary>
        /// <param name="dirNameIn">Adresar, kde je ulozen hodnota korenoveho uzlu</param>
        public DataNodeXmlRoot(string dirNameIn)
            : base(dirNameIn, new DataValueInfoRoot(), false)
        {
        }
    }
}
