/*
 * Identifies the main workbook part of a macro-enabled Excel template by its content type. It adds
 * only that content type to ObjectModelWorkbookPartManagerBase, and it is used through its single
 * Instance because the constructor is private.
 */
using Infragistics.Documents.OfficeOpenXml.Excel.PartManagers;

namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
    internal sealed class ObjectModelMacroEnabledTemplatePartManager : ObjectModelWorkbookPartManagerBase
    {
        public static readonly ObjectModelMacroEnabledTemplatePartManager Instance = new ObjectModelMacroEnabledTemplatePartManager();

        private ObjectModelMacroEnabledTemplatePartManager()
        {
        }

        public override string ContentType { get { return "application/vnd.ms-excel.template.macroEnabled.main+xml"; } }
    }
}
