/*
 * Base for data values that own a list of child values, exposed as the ItemsAllBase array.
 * XmlSerializer writes the children inside a "VS" element, and each child element's name picks the
 * concrete class to create: for example, a DVPrmInt32 element becomes a DataValuePrimitiveInt32.
 * Only classes listed in that mapping can appear as children. Here ItemsAllBase returns null and
 * ignores assignment, so a derived class such as InfoGroup must override it to supply real
 * storage. Compare extends the base check by comparing child counts and then each child pair in
 * order.
 */
using UniversalDataV3.Values;
using UniversalDataV3.Compare;
using UniversalDataV3.Constants;
using System.Xml.Serialization;
using UniversalDataV3.ValuesItems;
using System.Collections.Generic;
using UniversalDataV3.ValuesOthers;
using UniversalDataV3.ValuesGraphics;

namespace UniversalDataV3.ValuesInfos
{
    /// <summary>
    /// Adds no fields; only the child array and its mapping, plus child comparison.
    /// </summary>
    public class DataValueHighBase : DataValueExtBase
    {
        public DataValueHighBase()
            : base()
        {
        }

        //--
        public DataValueHighBase(ConstantTypes.EnumDataValueType dataValueType)
            : base(dataValueType)
        {
        }

        //--
        public DataValueHighBase(ConstantTypes.EnumDataValueType dataValueType, string name)
            : base(dataValueType, name)
        {
        }

        //----------------------------------------
        [XmlArray("VS"),
        XmlArrayItem("DVInfoDevice", typeof(DataValueInfoDevice)),
        XmlArrayItem("DVInfoDoctor", typeof(DataValueInfoDoctor)),
        XmlArrayItem("DVInfoPatient", typeof(DataValueInfoPatient)),
        XmlArrayItem("DVInfoVisit", typeof(DataValueInfoVisit)),
        XmlArrayItem("DVInfoList", typeof(DataValueInfoList)),
        XmlArrayItem("DVInfoItems", typeof(DataValueInfoItems)),
        XmlArrayItem("DVInfoMeasure", typeof(DataValueInfoMeasure)),
        XmlArrayItem("DVInfoSet", typeof(DataValueInfoSet)),

        XmlArrayItem("DVPrmBool", typeof(DataValuePrimitiveBool)),
        XmlArrayItem("DVPrmByte", typeof(DataValuePrimitiveByte)),
        XmlArrayItem("DVPrmInt32", typeof(DataValuePrimitiveInt32)),
        XmlArrayItem("DVPrmInt64", typeof(DataValuePrimitiveInt64)),
        XmlArrayItem("DVPrmDouble", typeof(DataValuePrimitiveDouble)),
        XmlArrayItem("DVPrmString", typeof(DataValuePrimitiveString)),

        XmlArrayItem("DVPnt2DBool", typeof(DataValuePoint2DBool)),
        XmlArrayItem("DVPnt2DByte", typeof(DataValuePoint2DByte)),
        XmlArrayItem("DVPnt2DInt32", typeof(DataValuePoint2DInt32)),
        XmlArrayItem("DVPnt2DInt64", typeof(DataValuePoint2DInt64)),
        XmlArrayItem("DVPnt2DDouble", typeof(DataValuePoint2DDouble)),
        XmlArrayItem("DVPnt2DString", typeof(DataValuePoint2DString)),

        XmlArrayItem("DVPnt3DBool", typeof(DataValuePoint3DBool)),
        XmlArrayItem("DVPnt3DByte", typeof(DataValuePoint3DByte)),
        XmlArrayItem("DVPnt3DInt32", typeof(DataValuePoint3DInt32)),
        XmlArrayItem("DVPnt3DInt64", typeof(DataValuePoint3DInt64)),
        XmlArrayItem("DVPnt3DDouble", typeof(DataValuePoint3DDouble)),
        XmlArrayItem("DVPnt3DString", typeof(DataValuePoint3DString)),

        XmlArrayItem("DVMat2DBool", typeof(DataValueMatrix2DBool)),
        XmlArrayItem("DVMat2DByte", typeof(DataValueMatrix2DByte)),
        XmlArrayItem("DVMat2DInt32", typeof(DataValueMatrix2DInt32)),
        XmlArrayItem("DVMat2DInt64", typeof(DataValueMatrix2DInt64)),
        XmlArrayItem("DVMat2DDouble", typeof(DataValueMatrix2DDouble)),
        XmlArrayItem("DVMat2DString", typeof(DataValueMatrix2DString)),

        XmlArrayItem("DVLstBool", typeof(DataValueListBool)),
        XmlArrayItem("DVLstByte", typeof(DataValueListByte)),
        XmlArrayItem("DVLstInt32", typeof(DataValueListInt32)),
        XmlArrayItem("DVLstInt64", typeof(DataValueListInt64)),
        XmlArrayItem("DVLstDouble", typeof(DataValueListDouble)),
        XmlArrayItem("DVLstString", typeof(DataValueListString)),

        XmlArrayItem("DVItemsTimeSpanPrmBool", typeof(DataValueItemsTimeSpanPrimitiveBool)),
        XmlArrayItem("DVItemsTimeSpanPrmByte", typeof(DataValueItemsTimeSpanPrimitiveByte)),
        XmlArrayItem("DVItemsTimeSpanPrmInt32", typeof(DataValueItemsTimeSpanPrimitiveInt32)),
        XmlArrayItem("DVItemsTimeSpanPrmInt64", typeof(DataValueItemsTimeSpanPrimitiveInt64)),
        XmlArrayItem("DVItemsTimeSpanPrmDouble", typeof(DataValueItemsTimeSpanPrimitiveDouble)),
        XmlArrayItem("DVItemsTimeSpanPrmString", typeof(DataValueItemsTimeSpanPrimitiveString)),

        XmlArrayItem("DVItemsTimeSpanPnt2DBool", typeof(DataValueItemsTimeSpanPoint2DBool)),
        XmlArrayItem("DVItemsTimeSpanPnt2DByte", typeof(DataValueItemsTimeSpanPoint2DByte)),
        XmlArrayItem("DVItemsTimeSpanPnt2DInt32", typeof(DataValueItemsTimeSpanPoint2DInt32)),
        XmlArrayItem("DVItemsTimeSpanPnt2DInt64", typeof(DataValueItemsTimeSpanPoint2DInt64)),
        XmlArrayItem("DVItemsTimeSpanPnt2DDouble", typeof(DataValueItemsTimeSpanPoint2DDouble)),
        XmlArrayItem("DVItemsTimeSpanPnt2DString", typeof(DataValueItemsTimeSpanPoint2DString)),

        XmlArrayItem("DVItemsTimeSpanPnt3DBool", typeof(DataValueItemsTimeSpanPoint3DBool)),
        XmlArrayItem("DVItemsTimeSpanPnt3DByte", typeof(DataValueItemsTimeSpanPoint3DByte)),
        XmlArrayItem("DVItemsTimeSpanPnt3DInt32", typeof(DataValueItemsTimeSpanPoint3DInt32)),
        XmlArrayItem("DVItemsTimeSpanPnt3DInt64", typeof(DataValueItemsTimeSpanPoint3DInt64)),
        XmlArrayItem("DVItemsTimeSpanPnt3DDouble", typeof(DataValueItemsTimeSpanPoint3DDouble)),
        XmlArrayItem("DVItemsTimeSpanPnt3DString", typeof(DataValueItemsTimeSpanPoint3DString)),

        XmlArrayItem("DVItemsNamePrmBool", typeof(DataValueItemsNamePrimitiveBool)),
        XmlArrayItem("DVItemsNamePrmByte", typeof(DataValueItemsNamePrimitiveByte)),
        XmlArrayItem("DVItemsNamePrmInt32", typeof(DataValueItemsNamePrimitiveInt32)),
        XmlArrayItem("DVItemsNamePrmInt64", typeof(DataValueItemsNamePrimitiveInt64)),
        XmlArrayItem("DVItemsNamePrmDouble", typeof(DataValueItemsNamePrimitiveDouble)),
        XmlArrayItem("DVItemsNamePrmString", typeof(DataValueItemsNamePrimitiveString)),

        XmlArrayItem("DVDateTime", typeof(DataValueDateTime)),
        XmlArrayItem("DVTimeSpan", typeof(DataValueTimeSpan)),
        XmlArrayItem("DVVersion", typeof(DataValueVersion)),
        XmlArrayItem("DVDevDesc", typeof(DataValueDeviceDesc)),

        XmlArrayItem("DVGphColor", typeof(DataValueGraphicsColor)),
        XmlArrayItem("DVGphRect", typeof(DataValueGraphicsRectangle)),
        XmlArrayItem("DVGphBmpImg", typeof(DataValueBitmapImage)),
        XmlArrayItem("DVGphImgBytes", typeof(DataValueImageBytes))
        ]
        virtual public DataValueExtBase[] ItemsAllBase { get { return null; } set { } }

