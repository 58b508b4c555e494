using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UniversalDataV3.Values;
using UniversalDataV3.ValuesInfos;

namespace UniversalStorageV3.Convert
{
    public partial class WebOldToV3
    {
        /// <summary>
        /// V3 namespaces holding the classes of the same names as the old ones.
        /// </summary>
        static readonly string[] namespacesV3 = { "ValuesInfos", "Values", "ValuesItems", "ValuesOthers", "ValuesGraphics" };

        /// <summary>
        /// Members copied to the V3 member of the same name and type; series items are converted one by one.
        /// </summary>
        static readonly string[] members = { "Name", "DateTime", "Value", "ValueX", "ValueY", "ValueZ", "Values", "Major", "Minor", "Build", "Revision", "value", "valueX", "valueY", "valueZ", "time" };

        /// <summary>
        /// Old value → new V3 value of the class with the same name; info levels take their groups and
        /// items along. Null where V3 has no such class (Matrix3D, Bitmap).
        /// </summary>
        public static UniversalDataV3.Values.DataValueExtBase FromWebOld(DataUniversalWebOld.Values.DataValueExtBase baseWebOld)
        {
            UniversalDataV3.Values.DataValueExtBase valueNew = (UniversalDataV3.Values.DataValueExtBase)NewOfSameName(baseWebOld);
            if (valueNew == null) return null;
            if (baseWebOld is DataUniversalWebOld.Values.DataValueGraphicsColor) ColorToV3((DataUniversalWebOld.Values.DataValueGraphicsColor)baseWebOld, (UniversalDataV3.ValuesGraphics.DataValueGraphicsColor)valueNew);
            Type typeOld = baseWebOld.GetType();
            PropertyInfo items = typeOld.GetProperty("ItemsAllBase");
            if (items != null && valueNew is DataValueHighBase)
            {
                ((DataValueHighBase)valueNew).ItemsAllBase = ((DataUniversalWebOld.Values.DataValueExtBase[])items.GetValue(baseWebOld)).Select(FromWebOld).Where(v => v != null).ToArray();
            }
            if (valueNew is DataValueInfoHighBase && (bool)typeOld.GetProperty("IsInfoGroups").GetValue(baseWebOld))
            {
                ProcessInfoGroups((DataUniversalWebOld.Others.InfoGroups)typeOld.GetProperty("InfoGroups").GetValue(baseWebOld), (DataValueInfoHighBase)valueNew);
            }
            return valueNew;
        }

        static void ColorToV3(DataUniversalWebOld.Values.DataValueGraphicsColor colorOld, UniversalDataV3.ValuesGraphics.DataValueGraphicsColor colorNew)
        {
            colorNew.Red = colorOld.Value.R;
            colorNew.Green = colorOld.Value.G;
            colorNew.Blue = colorOld.Value.B;
        }

        /// <summary>
        /// A new V3 object (value or series item) of the old object's class name with the listed members copied; null when V3 has no such class.
        /// </summary>
        static object NewOfSameName(object objectOld)
        {
            Assembly assemblyV3 = typeof(UniversalDataV3.Values.DataValueExtBase).Assembly;
            Type typeNew = namespacesV3.Select(n => assemblyV3.GetType("UniversalDataV3." + n + "." + objectOld.GetType().Name)).FirstOrDefault(t => t != null);
            if (typeNew == null || typeNew.IsAbstract || typeNew.GetConstructor(Type.EmptyTypes) == null) return null;
            object objectNew = Activator.CreateInstance(typeNew);
            foreach (string name in members)
            {
                MemberInfo from = objectOld.GetType().GetMember(name).FirstOrDefault();
                MemberInfo to = typeNew.GetMember(name).FirstOrDefault() ?? (name == "time" ? typeNew.GetMember("dateTime").FirstOrDefault() : null);
                if (from == null || to == null || (to is PropertyInfo && !((PropertyInfo)to).CanWrite)) continue;
                object value = from is PropertyInfo ? ((PropertyInfo)from).GetValue(objectOld) : ((FieldInfo)from).GetValue(objectOld);
                Type typeTo = to is PropertyInfo ? ((PropertyInfo)to).PropertyType : ((FieldInfo)to).FieldType;
                if (value is IList && !typeTo.IsInstanceOfType(value))
                {
                    IList list = (IList)Activator.CreateInstance(typeTo);
                    foreach (object item in (IList)value)
                    {
                        object itemNew = NewOfSameName(item);
                        if (itemNew != null) list.Add(itemNew);
                    }
                    value = list;
                }
                if (value != null && !typeTo.IsInstanceOfType(value)) continue;
                if (to is PropertyInfo) ((PropertyInfo)to).SetValue(objectNew, value);
                else ((FieldInfo)to).SetValue(objectNew, value);
            }
            return objectNew;
        }
    }
}
