using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Serialization;
using DataUniversalWebOld.ValuesItems;

namespace DataUniversalWebOld.Values
{
    /// <summary>
    /// Klasa DataValueItemsTimeSpanPoint2DGener - generyczna klasa tablicy timespanellementów point2d
    /// </summary>
    /// <typeparam name="T">typ</typeparam>
    public class DataValueItemsTimeSpanPoint2DGener<T> : DataValueItemsTimeSpanGener<T> where T : ItemTimeSpanBase, new()
    {
        /// <summary>
        /// Default constructor, package build
        /// </summary>
        public DataValueItemsTimeSpanPoint2DGener()
            : base()
        { }

        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint2DGener
        /// </summary>
        /// <param name="valueType">typ wartości</param>
        public DataValueItemsTimeSpanPoint2DGener(DataValueType.EnumValueType valueType)
            : base(DataValueType.EnumFormatType.Point2D, valueType)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint2DGener
        /// </summary>
        /// <param name="valueType">typ wartości</param>
        /// <param name="name">nazwa wartości</param>
        public DataValueItemsTimeSpanPoint2DGener(DataValueType.EnumValueType valueType, string name)
            : base(DataValueType.EnumFormatType.Point2D, valueType, name)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint2DGener
        /// </summary>
        /// <param name="valueType">typ wartości</param>
        /// <param name="name">nazwa wartości</param>
        /// <param name="values">tablica ItemTimeSpan</param>
        public DataValueItemsTimeSpanPoint2DGener(
            DataValueType.EnumValueType valueType,
            string name,
            List<T> values)
            : base(DataValueType.EnumFormatType.Point2D, valueType, name)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint2DGener
        /// </summary>
        /// <param name="valueType">typ wartości</param>
        /// <param name="name">nazwa wartości</param>
        /// <param name="values">tablica ItemTimeSpan</param>
        public DataValueItemsTimeSpanPoint2DGener(
            DataValueType.EnumValueType valueType,
            string name,
            T[] values)
            : base(DataValueType.EnumFormatType.Point2D, valueType, name)
        { }
    }

    /// <summary>
    /// Klasa DataValueItemsTimeSpanPoint2DBool - klasa tablicy timespanelementów point2d
    /// </summary>
    public class DataValueItemsTimeSpanPoint2DBool : DataValueItemsTimeSpanPoint2DGener<ItemTimeSpanPoint2DBool>
    {
        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint2DBool
        /// </summary>
        public DataValueItemsTimeSpanPoint2DBool()
            : base(DataValueType.EnumValueType.Bool)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint2DBool
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        public DataValueItemsTimeSpanPoint2DBool(string name)
            : base(DataValueType.EnumValueType.Bool, name)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint2DBool
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="values">tablica wartosci ItemTimeSpan</param>
        public DataValueItemsTimeSpanPoint2DBool(
            string name,
            List<ItemTimeSpanPoint2DBool> values)
            : base(DataValueType.EnumValueType.Bool, name)
        {
            // The items are appended after any items already in the list, in the order given. They
            // are added by reference, so later changes to an item show up in this value. A null
            // list makes List.AddRange throw ArgumentNullException.
            this.values.ValuesList.AddRange(values);
        }

        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint2DBool
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="values">tablica wartosci ItemTimeSpan</param>
        public DataValueItemsTimeSpanPoint2DBool(
            string name,
            ItemTimeSpanPoint2DBool[] values)
            : base(DataValueType.EnumValueType.Bool, name)
        {
            // The array is appended element by element in index order, and duplicates are kept. A
            // null array makes AddRange throw ArgumentNullException.
            this.values.ValuesList.AddRange(values);
        }
    }


