using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Infragistics.Documents.Core;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.OfficeOpenXml.Core 
{
	/// <summary>
	/// An XML reader for the Excel part.
	/// </summary>
	internal class XmlReadManager
	{
		#region Member variables

		private const int MAX_ELEMENTS_PER_SLICE = 1000;

		public readonly List<AttributeValue> CurrentElementAttributes = new List<AttributeValue>();
		public int CurrentElementIndex;
		public QualifiedNameInfo CurrentElementName;
		public string CurrentElementValue;

		private readonly Stack<AlternateContentChoiceContext> _alternateContentChoiceContexts = new Stack<AlternateContentChoiceContext>();
		private int _currentElementContextIndex = -1;
		private UnknownElementCache _currentUnknownElementCache;
		private ElementContext[] _elementContexts = new ElementContext[16];
		private readonly OfficeDocumentManager _documentManager;
		private readonly XmlPartManagerBase _partManager;
		private readonly XmlReader _xmlReader;
		private int _elementsLoadedThisSlice;
		private Stack<LoadChildContext> _loadChildContextStack = new Stack<LoadChildContext>();
		private Stack<LoadFastContext> _loadFastContextStack = new Stack<LoadFastContext>();

		#endregion //Member variables

		#region Constructors

		/// <summary>
		/// Ctor.
		/// </summary>
		/// <param name="partManager">The part manager.</param>
		/// <param name="xmlReader">The XML reader to read with.</param>
		public XmlReadManager(XmlPartManagerBase partManager, XmlReader xmlReader)
		{
			this._documentManager = partManager.DocumentManager;
			this._partManager = partManager;
			this._xmlReader = xmlReader;
		} 
		#endregion //Constructors

		#region Methods

		#region Public methods

		public bool CanNamespaceBeIgnored(string namespaceUri)
		{
			for (int i = 0; i <= this._currentElementContextIndex; i++)
			{
				if (this._elementContexts[i].ContainsIgnorableNamespace(namespaceUri))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Returns true if the parent to which the currently loading child element belongs is the specified element.
		/// </summary>
		public bool HasParent(string strictName)
		{
			// In the fast mode (sheetData) the elements above the current one are on the fast context stack.
			if (this._loadFastContextStack.Count > 0)
				return strictName == this._loadFastContextStack.Peek().ElementName.GetStrictQualifiedName(this._documentManager);

			if (this._loadChildContextStack.Count > 0)
			{
				LoadChildContext parentContext = this._loadChildContextStack.Peek();

				if (strictName == parentContext.ElementName.GetStrictQualifiedName(this._documentManager))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Loads child elements of the current element.
		/// </summary>
		public WorkItem LoadChildElements()
		{
			this._elementsLoadedThisSlice = 0;
			return this.LoadChildElementsHelper(this._loadChildContextStack.Count);
		}

		/// <summary>
		/// Loads child elements of the current element.
		/// </summary>
		private WorkItem LoadChildElementsHelper(int startStackDepth, int currentChildIndex = 0, AlternateContentStatus alternateContentStatus = AlternateContentStatus.NotInAlternateContent, bool isContinuation = false, bool justPopped = false)
		{
			LoadChildContext stackContext;

			if (isContinuation)
			{
				stackContext = this._loadChildContextStack.Pop();
			}
			else
			{
				stackContext = new LoadChildContext();
				stackContext.CurrentChildIndex = currentChildIndex;
				stackContext.AlternateContentStatus = alternateContentStatus;
			}

			string strictName = null; 

			while (true)
			{
				if( justPopped )
					justPopped = false;
				else 
				{
					if (this._xmlReader.NodeType == XmlNodeType.EndElement)
					{
						// This will the end of a child element or the parent.
						if (this._loadChildContextStack.Count == startStackDepth)
							return null;

						stackContext = this._loadChildContextStack.Pop();
						justPopped = true;
						continue;
					}

					stackContext.ElementName = this.MoveToNextElement();

					if (stackContext.ElementName.IsEmpty)
					{
						// No more elements.
						if (this._loadChildContextStack.Count == startStackDepth)
							return null;

						stackContext = _loadChildContextStack.Pop();
						justPopped = true;
						continue;
					}

					this.PushElementContext();

					stackContext.ShouldIncrementChildIndex = true;
					stackContext.ShouldReadPastEndElement = true;
					stackContext.IsNormalElement = false;

					strictName = stackContext.ElementName.GetStrictQualifiedName(this._documentManager);

					WorkItem<bool> alternateContentWorkItem = null;

					switch (strictName)
					{
						case "http://schemas.openxmlformats.org/markup-compatibility/2006/AlternateContent":
							// Load the element.
							var loadAlternateContentElementWorkItem = this.LoadAlternateContentElement(stackContext.ElementName, stackContext.CurrentChildIndex);
							return loadAlternateContentElementWorkItem.Then(() =>
								{
									if (stackContext.ShouldReadPastEndElement && !this._xmlReader.Read())
									{
										if (this._loadChildContextStack.Count == startStackDepth)
											return null;

										stackContext = this._loadChildContextStack.Pop();
										justPopped = true;
									}
									else
									{
										if (stackContext.ShouldIncrementChildIndex)
											stackContext.CurrentChildIndex++;

										// Pop the element context we just pushed.
										this.PopElementContext();
									}

									this._loadChildContextStack.Push(stackContext);

									return WorkItem.Create(() => this.LoadChildElementsHelper(startStackDepth, stackContext.CurrentChildIndex, stackContext.AlternateContentStatus, true, justPopped), WorkItemContinuationType.NewTask);
								});

						case "http://schemas.openxmlformats.org/markup-compatibility/2006/Choice":
							// Load the element.
							alternateContentWorkItem = this.TryLoadChoiceElement(stackContext.ElementName, stackContext.CurrentChildIndex, stackContext.AlternateContentStatus);
							break;

						case "http://schemas.openxmlformats.org/markup-compatibility/2006/Fallback":
							// Load the element.
							alternateContentWorkItem = this.TryLoadFallbackElement(stackContext.ElementName, stackContext.CurrentChildIndex, stackContext.AlternateContentStatus);
							break;

						default:
							// Mark the element as "normal".
							stackContext.IsNormalElement = true;
							break;
					}

					if (alternateContentWorkItem != null)
					{
						return alternateContentWorkItem.Then((WorkItem<bool> loadWorkItem) =>
							{
								if (!WorkItemExtensions.GetResult(loadWorkItem))
								{
									stackContext.ShouldIncrementChildIndex = false;
									stackContext.ShouldReadPastEndElement = false;
								}
								else
								{
									// Keep track if we are now in a compatible choice.
									stackContext.AlternateContentStatus = AlternateContentStatus.InAlternateContentChoiceAccepted;
								}
									
								if (stackContext.ShouldReadPastEndElement && !this._xmlReader.Read())
								{
									if (this._loadChildContextStack.Count == startStackDepth)
										return null;

									stackContext = this._loadChildContextStack.Pop();
									justPopped = true;
								}
								else
								{
									if (stackContext.ShouldIncrementChildIndex)
										stackContext.CurrentChildIndex++;

									// Pop the element context we just pushed.
									this.PopElementContext();
								}

								this._loadChildContextStack.Push(stackContext);
								return WorkItem.Create(() => this.LoadChildElementsHelper(startStackDepth, stackContext.CurrentChildIndex, stackContext.AlternateContentStatus, true, justPopped), WorkItemContinuationType.NewTask);
							});
					}

					if (stackContext.IsNormalElement)
					{
						bool slurpExtraElements = false;
						stackContext.ElementLoadCallbacks = this._partManager.GetElementLoadCallbacks(strictName);

						if (stackContext.ElementLoadCallbacks.IsEmpty && this.LoadUnknownElementStructure(stackContext.ElementName, stackContext.CurrentChildIndex))
						{
							// The element was an unknown element that was already read.
							stackContext.ShouldReadPastEndElement = false;
							slurpExtraElements = true;
						}

						if (!slurpExtraElements)
						{
							// Load the element defaults.
							bool isEmptyElement = this._xmlReader.IsEmptyElement;

							this.ReadAttributesAndValue(stackContext.ElementName, false);
							stackContext.IsEmptyElement = isEmptyElement;

							if (stackContext.ElementLoadCallbacks.OnElementLoaded != null)
							{
								this.CurrentElementName = stackContext.ElementName;
								this.CurrentElementIndex = stackContext.CurrentChildIndex;
								stackContext.ElementLoadCallbacks.OnElementLoaded(this._partManager);
							}

							if( !stackContext.IsEmptyElement ) {
								// Load the child elements
								if (this._partManager.ShouldLoadChildren(stackContext.ElementName.GetStrictQualifiedName(this._documentManager)))
								{
									if(this._elementContexts[_currentElementContextIndex].UseFastLoading) {
										// The reader is on the element's end tag now: resume as just popped, which calls OnChildrenLoaded once,
										// reads past the end tag and pops the element's context before the siblings are read.
										return LoadChildElementsFast(_loadFastContextStack.Count).Then(() => {
											this._loadChildContextStack.Push(stackContext);
											return WorkItem.Create(() => this.LoadChildElementsHelper(startStackDepth, stackContext.CurrentChildIndex, stackContext.AlternateContentStatus, true, true), WorkItemContinuationType.NewTask);
										});
									}

									this._loadChildContextStack.Push(stackContext);
									stackContext = new LoadChildContext();
									stackContext.CurrentChildIndex = 0;
									stackContext.AlternateContentStatus = AlternateContentStatus.NotInAlternateContent;
									continue;
								}
								else
								{
									// Skip all child elements.
									while (this._xmlReader.NodeType != XmlNodeType.EndElement)
										this._xmlReader.Skip();
								}
							}
						}
					}
				}

				// Call the OnChildrenLoaded callback for normal elements.
				if (stackContext.IsNormalElement && stackContext.ElementLoadCallbacks.OnChildrenLoaded != null)
				{
					this.CurrentElementName = stackContext.ElementName;
					this.CurrentElementIndex = stackContext.CurrentChildIndex;
					stackContext.ElementLoadCallbacks.OnChildrenLoaded(this._partManager);
				}

				// Move to the next element after the current one.
				if (stackContext.ShouldReadPastEndElement && !this._xmlReader.Read())
				{
					if (this._loadChildContextStack.Count == startStackDepth)
						return null;

					stackContext = this._loadChildContextStack.Pop();
					justPopped = true;
				}
				else
				{
					if (stackContext.ShouldIncrementChildIndex)
						stackContext.CurrentChildIndex++;

					// Pop the element context we just pushed.
					this.PopElementContext();

					if (++this._elementsLoadedThisSlice > XmlReadManager.MAX_ELEMENTS_PER_SLICE)
						break;
				}
			}

			this._elementsLoadedThisSlice = 0;
		
			this._loadChildContextStack.Push(stackContext);

			return WorkItem.Create(() => this.LoadChildElementsHelper(startStackDepth, stackContext.CurrentChildIndex, stackContext.AlternateContentStatus, true, justPopped), WorkItemContinuationType.NewTask);
		}

		/// <summary>
		/// Loads child elements of the current element.
		/// </summary>
		private WorkItem LoadChildElementsFast(int startStackDepth, bool isContinuation = false, bool justPopped = false)
		{
			LoadFastContext stackContext;

			if (isContinuation) {
				stackContext = this._loadFastContextStack.Pop();
			} else {
				stackContext = new LoadFastContext();
			}

			string fullName = null; 

			while (true) {
				if(!justPopped) {
					if (this._xmlReader.NodeType == XmlNodeType.EndElement) {
						// This will be the end of a child element or the parent.
						if (this._loadFastContextStack.Count == startStackDepth)
							return null;

						stackContext = this._loadFastContextStack.Pop();
						justPopped = true;
						continue;
					}

					stackContext.ElementName = this.MoveToNextElement();

					if (stackContext.ElementName.IsEmpty) {
						// No more elements.
						if (this._loadFastContextStack.Count == startStackDepth)
							return null;

						stackContext = _loadFastContextStack.Pop();
						justPopped = true;
						continue;
					}

					this.PushElementContext();
					fullName = stackContext.ElementName.GetStrictQualifiedName(this._documentManager);
				}

				if ((!justPopped) && fullName == "http://schemas.openxmlformats.org/markup-compatibility/2006/AlternateContent") {
					return LoadAlternateContentElement(stackContext.ElementName, 0).Then(() => {
						if (!this._xmlReader.Read()) {
							if (this._loadFastContextStack.Count == startStackDepth)
								return null;

							stackContext = this._loadFastContextStack.Pop();
							justPopped = true;
						} else {
							stackContext.CurrentChildIndex++;

							this.PopElementContext();
						}

						this._loadFastContextStack.Push(stackContext);

						return WorkItem.Create(() => this.LoadChildElementsFast(startStackDepth, true, justPopped), WorkItemContinuationType.NewTask);
					});
				}

				if(justPopped)
					justPopped = false;
				else {
					stackContext.ElementLoadCallbacks = this._partManager.GetElementLoadCallbacks(fullName);


					// Load the element defaults.
					bool isEmptyElement = this._xmlReader.IsEmptyElement;

					this.ReadAttributesAndValue(stackContext.ElementName, false);
					

					if (stackContext.ElementLoadCallbacks.OnElementLoaded != null)
					{
						this.CurrentElementName = stackContext.ElementName;
						this.CurrentElementIndex = stackContext.CurrentChildIndex;
						stackContext.ElementLoadCallbacks.OnElementLoaded(this._partManager);
					}

					if (!isEmptyElement) {
						this._loadFastContextStack.Push(stackContext);

						stackContext = new LoadFastContext();
						continue;
					}
				}

				// Call the OnChildrenLoaded callback for normal elements.
				if (stackContext.ElementLoadCallbacks.OnChildrenLoaded != null)
				{
					this.CurrentElementName = stackContext.ElementName;
					this.CurrentElementIndex = stackContext.CurrentChildIndex;
					stackContext.ElementLoadCallbacks.OnChildrenLoaded(this._partManager);
				}

				// Move to the next element after the current one.
				if (!this._xmlReader.Read()) { 
					if (this._loadFastContextStack.Count == startStackDepth)
						return null;

					stackContext = this._loadFastContextStack.Pop();
					justPopped = true;
				} else {
					stackContext.CurrentChildIndex++;

					// Pop the element context we just pushed.
					this.PopElementContext();

					if (++this._elementsLoadedThisSlice > XmlReadManager.MAX_ELEMENTS_PER_SLICE)
						break;
				}
			}

			this._elementsLoadedThisSlice = 0;
		
			this._loadFastContextStack.Push(stackContext);

			return WorkItem.Create(() => this.LoadChildElementsFast(startStackDepth, true, justPopped), WorkItemContinuationType.NewTask);
		}

		/// <summary>
		/// Returns the namespace to which the specified prefix is bound.
		/// </summary>
		/// <param name="prefix">The prefix whose namespace to return. Use an empty string to return the default namespace.</param>
		/// <returns>The namespace to which the prefix is bound. If there is no prefix, the method returns a null reference (Nothing in Visual Basic).</returns>
		public string LookupNamespace(string prefix)
		{
			return this._xmlReader.LookupNamespace(prefix);
		}

		public void MarkCurrentAlternateContentChoiceUnsupported()
		{
			if (this._alternateContentChoiceContexts.Count == 0)
				return;

			this._alternateContentChoiceContexts.Peek().IsUnsupported = true;
		}

		public void UseFastLoadingForDescendants() {
			this._elementContexts[_currentElementContextIndex].UseFastLoading = true;
		}

		#region UE

		/// <summary>
		/// Loads the current element into an UnknownElementCache. Includes the child elements.
		/// </summary>
		/// <returns>The UnknownElementCache representing the XML that was just loaded.</returns>
		private UnknownElementCache LoadUnknownElementChild(QualifiedNameInfo childElementName, int currentChildIndex)
		{
			this.PushElementContext();

			bool isEmptyElement;
			UnknownElementCache unknownElementCache = this.LoadUnknownElementCache(childElementName, out isEmptyElement);

			ElementLoadCallbacks callbacks = this._partManager.GetElementLoadCallbacks(childElementName.GetStrictQualifiedName(this._documentManager));

			if (callbacks.OnElementLoaded != null)
			{
				this.CurrentElementName = childElementName;
				this.CurrentElementIndex = currentChildIndex;
				this._currentUnknownElementCache = unknownElementCache;
				callbacks.OnElementLoaded(this._partManager);
				this._currentUnknownElementCache = null;
			}

			if (!isEmptyElement)
			{
				// Load element children
				if (this._partManager.ShouldLoadChildren(childElementName.GetStrictQualifiedName(this._documentManager)))
				{
					this.LoadUnknownElementChildren(unknownElementCache);
				}
				else
				{
					// Don't load element children
					while (this._xmlReader.NodeType != XmlNodeType.EndElement)
						this._xmlReader.Skip();
				}
			}

			if (callbacks.OnChildrenLoaded != null)
			{
				this.CurrentElementName = childElementName;
				this.CurrentElementIndex = currentChildIndex;
				this._currentUnknownElementCache = unknownElementCache;
				callbacks.OnChildrenLoaded(this._partManager);
				this._currentUnknownElementCache = null;
			}

			// Call this event so the sub-class can clean up. e.g. Unregister elements when loading a DGM.
			this._partManager.OnUnknownStructureElementAndChildrenLoaded(unknownElementCache);

			this.PopElementContext();

			return unknownElementCache;
		}

		/// <summary>
		/// Loads the child elements of the specified element into the UnknownElementCache.
		/// </summary>
		private void LoadUnknownElementChildren(UnknownElementCache parentElementCache)
		{
			int currentChildIndex = 0;

			while (this._xmlReader.NodeType != XmlNodeType.EndElement)
			{
				QualifiedNameInfo childElementNameInfo = this.MoveToNextElement();

				if (childElementNameInfo.IsEmpty)
					break;

				parentElementCache.Children.Add(this.LoadUnknownElementChild(childElementNameInfo, currentChildIndex));

				if (!this._xmlReader.Read())
					break;

				currentChildIndex++;
			}
		}

		private bool LoadUnknownElementStructure(QualifiedNameInfo elementName, int currentChildIndex)
		{
			var strictName = elementName.GetStrictQualifiedName(this._documentManager);
			var action = this._partManager.GetUnknownElementAction(strictName);
			switch (action)
			{
				case UnknownElementAction.Ignore:
				default:
					// Ignore the element
					this._xmlReader.Skip();
					return true;

				case UnknownElementAction.CacheXml:
					// Cache the element XML
					string xml = this._xmlReader.ReadOuterXml();
					this._partManager.OnUnknownXmlLoaded(xml);
					return true;

				case UnknownElementAction.CacheStructure:
					// Cache the element structure into an UnknownElementCache.
					// Attributes and values are read as strings, and child element types are unknown by this library.
					var unknownElementCache = this.LoadUnknownElementChild(elementName, currentChildIndex);
					var unknownStructure = new UnknownStructure(unknownElementCache);

					this._partManager.OnUnknownStructureLoaded(unknownStructure);

					this._xmlReader.Read();
					return true;

				case UnknownElementAction.LoadChildrenNormally:
					// Load the children normally, even though this element is unknown.
					return false;
			}
		}
		#endregion //UE

		#endregion //Public methods

		#region Private methods

		/// <summary>
		/// Makes the next child element of the XML current.
		/// </summary>
		private QualifiedNameInfo MoveToNextElement()
		{
			#region For

			switch (this._xmlReader.NodeType)
			{
				case XmlNodeType.None:
				default:
					return QualifiedNameInfo.Empty;

				case XmlNodeType.Element:
					return new QualifiedNameInfo(this._xmlReader.Prefix, this._xmlReader.NamespaceURI, this._xmlReader.LocalName);

				case XmlNodeType.Whitespace:
				case XmlNodeType.XmlDeclaration:
				case XmlNodeType.Comment:
					while (this._xmlReader.NodeType == XmlNodeType.Whitespace ||
						this._xmlReader.NodeType == XmlNodeType.XmlDeclaration ||
						this._xmlReader.NodeType == XmlNodeType.Comment)
					{
						this._xmlReader.Read();
					}

					// Make recursive call now that we're past whitespace & other stuff.
					return this.MoveToNextElement();
			} 

			#endregion //For
		}

		private void PopElementContext()
		{
			this._partManager.ContextStack.ClearToCountOrCurrent(this._elementContexts[this._currentElementContextIndex].OriginalContextStackCount, this._elementContexts[this._currentElementContextIndex].OriginalContextStackCurrent);
			this._elementContexts[this._currentElementContextIndex] = new ElementContext();
			this._currentElementContextIndex--;

		}

		private void PushElementContext()
		{
			this._currentElementContextIndex++;

			while (this._elementContexts.Length <= this._currentElementContextIndex)
			{
				var newElementContexts = new ElementContext[this._elementContexts.Length * 2];
				Array.Copy(this._elementContexts, newElementContexts, this._elementContexts.Length);
				this._elementContexts = newElementContexts;
			}

			this._elementContexts[this._currentElementContextIndex] = new ElementContext(this);
		}

		/// <summary>
		/// Loads the current element into an UnknownElementCache. Does not include the child elements.
		/// </summary>
		/// <param name="isEmptyElement">True if the element is an empty element.</param>
		private UnknownElementCache LoadUnknownElementCache(QualifiedNameInfo elementName, out bool isEmptyElement)
		{
			isEmptyElement = this._xmlReader.IsEmptyElement;

			// Load our own attributes and value
			this.ReadAttributesAndValue(elementName, true, true);

			// Create an UnknownElementCache to wrap the element we've loaded.
			var unknownElementCache = new UnknownElementCache(elementName, this.CurrentElementValue);
			if (this.CurrentElementAttributes.Count > 0)
				unknownElementCache.Attributes.AddRange(this.CurrentElementAttributes);

			return unknownElementCache;
		}

		/// <summary>
		/// Reads the attributes and the value from the current element.
		/// </summary>
		/// <param name="includeNamespaceDeclarations">True to include namespace declarations.</param>
		private void ReadAttributesAndValue(QualifiedNameInfo elementNameInfo, bool includeNamespaceDeclarations, bool attributesWillBeCached = false)
		{
			// Reset attributes and value
			this.CurrentElementAttributes.Clear();
			this.CurrentElementValue = null;

			bool isEmptyElement = _xmlReader.IsEmptyElement;

			if (this._xmlReader.MoveToFirstAttribute())
			{
				do
				{
					var attrUri = this._xmlReader.NamespaceURI;
					if (!includeNamespaceDeclarations &&
						attrUri == "http://www.w3.org/2000/xmlns/" &&
						(this._xmlReader.LocalName == "xmlns" ||
						this._xmlReader.Prefix == "xmlns"))
					{
						continue;
					}

					var attribute = new AttributeValue(this._xmlReader.Prefix, attrUri, this._xmlReader.LocalName, this._xmlReader.Value);

					// Don't add the mc:Ignorable attribute.
					if (attribute.AttributeName.LocalName == "Ignorable" &&
						attribute.AttributeName.GetStrictQualifiedName(_documentManager) == "http://schemas.openxmlformats.org/markup-compatibility/2006/Ignorable")
					{
						this.AddIgnorableAttributes(this._elementContexts[_currentElementContextIndex].IgnorableNamespaces, attribute.Value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
					}
					else
					{
						this.CurrentElementAttributes.Add(attribute);
					}
				} while (this._xmlReader.MoveToNextAttribute());

				// Move back to the element node.
				this._xmlReader.MoveToElement();
			}

			if (!isEmptyElement && this._xmlReader.Read())
			{
				// Whitespace in drawingml is significant, not just for readability,
				// regardless of "xml:space" attribute. So, we need special care here.
				// There are two known cases of such elements, <a:t> and <a:r>, and we
				// are only interested in <a:t> whitespaces. <a:r> reporting just a child
				// node doesn't matter because we treat all child nodes nicely later.
				if (this._xmlReader.NodeType == XmlNodeType.Whitespace
					&& elementNameInfo.LocalName == "t"
					&& elementNameInfo.GetStrictQualifiedName(this._documentManager) == "http://purl.oclc.org/ooxml/drawingml/main/t")
				{
					this.CurrentElementValue = this._xmlReader.Value;
				}
				else
				{
					// Skip all whitespace since it is not significant in other elements.
					while (this._xmlReader.NodeType == XmlNodeType.Whitespace)
					{
						this._xmlReader.Read();
					}

					// Significant Whitespace and Text could be part of the element's value.
					if (this._xmlReader.NodeType == XmlNodeType.SignificantWhitespace
						|| this._xmlReader.NodeType == XmlNodeType.Text)
					{
						this.CurrentElementValue = this._xmlReader.Value;

						this._xmlReader.Read();
					}
				}
			}
		}

		/// <summary>
		/// Resolves a name that can be from an entity reference.
		/// </summary>
		public string ResolveRawEntityName(string name)
		{
			int prefixEnd = name.IndexOf(':');
			if (prefixEnd < 0)
				return name;

			// Resolve the name.
			string prefix = name.Substring(0, prefixEnd);
			string localName = name.Substring(prefixEnd + 1);
			string uri = this.LookupNamespace(prefix);

			var nameInfo = new QualifiedNameInfo(prefix, uri, localName);
			return nameInfo.GetStrictQualifiedName(this._documentManager);
		}

		private void AddIgnorableAttributes(HashSet<string> ignorableAttirbutes, params string[] ignorablePrefixes)
		{
			for (int i = 0; i < ignorablePrefixes.Length; i++)
			{
				var namespaceUri = this.LookupNamespace(ignorablePrefixes[i]);
				if (namespaceUri != null)
					ignorableAttirbutes.Add(namespaceUri);
			}
		}

		/// <summary>
		/// Loads an alternate content element.
		/// </summary>
		private WorkItem LoadAlternateContentElement(QualifiedNameInfo elementName, int currentChildIndex)
		{
			bool isEmptyElement = this._xmlReader.IsEmptyElement;
			this.ReadAttributesAndValue(elementName, false);

			this.CurrentElementName = elementName;
			this.CurrentElementIndex = currentChildIndex;
			// Load any child alternate content elements.
			if (!isEmptyElement)
				return this.LoadChildElementsHelper(this._loadChildContextStack.Count, currentChildIndex, AlternateContentStatus.InAlternateContentPendingAcceptableChoice);

			return null;
		}

		private WorkItem<bool> TryLoadChoiceElement(QualifiedNameInfo elementName, int currentChildIndex, AlternateContentStatus alternateContentStatus)
		{
			if (alternateContentStatus != AlternateContentStatus.InAlternateContentPendingAcceptableChoice)
			{
				this._xmlReader.Skip();
				return WorkItem.FromResult(false);
			}

			string requiredNamespaceName;

			// Load the element attirbutes and value.
			bool isEmptyElement = this._xmlReader.IsEmptyElement;
			this.ReadAttributesAndValue(elementName, false);

			this.CurrentElementName = elementName;
			this.CurrentElementIndex = currentChildIndex;
			NamespaceDefinitions.MarkupCompatibility2006.ReadChoiceElement(this._partManager, out requiredNamespaceName);

			if (!this._partManager.ShouldLoadAlternateContentChoice(requiredNamespaceName))
			{
				// An empty choice has no children to skip: the reader is still on the choice itself.
				if (!isEmptyElement)
				while (this._xmlReader.NodeType == XmlNodeType.Element)
				{
					this._xmlReader.Skip();
					if (this._xmlReader.NodeType == XmlNodeType.Whitespace)
						this._xmlReader.Skip();
				}
					
				this._xmlReader.Read();
				return WorkItem.FromResult(false);
			}

			bool result = true;

			return Async.If(!isEmptyElement, delegate
				{
					// Load any child alternate content elements.
					this._alternateContentChoiceContexts.Push(new AlternateContentChoiceContext());

					var loadElementsWorkItem = this.LoadChildElementsHelper(this._loadChildContextStack.Count, 0, AlternateContentStatus.NotInAlternateContent);

					// The choice's elements may finish loading later (a nested alternate content, a new slice): the choice ends,
					// and is checked, only once they have.
					return loadElementsWorkItem.Then(() => {
					var alternateContentChoiceContext = this._alternateContentChoiceContexts.Pop();

					if (alternateContentChoiceContext.IsUnsupported)
					{
						this._xmlReader.Read();
						result = false;
					}
					});
				})
				.Then(() => result);
		}

		private WorkItem<bool> TryLoadFallbackElement(QualifiedNameInfo elementName, int currentChildIndex, AlternateContentStatus alternateContentStatus)
		{
			if (alternateContentStatus != AlternateContentStatus.InAlternateContentPendingAcceptableChoice)
			{
				this._xmlReader.Skip();
				return WorkItem.FromResult(false);
			}

			// Load the element attirbutes and value.
			bool isEmptyElement = this._xmlReader.IsEmptyElement;
			this.ReadAttributesAndValue(elementName, false);
			this.CurrentElementName = elementName;
			this.CurrentElementIndex = currentChildIndex;
			return Async.If(!isEmptyElement, delegate
				{
					// Load any child alternate content elements.
					return this.LoadChildElementsHelper(this._loadChildContextStack.Count, 0, AlternateContentStatus.NotInAlternateContent);
				})
				.Then(() => true);
		}

		#endregion //Private methods

		#endregion //Methods

		#region Properties

		/// <summary>
		/// Returns the UnknownElementCache for the current element being loaded. Should only be called between the element's start and end.
		/// </summary>
		public UnknownElementCache CurrentUnknownElementCache
		{
			get { return this._currentUnknownElementCache; }
		}

		/// <summary>
		/// Returns true if we're currently loading an element inside an alternate content choice.
		/// </summary>
		public bool IsInAlternateContentChoice
		{
			get { return this._alternateContentChoiceContexts.Count > 0; }
		}

		public string NamespaceUriRaw
		{
			get 
			{ 
				return _xmlReader.NamespaceURI; 
			}
		}

		#endregion Properties

		#region Nested types

		private class AlternateContentChoiceContext
		{
			public bool IsUnsupported;
		}

		private struct ElementContext
		{
			public readonly int OriginalContextStackCount;
			public readonly object OriginalContextStackCurrent;
			private HashSet<string> _ignorableNamespaces;

			public bool UseFastLoading;

			public ElementContext(XmlReadManager manager)
			{
				this.OriginalContextStackCount = manager._partManager.ContextStack.Count;
				this.OriginalContextStackCurrent = manager._partManager.ContextStack.Current;
				this.UseFastLoading = false;
				this._ignorableNamespaces = null;
			}

			public bool ContainsIgnorableNamespace(string namespaceUri)
			{
				return this._ignorableNamespaces != null && this._ignorableNamespaces.Contains(namespaceUri);
			}

			public HashSet<string> IgnorableNamespaces
			{
				get
				{
					if (this._ignorableNamespaces == null)
						this._ignorableNamespaces = new HashSet<string>();
						
					return this._ignorableNamespaces;
				}
			}
		}

		private enum AlternateContentStatus
		{
			/// <summary>
			/// Indicates that we're not in an alternate content section.
			/// </summary>
			NotInAlternateContent,

			/// <summary>
			/// Indicates that we're in an alternate content section and haven't found an acceptable choice yet.
			/// </summary>
			InAlternateContentPendingAcceptableChoice,

			/// <summary>
			/// Indicates that we're in an alternate content section and an acceptable choice has already been found.
			/// </summary>
			InAlternateContentChoiceAccepted,
		}

		private struct LoadChildContext
		{
			public int CurrentChildIndex;
			public AlternateContentStatus AlternateContentStatus;
			public QualifiedNameInfo ElementName;
			public ElementLoadCallbacks ElementLoadCallbacks;
			public bool ShouldReadPastEndElement;
			public bool ShouldIncrementChildIndex;
			public bool IsNormalElement;
			public bool IsEmptyElement;
		}

		private struct LoadFastContext {
			public int CurrentChildIndex;
			public QualifiedNameInfo ElementName;
			public ElementLoadCallbacks ElementLoadCallbacks;
		}
		#endregion Nested types
	}
}
