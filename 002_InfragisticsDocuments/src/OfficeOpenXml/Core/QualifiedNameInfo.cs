namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// The prefix, namespace and local name of an XML element or attribute.
	/// </summary>
	internal struct QualifiedNameInfo
	{
		public static readonly QualifiedNameInfo Empty = new QualifiedNameInfo();

		public readonly string Prefix;
		public readonly string NamespaceUri;
		public readonly string LocalName;

		public QualifiedNameInfo(string prefix, string namespaceUri, string localName)
		{
			this.Prefix = prefix;
			this.NamespaceUri = namespaceUri;
			this.LocalName = localName;
		}

		/// <summary>
		/// Returns the name as the strict namespace URI and the local name joined by a slash. A name in no namespace is its local name.
		/// </summary>
		public string GetStrictQualifiedName(OfficeDocumentManager documentManager)
		{
			if (string.IsNullOrEmpty(this.NamespaceUri))
				return this.LocalName;

			return documentManager.ResolveStrictNamespaceUri(this.NamespaceUri) + "/" + this.LocalName;
		}

		public bool IsEmpty
		{
			get { return this.LocalName == null; }
		}

		public override string ToString()
		{
			return string.IsNullOrEmpty(this.Prefix) ? this.LocalName : this.Prefix + ":" + this.LocalName;
		}
	}
}
