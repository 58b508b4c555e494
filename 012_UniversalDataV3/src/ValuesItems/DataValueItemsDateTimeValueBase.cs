/*
 * Collections of time-stamped primitive values. DataValueItemsDateTimeValueBase combines the
 * ItemsDateTimePrimitive flag with the element type passed in,
 * DataValueItemsDateTimePrimitiveGenerBase<T> keeps the items in a List<T>, and each concrete
 * class fixes the element type and forwards its constructors. Items enter through the list and
 * array constructors, the Values setter or AddValue(T), and ValueCount reports the list size. The
 * XML-facing ValuesBase array is a separate field, and nothing in these classes copies the list
 * into it or back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using UniversalDataV3.Compare;
using UniversalDataV3.Constants;
using static UniversalDataV3.Constants.ConstantTypes;
using UniversalDataV3.Values;

namespace UniversalDataV3.ValuesItems
{
	#region DataValueItemsDateTimeValueBase, DataValueItemsDateTimePrimitiveBase
	/// <summary>
	/// Declares its own ValuesBase typed as ItemDateTimeValueBase[]; it hides, rather than
	/// overrides, the inherited ItemAnyValueBase[] property, so code holding a
	/// DataValueItemsAnyValueBase reference still reaches the inherited one.
	/// </summary>
	public class DataValueItemsDateTimeValueBase : DataValueItemsAnyValueBase
	{
		// Members
		
		private ItemDateTimeValueBase[] dateTimeValuesBase = null;
		
		#region // Constructors
		/// <summary>
		/// Bitwise OR of the flag and the element type, e.g. ItemsDateTimePrimitive | Int32 for the
		/// Int32 collection; callers pass only the element type.
		/// </summary>
		public DataValueItemsDateTimeValueBase(EnumDataValueType valueType) 
			: base(EnumDataValueType.ItemsDateTimePrimitive | valueType) { }
			
		public DataValueItemsDateTimeValueBase(EnumDataValueType valueType, string name) 
			: base(EnumDataValueType.ItemsDateTimePrimitive | valueType, name) { }
		#endregion
		
		#region // Properties		
		// Получить размер структуры в байтах
		public virtual int Size { get { return 0; } }
		
		/// <summary>
		/// Item types listed here get short element names inside the Values array; XmlSerializer
		/// needs every stored derived type listed to write or read it.
		/// </summary>
		[XmlArray("Values")]
		[XmlArrayItem(typeof(ItemDateTimePrimitiveBool),	 ElementName = "IPrmBool")]
		[XmlArrayItem(typeof(ItemDateTimePrimitiveByte),	 ElementName = "IPrmByte")]
		[XmlArrayItem(typeof(ItemDateTimePrimitiveInt32),	 ElementName = "IPrmInt32")]
		[XmlArrayItem(typeof(ItemDateTimePrimitiveInt64),	 ElementName = "IPrmInt64")]
		[XmlArrayItem(typeof(ItemDateTimePrimitiveDouble),	 ElementName = "IPrmDouble")]
		[XmlArrayItem(typeof(ItemDateTimePrimitiveString),	 ElementName = "IPrmStr")]
		[XmlArrayItem(typeof(ItemDateTimePrimitiveInt8),	 ElementName = "IPrmInt8")]
		[XmlArrayItem(typeof(ItemDateTimePrimitiveInt16),	 ElementName = "IPrmInt16")]
		[XmlArrayItem(typeof(ItemDateTimePrimitiveUInt16),	 ElementName = "IPrmUInt16")]
		[XmlArrayItem(typeof(ItemDateTimePrimitiveUInt32),	 ElementName = "IPrmUInt32")]
		[XmlArrayItem(typeof(ItemDateTimePrimitiveUInt64),	 ElementName = "IPrmUInt64")]
		[XmlArrayItem(typeof(ItemDateTimePrimitiveSingle),	 ElementName = "IPrmSingle")]
		public virtual ItemDateTimeValueBase[] ValuesBase
		{
			get { return dateTimeValuesBase; }
			set { dateTimeValuesBase = value;  }
		}
		
		// Базовая часть
		[XmlIgnore]
		public virtual List<ItemDateTimeValueBase> ValuesListBase { get { return null; } }		
		#endregion
		
		#region // Добавляет к существующей коллекции новый элемент
		/// <summary>
		/// Does nothing: calls through a DataValueItemsDateTimeValueBase reference land here and
		/// add no item. The generic subclass stores items through AddValue(T), an overload rather
		/// than an override, and the inherited AddValue(ItemAnyValueBase) is not overridden either.
		/// </summary>
		public virtual void AddValue(ItemDateTimeValueBase dateTimeAndValueBase)
		{
			;
		}
		#endregion
	}
	
	/// <summary>
	/// The stored type is ItemsDateTimePrimitive plus the element type.
	/// </summary>
	public class DataValueItemsDateTimePrimitiveBase : DataValueItemsDateTimeValueBase
	{
		/// <summary>
		/// Passes the element type through unchanged; the flag is added one level up.
		/// </summary>
		public DataValueItemsDateTimePrimitiveBase(EnumDataValueType valueType) 
			: base(valueType) { }
			
		public DataValueItemsDateTimePrimitiveBase(EnumDataValueType valueType, string name) 
			: base(valueType, name) { }
	}
	#endregion
		
	#region DataValueItemsDateTimePrimitiveGenerBase
	/// <summary>
	/// The values list is created by its field initializer, which runs before any constructor body,
	/// so derived constructors can AddRange into it at once.
	/// </summary>
	public class DataValueItemsDateTimePrimitiveGenerBase<T> : DataValueItemsDateTimePrimitiveBase 
		where T:ItemDatePrimitiveBase
	{
		// Members
		
		protected List<T> values = new List<T>();
		
		#region // Constructors
		
		public DataValueItemsDateTimePrimitiveGenerBase(EnumDataValueType valueType) 
			: base(valueType) { }
			
		public DataValueItemsDateTimePrimitiveGenerBase(EnumDataValueType valueType, string name) 
			: base(valueType, name) { }
			
		public DataValueItemsDateTimePrimitiveGenerBase(EnumDataValueType valueType, string name, 
			List<T> values) 
			: base(valueType, name)
		{
			// AddRange copies the element references into the owned list; the caller's list or
			// array is not kept, and a null argument throws ArgumentNullException.
			this.values.AddRange(values);
		}
		
		public DataValueItemsDateTimePrimitiveGenerBase(EnumDataValueType valueType, string name, 
			T[] values) 
			: base(valueType, name)
		{
			this.values.AddRange(values);
		}
		#endregion

		#region // Properties		
		/// <summary>
		/// XmlIgnore keeps the typed list out of XML output.
		/// </summary>
		[XmlIgnore]
		public List<T> Values
		{
			get 
			{ 
				return values; 
			}
			set 
			{
				// The setter keeps the caller's list itself rather than a copy, and it is the only
				// path here that sets the change flag; AddValue and edits to the returned list
				// leave the flag unchanged.
				values = value;
				change = true;
			}
		}

		// Добавляет к существующей коллекции новый элемент
		public virtual void AddValue(T t)
		{
			// Appends without checks, so duplicate and null items are kept.
			values.Add(t);
		}
		
		/// <summary>
		/// Overrides the base count with the list size, so an empty list gives 0; the inherited
		/// Compare uses this count to decide whether two collections match in size.
		/// </summary>
		public override int ValueCount { get { return values.Count; } }
		#endregion
	}
	#endregion
	
	#region DataValueItemsDateTimePrimitiveBool
	/// <summary>
	/// Bool collection: every constructor reaches the base with EnumDataValueType.Bool, so the
	/// stored type is ItemsDateTimePrimitive | Bool.
	/// </summary>
	public class DataValueItemsDateTimePrimitiveBool : 
		DataValueItemsDateTimePrimitiveGenerBase<ItemDateTimePrimitiveBool>
	{
		public DataValueItemsDateTimePrimitiveBool() 
			: base(EnumDataValueType.Bool) { }
			
		public DataValueItemsDateTimePrimitiveBool(string name) 
			: base(EnumDataValueType.Bool, name) { }

		/// <summary>
		/// Chains through this(name) so the type is set once, then fills the protected list
		/// directly; a list of two items gives ValueCount 2.
		/// </summary>
		public DataValueItemsDateTimePrimitiveBool(string name, 
			List<ItemDateTimePrimitiveBool> values) 
			: this(name) 
		{ 
			this.values.AddRange(values); 
		}
		
		public DataValueItemsDateTimePrimitiveBool(string name, 
			ItemDateTimePrimitiveBool[] values) 
			: this(name) 
		{ 
			this.values.AddRange(values); 
		}
	}
	#endregion
	

	#region DataValueItemsDateTimePrimitiveByte
	/// <summary>
	/// Same pattern for Byte items; the stored type is ItemsDateTimePrimitive | Byte.
	/// </summary>
	public class DataValueItemsDateTimePrimitiveByte : 
		DataValueItemsDateTimePrimitiveGenerBase<ItemDateTimePrimitiveByte>
	{
		public DataValueItemsDateTimePrimitiveByte() 
			: base(EnumDataValueType.Byte) { }
			
		public DataValueItemsDateTimePrimitiveByte(string name) 
			: base(EnumDataValueType.Byte, name) { }

		public DataValueItemsDateTimePrimitiveByte(string name, 
			List<ItemDateTimePrimitiveByte> values)
			: this(name) 
		{ 
			this.values.AddRange(values); 
		}
		
		public DataValueItemsDateTimePrimitiveByte(string name, 
			ItemDateTimePrimitiveByte[] values)
			: this(name) 
		{ 
			this.values.AddRange(values); 
		}
	}
	#endregion
	
	#region DataValueItemsDateTimePrimitiveInt32
	/// <summary>
	/// Int32 collection; the stored type is ItemsDateTimePrimitive | Int32, and the constructors
	/// fill the list after the type is set.
	/// </summary>
	public class DataValueItemsDateTimePrimitiveInt32 : 
		DataValueItemsDateTimePrimitiveGenerBase<ItemDateTimePrimitiveInt32>
	{
		public DataValueItemsDateTimePrimitiveInt32() 
			: base(EnumDataValueType.Int32) { }
			
		public DataValueItemsDateTimePrimitiveInt32(string name) 
			: base(EnumDataValueType.Int32, name) { }

		public DataValueItemsDateTimePrimitiveInt32(string name, 
			List<ItemDateTimePrimitiveInt32> values)
			: this(name) 
		{ 
			this.values.AddRange(values); 
		}

		public DataValueItemsDateTimePrimitiveInt32(string name, 
			ItemDateTimePrimitiveInt32[] values)
			: this(name) 
		{ 
			this.values.AddRange(values); 
		}
	}
	#endregion

	#region DataValueItemsDateTimePrimitiveInt64
	/// <summary>
	/// Int64 collection built the same way; the stored type is ItemsDateTimePrimitive | Int64.
	/// </summary>
	public class DataValueItemsDateTimePrimitiveInt64 : 
		DataValueItemsDateTimePrimitiveGenerBase<ItemDateTimePrimitiveInt64>
	{
		public DataValueItemsDateTimePrimitiveInt64() 
			: base(EnumDataValueType.Int64) { }
			
		public DataValueItemsDateTimePrimitiveInt64(string name) 
			: base(EnumDataValueType.Int64, name) { }

		public DataValueItemsDateTimePrimitiveInt64(string name, 
			List<ItemDateTimePrimitiveInt64> values)
			: this(name) 
		{ 
			this.values.AddRange(values); 
		}
			
		public DataValueItemsDateTimePrimitiveInt64(string name, 
			ItemDateTimePrimitiveInt64[] values)
			: this(name) 
		{ 
			this.values.AddRange(values); 
		}
	}
	#endregion
	
	#region DataValueItemsDateTimePrimitiveDouble
	/// <summary>
	/// Double collection; the array and list constructors append in the given order, so item order
	/// is the caller's order.
	/// </summary>
	public class DataValueItemsDateTimePrimitiveDouble : 
		DataValueItemsDateTimePrimitiveGenerBase<ItemDateTimePrimitiveDouble>
	{
		public DataValueItemsDateTimePrimitiveDouble() 
			: base(EnumDataValueType.Double) { }
			
		public DataValueItemsDateTimePrimitiveDouble(string name) 
			: base(EnumDataValueType.Double, name) { }
			
		public DataValueItemsDateTimePrimitiveDouble(string name, 
			List<ItemDateTimePrimitiveDouble> values)
			: this(name) 
		{ 
			this.values.AddRange(values); 
		}
		
		public DataValueItemsDateTimePrimitiveDouble(string name, 
			ItemDateTimePrimitiveDouble[] values)
			: this(name) 
		{ 
			this.values.AddRange(values); 
		}
	}
	#endregion
	
	#region DataValueItemsDateTimePrimitiveString
	/// <summary>
	/// String collection; the stored type is ItemsDateTimePrimitive | String, with items appended
	/// in the order given.
	/// </summary>
	public class DataValueItemsDateTimePrimitiveString : 
		DataValueItemsDateTimePrimitiveGenerBase<ItemDateTimePrimitiveString>
	{
		public DataValueItemsDateTimePrimitiveString() 
			: base(EnumDataValueType.String) { }
			
		public DataValueItemsDateTimePrimitiveString(string name) 
			: base(EnumDataValueType.String, name) { }

		public DataValueItemsDateTimePrimitiveString(string name, 
			List<ItemDateTimePrimitiveString> values)
			: this(name) 
		{ 
			this.values.AddRange(values); 
		}

		public DataValueItemsDateTimePrimitiveString(string name, 
			ItemDateTimePrimitiveString[] values)
			: this(name) 
		{ 
			this.values.AddRange(values); 
		}
	}
	#endregion

	#region DataValueListDateTimeAndValuePrimitiveInt8
	/// <summary>
	/// Built the same way as the other collections, for Int8 items, with the stored type
	/// ItemsDateTimePrimitive | Int8.
	/// </summary>
	public class DataValueListDateTimeAndValuePrimitiveInt8 : 
		DataValueItemsDateTimePrimitiveGenerBase<ItemDateTimePrimitiveInt8>
	{
		
		public DataValueListDateTimeAndValuePrimitiveInt8() 
			: base(EnumDataValueType.Int8) { }
			
		public DataValueListDateTimeAndValuePrimitiveInt8(string name) 
			: base(EnumDataValueType.Int8, name) { }

		public DataValueListDateTimeAndValuePrimitiveInt8(string name, 
			List<ItemDateTimePrimitiveInt8> values)
			: this(name) 
		{ 
			this.values.AddRange(values); 
		}

		public DataValueListDateTimeAndValuePrimitiveInt8(string name, 
			ItemDateTimePrimitiveInt8[] values)
			: this(name) 
		{ 
			this.values.AddRange(values); 
		}
	}
	#endregion
	
	#region DataValueListDateTimeAndValuePrimitiveInt16
	/// <summary>
	/// Int16 collection; the stored type is ItemsDateTimePrimitive | Int16.
	/// </summary>
	public class DataValueListDateTimeAndValuePrimitiveInt16 : 
		DataValueItemsDateTimePrimitiveGenerBase<ItemDateTimePrimitiveInt16>
	{
		public DataValueListDateTimeAndValuePrimitiveInt16() 
			: base(EnumDataValueType.Int16) { }
			
		public DataValueListDateTimeAndValuePrimitiveInt16(string name) 
			: base(EnumDataValueType.Int16, name) { }
			
		public DataValueListDateTimeAndValuePrimitiveInt16(string name, 
			List<ItemDateTimePrimitiveInt16> values)
			: this(name) 
		{ 
			this.values.AddRange(values); 
		}
		
		public DataValueListDateTimeAndValuePrimitiveInt16(string name, 
			ItemDateTimePrimitiveInt16[] values)
			: this(name) 
		{ 
			this.values.AddRange(values); 
		}
	}
	#endregion
	
	#region DataValueListDateTimeAndValuePrimitiveUInt16
	/// <summary>
	/// UInt16 collection; the stored type is ItemsDateTimePrimitive | UInt16.
	/// </summary>
	public class DataValueListDateTimeAndValuePrimitiveUInt16 : 
		DataValueItemsDateTimePrimitiveGenerBase<ItemDateTimePrimitiveUInt16>
	{
		public DataValueListDateTimeAndValuePrimitiveUInt16() 
			: base(EnumDataValueType.UInt16) { }
			
		public DataValueListDateTimeAndValuePrimitiveUInt16(string name) 
			: base(EnumDataValueType.UInt16, name) { }

		public DataValueListDateTimeAndValuePrimitiveUInt16(string name, 
			List<ItemDateTimePrimitiveUInt16> values)
			: this(name) 
		{ 
			this.values.AddRange(values); 
		}
		
		public DataValueListDateTimeAndValuePrimitiveUInt16(string name, 
			ItemDateTimePrimitiveUInt16[] values)
			: this(name) 
		{ 
			this.values.AddRange(values); 
		}
	}
	#endregion
	
	#region DataValueListDateTimeAndValuePrimitiveUInt32
	/// <summary>
	/// UInt32 collection; the stored type is ItemsDateTimePrimitive | UInt32.
	/// </summary>
	public class DataValueListDateTimeAndValuePrimitiveUInt32 : 
		DataValueItemsDateTimePrimitiveGenerBase<ItemDateTimePrimitiveUInt32>
	{
		public DataValueListDateTimeAndValuePrimitiveUInt32()
			: base(EnumDataValueType.UInt32) { }
			
		public DataValueListDateTimeAndValuePrimitiveUInt32(string name) 
			: base(EnumDataValueType.UInt32, name) { }
			
		public DataValueListDateTimeAndValuePrimitiveUInt32(string name,
			List<ItemDateTimePrimitiveUInt32> values)
			: this(name) 
		{ 
			this.values.AddRange(values); 
		}
		
		public DataValueListDateTimeAndValuePrimitiveUInt32(string name,
			ItemDateTimePrimitiveUInt32[] values)
			: this(name) 
		{ 
			this.values.AddRange(values); 
		}
	}
	#endregion
	
	#region DataValueListDateTimeAndValuePrimitiveUInt64
	/// <summary>
	/// UInt64 collection; the stored type is ItemsDateTimePrimitive | UInt64.
	/// </summary>
	public class DataValueListDateTimeAndValuePrimitiveUInt64 : 
		DataValueItemsDateTimePrimitiveGenerBase<ItemDateTimePrimitiveUInt64>
	{
		public DataValueListDateTimeAndValuePrimitiveUInt64() 
			: base(EnumDataValueType.UInt64) { }
			
		public DataValueListDateTimeAndValuePrimitiveUInt64(string name) 
			: base(EnumDataValueType.UInt64, name) { }
			
		public DataValueListDateTimeAndValuePrimitiveUInt64(string name, 
			List<ItemDateTimePrimitiveUInt64> values)
			: this(name) 
		{ 
			this.values.AddRange(values); 
		}
			
		public DataValueListDateTimeAndValuePrimitiveUInt64(string name, 
			ItemDateTimePrimitiveUInt64[] values)
			: this(name) 
		{ 
			this.values.AddRange(values); 
		}
	}
	#endregion
	
	#region DataValueListDateTimeAndValuePrimitiveSingle
	/// <summary>
	/// Single collection; the stored type is ItemsDateTimePrimitive | Single, with items appended
	/// in the order given.
	/// </summary>
	public class DataValueListDateTimeAndValuePrimitiveSingle : 
		DataValueItemsDateTimePrimitiveGenerBase<ItemDateTimePrimitiveSingle>
	{
		public DataValueListDateTimeAndValuePrimitiveSingle() 
			: base(EnumDataValueType.Single) { }
			
		public DataValueListDateTimeAndValuePrimitiveSingle(string name) 
			: base(EnumDataValueType.Single, name) { }

		public DataValueListDateTimeAndValuePrimitiveSingle(string name, 
			List<ItemDateTimePrimitiveSingle> values)
			: this(name) 
		{ 
			this.values.AddRange(values); 
		}

		public DataValueListDateTimeAndValuePrimitiveSingle(string name, 
			ItemDateTimePrimitiveSingle[] values)
			: this(name) 
		{ 
			this.values.AddRange(values); 
		}
	}
	#endregion
}
