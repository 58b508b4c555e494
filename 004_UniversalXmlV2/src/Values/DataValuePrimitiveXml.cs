#undef TraceWriteLogAll // A symbol for logging in a file on/off of all sequences


using UniversalDataV3.Constants;
using UniversalDataV3.Constants.ConstantTypes;
using UniversalDataV3.Values;

namespace UniversalXmlV2.Values
{
	/// <summary>
	/// Holds no XML handling for primitive values.
	/// </summary>
	class DataValuePrimitiveXml
	{
	}
}