    /// <summary>
    /// Klasa DataValueItemsTimeSpanPoint2DInt32 - klasa tablicy timespanelementów point2d
    /// </summary>
    public class DataValueItemsTimeSpanPoint2DInt32 : DataValueItemsTimeSpanPoint2DGener<ItemTimeSpanPoint2DInt32>
    {
        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint2DInt32
        /// </summary>
        public DataValueItemsTimeSpanPoint2DInt32()
            : base(DataValueType.EnumValueType.Int32)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint2DInt32
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        public DataValueItemsTimeSpanPoint2DInt32(string name)
            : base(DataValueType.EnumValueType.Int32, name)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint2DInt32
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="values">tablica wartosci ItemTimeSpan</param>
        public DataValueItemsTimeSpanPoint2DInt32(
            string name,
            List<ItemTimeSpanPoint2DInt32> values)
            : base(DataValueType.EnumValueType.Int32, name)
        {
            // The items are appended in the order given and are not copied. A null list throws
            // ArgumentNullException.
            this.values.ValuesList.AddRange(values);
        }

        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint2DInt32
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="values">tablica wartosci ItemTimeSpan</param>
        public DataValueItemsTimeSpanPoint2DInt32(
            string name,
            ItemTimeSpanPoint2DInt32[] values)
            : base(DataValueType.EnumValueType.Int32, name)
        {
            // The array is appended in index order and its items are not copied. A null array
            // throws ArgumentNullException.
            this.values.ValuesList.AddRange(values);
        }
    }

    /// <summary>
    /// Klasa DataValueItemsTimeSpanPoint2DDouble - klasa tablicy timespanelementów point2d
    /// </summary>
    public class DataValueItemsTimeSpanPoint2DDouble : DataValueItemsTimeSpanPoint2DGener<ItemTimeSpanPoint2DDouble>
    {
        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint2DDouble
        /// </summary>
        public DataValueItemsTimeSpanPoint2DDouble()
            : base(DataValueType.EnumValueType.Double)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint2DDouble
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        public DataValueItemsTimeSpanPoint2DDouble(string name)
            : base(DataValueType.EnumValueType.Double, name)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint2DDouble
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="values">tablica wartosci ItemTimeSpan</param>
        public DataValueItemsTimeSpanPoint2DDouble(
            string name,
            List<ItemTimeSpanPoint2DDouble> values)
            : base(DataValueType.EnumValueType.Double, name)
        {
            // The items are appended in the order given and are not copied. A null list throws
            // ArgumentNullException.
            this.values.ValuesList.AddRange(values);
        }

        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint2DDouble
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="values">tablica wartosci ItemTimeSpan</param>
        public DataValueItemsTimeSpanPoint2DDouble(
            string name,
            ItemTimeSpanPoint2DDouble[] values)
            : base(DataValueType.EnumValueType.Double, name)
        {
            // The array is appended in index order and its items are not copied. A null array
            // throws ArgumentNullException.
            this.values.ValuesList.AddRange(values);
        }
    }
    
    /// <summary>
    /// Klasa DataValueItemsTimeSpanPoint2DString - klasa tablicy timespanelementów point2d
    /// </summary>
    public class DataValueItemsTimeSpanPoint2DString : DataValueItemsTimeSpanPoint2DGener<ItemTimeSpanPoint2DString>
    {
        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint2DString
        /// </summary>
        public DataValueItemsTimeSpanPoint2DString()
            : base(DataValueType.EnumValueType.String)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint2DString
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        public DataValueItemsTimeSpanPoint2DString(string name)
            : base(DataValueType.EnumValueType.String, name)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint2DString
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="values">tablica wartosci ItemTimeSpan</param>
        public DataValueItemsTimeSpanPoint2DString(
            string name,
            List<ItemTimeSpanPoint2DString> values)
            : base(DataValueType.EnumValueType.String, name)
        {
            // The items are appended in the order given and are not copied. A null list throws
            // ArgumentNullException.
            this.values.ValuesList.AddRange(values);
        }

        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint2DString
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="values">tablica wartosci ItemTimeSpan</param>
        public DataValueItemsTimeSpanPoint2DString(
            string name,
            ItemTimeSpanPoint2DString[] values)
            : base(DataValueType.EnumValueType.String, name)
        {
            // The array is appended in index order and its items are not copied. A null array
            // throws ArgumentNullException.
            this.values.ValuesList.AddRange(values);
        }
    }

