/*
 * Workbook part manager for ordinary workbooks, keeping every setting and all the loading and
 * saving of the base.
 */
namespace Infragistics.Documents.Excel.Serialization.Excel2007.XLSX.PartManagers
{
    internal sealed class ObjectModelWorkbookPartManager : ObjectModelWorkbookPartManagerBase
    {
        public static readonly ObjectModelWorkbookPartManager Instance = new ObjectModelWorkbookPartManager();

        private ObjectModelWorkbookPartManager()
        {
        }
    }
}
