using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UniversalDataV3.Constants;
using UniversalDataV3.Values;

namespace UniversalDataV3.Others
{
    /// <summary>
    /// Finds the class of a stored type tag: every concrete value class of the Values* namespaces
    /// with a parameterless constructor, keyed by the tag that constructor gives.
    /// </summary>
    public static class TableOfClasses
    {
        static Dictionary<ConstantTypes.EnumDataValueType, Type> table = null;

        static Dictionary<ConstantTypes.EnumDataValueType, Type> Table
        {
            get
            {
                if (table == null)
                {
                    Type[] types;
                    try { types = typeof(TableOfClasses).Assembly.GetTypes(); }
                    // a runtime without WPF cannot load the viewer types; the value types still load
                    catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                    Dictionary<ConstantTypes.EnumDataValueType, Type> tableNew = new Dictionary<ConstantTypes.EnumDataValueType, Type>();
                    foreach (Type type in types.Where(t => t.Namespace != null && t.Namespace.StartsWith("UniversalDataV3.Values") && t.IsPublic && !t.IsAbstract && !t.IsGenericTypeDefinition && typeof(DataValueExtBase).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null))
                    {
                        ConstantTypes.EnumDataValueType tag = ((DataValueExtBase)Activator.CreateInstance(type)).DataValueType;
                        if (tag != ConstantTypes.EnumDataValueType.Nulovy && !tableNew.ContainsKey(tag)) tableNew.Add(tag, type);
                    }
                    table = tableNew;
                }
                return table;
            }
        }

        /// <summary>
        /// A new value of the class for the tag, or null when no class has it. No class is
        /// registered per user ident, so userIdent does not change the result.
        /// </summary>
        public static DataValueExtBase GetInstance(ConstantTypes.EnumDataValueType dataValueType, string userIdent)
        {
            Type type;
            if (!Table.TryGetValue(dataValueType, out type)) return null;
            return (DataValueExtBase)Activator.CreateInstance(type);
        }
    }
}
