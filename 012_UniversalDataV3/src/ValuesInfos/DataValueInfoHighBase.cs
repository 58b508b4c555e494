/*
 * Declares two nodes of the info tree on top of DataValueInfoHigh2Base, which supplies the child
 * storage. One is a Doctor-typed node holding DataValueInfoPatient children. The other is a
 * Root-typed node, created with the name "Root", holding DataValueInfoItems children.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using UniversalDataV3.Compare;
using static UniversalDataV3.Constants.ConstantTypes;

namespace UniversalDataV3.ValuesInfos
{
	#region DataValueInfoDoctor, DataValueInfoRoot
	/// <summary>
	/// XmlRoot sets the element name used when a doctor is the top element of a serialized
	/// document.
	/// </summary>
	[XmlRoot("DVInfoDoctor")]
	public class DataValueInfoDoctor : DataValueInfoHigh2Base<DataValueInfoPatient>
	{
		// Members
		
		#region // Constructors
	
		public DataValueInfoDoctor() : base(EnumDataValueType.Doctor) { }
		
		public DataValueInfoDoctor(string name) : base(EnumDataValueType.Doctor, name) { }
		
		public DataValueInfoDoctor(string name, List<DataValueInfoPatient> items) 
			: base(EnumDataValueType.Doctor, name, items) { }
			
		public DataValueInfoDoctor(string name, DataValueInfoPatient[] items)
			: base(EnumDataValueType.Doctor, name, items) { }
		#endregion
	}
	
	[XmlRoot("DVInfoRoot")]
	public class DataValueInfoRoot : DataValueInfoHigh2Base<DataValueInfoItems>
	{
		// Members
		
		#region // Constructors
		
		public DataValueInfoRoot() : base(EnumDataValueType.Root, "Root") { }
		#endregion
	}
	#endregion
}
