namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// Abstract base class for a row or a column of a worksheet.
	/// </summary>
	public abstract class RowColumnBase
	{
		#region Member Variables

		private Worksheet worksheet;

		#endregion //Member Variables

		#region Constructor

		internal RowColumnBase( Worksheet worksheet )
		{
			this.worksheet = worksheet;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Gets or sets the value indicating whether the row or column is hidden.
		/// </summary>
		public bool Hidden
		{
			get { return this.HiddenInternal; }
			set
			{
				if ( this.HiddenInternal == value )
					return;

				WorksheetElementResizeContext context = WorksheetElementResizeContext.Create( this );
				this.SetHiddenInternal( value );
				this.OnHiddenChanged();
				context.Close();
			}
		}

		/// <summary>
		/// The stored hidden state; the same as <see cref="Hidden"/>.
		/// </summary>
		internal abstract bool HiddenInternal { get; }

		/// <summary>
		/// Gets the 0-based index of the row or column in the worksheet.
		/// </summary>
		public abstract int Index { get; }

		/// <summary>
		/// Gets the worksheet which owns the row or column, or null if it was removed.
		/// </summary>
		public Worksheet Worksheet
		{
			get { return this.worksheet; }
		}

		#endregion //Properties

		#region Methods

		internal virtual void OnHiddenChanged() { }

		/// <summary>
		/// Stores the hidden state without any notification.
		/// </summary>
		internal abstract void SetHiddenInternal( bool value );

		internal void SetWorksheetInternal( Worksheet worksheet )
		{
			this.worksheet = worksheet;
		}

		#endregion //Methods
	}
}
