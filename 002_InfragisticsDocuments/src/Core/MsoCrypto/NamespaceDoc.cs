namespace Infragistics.Documents.Core.MsoCrypto
{
	/// <summary>
	/// Password verification and encryption helpers of the Office file formats. The verifier of protected items
	/// is the Excel library's ProtectionValidationInfo.
	/// </summary>
	internal static class NamespaceDoc
	{
	}
}
