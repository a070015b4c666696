using System;
using System.Linq;
using System.Collections.Generic;
using Infragistics.Documents.Core;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords {
	internal class FEATRecord : Biff8RecordBase {
		#region Overrides of Biff8RecordBase

		public override void Load(WorkbookLoadManagerExcel2003 loadManager) {
			// If we don't know the current worksheet, exit early without causing a NullReferenceException
			Worksheet worksheet = loadManager.ContextStack.Get<Worksheet>();
			if (worksheet == null)
				return;

    		loadManager.CurrentRecordStream.ReadFrtHeader();
    		SharedFeatureType sharedFeatureType = (SharedFeatureType)loadManager.CurrentRecordStream.ReadUInt16();
			if (sharedFeatureType != SharedFeatureType.Protection) {
				return;
			}
			/*fbAllRef*/loadManager.CurrentRecordStream.ReadByte();
			/*unused reserved (4 bytes)*/loadManager.CurrentRecordStream.ReadUInt32();
			/*cref*/ushort cref = loadManager.CurrentRecordStream.ReadUInt16();
			/*unused Reserved - 0 - Reserved (4 bytes): An unsigned integer that MUST be zero.*/loadManager.CurrentRecordStream.ReadUInt32();
			/*unused reserved (2 bytes)*/loadManager.CurrentRecordStream.ReadUInt16();
			
			List<WorksheetRegion> regions = new List<WorksheetRegion>();
			for (int i = 0; i < cref; i++) {
				regions.Add(loadManager.CurrentRecordStream.ReadRef8U(worksheet));
			}

			WorksheetProtectedRange allowedRange = loadManager.CurrentRecordStream.ReadFeatProtection();
			foreach (var worksheetRegion in regions) {
				allowedRange.Ranges.Add(worksheetRegion);
			}

			worksheet.Protection.AllowedEditRanges.Insert(0, allowedRange);
		}

		public override void Save(WorkbookSaveManagerExcel2003 saveManager) {
			// foutStart - A FrtHeader structure. The rt of the embedded FrtHeader structure MUST be 0x867.
			// isf - isfProtection (2 bytes) 

			/*ifreat FeatProtection 5.105 - (2 bytes) -  The feature's isf MUST be isfProtection (0x0002).*/
			/*foutStart - A FrtHeader structure. The rt of the embedded FrtHeader structure MUST be 0x867.*/
			/*isf - isfProtection (2 bytes) */
			WorksheetProtectedRange protectedRange = saveManager.ContextStack.Get<WorksheetProtectedRange>();

			saveManager.CurrentRecordStream.WriteFrtHeader();
			saveManager.CurrentRecordStream.Write((ushort)SharedFeatureType.Protection);
			// this MUST be zero
			saveManager.CurrentRecordStream.WriteByte((byte)0);				
			// The unused reserved field - 0 - Reserved (4 bytes): An unsigned integer that MUST be zero
			saveManager.CurrentRecordStream.Write((uint)0);
			// Count of refs specifying the ranges to which this feature maps (2 bytes)
			saveManager.CurrentRecordStream.Write((ushort)protectedRange.Ranges.Count);
			// MUST BE 0
			writeUnusedFeatData(saveManager.CurrentRecordStream);

			foreach (var worksheetRegion in protectedRange.Ranges) {
				saveManager.CurrentRecordStream.WriteRef8U(worksheetRegion);
			}

			saveManager.CurrentRecordStream.WriteFeatProtection(protectedRange);
		}
		private void writeUnusedFeatData(Biff8RecordStream stream) {
			stream.Write((uint)0);
			stream.Write((ushort)0);
		}
		public override BIFF8RecordType Type {
			get { return BIFF8RecordType.FEAT; }
		}

		#endregion
	}
}
