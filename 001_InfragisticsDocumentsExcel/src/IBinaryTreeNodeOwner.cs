namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// The owner of a node of a <see cref="LoadOnDemandTree{T}"/>.
	/// </summary>
	internal interface IBinaryTreeNodeOwner<T>
	{
	}
}