    /// <summary>
    /// Klasa DataValueItemsTimeSpanPoint3DGener - generyczna klasa tablicy timespanellementów point3d
    /// </summary>
    /// <typeparam name="T">typ</typeparam>
    public class DataValueItemsTimeSpanPoint3DGener<T> : DataValueItemsTimeSpanGener<T> where T : ItemTimeSpanBase, new()
    {
        /// <summary>
        /// Default constructor, package build
        /// </summary>
        public DataValueItemsTimeSpanPoint3DGener()
            : base()
        { }

        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint3DGener
        /// </summary>
        /// <param name="valueType">typ wartości</param>
        public DataValueItemsTimeSpanPoint3DGener(DataValueType.EnumValueType valueType)
            : base(DataValueType.EnumFormatType.Point3D, valueType)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint3DGener
        /// </summary>
        /// <param name="valueType">typ wartości</param>
        /// <param name="name">nazwa wartości</param>
        public DataValueItemsTimeSpanPoint3DGener(DataValueType.EnumValueType valueType, string name)
            : base(DataValueType.EnumFormatType.Point3D, valueType, name)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint3DGener
        /// </summary>
        /// <param name="valueType">typ wartości</param>
        /// <param name="name">nazwa wartości</param>
        /// <param name="values">tablica ItemTimeSpan</param>
        public DataValueItemsTimeSpanPoint3DGener(
            DataValueType.EnumValueType valueType,
            string name,
            List<T> values)
            : base(DataValueType.EnumFormatType.Point3D, valueType, name)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint3DGener
        /// </summary>
        /// <param name="valueType">typ wartości</param>
        /// <param name="name">nazwa wartości</param>
        /// <param name="values">tablica ItemTimeSpan</param>
        public DataValueItemsTimeSpanPoint3DGener(
            DataValueType.EnumValueType valueType,
            string name,
            T[] values)
            : base(DataValueType.EnumFormatType.Point3D, valueType, name)
        { }
    }

    /// <summary>
    /// Klasa DataValueItemsTimeSpanPoint3DBool - klasa tablicy timespanelementów point3d
    /// </summary>
    public class DataValueItemsTimeSpanPoint3DBool : DataValueItemsTimeSpanPoint3DGener<ItemTimeSpanPoint3DBool>
    {
        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint3DBool
        /// </summary>
        public DataValueItemsTimeSpanPoint3DBool()
            : base(DataValueType.EnumValueType.Bool)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint3DBool
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        public DataValueItemsTimeSpanPoint3DBool(string name)
            : base(DataValueType.EnumValueType.Bool, name)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint3DBool
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="values">tablica wartosci ItemTimeSpan</param>
        public DataValueItemsTimeSpanPoint3DBool(
            string name,
            List<ItemTimeSpanPoint3DBool> values)
            : base(DataValueType.EnumValueType.Bool, name)
        {
            // The items are appended in the order given and are not copied. A null list throws
            // ArgumentNullException.
            this.values.ValuesList.AddRange(values);
        }

        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint3DBool
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="values">tablica wartosci ItemTimeSpan</param>
        public DataValueItemsTimeSpanPoint3DBool(
            string name,
            ItemTimeSpanPoint3DBool[] values)
            : base(DataValueType.EnumValueType.Bool, name)
        {
            // The array is appended in index order and its items are not copied. A null array
            // throws ArgumentNullException.
            this.values.ValuesList.AddRange(values);
        }
    }


