/*
 * Handles FEAT12 records with the same load and save logic as FEAT11.
 */
using System;
using Infragistics.Documents.Core;

namespace Infragistics.Documents.Excel.Serialization.BIFF8.BiffRecords {
	internal class FEAT12Record : FEAT11Record {
		public override BIFF8RecordType Type {
			get { return BIFF8RecordType.FEAT12; }
		}
	}
}
