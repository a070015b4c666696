namespace Infragistics.Documents.Core.Packaging
{
	/// <summary>
	/// A part which can hold external relationships whose target is not a valid URI.
	/// </summary>
	internal interface IPackagePartEx
	{
		void CreateExternalRelationship(string target, string relationshipType, string id);
	}
}
