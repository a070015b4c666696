namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// The name and the value of an XML attribute.
	/// </summary>
	internal struct AttributeValue
	{
		public readonly QualifiedNameInfo AttributeName;
		public readonly string Value;

		public AttributeValue(string prefix, string namespaceUri, string localName, string value)
			: this(new QualifiedNameInfo(prefix, namespaceUri, localName), value)
		{
		}

		public AttributeValue(QualifiedNameInfo attributeName, string value)
		{
			this.AttributeName = attributeName;
			this.Value = value;
		}
	}
}
