using System;

namespace UniversalDataV3.Compare
{
    /// <summary>
    /// One difference found by Compare: the class and the part that differ.
    /// </summary>
    public class CompareResult
    {
        public string NameClass { get; set; }
        public string NameValue { get; set; }
    }

    /// <summary>
    /// Ends a comparison at the first difference; Desc names the part.
    /// </summary>
    public class ExceptionCompare : Exception
    {
        public string Desc { get; set; }
    }
}
