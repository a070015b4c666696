/*
 * Holds the worksheet's shapes and the comments owned by its cells, creating each collection on
 * first access so a sheet without them allocates nothing.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Excel
{
	// The shapes and cell comments of a worksheet.
	public partial class Worksheet
	{
		#region Member Variables

		/// <summary>
		/// Keyed by cell, so each cell holds at most one comment.
		/// </summary>
		private Dictionary<WorksheetCell, WorksheetCellComment> cellOwnedComments;
		private WorksheetShapeCollection shapes;

		#endregion //Member Variables

		#region Properties

		/// <summary>
		/// Gets the shapes placed on the worksheet.
		/// </summary>
		public WorksheetShapeCollection Shapes
		{
			get
			{
				if (this.shapes == null)
					this.shapes = new WorksheetShapeCollection();

				return this.shapes;
			}
		}

		internal Dictionary<WorksheetCell, WorksheetCellComment> CellOwnedComments
		{
			get
			{
				if (this.cellOwnedComments == null)
					this.cellOwnedComments = new Dictionary<WorksheetCell, WorksheetCellComment>();

				return this.cellOwnedComments;
			}
		}

		internal bool HasCellOwnedComments
		{
			// Reads the field rather than the property, so the check does not create the
			// dictionary.
			get { return this.cellOwnedComments != null && this.cellOwnedComments.Count > 0; }
		}

		#endregion //Properties
	}
}
