using System;
using System.Linq;
using Infragistics.Documents.Core;
using StringUtilities = Infragistics.Documents.OfficeOpenXml.Core.StringUtilities;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords {
	internal class EXTERNNAMERecord : Biff8RecordBase {
		#region Overrides of Biff8RecordBase

		public override void Load(WorkbookLoadManagerExcel2003 loadManager) {
			// a place to pass along the formula bytes that we ignore:
			byte[] ignoreFormula = new byte[0];
			int ignoreFormulaIndex = 0;

			ushort grbit = loadManager.CurrentRecordStream.ReadUInt16FromBuffer(ref ignoreFormula, ref ignoreFormulaIndex);

			bool isFunction = (grbit & 1) != 0;
			bool oleOrDdeLinkName = (grbit & 2) != 0;
			bool preferOlePicture = (grbit & 4) != 0;
			bool isCalcedNameReference = (grbit & 16) != 0;
			
			if (isCalcedNameReference) {
				// From the spec: cchName: MUST be 0x01 if the 0x10 bit of grbit is 1
				loadManager.CurrentRecordStream.ReadUInt32FromBuffer(ref ignoreFormula, ref ignoreFormulaIndex); // 0x10 bit will be set on OLE links, 'OLELINK1'

				string name = loadManager.CurrentRecordStream.ReadFormattedStringFromBuffer(LengthType.EightBit, ref ignoreFormula, ref ignoreFormulaIndex).UnformattedString;
				loadManager.CurrentExternalWorkbookReference.GetNamedReference(name, loadManager.CurrentExternalWorkbookReference, true);

				OleLinkWorkbookReference oleLinkWorkbookReference = loadManager.CurrentExternalWorkbookReference as OleLinkWorkbookReference;
				if (oleLinkWorkbookReference != null)
					oleLinkWorkbookReference.Items.Add(new OleItem(name, false, oleOrDdeLinkName, preferOlePicture));
			}
			else {
				ushort worksheetIndex = loadManager.CurrentRecordStream.ReadUInt16FromBuffer(ref ignoreFormula, ref ignoreFormulaIndex);

				// From the spec: Can be 0x0000 or read as "can be treated as 0x0000 on load"
				loadManager.CurrentRecordStream.ReadUInt16FromBuffer(ref ignoreFormula, ref ignoreFormulaIndex);

				// ExternWorkbook of external workbook being read, since TYPE of this record is EXTERNNAME
				System.Collections.Generic.List<WorkbookReferenceBase> externalWorkbookGlobals = loadManager.WorkbookReferences;

				WorkbookReferenceBase reference = externalWorkbookGlobals[externalWorkbookGlobals.Count - 1];

				string unformattedString = loadManager.CurrentRecordStream.ReadFormattedStringFromBuffer(LengthType.EightBit, ref ignoreFormula, ref ignoreFormulaIndex).UnformattedString;

				SingleTargetFormula formula = (SingleTargetFormula)loadManager.LoadFormula(FormulaType.NameFormula, ref ignoreFormula, ref ignoreFormulaIndex);

				object context = reference;
				if (worksheetIndex > 0) {
					context = reference.GetWorksheetReference(worksheetIndex - 1);
				}

				if (isFunction) {
					unformattedString = NamedReferenceBase.NameFromBuiltInName((BuiltInName)unformattedString[0]);
				}

				NamedReferenceBase namedReference = reference.GetNamedReference(unformattedString, context, true);
				namedReference.SetFormulaInternal(formula, false);
			}
		}

		public override void Save(WorkbookSaveManagerExcel2003 saveManager) {
			// this record's data comes from the NamedReferenceBase instance:
			NamedReferenceBase namedReference = saveManager.ContextStack.Get<NamedReferenceBase>();

			// an OLE object name has no formula (see below)
			if (namedReference == null || (namedReference.FormulaInternal == null && namedReference.Type != NameType.OleObject))
				return;

			OleItem oleItem = null;
			if (namedReference is OleLinkNamedReference) {
				OleLinkWorkbookReference oleWorkbook = ((OleLinkNamedReference)namedReference).WorkbookReference as OleLinkWorkbookReference;
				if (oleWorkbook != null) {
					OleLinkNamedReference olenName = ((OleLinkNamedReference)namedReference);
					oleItem = oleWorkbook.Items.FirstOrDefault(i => StringUtilities.StringComparerInvariantCultureIgnoreCase.Equals(i.Name, olenName.Name));
					if (oleItem == null) {
						oleItem = new OleItem(olenName.Name, false, true, false);
						oleWorkbook.Items.Add(oleItem);
					}
				}
			}

			string name = namedReference.Name;

			if (namedReference.IsBuiltIn)
				name = ((char)namedReference.BuiltInName).ToString();

			ushort optionFlags = 0;
			if (namedReference.IsBuiltIn)
				Utilities.SetBit(ref optionFlags, true, 0);

			if (oleItem != null && oleItem.Advise == true)
				Utilities.SetBit(ref optionFlags, true, 1);
			if (oleItem != null && oleItem.PreferPic == true)
				Utilities.SetBit(ref optionFlags, true, 2);

			// "this bit MUST be 1 if fIcon is 1"
			if (namedReference.Type == NameType.OleObject)
				Utilities.SetBit(ref optionFlags, true, 4);

			saveManager.CurrentRecordStream.Write(optionFlags);

			if (namedReference.Type == NameType.OleObject) {
				saveManager.CurrentRecordStream.Write((uint)0);

				saveManager.CurrentRecordStream.Write(name, LengthType.EightBit);
				return;
			}

			// the opt field isn't used if the 0x10 bit <0x0001 in the optionFlags above> is 1:
			if (namedReference.Scope is WorkbookReferenceBase)
				saveManager.CurrentRecordStream.Write((ushort)0);
			else saveManager.CurrentRecordStream.Write((ushort)(((WorksheetReference)namedReference.Scope).FirstWorksheetIndex + 1));


			// write name index here:
			saveManager.CurrentRecordStream.Write((ushort)0);

			saveManager.CurrentRecordStream.Write(name, LengthType.EightBit);
			saveManager.SaveFormula(namedReference.FormulaInternal, true, true, true);
		}

		public override BIFF8RecordType Type {
			get { return BIFF8RecordType.EXTERNNAME; }
		}

		#endregion
	}
}