    /// <summary>
    /// Klasa DataValueItemsTimeSpanPoint3DInt32 - klasa tablicy timespanelementów point3d
    /// </summary>
    public class DataValueItemsTimeSpanPoint3DInt32 : DataValueItemsTimeSpanPoint3DGener<ItemTimeSpanPoint3DInt32>
    {
        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint3DInt32
        /// </summary>
        public DataValueItemsTimeSpanPoint3DInt32()
            : base(DataValueType.EnumValueType.Int32)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint3DInt32
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        public DataValueItemsTimeSpanPoint3DInt32(string name)
            : base(DataValueType.EnumValueType.Int32, name)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint3DInt32
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="values">tablica wartosci ItemTimeSpan</param>
        public DataValueItemsTimeSpanPoint3DInt32(
            string name,
            List<ItemTimeSpanPoint3DInt32> values)
            : base(DataValueType.EnumValueType.Int32, name)
        {
            // The items are appended in the order given and are not copied. A null list throws
            // ArgumentNullException.
            this.values.ValuesList.AddRange(values);
        }

        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint3DInt32
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="values">tablica wartosci ItemTimeSpan</param>
        public DataValueItemsTimeSpanPoint3DInt32(
            string name,
            ItemTimeSpanPoint3DInt32[] values)
            : base(DataValueType.EnumValueType.Int32, name)
        {
            // The array is appended in index order and its items are not copied. A null array
            // throws ArgumentNullException.
            this.values.ValuesList.AddRange(values);
        }
    }

    /// <summary>
    /// Klasa DataValueItemsTimeSpanPoint3DDouble - klasa tablicy timespanelementów point3d
    /// </summary>
    public class DataValueItemsTimeSpanPoint3DDouble : DataValueItemsTimeSpanPoint3DGener<ItemTimeSpanPoint3DDouble>
    {
        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint3DDouble
        /// </summary>
        public DataValueItemsTimeSpanPoint3DDouble()
            : base(DataValueType.EnumValueType.Double)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint3DDouble
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        public DataValueItemsTimeSpanPoint3DDouble(string name)
            : base(DataValueType.EnumValueType.Double, name)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint3DDouble
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="values">tablica wartosci ItemTimeSpan</param>
        public DataValueItemsTimeSpanPoint3DDouble(
            string name,
            List<ItemTimeSpanPoint3DDouble> values)
            : base(DataValueType.EnumValueType.Double, name)
        {
            // The items are appended in the order given and are not copied. A null list throws
            // ArgumentNullException.
            this.values.ValuesList.AddRange(values);
        }

        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint3DDouble
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="values">tablica wartosci ItemTimeSpan</param>
        public DataValueItemsTimeSpanPoint3DDouble(
            string name,
            ItemTimeSpanPoint3DDouble[] values)
            : base(DataValueType.EnumValueType.Double, name)
        {
            // The array is appended in index order and its items are not copied. A null array
            // throws ArgumentNullException.
            this.values.ValuesList.AddRange(values);
        }
    }
    
    /// <summary>
    /// Klasa DataValueItemsTimeSpanPoint3DString - klasa tablicy timespanelementów point3d
    /// </summary>
    public class DataValueItemsTimeSpanPoint3DString : DataValueItemsTimeSpanPoint3DGener<ItemTimeSpanPoint3DString>
    {
        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint3DString
        /// </summary>
        public DataValueItemsTimeSpanPoint3DString()
            : base(DataValueType.EnumValueType.String)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint3DString
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        public DataValueItemsTimeSpanPoint3DString(string name)
            : base(DataValueType.EnumValueType.String, name)
        { }

        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint3DString
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="values">tablica wartosci ItemTimeSpan</param>
        public DataValueItemsTimeSpanPoint3DString(
            string name,
            List<ItemTimeSpanPoint3DString> values)
            : base(DataValueType.EnumValueType.String, name)
        {
            // The items are appended in the order given and are not copied. A null list throws
            // ArgumentNullException.
            this.values.ValuesList.AddRange(values);
        }

        /// <summary>
        /// Konstruktor klasy DataValueItemsTimeSpanPoint3DString
        /// </summary>
        /// <param name="name">nazwa wartości</param>
        /// <param name="values">tablica wartosci ItemTimeSpan</param>
        public DataValueItemsTimeSpanPoint3DString(
            string name,
            ItemTimeSpanPoint3DString[] values)
            : base(DataValueType.EnumValueType.String, name)
        {
            // The array is appended in index order and its items are not copied. A null array
            // throws ArgumentNullException.
            this.values.ValuesList.AddRange(values);
        }
    }

}
