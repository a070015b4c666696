// Stand-in for the .xls (BIFF8) save manager: it keeps the state the records read (context stack, current record
// stream, EXTSST buckets). It writes no compound file or record loop; SaveFormula writes an empty formula and number
// format indexes are kept as they are.
using System;
using System.Collections.Generic;
using Infragistics.Documents.Core;

namespace Infragistics.Documents.Excel.Serialization.BIFF8
{
	internal class WorkbookSaveManagerExcel2003 : WorkbookSaveManager
	{
		private readonly List<ExtSstItem> extSstData = new List<ExtSstItem>();

		public WorkbookSaveManagerExcel2003( Workbook workbook, string filePath = null )
			: base( workbook, filePath ) { }

		public Biff8RecordStream CurrentRecordStream { get; set; }
		public List<ExtSstItem> ExtSstData { get { return this.extSstData; } }

		protected override bool OnlyAssignShapeIdsToCommentShapes { get { return false; } }

		public override ushort GetCellFormatIndex( WorksheetCellFormatData cellFormat ) { return 0; }

		public int GetNumberFormatSerializationIndex( int index )
		{
			return index;
		}

		public override ushort GetStyleFormatIndex( WorkbookStyle style ) { return 0; }

		public override void InitializeCellFormats() { }

		protected override WorkItem SaveCore()
		{
			throw new NotSupportedException();
		}

		public void SaveFormula( Formula formula, bool flag1, bool flag2, bool flag3 )
		{
			this.CurrentRecordStream.Write( (ushort)0 );
		}

		internal class ExtSstItem
		{
			public int AbsolutePosition;
			public int OffsetInRecordBlock;
		}

		internal class FormatHolder
		{
			public FormatHolder( int index, string format )
			{
				this.Index = index;
				this.Format = format;
			}

			public int Index { get; private set; }
			public string Format { get; private set; }
		}
	}
}
