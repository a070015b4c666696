/*
 * Workbook part manager for template packages; it inherits all loading and saving from the base
 * and replaces only the content type.
 */
namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
    internal sealed class ObjectModelTemplatePartManager : ObjectModelWorkbookPartManagerBase
    {
        public static readonly ObjectModelTemplatePartManager Instance = new ObjectModelTemplatePartManager();

        private ObjectModelTemplatePartManager()
        {
        }

        public override string ContentType { get { return "application/vnd.openxmlformats-officedocument.spreadsheetml.template.main+xml"; } }
    }
}
