namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// An error value held by a cell.
	/// </summary>
	public sealed class ErrorValue
	{
		#region Member Variables

		private static readonly ErrorValue circularity = new ErrorValue( "0" );
		private static readonly ErrorValue divisionByZero = new ErrorValue( "#DIV/0!" );
		private static readonly ErrorValue notAvailable = new ErrorValue( "#N/A" );
		private static readonly ErrorValue emptyIntersection = new ErrorValue( "#NULL!" );
		private static readonly ErrorValue invalidName = new ErrorValue( "#NAME?" );
		private static readonly ErrorValue invalidNumber = new ErrorValue( "#NUM!" );
		private static readonly ErrorValue invalidReference = new ErrorValue( "#REF!" );
		private static readonly ErrorValue wrongValueType = new ErrorValue( "#VALUE!" );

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

		/// <summary>
		/// Gets the error of a division by zero, #DIV/0!.
		/// </summary>
		public static ErrorValue DivisionByZero
		{
			get { return ErrorValue.divisionByZero; }
		}

		/// <summary>
		/// Gets the error of an intersection of ranges that do not intersect, #NULL!.
		/// </summary>
		public static ErrorValue EmptyIntersection
		{
			get { return ErrorValue.emptyIntersection; }
		}

		/// <summary>
		/// Gets the error of a name that is not known, #NAME?.
		/// </summary>
		public static ErrorValue InvalidName
		{
			get { return ErrorValue.invalidName; }
		}

		/// <summary>
		/// Gets the error of a number that is not valid or cannot be represented, #NUM!.
		/// </summary>
		public static ErrorValue InvalidNumber
		{
			get { return ErrorValue.invalidNumber; }
		}

		/// <summary>
		/// Gets the error of a reference to cells that do not exist, #REF!.
		/// </summary>
		public static ErrorValue InvalidReference
		{
			get { return ErrorValue.invalidReference; }
		}

		/// <summary>
		/// Gets the error of a value that is not available, #N/A.
		/// </summary>
		public static ErrorValue NotAvailable
		{
			get { return ErrorValue.notAvailable; }
		}

		/// <summary>
		/// Gets the error of a value of the wrong type, #VALUE!.
		/// </summary>
		public static ErrorValue WrongValueType
		{
			get { return ErrorValue.wrongValueType; }
		}

		#endregion //Properties

		#region FromText

		/// <summary>
		/// The error that shows the text, such as "#N/A"; null for a text that is no error.
		/// </summary>
		internal static ErrorValue FromText( string text )
		{
			foreach ( ErrorValue error in new[] { divisionByZero, notAvailable, emptyIntersection, invalidName, invalidNumber, invalidReference, wrongValueType } )
			{
				if ( error.text == text )
					return error;
			}

			return null;
		}

		#endregion //FromText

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
