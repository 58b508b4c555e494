/*
 * A generic list node of the old web tree. DataValueItemsList<T> wraps a List<T> of children,
 * which are found by position or by name. DataValueListGener<T> is itself a value: the name, type
 * triple and time come from DataValueExtBase, and it owns one such list. Code works on the list
 * through Items. XmlSerializer sees it only as the ItemsAllBase array, whose element names select
 * the concrete class of each child. When a file is read, that array goes through AllBase, which
 * clears the list and refills it with the children cast to T.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace DataUniversalWebOld.Values
{
    //-------------------------------------------------------------
    //             DataValueItemsList class: children of a list, found by position or name
    //-------------------------------------------------------------
    public class DataValueItemsList<T> where T : DataValueExtBase, new()
    {
        /// <summary>
        /// Insertion order is kept; All, AllBase and XML output list the children in that order.
        /// </summary>
        protected List<T> items = new List<T>();

        /// <summary>
        /// First item of that name; throws DataValueException (NoRequestedItem) when none has it.
        /// </summary>
        public T this[string name]
        {
            get
            {
                // A linear scan with ordinal string equality. Of duplicate names only the first
                // can be reached, and a null name matches an item whose Name is null.
                foreach (T item in items)
                {
                    if (item.Name == name) return item;
                }
                // No match throws rather than returning null, so callers test with try/catch or
                // check All first.
                throw new DataValueException(DataValueException.EnumType.NoRequestedItem);
            }
        }

        /// <summary>
        /// A new array on each call: changing the array does not change the list.
        /// </summary>
        public T[] All { get { return items.ToArray(); } }

        /// <summary>
        /// Setting replaces the contents; every item must be a T.
        /// </summary>
        public DataValueExtBase[] AllBase
        {
            get { return items.ToArray(); }
            // The list is cleared before the new items are cast. An element that is not a T makes
            // the cast throw InvalidCastException, and a null array makes Cast throw
            // ArgumentNullException.
            set { items.Clear(); items.AddRange(value.Cast<T>()); }
        }

        /// <summary>
        /// The number of children; the name indexer does not use it.
        /// </summary>
        public int Count { get { return items.Count; } }

        /// <summary>
        /// Returns the same item, so a caller can create, add and keep a child in one expression.
        /// </summary>
        public T Add(T item) { items.Add(item); return item; }

        /// <summary>
        /// Appends after the current items without checking names, so duplicates can arise.
        /// </summary>
        public void AddRange(T[] range) { items.AddRange(range); }

        /// <summary>
        /// Removes the children from the list only; the node's change flag is not touched.
        /// </summary>
        public void Clear() { items.Clear(); }
    }

    //-------------------------------------------------------------
    //             DataValueListGener class
    //-------------------------------------------------------------
    public class DataValueListGener<T> : DataValueExtBase where T : DataValueExtBase, new()
    {
        /// <summary>
        /// Created with the node and never replaced, so a reference taken from Items stays valid
        /// for the node's lifetime.
        /// </summary>
        protected DataValueItemsList<T> items = new DataValueItemsList<T>();

        public DataValueListGener() { }

        /// <summary>
        /// Only dataType is set; formatType and valueType keep the Primitive / Bool defaults.
        /// </summary>
        public DataValueListGener(DataValueType.EnumDataType dataType) { type.dataType = dataType; }

        public DataValueListGener(DataValueType.EnumDataType dataType, string name) : base(name) { type.dataType = dataType; }

        /// <summary>
        /// Items is hidden from XML. The children are written through ItemsAllBase, inside a "VS"
        /// element, one element per child. For example, a DataValuePrimitiveDouble child becomes
        /// "DVPrmDouble" and is read back as that class. A child whose class is not in the
        /// attribute list makes XmlSerializer throw.
        /// </summary>
        [XmlIgnore]
        public DataValueItemsList<T> Items { get { return items; } }

        /// <summary>
        /// Children in XML: one element per child, named by its class.
        /// </summary>
        [XmlArray("VS"),
        XmlArrayItem("DVInfoList", typeof(DataValueInfoList)),
        XmlArrayItem("DVInfoItems", typeof(DataValueInfoItems)),
        XmlArrayItem("DVInfoSet", typeof(DataValueInfoSet)),
        XmlArrayItem("DVInfoDevice", typeof(DataValueInfoDevice)),
        XmlArrayItem("DVInfoMeasure", typeof(DataValueInfoMeasure)),
        XmlArrayItem("DVInfoVisit", typeof(DataValueInfoVisit)),
        XmlArrayItem("DVInfoPatient", typeof(DataValueInfoPatient)),
        XmlArrayItem("DVInfoDoctor", typeof(DataValueInfoDoctor)),
        XmlArrayItem("DVPrmBool", typeof(DataValuePrimitiveBool)),
        XmlArrayItem("DVPrmInt32", typeof(DataValuePrimitiveInt32)),
        XmlArrayItem("DVPrmDouble", typeof(DataValuePrimitiveDouble)),
        XmlArrayItem("DVPrmString", typeof(DataValuePrimitiveString)),
        XmlArrayItem("DVPnt2DBool", typeof(DataValuePoint2DBool)),
        XmlArrayItem("DVPnt2DInt32", typeof(DataValuePoint2DInt32)),
        XmlArrayItem("DVPnt2DDouble", typeof(DataValuePoint2DDouble)),
        XmlArrayItem("DVPnt2DString", typeof(DataValuePoint2DString)),
        XmlArrayItem("DVPnt3DBool", typeof(DataValuePoint3DBool)),
        XmlArrayItem("DVPnt3DInt32", typeof(DataValuePoint3DInt32)),
        XmlArrayItem("DVPnt3DDouble", typeof(DataValuePoint3DDouble)),
        XmlArrayItem("DVPnt3DString", typeof(DataValuePoint3DString)),
        XmlArrayItem("DVMat2DBool", typeof(DataValueMatrix2DBool)),
        XmlArrayItem("DVMat2DInt32", typeof(DataValueMatrix2DInt32)),
        XmlArrayItem("DVMat2DDouble", typeof(DataValueMatrix2DDouble)),
        XmlArrayItem("DVMat2DString", typeof(DataValueMatrix2DString)),
        XmlArrayItem("DVMat3DBool", typeof(DataValueMatrix3DBool)),
        XmlArrayItem("DVMat3DInt32", typeof(DataValueMatrix3DInt32)),
        XmlArrayItem("DVMat3DDouble", typeof(DataValueMatrix3DDouble)),
        XmlArrayItem("DVMat3DString", typeof(DataValueMatrix3DString)),
        XmlArrayItem("DVItemsDateTime", typeof(DataValueItemsDateTime)),
        XmlArrayItem("DVItemsDateTimePrmBool", typeof(DataValueItemsDateTimePrimitiveBool)),
        XmlArrayItem("DVItemsDateTimePrmInt32", typeof(DataValueItemsDateTimePrimitiveInt32)),
        XmlArrayItem("DVItemsDateTimePrmDouble", typeof(DataValueItemsDateTimePrimitiveDouble)),
        XmlArrayItem("DVItemsDateTimePrmString", typeof(DataValueItemsDateTimePrimitiveString)),
        XmlArrayItem("DVItemsTimeSpan", typeof(DataValueItemsTimeSpan)),
        XmlArrayItem("DVItemsTimeSpanPrmBool", typeof(DataValueItemsTimeSpanPrimitiveBool)),
        XmlArrayItem("DVItemsTimeSpanPrmInt32", typeof(DataValueItemsTimeSpanPrimitiveInt32)),
        XmlArrayItem("DVItemsTimeSpanPrmDouble", typeof(DataValueItemsTimeSpanPrimitiveDouble)),
        XmlArrayItem("DVItemsTimeSpanPrmString", typeof(DataValueItemsTimeSpanPrimitiveString)),
        XmlArrayItem("DVItemsTimeSpanPnt2DBool", typeof(DataValueItemsTimeSpanPoint2DBool)),
        XmlArrayItem("DVItemsTimeSpanPnt2DInt32", typeof(DataValueItemsTimeSpanPoint2DInt32)),
        XmlArrayItem("DVItemsTimeSpanPnt2DDouble", typeof(DataValueItemsTimeSpanPoint2DDouble)),
        XmlArrayItem("DVItemsTimeSpanPnt2DString", typeof(DataValueItemsTimeSpanPoint2DString)),
        XmlArrayItem("DVItemsTimeSpanPnt3DBool", typeof(DataValueItemsTimeSpanPoint3DBool)),
        XmlArrayItem("DVItemsTimeSpanPnt3DInt32", typeof(DataValueItemsTimeSpanPoint3DInt32)),
        XmlArrayItem("DVItemsTimeSpanPnt3DDouble", typeof(DataValueItemsTimeSpanPoint3DDouble)),
        XmlArrayItem("DVItemsTimeSpanPnt3DString", typeof(DataValueItemsTimeSpanPoint3DString)),
        XmlArrayItem("DVDateTime", typeof(DataValueDateTime)),
        XmlArrayItem("DVTimeSpan", typeof(DataValueTimeSpan)),
        XmlArrayItem("DVVersion", typeof(DataValueVersion)),
        XmlArrayItem("DVBitmap", typeof(DataValueBitmap)),
        XmlArrayItem("DVGphColor", typeof(DataValueGraphicsColor))]
        public DataValueExtBase[] ItemsAllBase { get { return items.AllBase; } set { items.AllBase = value; } }
    }
}
