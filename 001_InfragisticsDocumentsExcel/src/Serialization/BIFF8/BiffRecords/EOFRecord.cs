using System;
using Infragistics.Documents.Core;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords {
	internal class EOFRecord : Biff8RecordBase {
		#region Overrides of Biff8RecordBase

		public override bool IsAsyncLoadingSupported {
			get {
				return true;
			}
		}

		public override void Load(WorkbookLoadManagerExcel2003 loadManager) {

		}

		public override
			WorkItem LoadAsync(WorkbookLoadManagerExcel2003 loadManager) {
			
			object context = loadManager.ContextStack.Pop();
			
			//Handle the workbook-level context:
			return Async.If(context is Workbook,

				// we've finished processing the global substream data, so verify the formats and call the global method:
				() => ( loadManager.VerifyFormatsLoaded().Then(() => {
					loadManager.OnAfterLoadGlobalSettings();
				})), 
				() => {

					// Handle the worksheet-level context:
					Worksheet worksheet = context as Worksheet;

					if (worksheet != null) {
						//Perform worksheet-specific post-work:
						worksheet.Shapes.RemoveInvalidShapes();
					}

					{
						//We've finished loading this record:
						loadManager.ContextStack.Pop();
						loadManager.ContextStack.Pop();

						loadManager.NextWorksheetIndex += 1;

						// reset any formulas the sheet we just loaded has:
						loadManager.SharedFormulasInCurrentWorksheet.Clear();
						loadManager.PendingSharedFormulaRoots.Clear();
					}

					return null;
				});
		}

		public override void Save(WorkbookSaveManagerExcel2003 saveManager) {

		}

		public override BIFF8RecordType Type {
			get { return BIFF8RecordType.EOF; }
		}

		#endregion
	}
}
