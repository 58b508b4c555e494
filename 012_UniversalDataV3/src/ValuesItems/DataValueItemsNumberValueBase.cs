/*
 * Defines series of items keyed by a number. A non-generic base carries the type tag, and a
 * generic base keeps a typed List<T> and bridges it to the untyped ItemAnyValueBase members of
 * DataValueItemsAnyValueBase. Each concrete class binds one item type to one tag. Typed callers
 * use Values and AddValue(T); code that only knows the untyped base goes through ValueCount,
 * ValuesBase, ValueToBase and AddValue(ItemAnyValueBase), which all read and write the same list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using UniversalDataV3.Values;
using static UniversalDataV3.Constants.ConstantTypes;

namespace UniversalDataV3.ValuesItems
{
	/// <summary>
	/// Base for series keyed by a number; the full type is given by the concrete class.
	/// </summary>
	public class DataValueItemsNumberValueBase : DataValueItemsAnyValueBase
	{
		public DataValueItemsNumberValueBase(EnumDataValueType valueType) : base(valueType) { }

		public DataValueItemsNumberValueBase(EnumDataValueType valueType, string name) : base(valueType, name) { }
	}

	/// <summary>
	/// Typed list storage, exposed to the untyped base through ValuesBase, ValueToBase and
	/// AddValue.
	/// </summary>
	public class DataValueItemsNumberValueBase<T> : DataValueItemsNumberValueBase where T : ItemNumberValueBase
	{
		/// <summary>
		/// Starts empty; every member of this class reads or writes this one list.
		/// </summary>
		protected List<T> values = new List<T>();

		public DataValueItemsNumberValueBase(EnumDataValueType valueType) : base(valueType) { }

		public DataValueItemsNumberValueBase(EnumDataValueType valueType, string name) : base(valueType, name) { }

		[XmlIgnore]
		public List<T> Values
		{
			get { return values; }
			// Keeps the caller's list itself, not a copy, and marks the value changed.
			set { values = value; change = true; }
		}

		public virtual void AddValue(T t)
		{
			// Neither AddValue overload sets change; of the list members, only the Values setter
			// does.
			values.Add(t);
		}

		public override int ValueCount { get { return values.Count; } }

		[XmlIgnore]
		public override ItemAnyValueBase[] ValuesBase
		{
			// Returns a new array on each read; the items are shared, but writing to the array
			// does not change the list.
			get { return values.ToArray(); }
			// Builds a new list from the array. A null array throws ArgumentNullException, and an
			// element that is not T throws InvalidCastException during ToList, leaving the old
			// list in place; for example, a Double item given to a PrimitiveInt32 series.
			set { values = value.Cast<T>().ToList(); }
		}

		public override bool ValueToBase(int index, out ItemAnyValueBase data)
		{
			// Always true for an index from 0 to ValueCount - 1; any other index throws
			// ArgumentOutOfRangeException from the list instead of returning false. With 3 values,
			// index 2 works and index 3 throws.
			data = values[index];
			return true;
		}

		public override void AddValue(ItemAnyValueBase item)
		{
			// The cast throws InvalidCastException for an item of another type; a null item passes
			// the cast and is stored.
			values.Add((T)item);
		}
	}

	/// <summary>
	/// Bool series tagged ItemsNumberPrmBool. The list and array constructors append the items to
	/// this object's own list with AddRange, so the caller's collection is not shared, and a null
	/// argument throws ArgumentNullException.
	/// </summary>
	public class DataValueItemsNumberPrimitiveBool : DataValueItemsNumberValueBase<ItemNumberPrimitiveBool>
	{
		public DataValueItemsNumberPrimitiveBool() : base(EnumDataValueType.ItemsNumberPrmBool) { }
		public DataValueItemsNumberPrimitiveBool(string name) : base(EnumDataValueType.ItemsNumberPrmBool, name) { }
		public DataValueItemsNumberPrimitiveBool(string name, List<ItemNumberPrimitiveBool> items) : base(EnumDataValueType.ItemsNumberPrmBool, name) { values.AddRange(items); }
		public DataValueItemsNumberPrimitiveBool(string name, ItemNumberPrimitiveBool[] items) : base(EnumDataValueType.ItemsNumberPrmBool, name) { values.AddRange(items); }
	}

	/// <summary>
	/// Byte series under ItemsNumberPrmByte, built the same way.
	/// </summary>
	public class DataValueItemsNumberPrimitiveByte : DataValueItemsNumberValueBase<ItemNumberPrimitiveByte>
	{
		public DataValueItemsNumberPrimitiveByte() : base(EnumDataValueType.ItemsNumberPrmByte) { }
		public DataValueItemsNumberPrimitiveByte(string name) : base(EnumDataValueType.ItemsNumberPrmByte, name) { }
		public DataValueItemsNumberPrimitiveByte(string name, List<ItemNumberPrimitiveByte> items) : base(EnumDataValueType.ItemsNumberPrmByte, name) { values.AddRange(items); }
		public DataValueItemsNumberPrimitiveByte(string name, ItemNumberPrimitiveByte[] items) : base(EnumDataValueType.ItemsNumberPrmByte, name) { values.AddRange(items); }
	}

	/// <summary>
	/// Int32 series under ItemsNumberPrmInt32; items given to a constructor keep their order, so
	/// ValueToBase(0) returns the first.
	/// </summary>
	public class DataValueItemsNumberPrimitiveInt32 : DataValueItemsNumberValueBase<ItemNumberPrimitiveInt32>
	{
		public DataValueItemsNumberPrimitiveInt32() : base(EnumDataValueType.ItemsNumberPrmInt32) { }
		public DataValueItemsNumberPrimitiveInt32(string name) : base(EnumDataValueType.ItemsNumberPrmInt32, name) { }
		public DataValueItemsNumberPrimitiveInt32(string name, List<ItemNumberPrimitiveInt32> items) : base(EnumDataValueType.ItemsNumberPrmInt32, name) { values.AddRange(items); }
		public DataValueItemsNumberPrimitiveInt32(string name, ItemNumberPrimitiveInt32[] items) : base(EnumDataValueType.ItemsNumberPrmInt32, name) { values.AddRange(items); }
	}

	/// <summary>
	/// Int64 series under ItemsNumberPrmInt64; its untyped members reject an
	/// ItemNumberPrimitiveInt32 item with InvalidCastException.
	/// </summary>
	public class DataValueItemsNumberPrimitiveInt64 : DataValueItemsNumberValueBase<ItemNumberPrimitiveInt64>
	{
		public DataValueItemsNumberPrimitiveInt64() : base(EnumDataValueType.ItemsNumberPrmInt64) { }
		public DataValueItemsNumberPrimitiveInt64(string name) : base(EnumDataValueType.ItemsNumberPrmInt64, name) { }
		public DataValueItemsNumberPrimitiveInt64(string name, List<ItemNumberPrimitiveInt64> items) : base(EnumDataValueType.ItemsNumberPrmInt64, name) { values.AddRange(items); }
		public DataValueItemsNumberPrimitiveInt64(string name, ItemNumberPrimitiveInt64[] items) : base(EnumDataValueType.ItemsNumberPrmInt64, name) { values.AddRange(items); }
	}

	/// <summary>
	/// Double series under ItemsNumberPrmDouble.
	/// </summary>
	public class DataValueItemsNumberPrimitiveDouble : DataValueItemsNumberValueBase<ItemNumberPrimitiveDouble>
	{
		public DataValueItemsNumberPrimitiveDouble() : base(EnumDataValueType.ItemsNumberPrmDouble) { }
		public DataValueItemsNumberPrimitiveDouble(string name) : base(EnumDataValueType.ItemsNumberPrmDouble, name) { }
		public DataValueItemsNumberPrimitiveDouble(string name, List<ItemNumberPrimitiveDouble> items) : base(EnumDataValueType.ItemsNumberPrmDouble, name) { values.AddRange(items); }
		public DataValueItemsNumberPrimitiveDouble(string name, ItemNumberPrimitiveDouble[] items) : base(EnumDataValueType.ItemsNumberPrmDouble, name) { values.AddRange(items); }
	}

	/// <summary>
	/// String series under ItemsNumberPrmString.
	/// </summary>
	public class DataValueItemsNumberPrimitiveString : DataValueItemsNumberValueBase<ItemNumberPrimitiveString>
	{
		public DataValueItemsNumberPrimitiveString() : base(EnumDataValueType.ItemsNumberPrmString) { }
		public DataValueItemsNumberPrimitiveString(string name) : base(EnumDataValueType.ItemsNumberPrmString, name) { }
		public DataValueItemsNumberPrimitiveString(string name, List<ItemNumberPrimitiveString> items) : base(EnumDataValueType.ItemsNumberPrmString, name) { values.AddRange(items); }
		public DataValueItemsNumberPrimitiveString(string name, ItemNumberPrimitiveString[] items) : base(EnumDataValueType.ItemsNumberPrmString, name) { values.AddRange(items); }
	}

	/// <summary>
	/// Int32 Point3D series under ItemsNumberPnt3DInt32; only T and the tag set it apart from the
	/// primitive series.
	/// </summary>
	public class DataValueItemsNumberPoint3DInt32 : DataValueItemsNumberValueBase<ItemNumberPoint3DInt32>
	{
		public DataValueItemsNumberPoint3DInt32() : base(EnumDataValueType.ItemsNumberPnt3DInt32) { }
		public DataValueItemsNumberPoint3DInt32(string name) : base(EnumDataValueType.ItemsNumberPnt3DInt32, name) { }
		public DataValueItemsNumberPoint3DInt32(string name, List<ItemNumberPoint3DInt32> items) : base(EnumDataValueType.ItemsNumberPnt3DInt32, name) { values.AddRange(items); }
		public DataValueItemsNumberPoint3DInt32(string name, ItemNumberPoint3DInt32[] items) : base(EnumDataValueType.ItemsNumberPnt3DInt32, name) { values.AddRange(items); }
	}

	/// <summary>
	/// Double Point3D series under ItemsNumberPnt3DDouble.
	/// </summary>
	public class DataValueItemsNumberPoint3DDouble : DataValueItemsNumberValueBase<ItemNumberPoint3DDouble>
	{
		public DataValueItemsNumberPoint3DDouble() : base(EnumDataValueType.ItemsNumberPnt3DDouble) { }
		public DataValueItemsNumberPoint3DDouble(string name) : base(EnumDataValueType.ItemsNumberPnt3DDouble, name) { }
		public DataValueItemsNumberPoint3DDouble(string name, List<ItemNumberPoint3DDouble> items) : base(EnumDataValueType.ItemsNumberPnt3DDouble, name) { values.AddRange(items); }
		public DataValueItemsNumberPoint3DDouble(string name, ItemNumberPoint3DDouble[] items) : base(EnumDataValueType.ItemsNumberPnt3DDouble, name) { values.AddRange(items); }
	}
}
