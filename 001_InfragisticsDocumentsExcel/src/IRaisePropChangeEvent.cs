namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// A change context that raises a property change notification once a tracked change is processed.
	/// </summary>
	internal interface IRaisePropChangeEvent
	{
		void RaisePropertyChanged( string propertyName );
	}
}
