/*
 * Root node over a directory: it wraps an empty root info value without writing it, so its
 * children are stored directly in that directory.
 */
#undef TraceWriteLineAll // A symbol for WriteLine on/off of all sequences

using UniversalDataV3.Node;
using UniversalDataV3.Values;
using UniversalDataV3.DataStore;

using UniversalXmlV2.Main;
using UniversalDataV3.ValuesInfos;

namespace UniversalXmlV2.Node
{
	public class DataNodeXmlRoot : DataNodeXml
	{
		public DataNodeXmlRoot(string dirNameIn)
            : base(dirNameIn, new DataValueInfoRoot(), false)
		{
		}
	}
}
