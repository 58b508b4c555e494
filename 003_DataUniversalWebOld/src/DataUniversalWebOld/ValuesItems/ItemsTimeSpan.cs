/*
 * Defines items stamped with a TimeSpan offset instead of a date, carrying either one value or a
 * 2D or 3D point of one type. The base class serializes the span as whole milliseconds in a Time
 * attribute and formats it through TimeUtil01 for display. Each generic class adds its values as
 * XML attributes and builds ValueAsString and ToString from them. The bool, int, double and string
 * subclasses only fix the type parameter, and the double ones switch ValueAsString to five
 * decimals.
 */
using System;
using System.Xml.Serialization;


using EvtaDor.Time;

namespace DataUniversalWebOld.ValuesItems
{
	//-------------------------------------------------------------
	//             ItemTimeSpanBase class
	//-------------------------------------------------------------
	public class ItemTimeSpanBase : ItemBase
	{
		/// <summary>
		/// Serialized only through TimeSpanMillis.
		/// </summary>
		[XmlIgnore]
		public TimeSpan time;

		[XmlAttribute("Time")]
		public UInt32 TimeSpanMillis {
			// The cast drops fractional milliseconds, so 1500.7 ms is stored as 1500. Only spans
			// from zero up to uint.MaxValue milliseconds, about 49.7 days, fit; negative or longer
			// spans do not round-trip.
			get { return (uint) time.TotalMilliseconds; }
			set { time = TimeSpan.FromMilliseconds (value);	}
		}

		[XmlIgnore]
		public override String TimeAsString { get { return TimeUtil01.TimeToStringHourMinSecMil (time); } }
	}

	//-----------------------------------------------------
	public class ItemTimeSpanPrimitiveGener<T> : ItemTimeSpanBase
	{
		/// <summary>
		/// XmlSerializer needs the parameterless constructor; it leaves the time at zero and the
		/// value at its default.
		/// </summary>
		public ItemTimeSpanPrimitiveGener () { }

		public ItemTimeSpanPrimitiveGener (T value) { this.value = value; }

		public ItemTimeSpanPrimitiveGener (T value, TimeSpan time) { this.value = value; this.time = time; }

		/// <summary>
		/// Written as attribute V, which works for the bool, int, double and string subclasses
		/// because XmlSerializer can write each of them as an attribute.
		/// </summary>
		[XmlAttribute("V")]
		public T value;

		[XmlIgnore]
		public override String ValueAsString { get { return value.ToString (); } }

		/// <summary>
		/// Built from ValueAsString, so the double subclass's five-decimal format shows up here
		/// too.
		/// </summary>
		public override String ToString () { return "Time: " + TimeAsString + ", Value: " + ValueAsString; }
	}
	
	//-----------------------------------------------------
	public class ItemTimeSpanPrimitiveBool : ItemTimeSpanPrimitiveGener<bool>
	{
		public ItemTimeSpanPrimitiveBool () : base () { }
		public ItemTimeSpanPrimitiveBool (bool value) : base (value) { }
		public ItemTimeSpanPrimitiveBool (bool value, TimeSpan time) : base (value, time) { }
	}


	//-----------------------------------------------------
	public class ItemTimeSpanPrimitiveInt32 : ItemTimeSpanPrimitiveGener<int>
	{
		public ItemTimeSpanPrimitiveInt32 () : base () { }
		public ItemTimeSpanPrimitiveInt32 (int value) : base (value) { }
		public ItemTimeSpanPrimitiveInt32 (int value, TimeSpan time) : base (value, time) { }
	}


	//-----------------------------------------------------
	public class ItemTimeSpanPrimitiveDouble : ItemTimeSpanPrimitiveGener<double>
	{
		public ItemTimeSpanPrimitiveDouble () : base () { }
		public ItemTimeSpanPrimitiveDouble (double value) : base (value) { }
		public ItemTimeSpanPrimitiveDouble (double value, TimeSpan time) : base (value, time) { }

