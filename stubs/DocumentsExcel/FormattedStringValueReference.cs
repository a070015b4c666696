// Stand-in for a cell's reference to a formatted string of the shared string table: it keeps its element.
namespace Infragistics.Documents.Excel
{
	internal class FormattedStringValueReference
	{
		public FormattedStringValueReference(StringElement element)
		{
			this.Element = element;
		}

		public StringElement Element { get; private set; }
	}
}
