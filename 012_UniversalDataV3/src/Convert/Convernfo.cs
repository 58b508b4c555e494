using System;

namespace UniversalDataV3.Convert
{
    /// <summary>
    /// One named part of a value: its type and the delegates that read and write it.
    /// </summary>
    public class Convernfo
    {
        public enum EnumValueType { Default, Value }

        public EnumValueType dataType = EnumValueType.Default;
        public string nameValue = string.Empty;
        public Type type = null;
        public Func<object> delegateGetValue = null;
        public Action<object> delegateSetValue = null;
    }
}
