namespace Infragistics.Documents.Excel.Serialization.Excel2007
{
	/// <summary>
	/// A cell format (xf) of the styles part: the indexes of its number format, font, fill and border, the cell style
	/// format it is based on, its alignment, and the cell format of the object model it stands for.
	/// </summary>
	/// <remarks>
	/// Two entries are equal when they would be written the same way, whatever format of the object model they stand for.
	/// </remarks>
	internal class FormatInfo
	{
		#region Properties

		public uint BorderId { get; set; }

		public uint FillId { get; set; }

		public uint FontId { get; set; }

		public WorksheetCellFormatData FormatDataObject { get; set; }

		public uint NumFmtId { get; set; }

		public bool WrapText { get; set; }

		/// <summary>
		/// The index of the cell style format in cellStyleXfs; null for an entry of cellStyleXfs.
		/// </summary>
		public uint? XfId { get; set; }

		#endregion //Properties

		#region Base Class Overrides

		public override bool Equals(object obj)
		{
			FormatInfo other = obj as FormatInfo;
			return other != null &&
				other.BorderId == this.BorderId &&
				other.FillId == this.FillId &&
				other.FontId == this.FontId &&
				other.NumFmtId == this.NumFmtId &&
				other.WrapText == this.WrapText &&
				other.XfId == this.XfId;
		}

		public override int GetHashCode()
		{
			return (int)(this.FontId ^ (this.FillId << 8) ^ (this.NumFmtId << 16) ^ (this.BorderId << 24)) ^ this.XfId.GetHashCode() ^ (this.WrapText ? 1 << 30 : 0);
		}

		#endregion //Base Class Overrides
	}
}
