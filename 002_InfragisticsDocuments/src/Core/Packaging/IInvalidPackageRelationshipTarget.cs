namespace Infragistics.Documents.Core.Packaging
{
	/// <summary>
	/// A relationship whose external target is not a valid URI.
	/// </summary>
	internal interface IInvalidPackageRelationshipTarget
	{
		string TargetString { get; }
	}
}
