/*
 * Base for data values that hold a collection of items and expose them as ItemAnyValueBase, so
 * callers can count, read, add and compare items without knowing their concrete type. At this
 * level the collection is empty: ValueCount is 0, ValueToBase finds nothing and AddValue ignores
 * its item. Subclasses override these members to expose their own storage. Compare runs the base
 * comparison first, then either reports a count mismatch or pairs the two collections index by
 * index.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using UniversalDataV3.Compare;
using static UniversalDataV3.Constants.ConstantTypes;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesItems;

namespace UniversalDataV3.Values
{
	public class DataValueItemsAnyValueBase : DataValueExtBase
	{
		// Members
		
		private ItemAnyValueBase[] valuesBase = null;
		
		#region // Constructors
		
		public DataValueItemsAnyValueBase(EnumDataValueType valueType) 
			: base(valueType) { }
			
		public DataValueItemsAnyValueBase(EnumDataValueType valueType, string name) 
			: base(valueType, name) { }
		#endregion

		#region // Properties
		
		/// <summary>
		/// Each listed item type gets its own short element name inside the VS array; XmlSerializer
		/// needs a derived item type listed here to write or read it through this property.
		/// </summary>
		[XmlArray("VS")]
		[XmlArrayItem(typeof(ItemTimeSpanPrimitiveBool), ElementName = "PrmBol")]
		[XmlArrayItem(typeof(ItemTimeSpanPrimitiveByte), ElementName = "PrmByt")]
		[XmlArrayItem(typeof(ItemTimeSpanPrimitiveInt32), ElementName = "PrmI32")]
		[XmlArrayItem(typeof(ItemTimeSpanPrimitiveInt64), ElementName = "PrmI64")]
		[XmlArrayItem(typeof(ItemTimeSpanPrimitiveDouble), ElementName = "PrmDbl")]
		[XmlArrayItem(typeof(ItemTimeSpanPrimitiveString), ElementName = "PrmStr")]
		[XmlArrayItem(typeof(ItemTimeSpanPoint2DInt32), ElementName = "Pnt2DI32")]
		[XmlArrayItem(typeof(ItemTimeSpanPoint2DBool), ElementName = "Pnt2DBol")]
		[XmlArrayItem(typeof(ItemTimeSpanPoint2DByte), ElementName = "Pnt2DByt")]
		[XmlArrayItem(typeof(ItemTimeSpanPoint2DDouble), ElementName = "Pnt2DDbl")]
		[XmlArrayItem(typeof(ItemTimeSpanPoint2DInt64), ElementName = "Pnt2DI64")]
		[XmlArrayItem(typeof(ItemTimeSpanPoint2DString), ElementName = "Pnt2DStr")]
		[XmlArrayItem(typeof(ItemTimeSpanPoint3DBool), ElementName = "Pnt3DBol")]
		[XmlArrayItem(typeof(ItemTimeSpanPoint3DByte), ElementName = "Pnt3DByt")]
		[XmlArrayItem(typeof(ItemTimeSpanPoint3DInt32), ElementName = "Pnt3DI32")]
		[XmlArrayItem(typeof(ItemTimeSpanPoint3DInt64), ElementName = "Pnt3DI64")]
		[XmlArrayItem(typeof(ItemTimeSpanPoint3DDouble), ElementName = "Pnt3DDbl")]
		[XmlArrayItem(typeof(ItemTimeSpanPoint3DString), ElementName = "Pnt3DStr")]
		public virtual ItemAnyValueBase[] ValuesBase
		{
			get { return valuesBase; }
			set { valuesBase = value;  }
		}

		[XmlIgnore]
		public virtual int ValueCount { get { return default(int); } }
		#endregion
		
		#region // 
		public virtual bool ValueToBase(int index, out ItemAnyValueBase data)
		{
			data = null;
			return false;
		}
		
		// Добавляет к существующей коллекции новый элемент
		public virtual void AddValue(ItemAnyValueBase item)
		{
			;
		}
		#endregion
		
		#region // Сравнение и вывод в текстовом формате и т.д.
		public override string ToString()
		{
			// sb is the builder shared with the base: ToStringStart must run before this class
			// appends, and ToStringEnd before the text is read.
			base.ToStringStart();
			sb.Append("Value = ").Append("...").Append(", ");
			base.ToStringEnd();
			return sb.ToString();
		}
		
		public override void Compare(DataValueExtBase dataValueTarget, ref List<CompareResult> compareResult)
		{
			base.Compare(dataValueTarget, ref compareResult);			
			// The explicit cast throws InvalidCastException when the target is not a
			// DataValueItemsAnyValueBase.
			var dataValuesTarget = (DataValueItemsAnyValueBase)dataValueTarget;
			
			// Different counts give one ItemsCount entry and stop, since index pairing would run
			// past the shorter collection; a null compareResult still stops but records nothing.
			if (!(ValueCount == dataValuesTarget.ValueCount)) 
			{
				if (compareResult != null) compareResult.Add(new CompareResult() { NameClass = GetType().Name, NameValue = "ItemsCount" });				
				return;
			}
			
			int count = ValueCount;
			// Example: both sides hold 3 items, so items 0, 1 and 2 are compared pairwise, and
			// each appends its own differences to the same list.
			for (int i = 0; i < count; i++) 
			{
				ValuesBase[i].Compare(dataValuesTarget.ValuesBase[i], ref compareResult);
			}
		}
		#endregion
	}
}
