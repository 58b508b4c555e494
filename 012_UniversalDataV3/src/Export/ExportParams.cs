/*
 * Holds one export option, the separator text, empty by default.
 */
namespace UniversalDataV3.Export
{
    public class ExportParams
    {
        public string separator = string.Empty;
    }
}