        //----------------------------------------
        override public void Compare(DataValueExtBase dataValueTarget, ref List<CompareResult> compareResult)
        {
            // The base check runs first and may already add one result, but the child comparison
            // below still runs after it.
            base.Compare(dataValueTarget, ref compareResult);
            // An explicit cast, so a target that is not a DataValueHighBase throws
            // InvalidCastException instead of being reported as a mismatch.
            DataValueHighBase dataValueHighBase = (DataValueHighBase)dataValueTarget;

            // Relies on both sides overriding ItemsAllBase, since the null returned here would
            // throw on Length. For example, three children against two gives one "ItemsCount"
            // entry and no child comparison at all.
            if (ItemsAllBase.Length != dataValueHighBase.ItemsAllBase.Length)
            {
                if (compareResult != null)
                {
                    compareResult.Add(new CompareResult() { NameClass = GetType().Name, NameValue = "ItemsCount" });
                }
            }
            else
            {
                // Children are matched by position, so the same children in a different order are
                // reported as mismatches of their fields.
                for (int i = 0, n = ItemsAllBase.Length; i < n; i++)
                {
                    // Each child uses its own Compare override, so a child that is itself a
                    // DataValueHighBase compares its own children recursively, and all findings go
                    // into the same list.
                    ItemsAllBase[i].Compare(dataValueHighBase.ItemsAllBase[i], ref compareResult);
                }
            }
        }
    }
}
