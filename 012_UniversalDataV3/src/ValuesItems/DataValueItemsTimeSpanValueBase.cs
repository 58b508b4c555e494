/*
 * Defines series of items keyed by a time span, one class for each combination of structure
 * (primitive, Point2D, Point3D) and value type (Bool, Byte, Int32, Int64, Double, String). The
 * non-generic base only passes the type tag on. The generic base stores a List<T> and maps it onto
 * the untyped ItemAnyValueBase members of DataValueItemsAnyValueBase, and each concrete class just
 * fixes T and the tag. Typed code works with Values and AddValue(T). Code holding the untyped base
 * reads through ValueCount, ValuesBase and ValueToBase and writes through ValuesBase or
 * AddValue(ItemAnyValueBase), all on one list. The shape matches the number-keyed series, with
 * ItemTimeSpanValueBase in place of ItemNumberValueBase.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using UniversalDataV3.Values;
using static UniversalDataV3.Constants.ConstantTypes;

namespace UniversalDataV3.ValuesItems
{
	/// <summary>
	/// Base for series keyed by time span; the full type (structure and value type) is given by
	/// the concrete class.
	/// </summary>
	public class DataValueItemsTimeSpanValueBase : DataValueItemsAnyValueBase
	{
		public DataValueItemsTimeSpanValueBase(EnumDataValueType valueType) : base(valueType) { }

		public DataValueItemsTimeSpanValueBase(EnumDataValueType valueType, string name) : base(valueType, name) { }
	}

	/// <summary>
	/// Typed list storage, exposed to the untyped base through ValuesBase, ValueToBase and
	/// AddValue.
	/// </summary>
	public class DataValueItemsTimeSpanValueBase<T> : DataValueItemsTimeSpanValueBase where T : ItemTimeSpanValueBase
	{
		/// <summary>
		/// Created empty with the object and shared by every member below.
		/// </summary>
		protected List<T> values = new List<T>();

		public DataValueItemsTimeSpanValueBase(EnumDataValueType valueType) : base(valueType) { }

		public DataValueItemsTimeSpanValueBase(EnumDataValueType valueType, string name) : base(valueType, name) { }

		[XmlIgnore]
		public List<T> Values
		{
			get { return values; }
			// Keeps the caller's list itself, so later edits to it show through, and marks the
			// value changed. A null list is accepted here, after which ValueCount and the other
			// members throw NullReferenceException.
			set { values = value; change = true; }
		}

		public virtual void AddValue(T t)
		{
			// Neither AddValue overload sets change; of the list members, only the Values setter
			// does.
			values.Add(t);
		}

		/// <summary>
		/// Counts the live list, which gives the valid ValueToBase index range of 0 to ValueCount -
		/// 1.
		/// </summary>
		public override int ValueCount { get { return values.Count; } }

		[XmlIgnore]
		public override ItemAnyValueBase[] ValuesBase
		{
			// Returns a new array on each read; the items are the same objects, so editing an item
			// edits the series, but replacing an array slot does not.
			get { return values.ToArray(); }
			// Replaces the list with a new one built from the array. ToList runs the cast on every
			// element, so one item of the wrong type throws InvalidCastException and the list
			// stays as it was; a null array throws ArgumentNullException.
			set { values = value.Cast<T>().ToList(); }
		}

		public override bool ValueToBase(int index, out ItemAnyValueBase data)
		{
			// Never returns false: for a series of 4 values, indexes 0 to 3 yield an item, while 4
			// or -1 throw ArgumentOutOfRangeException.
			data = values[index];
			return true;
		}

		public override void AddValue(ItemAnyValueBase item)
		{
			// Casts to T, so an item of another time-span type throws InvalidCastException, while
			// a null item is stored as null.
			values.Add((T)item);
		}
	}

	/// <summary>
	/// Bool series, tagged ItemsTimeSpanPrmBool. The list and array constructors copy the items
	/// into this object's own list with AddRange, so later changes to the argument's collection do
	/// not reach it; a null argument throws ArgumentNullException.
	/// </summary>
	public class DataValueItemsTimeSpanPrimitiveBool : DataValueItemsTimeSpanValueBase<ItemTimeSpanPrimitiveBool>
	{
		public DataValueItemsTimeSpanPrimitiveBool() : base(EnumDataValueType.ItemsTimeSpanPrmBool) { }
		public DataValueItemsTimeSpanPrimitiveBool(string name) : base(EnumDataValueType.ItemsTimeSpanPrmBool, name) { }
		public DataValueItemsTimeSpanPrimitiveBool(string name, List<ItemTimeSpanPrimitiveBool> items) : base(EnumDataValueType.ItemsTimeSpanPrmBool, name) { values.AddRange(items); }
		public DataValueItemsTimeSpanPrimitiveBool(string name, ItemTimeSpanPrimitiveBool[] items) : base(EnumDataValueType.ItemsTimeSpanPrmBool, name) { values.AddRange(items); }
	}

	/// <summary>
	/// Byte series under ItemsTimeSpanPrmByte, built like the bool series; its untyped members
	/// accept only ItemTimeSpanPrimitiveByte items.
	/// </summary>
	public class DataValueItemsTimeSpanPrimitiveByte : DataValueItemsTimeSpanValueBase<ItemTimeSpanPrimitiveByte>
	{
		public DataValueItemsTimeSpanPrimitiveByte() : base(EnumDataValueType.ItemsTimeSpanPrmByte) { }
		public DataValueItemsTimeSpanPrimitiveByte(string name) : base(EnumDataValueType.ItemsTimeSpanPrmByte, name) { }
		public DataValueItemsTimeSpanPrimitiveByte(string name, List<ItemTimeSpanPrimitiveByte> items) : base(EnumDataValueType.ItemsTimeSpanPrmByte, name) { values.AddRange(items); }
		public DataValueItemsTimeSpanPrimitiveByte(string name, ItemTimeSpanPrimitiveByte[] items) : base(EnumDataValueType.ItemsTimeSpanPrmByte, name) { values.AddRange(items); }
	}

	/// <summary>
	/// Int32 series under ItemsTimeSpanPrmInt32; an item of another series type, such as
	/// ItemTimeSpanPrimitiveInt64, is rejected by the casts in ValuesBase and AddValue.
	/// </summary>
	public class DataValueItemsTimeSpanPrimitiveInt32 : DataValueItemsTimeSpanValueBase<ItemTimeSpanPrimitiveInt32>
	{
		public DataValueItemsTimeSpanPrimitiveInt32() : base(EnumDataValueType.ItemsTimeSpanPrmInt32) { }
		public DataValueItemsTimeSpanPrimitiveInt32(string name) : base(EnumDataValueType.ItemsTimeSpanPrmInt32, name) { }
		public DataValueItemsTimeSpanPrimitiveInt32(string name, List<ItemTimeSpanPrimitiveInt32> items) : base(EnumDataValueType.ItemsTimeSpanPrmInt32, name) { values.AddRange(items); }
		public DataValueItemsTimeSpanPrimitiveInt32(string name, ItemTimeSpanPrimitiveInt32[] items) : base(EnumDataValueType.ItemsTimeSpanPrmInt32, name) { values.AddRange(items); }
	}

	/// <summary>
	/// Int64 series under ItemsTimeSpanPrmInt64; the parameterless constructor passes only the tag
	/// to the base, while the others pass the name along with it.
	/// </summary>
	public class DataValueItemsTimeSpanPrimitiveInt64 : DataValueItemsTimeSpanValueBase<ItemTimeSpanPrimitiveInt64>
	{
		public DataValueItemsTimeSpanPrimitiveInt64() : base(EnumDataValueType.ItemsTimeSpanPrmInt64) { }
		public DataValueItemsTimeSpanPrimitiveInt64(string name) : base(EnumDataValueType.ItemsTimeSpanPrmInt64, name) { }
		public DataValueItemsTimeSpanPrimitiveInt64(string name, List<ItemTimeSpanPrimitiveInt64> items) : base(EnumDataValueType.ItemsTimeSpanPrmInt64, name) { values.AddRange(items); }
		public DataValueItemsTimeSpanPrimitiveInt64(string name, ItemTimeSpanPrimitiveInt64[] items) : base(EnumDataValueType.ItemsTimeSpanPrmInt64, name) { values.AddRange(items); }
	}

	/// <summary>
	/// Double series under ItemsTimeSpanPrmDouble; values given to a constructor are appended in
	/// order, so index 0 of ValueToBase is the first item passed.
	/// </summary>
	public class DataValueItemsTimeSpanPrimitiveDouble : DataValueItemsTimeSpanValueBase<ItemTimeSpanPrimitiveDouble>
	{
		public DataValueItemsTimeSpanPrimitiveDouble() : base(EnumDataValueType.ItemsTimeSpanPrmDouble) { }
		public DataValueItemsTimeSpanPrimitiveDouble(string name) : base(EnumDataValueType.ItemsTimeSpanPrmDouble, name) { }
		public DataValueItemsTimeSpanPrimitiveDouble(string name, List<ItemTimeSpanPrimitiveDouble> items) : base(EnumDataValueType.ItemsTimeSpanPrmDouble, name) { values.AddRange(items); }
		public DataValueItemsTimeSpanPrimitiveDouble(string name, ItemTimeSpanPrimitiveDouble[] items) : base(EnumDataValueType.ItemsTimeSpanPrmDouble, name) { values.AddRange(items); }
	}

	/// <summary>
	/// String series under ItemsTimeSpanPrmString, the last of the primitive kinds, with the same
	/// four constructors and list handling as the others.
	/// </summary>
	public class DataValueItemsTimeSpanPrimitiveString : DataValueItemsTimeSpanValueBase<ItemTimeSpanPrimitiveString>
	{
		public DataValueItemsTimeSpanPrimitiveString() : base(EnumDataValueType.ItemsTimeSpanPrmString) { }
		public DataValueItemsTimeSpanPrimitiveString(string name) : base(EnumDataValueType.ItemsTimeSpanPrmString, name) { }
		public DataValueItemsTimeSpanPrimitiveString(string name, List<ItemTimeSpanPrimitiveString> items) : base(EnumDataValueType.ItemsTimeSpanPrmString, name) { values.AddRange(items); }
		public DataValueItemsTimeSpanPrimitiveString(string name, ItemTimeSpanPrimitiveString[] items) : base(EnumDataValueType.ItemsTimeSpanPrmString, name) { values.AddRange(items); }
	}

	/// <summary>
	/// First of the Point2D series, tag ItemsTimeSpanPnt2DBool, holding ItemTimeSpanPoint2DBool
	/// items; only T and the tag differ from the primitive classes.
	/// </summary>
	public class DataValueItemsTimeSpanPoint2DBool : DataValueItemsTimeSpanValueBase<ItemTimeSpanPoint2DBool>
	{
		public DataValueItemsTimeSpanPoint2DBool() : base(EnumDataValueType.ItemsTimeSpanPnt2DBool) { }
		public DataValueItemsTimeSpanPoint2DBool(string name) : base(EnumDataValueType.ItemsTimeSpanPnt2DBool, name) { }
		public DataValueItemsTimeSpanPoint2DBool(string name, List<ItemTimeSpanPoint2DBool> items) : base(EnumDataValueType.ItemsTimeSpanPnt2DBool, name) { values.AddRange(items); }
		public DataValueItemsTimeSpanPoint2DBool(string name, ItemTimeSpanPoint2DBool[] items) : base(EnumDataValueType.ItemsTimeSpanPnt2DBool, name) { values.AddRange(items); }
	}

	/// <summary>
	/// Point2D Byte series under ItemsTimeSpanPnt2DByte; an empty array gives a series with
	/// ValueCount 0.
	/// </summary>
	public class DataValueItemsTimeSpanPoint2DByte : DataValueItemsTimeSpanValueBase<ItemTimeSpanPoint2DByte>
	{
		public DataValueItemsTimeSpanPoint2DByte() : base(EnumDataValueType.ItemsTimeSpanPnt2DByte) { }
		public DataValueItemsTimeSpanPoint2DByte(string name) : base(EnumDataValueType.ItemsTimeSpanPnt2DByte, name) { }
		public DataValueItemsTimeSpanPoint2DByte(string name, List<ItemTimeSpanPoint2DByte> items) : base(EnumDataValueType.ItemsTimeSpanPnt2DByte, name) { values.AddRange(items); }
		public DataValueItemsTimeSpanPoint2DByte(string name, ItemTimeSpanPoint2DByte[] items) : base(EnumDataValueType.ItemsTimeSpanPnt2DByte, name) { values.AddRange(items); }
	}

	/// <summary>
	/// Point2D Int32 series under ItemsTimeSpanPnt2DInt32; passing a List copies its elements, not
	/// the list, so the series and the caller hold separate lists of shared items.
	/// </summary>
	public class DataValueItemsTimeSpanPoint2DInt32 : DataValueItemsTimeSpanValueBase<ItemTimeSpanPoint2DInt32>
	{
		public DataValueItemsTimeSpanPoint2DInt32() : base(EnumDataValueType.ItemsTimeSpanPnt2DInt32) { }
		public DataValueItemsTimeSpanPoint2DInt32(string name) : base(EnumDataValueType.ItemsTimeSpanPnt2DInt32, name) { }
		public DataValueItemsTimeSpanPoint2DInt32(string name, List<ItemTimeSpanPoint2DInt32> items) : base(EnumDataValueType.ItemsTimeSpanPnt2DInt32, name) { values.AddRange(items); }
		public DataValueItemsTimeSpanPoint2DInt32(string name, ItemTimeSpanPoint2DInt32[] items) : base(EnumDataValueType.ItemsTimeSpanPnt2DInt32, name) { values.AddRange(items); }
	}

	/// <summary>
	/// Point2D Int64 series under ItemsTimeSpanPnt2DInt64, with the same constructor set.
	/// </summary>
	public class DataValueItemsTimeSpanPoint2DInt64 : DataValueItemsTimeSpanValueBase<ItemTimeSpanPoint2DInt64>
	{
		public DataValueItemsTimeSpanPoint2DInt64() : base(EnumDataValueType.ItemsTimeSpanPnt2DInt64) { }
		public DataValueItemsTimeSpanPoint2DInt64(string name) : base(EnumDataValueType.ItemsTimeSpanPnt2DInt64, name) { }
		public DataValueItemsTimeSpanPoint2DInt64(string name, List<ItemTimeSpanPoint2DInt64> items) : base(EnumDataValueType.ItemsTimeSpanPnt2DInt64, name) { values.AddRange(items); }
		public DataValueItemsTimeSpanPoint2DInt64(string name, ItemTimeSpanPoint2DInt64[] items) : base(EnumDataValueType.ItemsTimeSpanPnt2DInt64, name) { values.AddRange(items); }
	}

	/// <summary>
	/// Point2D Double series under ItemsTimeSpanPnt2DDouble; duplicate items in the argument are
	/// kept, each at its own index.
	/// </summary>
	public class DataValueItemsTimeSpanPoint2DDouble : DataValueItemsTimeSpanValueBase<ItemTimeSpanPoint2DDouble>
	{
		public DataValueItemsTimeSpanPoint2DDouble() : base(EnumDataValueType.ItemsTimeSpanPnt2DDouble) { }
		public DataValueItemsTimeSpanPoint2DDouble(string name) : base(EnumDataValueType.ItemsTimeSpanPnt2DDouble, name) { }
		public DataValueItemsTimeSpanPoint2DDouble(string name, List<ItemTimeSpanPoint2DDouble> items) : base(EnumDataValueType.ItemsTimeSpanPnt2DDouble, name) { values.AddRange(items); }
		public DataValueItemsTimeSpanPoint2DDouble(string name, ItemTimeSpanPoint2DDouble[] items) : base(EnumDataValueType.ItemsTimeSpanPnt2DDouble, name) { values.AddRange(items); }
	}

	/// <summary>
	/// Point2D String series under ItemsTimeSpanPnt2DString.
	/// </summary>
	public class DataValueItemsTimeSpanPoint2DString : DataValueItemsTimeSpanValueBase<ItemTimeSpanPoint2DString>
	{
		public DataValueItemsTimeSpanPoint2DString() : base(EnumDataValueType.ItemsTimeSpanPnt2DString) { }
		public DataValueItemsTimeSpanPoint2DString(string name) : base(EnumDataValueType.ItemsTimeSpanPnt2DString, name) { }
		public DataValueItemsTimeSpanPoint2DString(string name, List<ItemTimeSpanPoint2DString> items) : base(EnumDataValueType.ItemsTimeSpanPnt2DString, name) { values.AddRange(items); }
		public DataValueItemsTimeSpanPoint2DString(string name, ItemTimeSpanPoint2DString[] items) : base(EnumDataValueType.ItemsTimeSpanPnt2DString, name) { values.AddRange(items); }
	}

	/// <summary>
	/// First of the Point3D series, tag ItemsTimeSpanPnt3DBool, holding ItemTimeSpanPoint3DBool
	/// items.
	/// </summary>
	public class DataValueItemsTimeSpanPoint3DBool : DataValueItemsTimeSpanValueBase<ItemTimeSpanPoint3DBool>
	{
		public DataValueItemsTimeSpanPoint3DBool() : base(EnumDataValueType.ItemsTimeSpanPnt3DBool) { }
		public DataValueItemsTimeSpanPoint3DBool(string name) : base(EnumDataValueType.ItemsTimeSpanPnt3DBool, name) { }
		public DataValueItemsTimeSpanPoint3DBool(string name, List<ItemTimeSpanPoint3DBool> items) : base(EnumDataValueType.ItemsTimeSpanPnt3DBool, name) { values.AddRange(items); }
		public DataValueItemsTimeSpanPoint3DBool(string name, ItemTimeSpanPoint3DBool[] items) : base(EnumDataValueType.ItemsTimeSpanPnt3DBool, name) { values.AddRange(items); }
	}

	/// <summary>
	/// Point3D Byte series under ItemsTimeSpanPnt3DByte; a Point2D byte item given through the
	/// untyped members throws InvalidCastException.
	/// </summary>
	public class DataValueItemsTimeSpanPoint3DByte : DataValueItemsTimeSpanValueBase<ItemTimeSpanPoint3DByte>
	{
		public DataValueItemsTimeSpanPoint3DByte() : base(EnumDataValueType.ItemsTimeSpanPnt3DByte) { }
		public DataValueItemsTimeSpanPoint3DByte(string name) : base(EnumDataValueType.ItemsTimeSpanPnt3DByte, name) { }
		public DataValueItemsTimeSpanPoint3DByte(string name, List<ItemTimeSpanPoint3DByte> items) : base(EnumDataValueType.ItemsTimeSpanPnt3DByte, name) { values.AddRange(items); }
		public DataValueItemsTimeSpanPoint3DByte(string name, ItemTimeSpanPoint3DByte[] items) : base(EnumDataValueType.ItemsTimeSpanPnt3DByte, name) { values.AddRange(items); }
	}

	/// <summary>
	/// Point3D Int32 series under ItemsTimeSpanPnt3DInt32, matching
	/// DataValueItemsNumberPoint3DInt32 except that it is keyed by time span.
	/// </summary>
	public class DataValueItemsTimeSpanPoint3DInt32 : DataValueItemsTimeSpanValueBase<ItemTimeSpanPoint3DInt32>
	{
		public DataValueItemsTimeSpanPoint3DInt32() : base(EnumDataValueType.ItemsTimeSpanPnt3DInt32) { }
		public DataValueItemsTimeSpanPoint3DInt32(string name) : base(EnumDataValueType.ItemsTimeSpanPnt3DInt32, name) { }
		public DataValueItemsTimeSpanPoint3DInt32(string name, List<ItemTimeSpanPoint3DInt32> items) : base(EnumDataValueType.ItemsTimeSpanPnt3DInt32, name) { values.AddRange(items); }
		public DataValueItemsTimeSpanPoint3DInt32(string name, ItemTimeSpanPoint3DInt32[] items) : base(EnumDataValueType.ItemsTimeSpanPnt3DInt32, name) { values.AddRange(items); }
	}

	/// <summary>
	/// Point3D Int64 series under ItemsTimeSpanPnt3DInt64.
	/// </summary>
	public class DataValueItemsTimeSpanPoint3DInt64 : DataValueItemsTimeSpanValueBase<ItemTimeSpanPoint3DInt64>
	{
		public DataValueItemsTimeSpanPoint3DInt64() : base(EnumDataValueType.ItemsTimeSpanPnt3DInt64) { }
		public DataValueItemsTimeSpanPoint3DInt64(string name) : base(EnumDataValueType.ItemsTimeSpanPnt3DInt64, name) { }
		public DataValueItemsTimeSpanPoint3DInt64(string name, List<ItemTimeSpanPoint3DInt64> items) : base(EnumDataValueType.ItemsTimeSpanPnt3DInt64, name) { values.AddRange(items); }
		public DataValueItemsTimeSpanPoint3DInt64(string name, ItemTimeSpanPoint3DInt64[] items) : base(EnumDataValueType.ItemsTimeSpanPnt3DInt64, name) { values.AddRange(items); }
	}

	/// <summary>
	/// Point3D Double series under ItemsTimeSpanPnt3DDouble; like its number-keyed counterpart, it
	/// differs from its neighbours only in item type and tag.
	/// </summary>
	public class DataValueItemsTimeSpanPoint3DDouble : DataValueItemsTimeSpanValueBase<ItemTimeSpanPoint3DDouble>
	{
		public DataValueItemsTimeSpanPoint3DDouble() : base(EnumDataValueType.ItemsTimeSpanPnt3DDouble) { }
		public DataValueItemsTimeSpanPoint3DDouble(string name) : base(EnumDataValueType.ItemsTimeSpanPnt3DDouble, name) { }
		public DataValueItemsTimeSpanPoint3DDouble(string name, List<ItemTimeSpanPoint3DDouble> items) : base(EnumDataValueType.ItemsTimeSpanPnt3DDouble, name) { values.AddRange(items); }
		public DataValueItemsTimeSpanPoint3DDouble(string name, ItemTimeSpanPoint3DDouble[] items) : base(EnumDataValueType.ItemsTimeSpanPnt3DDouble, name) { values.AddRange(items); }
	}

	/// <summary>
	/// Point3D String series under ItemsTimeSpanPnt3DString, the last of the time-span classes.
	/// </summary>
	public class DataValueItemsTimeSpanPoint3DString : DataValueItemsTimeSpanValueBase<ItemTimeSpanPoint3DString>
	{
		public DataValueItemsTimeSpanPoint3DString() : base(EnumDataValueType.ItemsTimeSpanPnt3DString) { }
		public DataValueItemsTimeSpanPoint3DString(string name) : base(EnumDataValueType.ItemsTimeSpanPnt3DString, name) { }
		public DataValueItemsTimeSpanPoint3DString(string name, List<ItemTimeSpanPoint3DString> items) : base(EnumDataValueType.ItemsTimeSpanPnt3DString, name) { values.AddRange(items); }
		public DataValueItemsTimeSpanPoint3DString(string name, ItemTimeSpanPoint3DString[] items) : base(EnumDataValueType.ItemsTimeSpanPnt3DString, name) { values.AddRange(items); }
	}
}
