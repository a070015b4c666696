namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The tree which stores the rows or columns of a <see cref="RowColumnCollectionBase{T}"/>.
	/// </summary>
	internal abstract class RowColumnLoadOnDemandTree<T> : LoadOnDemandTree<T>
		where T : RowColumnBase
	{
		protected readonly RowColumnCollectionBase<T> owner;
		protected readonly Worksheet worksheet;

		protected RowColumnLoadOnDemandTree( RowColumnCollectionBase<T> owner )
		{
			this.owner = owner;
			this.worksheet = owner.Worksheet;
		}

		internal override int MaxItems
		{
			get { return this.owner.MaxCount; }
		}

		internal RowColumnCollectionBase<T> Owner
		{
			get { return this.owner; }
		}
	}
}
