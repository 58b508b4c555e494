/*
 * Defines data values built on DataValueExtBase: a graphics color value and named lists of values.
 * The color value keeps four byte channels, which are what gets serialized, and builds a WPF Color
 * from them when read. Every channel write marks the value as changed. The generic info list adds
 * an optional, lazily created set of info groups, and folds their change flag into the list's
 * global change flag. The concrete info list finds items by name and can add typed items or
 * fetch-or-create them, and the items variant only relabels its data type as a sub-list.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Media;
using System.Collections.Generic;

using DataUniversalWebOld.Others;

namespace DataUniversalWebOld.Values
{                                                   
    //-------------------------------------------------------------
    //             DataValueItemsBase class
    //-------------------------------------------------------------
    public class DataValueItemsBase : DataValueExtBase
    {
		public DataValueItemsBase () : base () { }

		public DataValueItemsBase (String name) : base (name) { }
    }

	//-------------------------------------------------------------
	//             DataValueGraphicsBase class
	//-------------------------------------------------------------
	public class DataValueGraphicsBase : DataValueExtBase
	{
		/// <summary>
		/// Both constructors mark the inherited type descriptor as a Data value of Graphics format
		/// and take the value kind from the caller; the color subclass passes Color.
		/// </summary>
		public DataValueGraphicsBase (DataValueType.EnumValueType valueType)
		{
			type.dataType = DataValueType.EnumDataType.Data;
			type.formatType = DataValueType.EnumFormatType.Graphics;
			type.valueType = valueType;
		}

		public DataValueGraphicsBase (DataValueType.EnumValueType valueType, String name) : base (name)
		{
			type.dataType = DataValueType.EnumDataType.Data;
			type.formatType = DataValueType.EnumFormatType.Graphics;
			type.valueType = valueType;
		}
	}


	//-------------------------------------------------------------
	//             DataValueGraphicsColor class
	//-------------------------------------------------------------
	public class DataValueGraphicsColor : DataValueGraphicsBase
	{
		public DataValueGraphicsColor () : base (DataValueType.EnumValueType.Color) { }

		public DataValueGraphicsColor (String name) : base (DataValueType.EnumValueType.Color, name) { }

		/// <summary>
		/// Goes through the Value setter, so each channel setter runs and marks the item changed.
		/// </summary>
		public DataValueGraphicsColor (String name, Color value) : base (DataValueType.EnumValueType.Color, name) { Value = value; }

		/// <summary>
		/// Alpha keeps its default of 255 here, so the color is fully opaque.
		/// </summary>
		public DataValueGraphicsColor (String name, Byte red, Byte green, Byte blue) : base (DataValueType.EnumValueType.Color, name) { Red = red; Green = green; Blue = blue; }

		public DataValueGraphicsColor (String name, Byte red, Byte green, Byte blue, Byte alpha) : base (DataValueType.EnumValueType.Color, name) {  Red = red; Green = green; Blue = blue; Alpha = alpha; }

		/// <summary>
		/// The channels start at 0, 0, 0 with alpha 255, which is opaque black, the same color
		/// colorInternal starts with.
		/// </summary>
		private Byte red = 0;
		[XmlAttribute ("Red")]
		public Byte Red
		{
			get { return red; }
			// Every channel write sets changeColor so the next Value read rebuilds the color, and
			// also sets the inherited change flag.
			set {
				red = value; changeColor = true;
				change = true;
			}
		}

		private Byte green = 0;
		[XmlAttribute ("Green")]
		public Byte Green
		{
			get { return green; }
			set { green = value; changeColor = true;
				change = true;
			}
		}

		private Byte blue = 0;
		[XmlAttribute ("Blue")]
		public Byte Blue
		{
			get { return blue; }
			set { blue = value; changeColor = true;
				change = true;
			}
		}

		private Byte alpha = 255;
		[XmlAttribute ("Alpha")]
		public Byte Alpha
		{
			get { return alpha; }
			set { alpha = value; changeColor = true;
				change = true;
			}
		}

		/// <summary>
		/// Starts true so the first Value read builds the color from the channels instead of
		/// returning the initial black.
		/// </summary>
		private Boolean changeColor = true;
		Color colorInternal = Colors.Black;
		[XmlIgnore]
		public Color Value
		{
			get
			{
				// Rebuilds from the four channels, for example Red 10, Green 20, Blue 30 and Alpha
				// 128 give FromArgb(128, 10, 20, 30).
				if (changeColor)
				{
					colorInternal = Color.FromArgb (alpha, red, green, blue);
				}
					return colorInternal;
			}
			set
			{
				// Each component goes through its property setter, so assigning a whole color
				// marks the item changed just as setting the channels one by one does.
				Red = value.R;
				Green = value.G;
				Blue = value.B;
				Alpha = value.A;
			}
		}

		public override String ToString () 
		{ 
			// Only red, green and blue are written between the shared start and end text, each
			// followed by a comma and a space; alpha is not included.
			ToStringStart (EnumToStringFormat.OneLine);

			sb.Append ("Red = ").Append (red.ToString ()).Append (", ");
			sb.Append ("Green = ").Append (green.ToString ()).Append (", ");
			sb.Append ("Blue = ").Append (blue.ToString ()).Append (", ");

			ToStringEnd (EnumToStringFormat.OneLine);

			return sb.ToString (); 
		}
	}



	//-------------------------------------------------------------
	//             DataValueInfoList class
	//-------------------------------------------------------------
	[XmlRoot ("DVInfoList")]
	public class DataValueInfoList : DataValueInfoListGener<DataValueExtBase>
	{
		public DataValueInfoList () : base (DataValueType.EnumDataType.InfoList) { }

		public DataValueInfoList (String name) : base (DataValueType.EnumDataType.InfoList, name) { }

		public DataValueInfoList (String name, List<DataValueExtBase> items) : base (DataValueType.EnumDataType.InfoList, name, items) { }

		public DataValueInfoList (String name, DataValueExtBase[] items) : base (DataValueType.EnumDataType.InfoList, name, items) { }

		/// <summary>
		/// Appends without checking whether the name is already used, and rethrows any failure as a
		/// DataValueException of type Error.
		/// </summary>
		public T Add<T> (String name)  where T : DataValueExtBase, new ()
		{
			try
			{
				T ret;
				items.Add (ret = new T () { Name = name } );

				return ret;
			}
			catch (Exception)
			{
				throw new DataValueException (DataValueException.EnumType.Error);
			}
		}

		/// <summary>
		/// A missing name throws DataValueException, and an item of the same name but another type
		/// makes the cast throw InvalidCastException.
		/// </summary>
		public T Get<T> (String name) where T : DataValueExtBase, new ()
		{
			return (T) Get (name);
		}

		/// <summary>
		/// Only the not-found DataValueException turns into an add; an InvalidCastException from
		/// Get still propagates.
		/// </summary>
		public T GetOrCreate<T> (String name) where T : DataValueExtBase, new ()
		{
			T ret;
			try
			{
				ret = this.Get<T>(name);
			}
			catch (DataValueException)
			{
				ret = null;
			}

			if (ret == null)
			{
				ret = this.Add<T> (name);
			}

			return ret;
		}


		/// <summary>
		/// Linear scan with an exact, case-sensitive comparison; with duplicate names the first
		/// match wins, and no match throws instead of returning null.
		/// </summary>
		public DataValueExtBase Get (String name)
		{
			foreach (var item in items.AllBase)
			{
				if (item.Name == name)
					return item;
			}

			throw new DataValueException (DataValueException.EnumType.NoRequestedItem);
		}
				 
	}


	//-------------------------------------------------------------
	//             DataValueInfoListGener class
	//-------------------------------------------------------------
	public class DataValueInfoListGener<T> : DataValueListGener<T> where T : DataValueExtBase, new ()
	{
		public DataValueInfoListGener () : base () { }

		public DataValueInfoListGener (DataValueType.EnumDataType infoType) : base (infoType) { }

		public DataValueInfoListGener (DataValueType.EnumDataType infoType, String name) : base (infoType, name) { }

		/// <summary>
		/// The list's current elements are added to the inner collection, so later changes to the
		/// passed list do not affect it.
		/// </summary>
		public DataValueInfoListGener (DataValueType.EnumDataType infoType, String name, List<T> items) : base (infoType, name) { this.items.AddRange (items.ToArray()); }

		public DataValueInfoListGener (DataValueType.EnumDataType infoType, String name, T[] items) : base (infoType, name) { this.items.AddRange (items); }



		/// <summary>
		/// The getter uses a non-short-circuit OR so both flags are read; the setter writes the
		/// same value to both, and the group part does nothing while no groups exist.
		/// </summary>
		[XmlIgnore]
		public override Boolean ChangeGlobal { get {return  base.ChangeGlobal | ChangeInfoGroups; } set { base.ChangeGlobal = ChangeInfoGroups = value; } }


		protected InfoGroups infoGroups = null;

		[XmlIgnore]
		public Boolean IsInfoGroups
		{
			get
			{
				if (infoGroups != null)
				{
					return true;
				}
				return false;
			}
		}

		[XmlIgnore]
		public InfoGroups InfoGroups
		{
			// Reading this creates the container, after which IsInfoGroups reports true even when
			// it holds no groups.
			get
			{
				if (infoGroups == null) { infoGroups = new InfoGroups (); }
				return infoGroups;
			}
		}


		/// <summary>
		/// Returning null when there are no groups keeps the element out of the XML; on load a null
		/// or empty array is ignored, so no empty container is created.
		/// </summary>
		[XmlArray("InfoGroups")]
		[XmlArrayItem ("InfoGroup", typeof (InfoGroup))]
		public InfoGroup[] InfoGroupsXML
		{
			get { if (infoGroups == null) { return null; } else return infoGroups.InfoGroupsXML;	}
			set	{
				if(value == null || value.Length == 0)	{ } 
				else
				{
					if (infoGroups == null) { infoGroups = new InfoGroups (); }
					infoGroups.InfoGroupsXML = value;
				}
			} 
		}

		[XmlIgnore]
		public Boolean ChangeInfoGroups
		{
			get { if (infoGroups == null) return false; else return infoGroups.ChangeData; }
			set { if (infoGroups != null) { infoGroups.ChangeData = value; } }
		}
	}

	//-------------------------------------------------------------
	//             DataValueInfoItems class
	//-------------------------------------------------------------
	[XmlRoot ("DVInfoItems")]
	public class DataValueInfoItems : DataValueInfoList
	{
		/// <summary>
		/// Each constructor lets the base set the type to InfoList first and then overwrites it
		/// with InfoSubList.
		/// </summary>
		public DataValueInfoItems () : base () { type.dataType = DataValueType.EnumDataType.InfoSubList; }

		public DataValueInfoItems (String name) : base (name) { type.dataType = DataValueType.EnumDataType.InfoSubList; }

		public DataValueInfoItems (String name, List<DataValueExtBase> items) : base (name, items) { type.dataType = DataValueType.EnumDataType.InfoSubList; }

		public DataValueInfoItems (String name, DataValueExtBase[] items) : base (name, items) { type.dataType = DataValueType.EnumDataType.InfoSubList; }
	}
}
