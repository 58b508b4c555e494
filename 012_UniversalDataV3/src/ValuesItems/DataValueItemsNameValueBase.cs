/*
 * Collections of named primitive values. DataValueItemsNamePrimitiveBase combines the
 * ItemsNamePrimitive flag with the element type, DataValueItemsNamePrimitiveBase<T> keeps the
 * items in a List<T>, and each concrete class fixes the element type and fills the list. The
 * generic layer overrides the ItemAnyValueBase members of DataValueItemsAnyValueBase. As a result,
 * code that knows only the base type counts, reads and adds to the same list, and the inherited
 * Compare walks those items pairwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using UniversalDataV3.Constants;
using static UniversalDataV3.Constants.ConstantTypes;
using UniversalDataV3.Values;

namespace UniversalDataV3.ValuesItems
{
	#region DataValueItemsNameValueBase, DataValueItemsNamePrimitiveBase
	/// <summary>
	/// Passes the type through unchanged; the ItemsNamePrimitive flag is added one level down.
	/// </summary>
	public class DataValueItemsNameValueBase : DataValueItemsAnyValueBase
	{
		#region //
		public DataValueItemsNameValueBase(EnumDataValueType valueType) 
			: base(valueType) { }
			
		public DataValueItemsNameValueBase(EnumDataValueType valueType, string name) 
			: base(valueType, name) { }
		#endregion
	}

	public class DataValueItemsNamePrimitiveBase : DataValueItemsNameValueBase
	{
		/// <summary>
		/// Bitwise OR of the flag and the element type, e.g. ItemsNamePrimitive | String for the
		/// String collection.
		/// </summary>
		public DataValueItemsNamePrimitiveBase(EnumDataValueType valueType) 
			: base(EnumDataValueType.ItemsNamePrimitive | valueType) { }
			
		public DataValueItemsNamePrimitiveBase(EnumDataValueType valueType, string name) 
			: base(EnumDataValueType.ItemsNamePrimitive | valueType, name) { }
	}
	#endregion
	
	#region DataValueItemsNamePrimitiveBase<T>
	public class DataValueItemsNamePrimitiveBase<T> : DataValueItemsNamePrimitiveBase 
		where T : ItemNamePrimitiveBase
	{
		// Members
		
		protected List<T> values = new List<T>();
		
		#region // Constructors
		public DataValueItemsNamePrimitiveBase(EnumDataValueType valueType) 
			: base(valueType) { }
			
		public DataValueItemsNamePrimitiveBase(EnumDataValueType valueType, string name) 
			: base(valueType, name) { }
		#endregion

		#region // Properties
		[XmlIgnore]
		public List<T> Values
		{
			get 
			{ 
				return values; 
			}
			set 
			{
				values = value;
				// Replaces the list reference without copying and sets the change flag; the
				// ValuesBase setter and both AddValue methods leave the flag unchanged.
				change = true;
			}
		}

		// Добавляет к существующей коллекции новый элемент
		public virtual void AddValue(T t)
		{
			values.Add(t);
		}
		
		public override int ValueCount { get { return values.Count; } }
		
		/// <summary>
		/// The getter builds a new array from the list on each read, so writing into that array
		/// does not change the stored items. The setter casts every element to T and replaces the
		/// list; a wrong element type throws InvalidCastException, and a null array throws
		/// ArgumentNullException.
		/// </summary>
		[XmlIgnore]		
		public override ItemAnyValueBase[] ValuesBase
		{
			get 
			{ 
				return values.ToArray(); 
			}
			
			set 
			{ 
				values = value.Cast<T>().ToList(); 
			}
		}

		/// <summary>
		/// No bounds check beyond the list's own: with 2 items, index 1 gives the second item and
		/// true, while index 2 throws ArgumentOutOfRangeException; it never returns false.
		/// </summary>
		public override bool ValueToBase(int index, out ItemAnyValueBase data)
		{
			data = values[index];
			return true;
		}
		
		public override void AddValue(ItemAnyValueBase item)
		{
			// The cast throws InvalidCastException for an item of another type; a null item passes
			// the cast and is stored.
			values.Add((T)item);
		}
		#endregion
	}
	#endregion
	
	#region DataValueItemsNamePrimitiveBool
	/// <summary>
	/// Bool collection; unlike the date-time classes, these constructors call the base directly
	/// with EnumDataValueType.Bool, which gives the same stored type, ItemsNamePrimitive | Bool.
	/// </summary>
	public class DataValueItemsNamePrimitiveBool : DataValueItemsNamePrimitiveBase<ItemNamePrimitiveBool>
	{
		#region // Constructors
		public DataValueItemsNamePrimitiveBool() 
			: base(EnumDataValueType.Bool) { }
			
		public DataValueItemsNamePrimitiveBool(string name) 
			: base(EnumDataValueType.Bool, name) { }
			
		public DataValueItemsNamePrimitiveBool(string name, 
			List<ItemNamePrimitiveBool> items)
			: base(EnumDataValueType.Bool, name) 
		{
			values.AddRange(items);
		}
		
		public DataValueItemsNamePrimitiveBool(string name, 
			ItemNamePrimitiveBool[] items)
			: base(EnumDataValueType.Bool, name) 
		{
			values.AddRange(items);
		}
		#endregion
	}
	#endregion

	#region DataValueItemsNamePrimitiveByte
	/// <summary>
	/// Byte collection; the stored type is ItemsNamePrimitive | Byte.
	/// </summary>
	public class DataValueItemsNamePrimitiveByte : DataValueItemsNamePrimitiveBase<ItemNamePrimitiveByte>
	{
		public DataValueItemsNamePrimitiveByte() 
			: base(EnumDataValueType.Byte) { }

		public DataValueItemsNamePrimitiveByte(string name) 
			: base(EnumDataValueType.Byte, name) { }
			
		public DataValueItemsNamePrimitiveByte(string name, 
			List<ItemNamePrimitiveByte> items)
			: base(EnumDataValueType.Byte, name) 
		{
			values.AddRange(items);
		}
		
		public DataValueItemsNamePrimitiveByte(string name, 
			ItemNamePrimitiveByte[] items)
			: base(EnumDataValueType.Byte, name) 
		{
			values.AddRange(items);
		}
	}
	#endregion
	
	#region DataValueItemsNamePrimitiveInt32
	/// <summary>
	/// Int32 collection; the stored type is ItemsNamePrimitive | Int32.
	/// </summary>
	public class DataValueItemsNamePrimitiveInt32 : DataValueItemsNamePrimitiveBase<ItemNamePrimitiveInt32>
	{
		public DataValueItemsNamePrimitiveInt32() 
			: base(EnumDataValueType.Int32) { }
			
		public DataValueItemsNamePrimitiveInt32(string name) 
			: base(EnumDataValueType.Int32, name) { }
			
		public DataValueItemsNamePrimitiveInt32(string name, 
			List<ItemNamePrimitiveInt32> items)
			: base(EnumDataValueType.Int32, name) 
		{
			values.AddRange(items);
		}
		
		public DataValueItemsNamePrimitiveInt32(string name, 
			ItemNamePrimitiveInt32[] items)
			: base(EnumDataValueType.Int32, name) 
		{
			values.AddRange(items);
		}
	}
	#endregion

	#region DataValueItemsNamePrimitiveInt64
	/// <summary>
	/// Int64 collection; the stored type is ItemsNamePrimitive | Int64.
	/// </summary>
	public class DataValueItemsNamePrimitiveInt64 : DataValueItemsNamePrimitiveBase<ItemNamePrimitiveInt64>
	{
		public DataValueItemsNamePrimitiveInt64() 
			: base(EnumDataValueType.Int64) { }
			
		public DataValueItemsNamePrimitiveInt64(string name) 
			: base(EnumDataValueType.Int64, name) { }
			
		public DataValueItemsNamePrimitiveInt64(string name, 
			List<ItemNamePrimitiveInt64> items)
			: base(EnumDataValueType.Int64, name) 
		{
			values.AddRange(items);
		}
		
		public DataValueItemsNamePrimitiveInt64(string name, 
			ItemNamePrimitiveInt64[] items)
			: base(EnumDataValueType.Int64, name) 
		{
			values.AddRange(items);
		}
	}
	#endregion

	#region DataValueItemsNamePrimitiveDouble
	/// <summary>
	/// Double collection; the stored type is ItemsNamePrimitive | Double.
	/// </summary>
	public class DataValueItemsNamePrimitiveDouble : DataValueItemsNamePrimitiveBase<ItemNamePrimitiveDouble>
	{
		public DataValueItemsNamePrimitiveDouble() 
			: base(EnumDataValueType.Double) { }
			
		public DataValueItemsNamePrimitiveDouble(string name) 
			: base(EnumDataValueType.Double, name) { }
			
		public DataValueItemsNamePrimitiveDouble(string name, 
			List<ItemNamePrimitiveDouble> items)
			: base(EnumDataValueType.Double, name) 
		{
			values.AddRange(items);
		}
		
		public DataValueItemsNamePrimitiveDouble(string name, 
			ItemNamePrimitiveDouble[] items)
			: base(EnumDataValueType.Double, name) 
		{
			values.AddRange(items);
		}
	}
	#endregion

	#region DataValueItemsNamePrimitiveString
	/// <summary>
	/// String collection; the stored type is ItemsNamePrimitive | String.
	/// </summary>
	public class DataValueItemsNamePrimitiveString : DataValueItemsNamePrimitiveBase<ItemNamePrimitiveString>
	{
		public DataValueItemsNamePrimitiveString() 
			: base(EnumDataValueType.String) { }
			
		public DataValueItemsNamePrimitiveString(string name) 
			: base(EnumDataValueType.String, name) { }
			
		public DataValueItemsNamePrimitiveString(string name, 
			List<ItemNamePrimitiveString> items)
			: base(EnumDataValueType.String, name) 
		{
			values.AddRange(items);
		}
		
		public DataValueItemsNamePrimitiveString(string name, 
			ItemNamePrimitiveString[] items)
			: base(EnumDataValueType.String, name) 
		{
			values.AddRange(items);
		}
	}
	#endregion
}
