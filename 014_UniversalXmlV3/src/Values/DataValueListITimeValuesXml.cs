/*
 * Serializes a list of items as one VS element, with one child element per item and one attribute
 * per named value in that item. The list's DataType chooses how each item is handled: time values,
 * 3D time points, name values, or number values. ToXml asks each item for its ValueNames and
 * writes every value in the FullStore string format. FromXml obtains an item of the matching kind,
 * fills it from the attributes with the same names, and appends it. Conversion errors are shown in
 * a message box instead of being thrown, so the item is still written or added.
 */
using System;
using System.Windows;
using System.Xml;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesItems;
using UniversalDataV3.Constants;
using UniversalDataV3.Convert;

namespace UniversalXmlV3.Values
{
    public class DataValueListITimeValuesXml
    {
        /// <summary>
        /// DataValueList xml животно
        /// </summary>
        public static void ToXml(XmlTextWriter xtw, DataValueItemsAnyValueBase dataValueItemsAnyValueBase)
        {
            // All items go inside one VS element, which FromXml expects as the very next node; it
            // is closed after the loop.
            xtw.WriteStartElement(Constants.values);

            for (int ix = 0; ix < dataValueItemsAnyValueBase.ValueCount; ix++)
            {
                ItemAnyValueBase itemAnyValueBase = null;
                // ValueToBase returns item ix as the common base type. The blocks below cast it to
                // the concrete type chosen by DataType; the cast sits outside the try blocks, so
                // an InvalidCastException reaches the caller.
                dataValueItemsAnyValueBase.ValueToBase(ix, out itemAnyValueBase);

                // Time values and time-float lists share one item type, so either DataType writes
                // its items the same way.
                if (dataValueItemsAnyValueBase.DataType == ConstantTypes.EnumDataValueType.DVTTimeValues ||
                    dataValueItemsAnyValueBase.DataType == ConstantTypes.EnumDataValueType.ListTimeFloat)
                {
                    ItemTimeSpanValueBase itemTimeSpanValueBase = (ItemTimeSpanValueBase)itemAnyValueBase;
                    string value = null;
                    // The element name is the value type masked with VTMaskSub, written as its
                    // enum name. FromXml does not read this name back and relies on the list's
                    // DataType instead.
                    xtw.WriteStartElement((dataValueItemsAnyValueBase.ValueType & ConstantTypes.EnumDataValueType.VTMaskSub).ToString());

                    try
                    {
                        // Each name from ValueNames becomes one attribute. A value for which
                        // ValueToString returns false is left out, and FromXml then leaves that
                        // value as the item had it.
                        foreach (string valueName in itemTimeSpanValueBase.ValueNames)
                        {
                            // Конвертиране на стойността от float в string, изписана с десетична точка.
                            if (itemTimeSpanValueBase.ValueToString(valueName, out value, DataConvert.EnumStringFormat.FullStore))
                                xtw.WriteAttributeString(valueName, value);
                        }
                    }
                    catch (Exception ex)
                    {
                        // After the message, writing continues: the element is still closed below
                        // and keeps the attributes written before the failure.
                        MessageBox.Show(ex.ToString(), "!!! DataValueListITimeValuesXml (Primitive) - ToXml !!!");
                    }

                    xtw.WriteEndElement();
                }

                // Each block tests DataType on its own; when DataType matches none of them,
                // nothing at all is written for the item.
                if (dataValueItemsAnyValueBase.DataType == ConstantTypes.EnumDataValueType.DVTTimePoint3D)
                {
                    ItemTimeSpanPoint3DBase itemTimeSpanPoint3DBase = (ItemTimeSpanPoint3DBase)itemAnyValueBase;
                    string value = null;
                    xtw.WriteStartElement((dataValueItemsAnyValueBase.ValueType & ConstantTypes.EnumDataValueType.VTMaskSub).ToString());

                    try
                    {
                        foreach (string valueName in itemTimeSpanPoint3DBase.ValueNames)
                        {
                            // Конвертиране на стойността от float в string, изписана с десетична точка.
                            if (itemTimeSpanPoint3DBase.ValueToString(valueName, out value, DataConvert.EnumStringFormat.FullStore))
                                xtw.WriteAttributeString(valueName, value);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.ToString(), "!!! DataValueListITimeValuesXml (Point3D) - ToXml !!!");
                    }

                    xtw.WriteEndElement();
                }


                // Name values follow the same pattern: one child element, with one attribute per
                // name from ValueNames.
                if (dataValueItemsAnyValueBase.DataType == ConstantTypes.EnumDataValueType.DVTNameValues)
                {
                    ItemNameValueBase itemNameValueBase = (ItemNameValueBase)itemAnyValueBase;
                    string value = null;
                    xtw.WriteStartElement((dataValueItemsAnyValueBase.ValueType & ConstantTypes.EnumDataValueType.VTMaskSub).ToString());

                    try
                    {
                        foreach (string valueName in itemNameValueBase.ValueNames)
                        {
                            // Конвертиране на стойността от float в string, изписана с десетична точка.
                            if (itemNameValueBase.ValueToString(valueName, out value, DataConvert.EnumStringFormat.FullStore))
                                xtw.WriteAttributeString(valueName, value);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.ToString(), "!!! DataValueListNameValuesXml - ToXml !!!");
                    }

                    xtw.WriteEndElement();
                }


                // Primitive values and 3D points are both written through ItemNumberValueBase; on
                // reading they get separate blocks with the same steps.
                if (dataValueItemsAnyValueBase.DataType == ConstantTypes.EnumDataValueType.DVTPrimitiveValues ||
                    dataValueItemsAnyValueBase.DataType == ConstantTypes.EnumDataValueType.DVTPoint3D)
                {
                    ItemNumberValueBase itemNumberValueBase = (ItemNumberValueBase)itemAnyValueBase;
                    string value = null;
                    xtw.WriteStartElement((dataValueItemsAnyValueBase.ValueType & ConstantTypes.EnumDataValueType.VTMaskSub).ToString());

                    try
                    {
                        foreach (string valueName in itemNumberValueBase.ValueNames)
                        {
                            // Конвертиране на стойността от float в string, изписана с десетична точка.
                            if (itemNumberValueBase.ValueToString(valueName, out value, DataConvert.EnumStringFormat.FullStore))
                                xtw.WriteAttributeString(valueName, value);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.ToString(), "!!! DataValueItemsNumberValuesXml - ToXml !!!");
                    }

                    xtw.WriteEndElement();
                }

            }


            // Closes VS; with a ValueCount of 0 this produces an empty VS element.
            xtw.WriteEndElement();
        }

