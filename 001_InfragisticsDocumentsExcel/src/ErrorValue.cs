namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// An error value held by a cell.
	/// </summary>
	public sealed class ErrorValue
	{
		#region Member Variables

		private static readonly ErrorValue circularity = new ErrorValue( "0" );

		private readonly string text;

		#endregion //Member Variables

		#region Constructor

		private ErrorValue( string text )
		{
			this.text = text;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Gets the value of a formula caught in a circular reference, which Excel shows as 0.
		/// </summary>
		public static ErrorValue Circularity
		{
			get { return ErrorValue.circularity; }
		}

		#endregion //Properties

		#region ToString

		/// <summary>
		/// Returns the text the error shows in a cell.
		/// </summary>
		public override string ToString()
		{
			return this.text;
		}

		#endregion //ToString
	}
}
