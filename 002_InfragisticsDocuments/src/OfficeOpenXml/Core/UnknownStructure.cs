namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// An element tree the library does not model, kept as read so it can be written back.
	/// </summary>
	internal class UnknownStructure
	{
		private readonly UnknownElementCache _rootElement;

		public UnknownStructure(UnknownElementCache rootElement)
		{
			this._rootElement = rootElement;
		}

		public UnknownElementCache RootElement
		{
			get { return this._rootElement; }
		}
	}
}
