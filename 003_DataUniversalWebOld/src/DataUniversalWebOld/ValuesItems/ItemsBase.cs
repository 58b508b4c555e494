/*
 * Provides time-stamped item types and a simple list container for them. ItemBase supplies empty
 * time and value text for subclasses to override. The date-time branch stamps each item with
 * DateTime.Now when it is created and serializes that time as a fixed-pattern string attribute.
 * Its generic subclass adds a single value written as attribute V; the bool, int, double and
 * string classes only fix its type, and the double one formats to five decimals. ListOfItems wraps
 * a List and exposes it both as a live list and as an array copy.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.Generic;

using EvtaDor.Time;

namespace DataUniversalWebOld.ValuesItems
{
	//-------------------------------------------------------------
	//             ItemBase class
	//-------------------------------------------------------------
	public class ItemBase
	{
		public ItemBase () { }

		[XmlIgnore]
		public virtual String TimeAsString { get { return String.Empty; } }

		[XmlIgnore]
		public virtual String ValueAsString { get { return String.Empty; } }
	}

	//-------------------------------------------------------------
	//             ListOfItems class
	//-------------------------------------------------------------
	public class ListOfItems<T> where T : ItemBase, new()
	{
		protected List<T> values = new List<T> ();

		//-----------------------------------------------------
		public T[] ValuesArray
		{
			// Returns a fresh array, so edits to it do not reach the list; the setter clears
			// first, so a null array throws after the old items are already gone.
			get { return values.ToArray (); }
			set
			{
				values.Clear ();
				values.AddRange (value);
			}
		}

		//-----------------------------------------------------
		public List<T> ValuesList { get { return values; } }


		//-----------------------------------------------------
		public int Size { get { return values.Count; } }


		//-----------------------------------------------------
		public void Add (T t) { values.Add (t); }

		//-----------------------------------------------------
		public void Remove (T t) { values.Remove (t); }

		//-----------------------------------------------------
		public void Clear () { values.Clear(); }
	}

	//-------------------------------------------------------------
	//             ItemDateTimeBase class
	//-------------------------------------------------------------
	public class ItemDateTimeBase : ItemBase
	{
		public ItemDateTimeBase () { }

		/// <summary>
		/// Defaults to the moment of construction; XML carries it through DateXML instead.
		/// </summary>
		[XmlIgnore]
		public DateTime time = DateTime.Now;

		[XmlIgnore]
		public DateTime TimeString
		{
			get	{ return time; }
			set { time = value;	}
		}

		[XmlAttribute("Date")]
		public String DateXML
		{
			// The pattern puts a letter marker after each part: year, month, day, hour, minute and
			// second, then three-digit milliseconds. Parsing needs the same pattern, so other text
			// throws FormatException, and no time zone is stored.
			get { return time.ToString ("yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'fff"); }
			set
			{
				time = DateTime.ParseExact (value, "yyyy'y'MM'm'dd'd' HH'h'mm'm'ss's'fff", null);
			}
		}

		[XmlIgnore]
		public override String TimeAsString	{ get { return TimeUtil01.DateTimeToString (time); } }
	}

	//-----------------------------------------------------
	public class ItemDateTimePrimitiveGener<T> : ItemDateTimeBase
	{
		public ItemDateTimePrimitiveGener () { }

		public ItemDateTimePrimitiveGener (T value) { this.value = value; }

		public ItemDateTimePrimitiveGener (T value, DateTime time) { this.value = value; this.time = time; }

		[XmlAttribute("V")]
		public T value;

		/// <summary>
		/// Uses the value's own ToString, so a null string value throws here and in ToString.
		/// </summary>
		[XmlIgnore]
		public override String ValueAsString { get { return value.ToString (); } }

		public override String ToString () { return "Date: " + TimeAsString + ", Value: " + ValueAsString; }
	}
	
	//-----------------------------------------------------
	public class ItemDateTimePrimitiveBool : ItemDateTimePrimitiveGener<bool>
	{
		public ItemDateTimePrimitiveBool () : base () { }
		public ItemDateTimePrimitiveBool (bool value) : base (value) { }
		public ItemDateTimePrimitiveBool (bool value, DateTime time) : base (value, time) { }
	}


	//-----------------------------------------------------
	public class ItemDateTimePrimitiveInt32 : ItemDateTimePrimitiveGener<int>
	{
		public ItemDateTimePrimitiveInt32 () : base () { }
		public ItemDateTimePrimitiveInt32 (int value) : base (value) { }
		public ItemDateTimePrimitiveInt32 (int value, DateTime time) : base (value, time) { }
	}


	//-----------------------------------------------------
	public class ItemDateTimePrimitiveDouble : ItemDateTimePrimitiveGener<double>
	{
		public ItemDateTimePrimitiveDouble () : base () { }
		public ItemDateTimePrimitiveDouble (double value) : base (value) { }
		public ItemDateTimePrimitiveDouble (double value, DateTime time) : base (value, time) { }

		/// <summary>
		/// F5 prints exactly five decimals, for example 2.5 as 2.50000, using the current culture's
		/// separator.
		/// </summary>
		[XmlIgnore]
		public override String ValueAsString { get { return value.ToString ("F5"); } }
	}

	//-----------------------------------------------------
	public class ItemDateTimePrimitiveString : ItemDateTimePrimitiveGener<string>
	{
		public ItemDateTimePrimitiveString () : base () { }
		public ItemDateTimePrimitiveString (string value) : base (value) { }
		public ItemDateTimePrimitiveString (string value, DateTime time) : base (value, time) { }
	}
}
