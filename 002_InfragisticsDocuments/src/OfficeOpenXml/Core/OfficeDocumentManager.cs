/*
 * Reads and writes an Office Open XML package by following part relationships and handing each
 * part to a registered part manager prototype, which is cloned for each part it serializes. Load
 * runs Initialize, then walks the package relationships depth first, loading each internal target
 * part at most once by path. A part manager's ordering rules decide whether each target is loaded
 * before or after the part itself. Save runs Initialize, then the derived SaveCore, then adds the
 * optional extensibility parts. The active part, a parent part stack and a stack of per-part
 * relationship counters are shared state that each load or save step sets and then restores, and
 * part data is kept by path for later lookup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Infragistics.Documents.Core;
using Infragistics.Documents.Core.Packaging;
using Infragistics.Documents.OfficeOpenXml.Core.NamespaceDefinitions;
using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;
using System.Linq;
namespace Infragistics.Documents.OfficeOpenXml.Core
{
	/// <summary>
	/// Derived managers supply the application, the conformance when none is given, the drawing
	/// namespace and SaveCore. They register part manager prototypes so parts can be matched by
	/// content type or by relationship type.
	/// </summary>
	internal abstract class OfficeDocumentManager
		: IDisposable
	{
		private const string HyperlinkRelationshipTypeValueTransitional = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/hyperlink";
		private const string HyperlinkRelationshipTypeValueStrict = "http://purl.oclc.org/ooxml/officeDocument/relationships/hyperlink";

		/// <summary>
		/// Prefix for generated relationship IDs, which GenerateRelationshipId turns into rId1,
		/// rId2 and so on.
		/// </summary>
		public const string RelationshipIdPrefix = "rId";

		/// <summary>
		/// Part whose relationships are being read or written. Null means the package root, so
		/// relationships go to or come from the package itself.
		/// </summary>
		private IPackagePart _activePart;
		/// <summary>
		/// Stays null until a conformance is given to the constructor or UpdateConformance, or
		/// until Initialize fills it from GetConformance. The Conformance property reads null as
		/// transitional.
		/// </summary>
		private ST_ConformanceClass? _conformance;
		private readonly bool _isLoading;
		/// <summary>
		/// Paths of parts already loaded. LoadPart adds each path here and skips any part whose
		/// path is already present, which stops relationship cycles from loading a part twice.
		/// </summary>
		private readonly HashSet<string> _loadedPartPaths = new HashSet<string>();
		/// <summary>
		/// Holds the chain of source parts above the part currently being loaded or saved. Every
		/// push has a matching pop in a finally block.
		/// </summary>
		private Stack<IPackagePart> _parentPartStack = new Stack<IPackagePart>();
		/// <summary>
		/// Data for each part, keyed by path string. Saved parts use the path given to CreatePart
		/// and loaded parts use the part URI string, so a lookup must use the same string form.
		/// </summary>
		private readonly Dictionary<string, object> _partDataByPath = new Dictionary<string, object>();
		/// <summary>
		/// Top counter numbers the relationships of the part currently being written. The
		/// constructor pushes a counter for the package root, and CreatePart pushes a new one for
		/// each new part, so every part numbers its own IDs from rId1.
		/// </summary>
		private readonly Stack<PartRelationshipCounter> _partRelationshipCounters = new Stack<PartRelationshipCounter>();
		/// <summary>
		/// Every namespace is stored under both its strict and its transitional URI, so either form
		/// finds the same definition.
		/// </summary>
		private readonly Dictionary<string, XmlNamespaceDefinitionBase> _registeredNamespacesByNamespceUri =
			new Dictionary<string, XmlNamespaceDefinitionBase>();
		private readonly Dictionary<string, PartManagerBase> _registeredPartManagerPrototypesByContentType =
			new Dictionary<string, PartManagerBase>();
		/// <summary>
		/// Keys are relationship types in the form for the conformance in effect when the prototype
		/// was registered.
		/// </summary>
		private readonly Dictionary<string, PartManagerBase> _registeredPartManagerPrototypesByRelationshipType =
			new Dictionary<string, PartManagerBase>();
		/// <summary>
		/// Last registered theme part manager prototype. LoadCore uses it to load a theme part that
		/// the relationship walk did not reach.
		/// </summary>
		private ThemePartManager _themePartManagerPrototype;
		private IPackage _zipPackage;
		private readonly Stream _zipPackageStream;

		internal RoundTripControlData Office2007Extensibility;
		internal RoundTripControlData Office2010Extensibility;

		/// <summary>
		/// When both a factory and a stream are given, the package is opened in Open mode for
		/// loading and in Create mode for saving. Otherwise the package stays null.
		/// </summary>
		protected OfficeDocumentManager(IPackageFactory packageFactory, Stream stream, bool isLoading, ST_ConformanceClass? conformance)
		{
			this._partRelationshipCounters.Push(new PartRelationshipCounter());

			this._conformance = conformance;

			this._isLoading = isLoading;
			this._zipPackageStream = stream;

			if (packageFactory != null && this._zipPackageStream != null)
			{
				this._zipPackage = packageFactory.Open(this._zipPackageStream, this._isLoading ? FileMode.Open : FileMode.Create);
			}
		}

		/// <summary>
		/// The finalizer passes false, but Dispose(bool) disposes the package on both paths.
		/// </summary>
		~OfficeDocumentManager()
		{
			this.Dispose(false);
		}

		public abstract OfficeApplication Application { get; }

		/// <summary>
		/// Null while working at the package root. During a save this is the part being written,
		/// and during a load it is the part being read.
		/// </summary>
		public IPackagePart ActivePart
		{
			get
			{
				return this._activePart;
			}
		}

		/// <summary>
		/// The relationship type is taken from the target manager in the form for the current
		/// conformance.
		/// </summary>
		public string CreateInternalRelationship(Uri targetUri, PartManagerBase targetPartManager)
		{
			return this.CreateInternalRelationship(targetUri, targetPartManager.GetRelationshipType(this.Conformance));
		}

		public string CreateInternalRelationship(Uri targetUri, string relationshipType)
		{
			return this.CreateRelationship(targetUri, relationshipType, RelationshipTargetMode.Internal);
		}

		public string CreateExternalRelationship(Uri targetUri, string relationshipType)
		{
			return this.CreateRelationship(targetUri, relationshipType, RelationshipTargetMode.External);
		}

		/// <summary>
		/// An address that Uri.TryCreate rejects is passed on as a raw string. The private
		/// CreateRelationship can then write it through IPackagePartEx when the active part
		/// supports that.
		/// </summary>
		public string CreateExternalRelationship(string targetAddress, string relationshipType)
		{
			Uri targetUri;
			if (Uri.TryCreate(targetAddress, UriKind.RelativeOrAbsolute, out targetUri))
			{
				return this.CreateExternalRelationship(targetUri, relationshipType);
			}

			return this.CreateRelationship(null, relationshipType, RelationshipTargetMode.External, targetAddress);
		}

		/// <summary>
		/// Creates a new package part of the specified kind;  returns the part's URI and relationship ID.
		/// If an existing part of the same kind was saved already, a suffix will be added to the URI to distinguish it from the existing part.
		/// </summary>
		/// <param name="partManagerPrototype">The <see cref="PartManagerBase"/> instance that will be used to serialize the part contents.</param>
		/// <param name="context">The context to pass to <see cref="PartManagerBase.Save(object)"/>.</param>
		/// <param name="preferredRelationshipId">The relationship ID to use for the created relationship, if available.</param>
		public WorkItem<Tuple<Uri, string>> CreatePart(PartManagerBase partManagerPrototype, object context = null, string preferredRelationshipId = null)
		{
			// For numbered managers the base name gets a numeric suffix. For example, a base name
			// of /a/image.png with /a/image1.jpg already present and extensions ignored becomes
			// /a/image2.png.
			string partPath = partManagerPrototype.GetPartName(this.Application);
			if (partManagerPrototype.IsNumbered)
			{
				partPath = this.GetNumberedPartName(partPath, ignoreExtensionWhenDeterminingUniqueness: !partManagerPrototype.NumberedPartsConsiderExtensionWhenDeterminingUniqueness);
			}

			return this.CreatePart(partManagerPrototype, partPath, context, preferredRelationshipId);
		}

		/// <summary>
		/// The relationship is created from the part that is active at the call, so the target URI
		/// is relative to that parent. The new part then becomes active while its manager writes
		/// it. The result is the part URI together with the relationship ID.
		/// </summary>
		private WorkItem<Tuple<Uri, string>> CreatePart(PartManagerBase partManagerPrototype, string partPath, object context = null, string preferredRelationshipId = null)
		{
			string relationshipId;
			Uri partName = new Uri(partPath, UriKind.RelativeOrAbsolute);
			// The preferred ID is used only if no relationship of the active part or package
			// already has it. Both branches go through the counter, so later generated IDs advance
			// past it.
			if (preferredRelationshipId != null && this.IsRelationshipIdAvailable(preferredRelationshipId))
			{
				relationshipId = preferredRelationshipId;
				this.CreateRelationship(partName, partManagerPrototype.GetRelationshipType(this.Conformance), RelationshipTargetMode.Internal, relationshipId, null);
			}
			else
			{
				relationshipId = this.CreateRelationship(partName, partManagerPrototype.GetRelationshipType(this.Conformance), RelationshipTargetMode.Internal);
			}

			// Captured before the asynchronous work so that the finally block restores the same
			// part, even if the save fails.
			IPackagePart lastActivePart = this._activePart;
			return Async.Try(() =>
				{
					//
					// Save the part contents using the part manager
					//

					// If there was no active part, don't try to push the active part onto the parent part stack, which is
					// used for determine relationships that have no ID.
					//
					if (lastActivePart != null)
					{
						this._parentPartStack.Push(lastActivePart);
					}

					IPackagePart part = this._zipPackage.CreatePart(partName, partManagerPrototype.ContentType);
					this._activePart = part;

					// A new counter means relationships that the manager creates from inside this
					// part are numbered from rId1 within the part.
					this._partRelationshipCounters.Push(new PartRelationshipCounter());

					return Async.Using(part.GetStream(FileMode.Create, FileAccess.Write), (stream) =>
						{
							// Each part gets its own clone bound to this manager and the write
							// stream, so the shared prototype is never used to write directly.
							PartManagerBase partManager = partManagerPrototype.CloneForSerialization(this, stream);
							return partManager.Save(context);
						})
						.Then(() =>
						{
							this._partRelationshipCounters.Pop();

							// Dictionary.Add throws if data was already recorded under this exact
							// path string.
							this._partDataByPath.Add(partPath, context);
						});
				},
				@finally: () =>
				{
					// If there was no active part, don't try to pop the parent part stack, since we didn't push there
					// in Try above.
					//
					if (lastActivePart != null)
					{
						this._parentPartStack.Pop();
					}

					this._activePart = lastActivePart;
				})
				.Then(() => Tuple.Create(partName, relationshipId));
		}

		/// <summary>
		/// Returns null, not a work item, when the path is null or no prototype is registered as
		/// the default for the content type. Callers must check for null.
		/// </summary>
		public WorkItem<Tuple<Uri, string>> CreatePart(string contentType, string partPath, object context = null, string preferredRelationshipId = null)
		{
			if (partPath == null)
			{
				return null;
			}

			PartManagerBase partManagerPrototype = this.GetPartManagerPrototypeForContentType(contentType);
			if (partManagerPrototype == null)
			{
				return null;
			}

			return this.CreatePart(partManagerPrototype, partPath, context, preferredRelationshipId);
		}

		/// <summary>
		/// Returns null when the manager was built without a stream.
		/// </summary>
		public string GetLocalPath()
		{
			if (this._zipPackageStream == null)
			{
				return null;
			}

			return Utilities.GetFileName(this._zipPackageStream);
		}

		/// <summary>
		/// Returns null for an unregistered URI. Either the strict or the transitional URI of a
		/// registered definition matches.
		/// </summary>
		public XmlNamespaceDefinitionBase GetNamespaceDefinition(string namespaceUri)
		{
			XmlNamespaceDefinitionBase result;
			this._registeredNamespacesByNamespceUri.TryGetValue(namespaceUri, out result);
			return result;
		}

		public IPackagePart GetPart(Uri absolutePartPath)
		{
			return this.ZipPackage.GetPart(absolutePartPath);
		}

		/// <summary>
		/// Looks up the data by the part's URI string, so it finds data only for parts loaded or
		/// saved under that same string.
		/// </summary>
		public object GetPartData(IPackagePart part)
		{
			return this.GetPartData(part.Uri.ToString());
		}

		public object GetPartData(IPackageRelationship relationship)
		{
			string path = PackageUtilities.GetTargetPartPath(relationship).OriginalString;
			return this.GetPartData(path);
		}

		/// <summary>
		/// Scans every recorded part and returns the first path whose data is equal under
		/// object.Equals. A null argument matches a part saved with a null context, and data that
		/// is not found gives null.
		/// </summary>
		public Uri GetPartUri(object data)
		{
			foreach (var kvp in this._partDataByPath)
			{
				if (object.Equals(kvp.Value, data))
					return new Uri(kvp.Key, UriKind.RelativeOrAbsolute);
			}

			return null;
		}

		/// <summary>
		/// External targets return the raw target string when the relationship reports an invalid
		/// target, and otherwise return the target URI. Internal targets return the data recorded
		/// for the target part, which is null if that part has no recorded data.
		/// </summary>
		public object GetRelationshipDataFromActivePart(string relationshipId)
		{
			var relationship = this.GetRelationshipFromActivePart(relationshipId);
			if (relationship == null)
				return null;

			if (relationship.TargetMode == RelationshipTargetMode.External)
			{
				var invalidRelationship = relationship as IInvalidPackageRelationshipTarget;
				if (invalidRelationship != null)
					return invalidRelationship.TargetString;

				return relationship.TargetUri;
			}
            return this.GetPartData(relationship);
		}

		/// <summary>
		/// With no active part, the ID is looked up among the package-level relationships.
		/// </summary>
		public IPackageRelationship GetRelationshipFromActivePart(string relationshipId)
		{
			if (this._activePart == null)
				return this._zipPackage.GetRelationship(relationshipId);

			return this._activePart.GetRelationship(relationshipId);
		}

		/// <summary>
		/// Uses reference equality against the data of each relationship target, unlike GetPartUri,
		/// which uses object.Equals.
		/// </summary>
		public IPackageRelationship GetRelationshipFromActivePart(object contextDataForPart)
		{
			foreach (var rel in this.GetActiveRelationships())
			{
				if (this.GetPartData(rel) == contextDataForPart)
					return rel;
			}

			return null;
		}

		/// <summary>
		/// Converts a relationship type from either conformance into the form for
		/// targetConformance, using the registered prototypes. For example, a strict type of a
		/// registered manager asked for transitional returns that manager's transitional type. An
		/// unknown type gives null.
		/// </summary>
		internal string GetTargetRelationshipType(ST_ConformanceClass targetConformance, string relationId)
		{
			ST_ConformanceClass currentConf = targetConformance;
			ST_ConformanceClass otherConf = currentConf == ST_ConformanceClass.strict ? ST_ConformanceClass.transitional : ST_ConformanceClass.strict;

			foreach (var kvp in this._registeredPartManagerPrototypesByRelationshipType)
			{
				string otherRelType = kvp.Value.GetRelationshipType(otherConf);
				string currRelType = kvp.Value.GetRelationshipType(currentConf);
				if (otherRelType == relationId || relationId == currRelType)
					return currRelType;
			}

			return null;
		}

		/// <summary>
		/// Load and Save both call this each time. Registration uses the dictionary indexer, so
		/// running it again replaces entries instead of throwing. An explicitly set conformance is
		/// kept, and GetConformance is asked only when none was set.
		/// </summary>
		public virtual void Initialize()
		{
			this.RegisterNamespace(XmlNamespace.Instance);
			this.RegisterNamespace(VmlNamespace.Instance);
			this.RegisterNamespace(CoreProperties.Instance);
			this.RegisterNamespace(DcDcmiType.Instance);
			this.RegisterNamespace(DcElements.Instance);
			this.RegisterNamespace(DcTerms.Instance);
			this.RegisterNamespace(Drawing2010Main.Instance);
			this.RegisterNamespace(Drawing2010Slicer.Instance);
			this.RegisterNamespace(DrawingMLChart.Instance);
			this.RegisterNamespace(DrawingMLMain.Instance);
			this.RegisterNamespace(EmptyNamespace.Instance);
			this.RegisterNamespace(MarkupCompatibility2006.Instance);
			this.RegisterNamespace(OfficeDocumentDocPropsVTypes.Instance);
			this.RegisterNamespace(OfficeDocumentExtendedProperties.Instance);
			this.RegisterNamespace(OfficeDocumentRelationships.Instance);
			this.RegisterNamespace(NamespaceDefinitions.OfficeNamespace.Instance);
			this.RegisterNamespace(XmlSchemaInstance.Instance);
			this.RegisterNamespace(IGOfficeExtensions.Instance);

			DrawingNamespaceDefinitionBase drawingProperties = this.DrawingPropertiesNamespace;
			if (drawingProperties != null)
			{
				this.RegisterNamespace(drawingProperties);
			}

			if (!this._conformance.HasValue)
			{
				this._conformance = this.GetConformance();
			}
		}

		public bool IsNamespaceRecognized(string namespaceUri)
		{
			return this._registeredNamespacesByNamespceUri.ContainsKey(namespaceUri);
		}

		public WorkItem Load()
		{
			this.Initialize();

			return this.LoadCore();
		}

		public virtual void OnUnsupportedContentDetected()
		{
        }

		/// <summary>
		/// Maps a registered namespace URI in either form to its strict form. An unknown URI is
		/// returned unchanged.
		/// </summary>
		public string ResolveStrictNamespaceUri(string namespaceUri)
		{
			XmlNamespaceDefinitionBase ns = this.GetNamespaceDefinition(namespaceUri);
            if (ns != null)
			{
				namespaceUri = ns.GetNamespaceUri(ST_ConformanceClass.strict);
			}

			return namespaceUri;
		}

		/// <summary>
		/// The extensibility parts are created only after SaveCore finishes, and each one only when
		/// its round-trip data is set.
		/// </summary>
		public WorkItem Save()
		{
			this.Initialize();

			return this.SaveCore()
				.Then(() =>
				{
					return Async.If(this.Office2007Extensibility != null, () => this.CreatePart(Office2007ExtensibilityPartManager.Instance));
				})
				.Then(() =>
				{
					return Async.If(this.Office2010Extensibility != null, () => this.CreatePart(Office2010ExtensibilityPartManager.Instance));
				});
		}

		/// <summary>
		/// Changes only the stored value. Relationship-type keys registered earlier keep the form
		/// they were registered under.
		/// </summary>
		public void UpdateConformance(ST_ConformanceClass conformance)
		{
			this._conformance = conformance;
		}

		protected abstract ST_ConformanceClass GetConformance();

		protected abstract WorkItem SaveCore();

		/// <summary>
		/// Disposes the package and clears the field, so a later call finds null and does nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (this._zipPackage != null)
			{
				this._zipPackage.Dispose();
				this._zipPackage = null;
			}
		}

		/// <summary>
		/// Walks the package-level relationships with no source manager, so no relationship is
		/// deferred. Afterward, if a theme manager is registered and no theme part was marked as
		/// loaded, it tries the first numbered theme path directly.
		/// </summary>
		protected virtual WorkItem LoadCore()
		{
			return this.LoadPartRelationships(null, null, this._zipPackage.GetRelationships(), false)
				.Then((t) =>
				{
					// Calling GetResult makes any failure from the relationship walk surface here,
					// before the theme step runs.
					t.GetResult();

					return Async.If(this._themePartManagerPrototype != null && !this.IsThemePartLoaded, () =>
                           {
                               // With ignoreOtherParts set, the first candidate is always
                               // returned. For example, a base name of /a/theme.xml gives
                               // /a/theme1.xml.
                               string themePartPath = GetNumberedPartName(this._themePartManagerPrototype.GetPartName(this.Application), ignoreExtensionWhenDeterminingUniqueness: false, ignoreOtherParts: true);
							System.Uri themePartUri = null;
							// The theme part is loaded only if the walk did not already load it
							// and the package really contains it.
							return Async.If(!this._loadedPartPaths.Contains(themePartPath) &&
									Uri.TryCreate(themePartPath, UriKind.Relative, out themePartUri) &&
									this._zipPackage.PartExists(themePartUri),
								() =>
								{
									IPackagePart part = this._zipPackage.GetPart(themePartUri);
									return this.LoadPart(part);
								});
						});
				});
		}

		protected virtual void OnUnknownPartLoaded(IPackagePart part)
		{
			this.OnUnsupportedContentDetected();
        }

		/// <summary>
		/// Registers the definition under both conformance URIs so that documents in either form
		/// resolve to it.
		/// </summary>
		protected void RegisterNamespace(XmlNamespaceDefinitionBase namespaceDefinition)
		{
			this._registeredNamespacesByNamespceUri[namespaceDefinition.GetNamespaceUri(ST_ConformanceClass.strict)] = namespaceDefinition;
			this._registeredNamespacesByNamespceUri[namespaceDefinition.GetNamespaceUri(ST_ConformanceClass.transitional)] = namespaceDefinition;
		}

		/// <summary>
		/// Only default registrations are found by content type. Every registration is found by
		/// relationship type, with the key formed from the current Conformance, and a later
		/// registration with the same key replaces the earlier one.
		/// </summary>
		protected void RegisterPartManagerPrototype(PartManagerBase partManagerPrototype, bool isDefaultPartManagerForContentType = true)
		{
			if (isDefaultPartManagerForContentType)
			{
				this._registeredPartManagerPrototypesByContentType[partManagerPrototype.ContentType] = partManagerPrototype;
			}

			this._registeredPartManagerPrototypesByRelationshipType[partManagerPrototype.GetRelationshipType(this.Conformance)] = partManagerPrototype;

			var themePartManagerPrototype = partManagerPrototype as ThemePartManager;
			if (themePartManagerPrototype != null)
			{
				this._themePartManagerPrototype = themePartManagerPrototype;
			}
		}

		/// <summary>
		/// Generates the next ID from the top counter. For example, a count of 2 gives rId3.
		/// </summary>
		private string CreateRelationship(Uri targetPartName, string relationshipType,
			RelationshipTargetMode targetMode, string externalTargetPart = null)
		{
			PartRelationshipCounter partRelationshipCounter = this._partRelationshipCounters.Peek();

			string relationshipId = GenerateRelationshipId(partRelationshipCounter.RelationshipCount);
			this.CreateRelationship(targetPartName, relationshipType, targetMode, relationshipId, externalTargetPart);

			return relationshipId;
		}

		private void CreateRelationship(Uri targetPartName, string relationshipType,
			RelationshipTargetMode targetMode, string relationshipId, string externalTargetPart)
		{
			// The counter advances even when the caller supplied the ID, so that later generated
			// IDs stay ahead of it.
			this._partRelationshipCounters.Peek().IncrementRelationshipCount();

			Uri targetUri;
			// Internal targets are stored relative to the source part, or relative to the root "/"
			// when the relationship belongs to the package.
			if (targetMode == RelationshipTargetMode.Internal)
			{
				if (this._activePart == null)
				{
					Uri rootUri = new Uri('/'.ToString(), UriKind.RelativeOrAbsolute);
					targetUri = PackageUtilities.GetRelativePath(rootUri, targetPartName);
				}
				else
				{
					targetUri = PackageUtilities.GetRelativePath(this._activePart.Uri, targetPartName);
				}
			}
			else
			{
				// Special case for external relationships to a URI that's not convertible to a Uri (e.g. simple file names).
				//
				if (targetPartName == null && externalTargetPart != null)
				{
					var extensiblePart = this._activePart as IPackagePartEx;
					if (extensiblePart != null)
					{
						extensiblePart.CreateExternalRelationship(externalTargetPart, relationshipType, relationshipId);
						return;
					}
				}

				targetUri = targetPartName;
            }

			if (this._activePart == null)
			{
				this._zipPackage.CreateRelationship(targetUri, targetMode, relationshipType, relationshipId);
			}
			else
			{
				this._activePart.CreateRelationship(targetUri, targetMode, relationshipType, relationshipId);
			}
		}

		/// <summary>
		/// Generates a relationship ID to use for the part being read or written.
		/// </summary>
		/// <remarks>
		/// <para>Relationship IDs I'm seeing for Office 2007 docs is of the form rIdN, where N starts 
		/// from 1. Within a Chart, we get IDs like rId1, rId2, rId3.</para>
		/// </remarks>
		internal static string GenerateRelationshipId(int currentRelationshipCount)
		{
			// Generate an id
			//
			return OfficeDocumentManager.RelationshipIdPrefix + (currentRelationshipCount + 1).ToString();
		}

		private IEnumerable<IPackageRelationship> GetActiveRelationships()
		{
			if (this._activePart != null)
			{
				return this._activePart.GetRelationships();
			}
			else
			{
				return this._zipPackage.GetRelationships();
			}
		}

		/// <summary>
		/// Any conformance other than strict returns the transitional hyperlink type.
		/// </summary>
		internal string GetHyperlinkRelationshipType()
		{
			switch (this.Conformance)
			{
				default:
				case ST_ConformanceClass.transitional: return HyperlinkRelationshipTypeValueTransitional;
				case ST_ConformanceClass.strict: return HyperlinkRelationshipTypeValueStrict;
			}
		}

		/// <summary>
		/// Tries suffixes 1, 2, 3 and so on until a name is free. With extensions ignored, the
		/// candidate without its extension is compared to existing part names stripped of theirs,
		/// ignoring case. Otherwise the full candidate is checked with PartExists.
		/// </summary>
		private string GetNumberedPartName(string basePartName, bool ignoreExtensionWhenDeterminingUniqueness = false, bool ignoreOtherParts = false)
		{
			//
			// Determine which existing part names are being used.
			//
			HashSet<string> existingPartNames = new HashSet<string>(StringUtilities.StringComparerInvariantCultureIgnoreCase);
			// The set is filled only when extensions are ignored, because the other branch asks
			// the package directly.
			if (!ignoreOtherParts)
			{
				if (ignoreExtensionWhenDeterminingUniqueness)
				{
					foreach (var part in this._zipPackage.GetParts())
					{
						string existingPartPath = part.Uri.ToString();
						string extension = System.IO.Path.GetExtension(existingPartPath);

						// For example, /a/image1.jpg is stored as /a/image1, so a later
						// /a/image1.png would count as taken.
						string nameWithoutExtension = existingPartPath.Substring(0, existingPartPath.Length - extension.Length);
						existingPartNames.Add(nameWithoutExtension);
                    }
				}
			}

			string baseExtension = System.IO.Path.GetExtension(basePartName);
			string basePartNameWithoutExtension = basePartName.Substring(0, basePartName.Length - baseExtension.Length);

			int suffixNumber = 1;
			while (true)
			{
				if (ignoreExtensionWhenDeterminingUniqueness)
				{
					string testPartPath = basePartNameWithoutExtension + suffixNumber;
					if (ignoreOtherParts || !existingPartNames.Contains(testPartPath))
					{
						return testPartPath + baseExtension;
					}
				}
				else
				{
					string testPartPath = basePartNameWithoutExtension + suffixNumber + baseExtension;
					if (ignoreOtherParts || !this._zipPackage.PartExists(new Uri(testPartPath, UriKind.RelativeOrAbsolute)))
					{
						return testPartPath;
					}
				}

				++suffixNumber;
			}
		}

		private object GetPartData(string absolutePartPath)
		{
			object data;
			this._partDataByPath.TryGetValue(absolutePartPath, out data);

			return data;
		}

		private PartManagerBase GetPartManagerPrototypeForContentType(string partContentType)
		{
			PartManagerBase result;
			this._registeredPartManagerPrototypesByContentType.TryGetValue(partContentType, out result);

			return result;
		}

		private PartManagerBase GetPartManagerPrototypeForRelationshipType(string partRelationshipType)
		{
			PartManagerBase result;
			this._registeredPartManagerPrototypesByRelationshipType.TryGetValue(partRelationshipType, out result);

			return result;
		}

		/// <summary>
		/// Checks against the relationships of the active part, or of the package when no part is
		/// active.
		/// </summary>
		private bool IsRelationshipIdAvailable(string relationshipId)
		{
			foreach (var relationship in this.GetActiveRelationships())
			{
				if (relationship.Id == relationshipId)
						return false;
			}

			return true;
		}

		/// <summary>
		/// The part's relationships are read before the duplicate check, but they are used only the
		/// first time the path is seen. A part already loaded returns null at once.
		/// </summary>
		private WorkItem LoadPart(IPackagePart part, PartManagerBase partManagerPrototype = null)
		{
			// Get the part manager for the part's content type (using the MS terminology, where a part's
			// ContentType value is equivalent to a FileType).
			//
			if (partManagerPrototype == null)
				partManagerPrototype = this.GetPartManagerPrototypeForContentType(part.ContentType);

			IEnumerable<IPackageRelationship> relationships = part.GetRelationships();

			string partName = part.Uri.ToString();
			// Adding before loading means a relationship cycle that leads back to this part stops
			// here.
			if (!this._loadedPartPaths.Add(partName))
			{
				return null;
			}

			object partData = null;
			PartManagerBase partManager = null;

			//
			// Load the relationships of the specified part.
			//
			return this.LoadPartRelationships(part, partManagerPrototype, relationships, hasSourcePartBeenLoaded: false)
				.Then((t) =>
					{
						// True when the first pass held back targets that must wait until this
						// part has been loaded.
						bool wereRelationshipsSkipped = t.GetResult();

						//
						// Load the part using the part manager
						//
						return Async.If(partManagerPrototype != null,
								() =>
								{
									// NOTE: We're setting the active part here because the source part of this actual part is deeper in the
									// parent part hierarchy. This could affect the resolution of SourcedFromId values.
									//
									IPackagePart lastActivePart = this._activePart;

									return Async.Try(
										() =>
										{
											this._activePart = part;

											return Async.Using(part.GetStream(FileMode.Open, FileAccess.Read),
												(partStream) =>
												{
													partManager = partManagerPrototype.CloneForSerialization(this, partStream);
													return partManager.Load()
														.Then((t2) => partData = t2.GetResult());
												});
										},
									@finally: () =>
										{
											// NOTE: We're setting the active part here because this terminates reading of the part we loaded above.
											//
											this._activePart = lastActivePart;
										});
								},
								() =>
								{
									// A part with no matching prototype is not read. It is
									// reported through OnUnknownPartLoaded, which by default calls
									// OnUnsupportedContentDetected.
									this.OnUnknownPartLoaded(part);
									return null;
								})
							.Then(() =>
								{
									// Only non-null results are recorded. The indexer is used, so
									// a result replaces any data already recorded for this path.
									if (partData != null)
									{
										this._partDataByPath[partName] = partData;

                                    }

									// The second pass loads the targets held back earlier, now
									// that this part's data is recorded.
									return Async.If(wereRelationshipsSkipped, () => this.LoadPartRelationships(part, partManagerPrototype, relationships, hasSourcePartBeenLoaded: true));
								},
								finallyDo: () =>
								{
									// Runs after both passes, and only when a manager clone was
									// created, so the manager sees its part and all related parts
									// loaded.
									if (partManager != null)
										partManager.OnPartAndRelationshipsLoaded();
								});
					});
		}

		/// <summary>
		/// Runs twice for a source part that has a manager. On the pass with
		/// hasSourcePartBeenLoaded false, it loads targets for which ShouldBeLoadedBeforeTarget
		/// returns false and defers the rest. On the pass with it true, it loads the deferred ones.
		/// The result tells whether anything was deferred.
		/// </summary>
		private WorkItem<bool> LoadPartRelationships(IPackagePart sourcePart, PartManagerBase sourcePartManagerPrototype, IEnumerable<IPackageRelationship> relationships, bool hasSourcePartBeenLoaded)
		{
			bool wereRelationshipsSkipped = false;
			return Async.Try(() =>
				{
					if (sourcePart != null)
						this._parentPartStack.Push(sourcePart);

					// NOTE: We need to sort relationships so that things like embedded files (e.g. *.xls streams) are loaded before their counterparts (e.g. theme.xml files).
					//
					this.SortRelationshipsByPriority(sourcePartManagerPrototype, ref relationships);

					return Async.ForEach(relationships,
						(relationship) =>
						{
							// Hyperlink relationships never lead to loaded parts.
							if (relationship.RelationshipType == this.GetHyperlinkRelationshipType())
							{
								return null;
							}

							switch (relationship.TargetMode)
							{
								case RelationshipTargetMode.Internal:
									if (sourcePartManagerPrototype != null)
									{
										PartManagerBase relationshipPartManagerPrototype = this.GetPartManagerPrototypeForRelationshipType(relationship.RelationshipType);
										bool shouldTargetBeLoadedBeforeSource = relationshipPartManagerPrototype != null && sourcePartManagerPrototype.ShouldBeLoadedBeforeTarget(relationshipPartManagerPrototype);
										// Skips a target whose ordering does not match this pass.
										// Without a source manager nothing is skipped, so every
										// target loads in a single pass.
										if (hasSourcePartBeenLoaded != shouldTargetBeLoadedBeforeSource)
										{
											wereRelationshipsSkipped = true;
											return null;
										}
									}

									Uri targetPartUri = PackageUtilities.GetTargetPartPath(relationship);
									IPackagePart targetPart = this._zipPackage.GetPart(targetPartUri);

									PartManagerBase targetPartManagerPrototype = null;
									if (sourcePartManagerPrototype != null)
									{
										// The source manager gets the first say in choosing the
										// manager for the target.
										targetPartManagerPrototype = sourcePartManagerPrototype.GetPreferredPartManager(targetPart, relationship);
									}

									// A part with the generic "application/xml" content type is
									// matched by relationship type instead. It is wrapped so that
									// it reports the matched manager's content type.
									if (targetPartManagerPrototype == null && targetPart != null && targetPart.ContentType == "application/xml")
									{
										PartManagerBase relationshipPartManagerPrototype = this.GetPartManagerPrototypeForRelationshipType(relationship.RelationshipType);
										if (relationshipPartManagerPrototype != null && relationshipPartManagerPrototype.ContentType != targetPart.ContentType)
										{
											targetPart = new OverrideContentTypePart(targetPart, relationshipPartManagerPrototype.ContentType);
										}

										targetPartManagerPrototype = relationshipPartManagerPrototype;
									}

									// A relationship may lead to a part the package does not hold.
									if (targetPart == null)
										return null;

									return this.LoadPart(targetPart, targetPartManagerPrototype);
								// External targets are not loaded.
								case RelationshipTargetMode.External:
								default:
									return null;
							}
						});
				},
				() =>
				{
					if (sourcePart != null)
						this._parentPartStack.Pop();
				})
				.Then(() => wereRelationshipsSkipped);
		}

		/// <summary>
		/// Moves relationships whose type has a priority ahead of those without one, in ascending
		/// order. For example, with priorities A=0 and B=1, the list [C, B, A] becomes [A, B, C].
		/// Nothing changes when there is no manager or no priority table.
		/// </summary>
		private void SortRelationshipsByPriority(PartManagerBase partManagerPrototype, ref IEnumerable<IPackageRelationship> relationships)
		{
			if (partManagerPrototype == null)
				return;

			Dictionary<PartManagerBase, int> partManagerPriorities = partManagerPrototype.CreateTargetLoadPriorityDictionary();
			if (partManagerPriorities == null)
				return;

			Dictionary<string, int> relationshipPriorities = new Dictionary<string, int>();
			foreach (var kvp in partManagerPriorities)
			{
				// Dictionary.Add throws if two prioritized managers share a relationship type for
				// this conformance.
				relationshipPriorities.Add(kvp.Key.GetRelationshipType(this.Conformance), kvp.Value);
			}

			List<IPackageRelationship> sortedRelationships = new List<IPackageRelationship>(relationships);
			// List.Sort is not stable, so relationships of equal rank may change their relative
			// order.
			sortedRelationships.Sort((p1, p2) =>
				{
					int priority1;
					bool foundPriority1 = relationshipPriorities.TryGetValue(p1.RelationshipType, out priority1);

					int priority2;
					bool foundPriority2 = relationshipPriorities.TryGetValue(p2.RelationshipType, out priority2);

					if (!foundPriority1 && !foundPriority2)
						return 0;
					else if (foundPriority1 && !foundPriority2)
						return -1;
					else if (!foundPriority1 && foundPriority2)
						return 1;

					return priority1.CompareTo(priority2);
				});

			relationships = sortedRelationships;
		}

		public ST_ConformanceClass Conformance
		{
			// Reads as transitional until a conformance has been set.
			get { return this._conformance ?? ST_ConformanceClass.transitional; }
		}

		public bool IsLoading
		{
			get { return this._isLoading; }
		}

		/// <summary>
		/// Derived code sets this. LoadCore reads it to decide whether to look for a theme part
		/// directly.
		/// </summary>
		public bool IsThemePartLoaded { get; set; }

		/// <summary>
		/// This is the live stack, not a copy, so callers can see the chain of source parts during
		/// loading and saving.
		/// </summary>
		public Stack<IPackagePart> ParentPartStack
		{
			get { return this._parentPartStack; }
		}

		public abstract DrawingNamespaceDefinitionBase DrawingPropertiesNamespace { get; }

		protected IPackage ZipPackage
		{
			get { return this._zipPackage; }
		}

		/// <summary>
		/// Suppresses finalization before disposing, so the finalizer does not run for an instance
		/// that was already disposed.
		/// </summary>
		void IDisposable.Dispose()
		{
			GC.SuppressFinalize(this);
			this.Dispose(true);
		}

		/// <summary>
		/// Counts relationships created on one part. The count starts at zero and is used to form
		/// the next rIdN.
		/// </summary>
		private class PartRelationshipCounter
		{
			private int _relationshipCount;

			internal PartRelationshipCounter()
			{
			}

			internal void IncrementRelationshipCount()
			{
				this._relationshipCount++;
			}

			internal int RelationshipCount
			{
				get { return this._relationshipCount; }
			}
		}
	}
}
