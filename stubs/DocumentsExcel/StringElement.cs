// Stand-in for the shared-string element of the cell value store: it keeps its text; elements are compared by text.
namespace Infragistics.Documents.Excel
{
	internal class StringElement
	{
		public StringElement(string unformattedString)
		{
			this.UnformattedString = unformattedString;
		}

		public string UnformattedString { get; set; }

		// The number of cells using the string, as the shared string table counted them when saving.
		public int ReferenceCount { get; set; }

		public virtual TResult Accept<TArg, TResult>(IStringElementVisitor<TArg, TResult> visitor, TArg argument)
		{
			return visitor.VisitStringElement(this, argument);
		}

		public override bool Equals(object obj)
		{
			StringElement other = obj as StringElement;
			return other != null && other.GetType() == this.GetType() && other.UnformattedString == this.UnformattedString;
		}

		public override int GetHashCode()
		{
			return this.UnformattedString == null ? 0 : this.UnformattedString.GetHashCode();
		}

		public override string ToString()
		{
			return this.UnformattedString;
		}
	}
}
