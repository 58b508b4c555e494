#undef TraceWriteLineAll // A symbol for WriteLine on/off of all sequences


using UniversalDataV3.Constants;
using UniversalDataV3.Constants.ConstantTypes;
using UniversalDataV3.Values;


namespace UniversalXmlV2.Values
{
	/// <summary>
	/// Holds no XML handling for 2D points.
	/// </summary>
	class DataValuePoint2DXml
	{
	}
}