        /// <summary>
        /// DataValueList xml оживотворяване
        /// </summary>
        public static void FromXml(XmlTextReader xtr, DataValueItemsAnyValueBase dataValueItemsAnyValueBase)
        {
            // The reader must stand just before VS. If the single Read does not land on VS,
            // nothing is read and the list is left as it is.
            xtr.Read();
            if (xtr.Name == Constants.values)
            {
                // Each node read before the first end element is treated as one item, whatever its
                // name.
                while (xtr.Read())
                {
                    // Items are empty elements, so the loop ends at the closing VS.
                    if (xtr.NodeType == XmlNodeType.EndElement) break;

                    // Time values and time-float lists are read back the same way.
                    if (dataValueItemsAnyValueBase.DataType == ConstantTypes.EnumDataValueType.DVTTimeValues ||
                        dataValueItemsAnyValueBase.DataType == ConstantTypes.EnumDataValueType.ListTimeFloat)
                    {

                        // GetInstance supplies the item for the list's DataValueType, and its
                        // ValueNames decide which attributes are looked up.
                        ItemTimeSpanValueBase itemTimeSpanValueBase = ItemTimeSpanValueBase.GetInstance(dataValueItemsAnyValueBase.DataValueType);
                        string value = null;

                        try
                        {
                            foreach (string valueName in itemTimeSpanValueBase.ValueNames)
                            {
                                value = xtr.GetAttribute(valueName, string.Empty);
                                // A missing or blank attribute is skipped, so that value stays as
                                // the item had it.
                                if (value != null && !string.IsNullOrWhiteSpace(value))
                                {
                                    itemTimeSpanValueBase.ValueFromString(valueName, value, DataConvert.EnumStringFormat.FullStore);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // After the message, the item is still added below, holding the values
                            // that were set before the failure.
                            MessageBox.Show(ex.ToString(), "!!! DataValueListITimeValuesXml - FromXml !!!");
                        }

                        dataValueItemsAnyValueBase.AddValue(itemTimeSpanValueBase);
                    }

                    if (dataValueItemsAnyValueBase.DataType == ConstantTypes.EnumDataValueType.DVTTimePoint3D)
                    {

                        // The 3D time point is obtained through ItemTimeSpanValueBase.GetInstance
                        // and then cast. The cast is outside the try, so an InvalidCastException
                        // goes to the caller instead of a message box.
                        ItemTimeSpanPoint3DBase itemTimeSpanPoint3DBase = (ItemTimeSpanPoint3DBase)ItemTimeSpanValueBase.GetInstance(dataValueItemsAnyValueBase.DataValueType);
                        string value = null;

                        try
                        {
                            foreach (string valueName in itemTimeSpanPoint3DBase.ValueNames)
                            {
                                value = xtr.GetAttribute(valueName, string.Empty);
                                if (value != null && !string.IsNullOrWhiteSpace(value))
                                {
                                    itemTimeSpanPoint3DBase.ValueFromString(valueName, value, DataConvert.EnumStringFormat.FullStore);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.ToString(), "!!! DataValueListITimeValuesXml - FromXml !!!");
                        }

                        dataValueItemsAnyValueBase.AddValue(itemTimeSpanPoint3DBase);
                    }


                    // Name values are read the same way: one attribute per name from the item's
                    // ValueNames.
                    if (dataValueItemsAnyValueBase.DataType == ConstantTypes.EnumDataValueType.DVTNameValues)
                    {

                        ItemNameValueBase itemNameValueBase = ItemNameValueBase.GetInstance(dataValueItemsAnyValueBase.DataValueType);
                        string value = null;

                        try
                        {
                            foreach (string valueName in itemNameValueBase.ValueNames)
                            {
                                value = xtr.GetAttribute(valueName, string.Empty);
                                if (value != null && !string.IsNullOrWhiteSpace(value))
                                {
                                    itemNameValueBase.ValueFromString(valueName, value, DataConvert.EnumStringFormat.FullStore);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.ToString(), "!!! DataValueListITimeValuesXml - FromXml !!!");
                        }

                        dataValueItemsAnyValueBase.AddValue(itemNameValueBase);
                    }

                    // This block and the DVTPoint3D block below take the same steps; ToXml writes
                    // both kinds from a single block.
                    if (dataValueItemsAnyValueBase.DataType == ConstantTypes.EnumDataValueType.DVTPrimitiveValues)
                    {

                        ItemNumberValueBase itemNumberValueBase = ItemNumberValueBase.GetInstance(dataValueItemsAnyValueBase.DataValueType);
                        string value = null;

                        try
                        {
                            foreach (string valueName in itemNumberValueBase.ValueNames)
                            {
                                value = xtr.GetAttribute(valueName, string.Empty);
                                if (value != null && !string.IsNullOrWhiteSpace(value))
                                {
                                    itemNumberValueBase.ValueFromString(valueName, value, DataConvert.EnumStringFormat.FullStore);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.ToString(), "!!! DataValueItemNumberValues Primitive - FromXml !!!");
                        }

                        dataValueItemsAnyValueBase.AddValue(itemNumberValueBase);
                    }

                    if (dataValueItemsAnyValueBase.DataType == ConstantTypes.EnumDataValueType.DVTPoint3D)
                    {
                        // Which attributes are read depends only on the ValueNames of the instance
                        // that GetInstance returns for DataValueType.
                        ItemNumberValueBase itemNumberValueBase = ItemNumberValueBase.GetInstance(dataValueItemsAnyValueBase.DataValueType);
                        string value = null;

                        try
                        {
                            foreach (string valueName in itemNumberValueBase.ValueNames)
                            {
                                value = xtr.GetAttribute(valueName, string.Empty);
                                if (value != null && !string.IsNullOrWhiteSpace(value))
                                {
                                    itemNumberValueBase.ValueFromString(valueName, value, DataConvert.EnumStringFormat.FullStore);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.ToString(), "!!! DataValueItemNumberValues Point3D - FromXml !!!");
                        }

                        // Items are appended in document order, so they come back in the order
                        // ToXml wrote them.
                        dataValueItemsAnyValueBase.AddValue(itemNumberValueBase);
                    }
                }
            }
        }
    }
}