		/// <summary>
		/// Five fixed decimals, for example 0.1 becomes 0.10000.
		/// </summary>
		[XmlIgnore]
		public override String ValueAsString { get { return value.ToString ("F5"); } }
	}

	//-----------------------------------------------------
	public class ItemTimeSpanPrimitiveString : ItemTimeSpanPrimitiveGener<string>
	{
		public ItemTimeSpanPrimitiveString () : base () { }
		public ItemTimeSpanPrimitiveString (string value) : base (value) { }
		public ItemTimeSpanPrimitiveString (string value, TimeSpan time) : base (value, time) { }
	}


	//-------------------------------------------------------------
	//             ItemTimeSpanPoint2DGener<T> class
	//-------------------------------------------------------------
	public class ItemTimeSpanPoint2DGener<T> : ItemTimeSpanBase
	{
		public ItemTimeSpanPoint2DGener () { }

		public ItemTimeSpanPoint2DGener (T valueX, T valueY) { this.valueX = valueX; this.valueY = valueY; }

		public ItemTimeSpanPoint2DGener (T valueX, T valueY, TimeSpan time) { this.valueX = valueX; this.valueY = valueY; this.time = time; }

		/// <summary>
		/// X and Y share the single time stamp from the base, and each is written as its own
		/// attribute.
		/// </summary>
		[XmlAttribute("X")]
		public T valueX;

		[XmlAttribute("Y")]
		public T valueY;

		[XmlIgnore]
		public override String ValueAsString { get { return "X = " + valueX.ToString () + ", Y = " + valueY.ToString (); } }

		/// <summary>
		/// Unlike ValueAsString, this prints the time as total milliseconds rounded by F0 (1500.6
		/// gives 1501) and the coordinates with plain ToString, so the double subclass's F5 format
		/// does not apply here.
		/// </summary>
		public override String ToString () { return "Time = " + time.TotalMilliseconds.ToString ("F0") + ", X = " + valueX.ToString () + ", Y = " + valueY.ToString (); }
	}


	//-----------------------------------------------------
	public class ItemTimeSpanPoint2DBool : ItemTimeSpanPoint2DGener<bool>
	{
		public ItemTimeSpanPoint2DBool () : base () { }
		public ItemTimeSpanPoint2DBool (bool valueX, bool valueY) : base (valueX, valueY) { }
		public ItemTimeSpanPoint2DBool (bool valueX, bool valueY, TimeSpan time) : base (valueX, valueY, time) { }
	}

	//-----------------------------------------------------
	public class ItemTimeSpanPoint2DInt32 : ItemTimeSpanPoint2DGener<int>
	{
		public ItemTimeSpanPoint2DInt32 () : base () { }
		public ItemTimeSpanPoint2DInt32 (int valueX, int valueY) : base (valueX, valueY) { }
		public ItemTimeSpanPoint2DInt32 (int valueX, int valueY, TimeSpan time) : base (valueX, valueY, time) { }
	}

	//-----------------------------------------------------
	public class ItemTimeSpanPoint2DDouble : ItemTimeSpanPoint2DGener<double>
	{
		public ItemTimeSpanPoint2DDouble () : base () { }
		public ItemTimeSpanPoint2DDouble (double valueX, double valueY) : base (valueX, valueY) { }
		public ItemTimeSpanPoint2DDouble (double valueX, double valueY, TimeSpan time) : base (valueX, valueY, time) { }

		/// <summary>
		/// Changes only the display text; ToString still prints the coordinates in their default
		/// format.
		/// </summary>
		[XmlIgnore]
		public override String ValueAsString { get { return "X = " + valueX.ToString ("F5") + ", Y = " + valueY.ToString ("F5"); } }
	}

	//-----------------------------------------------------
	public class ItemTimeSpanPoint2DString : ItemTimeSpanPoint2DGener<string>
	{
		public ItemTimeSpanPoint2DString () : base () { }
		public ItemTimeSpanPoint2DString (string valueX, string valueY) : base (valueX, valueY) { }
		public ItemTimeSpanPoint2DString (string valueX, string valueY, TimeSpan time) : base (valueX, valueY, time) { }
	}


