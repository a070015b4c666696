namespace Infragistics.Documents.Excel.Serialization.Excel2007
{
	/// <summary>
	/// A fill of the styles part: the pattern fill of the object model it stands for, or null for a pattern the object model
	/// does not know (such as the gray125 fill every styles part holds).
	/// </summary>
	internal class FillInfo
	{
		public FillInfo(CellFill fill)
		{
			this.Fill = fill;
		}

		public CellFill Fill { get; private set; }
	}
}
