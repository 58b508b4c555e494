/*
 * Placeholder import and export with progress: both methods return true at once and leave their
 * ref arguments unchanged.
 */
namespace UniversalXmlV3.Extern
{
    public class ExternalFiles
    {
        public bool ImportWithProgress(string text, ref string directory, ref UniversalDataV3.Node.DataNodeBase dataNodeBase)
        {
            return true;
        }
        public bool ExportWithProgress(string headerText, UniversalDataV3.Node.DataNodeBase dataNodeBase, ref string directory, string name)
        {
            return true;
        }
    }
}