	//-------------------------------------------------------------
	//             ItemTimeSpanPoint3DGener<T> class
	//-------------------------------------------------------------
	public class ItemTimeSpanPoint3DGener<T> : ItemTimeSpanBase
	{
		public ItemTimeSpanPoint3DGener () { }

		public ItemTimeSpanPoint3DGener (T valueX, T valueY, T valueZ) { this.valueX = valueX; this.valueY = valueY; this.valueZ = valueZ; }

		public ItemTimeSpanPoint3DGener (T valueX, T valueY, T valueZ, TimeSpan time) { this.valueX = valueX; this.valueY = valueY; this.valueZ = valueZ; this.time = time; }

		[XmlAttribute("X")]
		public T valueX;

		[XmlAttribute("Y")]
		public T valueY;

		/// <summary>
		/// A third attribute next to X and Y, all sharing one time stamp.
		/// </summary>
		[XmlAttribute("Z")]
		public T valueZ;

		[XmlIgnore]
		public override String ValueAsString { get { return "X = " + valueX.ToString () + ", Y = " + valueY.ToString () + ", Z = " + valueZ.ToString (); } }

		/// <summary>
		/// Same pattern as the 2D ToString: time in whole milliseconds and coordinates in their
		/// default format.
		/// </summary>
		public override String ToString () { return "Time = " +time.TotalMilliseconds.ToString ("F0") + ", X = " + valueX.ToString () + ", Y = " + valueY.ToString () + ", Z = " + valueZ.ToString (); }
	}
	
	//-----------------------------------------------------
	public class ItemTimeSpanPoint3DBool : ItemTimeSpanPoint3DGener<bool>
	{
		public ItemTimeSpanPoint3DBool () : base () { }
		public ItemTimeSpanPoint3DBool (bool valueX, bool valueY, bool valueZ) : base (valueX, valueY, valueZ) { }
		public ItemTimeSpanPoint3DBool (bool valueX, bool valueY, bool valueZ, TimeSpan time) : base (valueX, valueY, valueZ, time) { }
	}


	//-----------------------------------------------------
	public class ItemTimeSpanPoint3DInt32 : ItemTimeSpanPoint3DGener<int>
	{
		public ItemTimeSpanPoint3DInt32 () : base () { }
		public ItemTimeSpanPoint3DInt32 (int valueX, int valueY, int valueZ) : base (valueX, valueY, valueZ) { }
		public ItemTimeSpanPoint3DInt32 (int valueX, int valueY, int valueZ, TimeSpan time) : base (valueX, valueY, valueZ, time) { }
	}

	//-----------------------------------------------------
	public class ItemTimeSpanPoint3DDouble : ItemTimeSpanPoint3DGener<double>
	{
		public ItemTimeSpanPoint3DDouble () : base () { }
		public ItemTimeSpanPoint3DDouble (double valueX, double valueY, double valueZ) : base (valueX, valueY, valueZ) { }
		public ItemTimeSpanPoint3DDouble (double valueX, double valueY, double valueZ, TimeSpan time) : base (valueX, valueY, valueZ, time) { }

		/// <summary>
		/// Five fixed decimals for each coordinate, affecting ValueAsString only.
		/// </summary>
		[XmlIgnore]
		public override String ValueAsString { get { return "X = " + valueX.ToString ("F5") + ", Y = " + valueY.ToString ("F5") + ", Z = " + valueZ.ToString ("F5"); } }
	}

	//-----------------------------------------------------
	public class ItemTimeSpanPoint3DString : ItemTimeSpanPoint3DGener<string>
	{
		public ItemTimeSpanPoint3DString () : base () { }
		public ItemTimeSpanPoint3DString (string valueX, string valueY, string valueZ) : base (valueX, valueY, valueZ) { }
		public ItemTimeSpanPoint3DString (string valueX, string valueY, string valueZ, TimeSpan time) : base (valueX, valueY, valueZ, time) { }
	}
}
