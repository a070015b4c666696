using System.Collections.Generic;

namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// An element read as strings: its name, attributes, value and child elements.
	/// </summary>
	internal class UnknownElementCache
	{
		public readonly List<AttributeValue> Attributes = new List<AttributeValue>();
		public readonly IList<UnknownElementCache> Children = new List<UnknownElementCache>();
		public readonly QualifiedNameInfo ElementName;

		/// <summary>
		/// Data the part manager attaches on load to write the element back differently.
		/// </summary>
		public object RoundTripTag;
		public string Value;

		public UnknownElementCache(QualifiedNameInfo elementName, string value)
		{
			this.ElementName = elementName;
			this.Value = value;
		}

		/// <summary>
		/// Returns the attribute with the strict name (the local name for an attribute in no namespace), or null if there is none.
		/// </summary>
		public AttributeValue? GetAttribute(string name, OfficeDocumentManager documentManager)
		{
			foreach (var attribute in this.Attributes)
			{
				if (attribute.AttributeName.GetStrictQualifiedName(documentManager) == name)
					return attribute;
			}

			return null;
		}

		/// <summary>
		/// Returns the first child element with the strict name, or null.
		/// </summary>
		public UnknownElementCache GetChild(string strictName, OfficeDocumentManager documentManager)
		{
			foreach (var child in this.GetChildren(strictName, documentManager))
				return child;

			return null;
		}

		public IEnumerable<UnknownElementCache> GetChildren(string strictName, OfficeDocumentManager documentManager)
		{
			foreach (var child in this.Children)
			{
				if (child.ElementName.GetStrictQualifiedName(documentManager) == strictName)
					yield return child;
			}
		}

		/// <summary>
		/// Returns the descendant elements with the strict name, in document order.
		/// </summary>
		public IEnumerable<UnknownElementCache> GetDescendants(string strictName, OfficeDocumentManager documentManager)
		{
			var pending = new Stack<IEnumerator<UnknownElementCache>>();
			pending.Push(this.Children.GetEnumerator());
			while (pending.Count > 0)
			{
				var enumerator = pending.Peek();
				if (!enumerator.MoveNext())
				{
					pending.Pop();
					continue;
				}

				var element = enumerator.Current;
				if (element.ElementName.GetStrictQualifiedName(documentManager) == strictName)
					yield return element;

				pending.Push(element.Children.GetEnumerator());
			}
		}
	}
}
