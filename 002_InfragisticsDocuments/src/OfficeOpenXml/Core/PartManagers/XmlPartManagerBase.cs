using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Infragistics.Documents.Core;

namespace Infragistics.Documents.OfficeOpenXml.Core.PartManagers
{
	/// <summary>
	/// A part manager for XML parts: loads the part by calling the callbacks registered for the elements it holds, and saves
	/// it through an <see cref="XmlWriteManager"/>.
	/// </summary>
	internal abstract partial class XmlPartManagerBase : PartManagerBase
	{
		#region Member variables

		private ContextStack _contextStack = new ContextStack();
		private Dictionary<string, ElementLoadCallbacks> _elementLoadCallbacks = new Dictionary<string, ElementLoadCallbacks>();
		private XmlReadManager _xmlReadManager;
		private XmlWriteManager _xmlWriteManager;

		#endregion //Member variables

		#region Methods

		#region GetElementLoadCallbacks

		/// <summary>
		/// Returns the callbacks registered for the element with the strict name; empty callbacks if there are none.
		/// </summary>
		public ElementLoadCallbacks GetElementLoadCallbacks(string strictElementName)
		{
			ElementLoadCallbacks callbacks;
			this._elementLoadCallbacks.TryGetValue(strictElementName, out callbacks);
			return callbacks;
		}

		#endregion //GetElementLoadCallbacks

		#region GetUnknownElementAction

		/// <summary>
		/// Returns what to do with an element which has no callbacks.
		/// </summary>
		public virtual UnknownElementAction GetUnknownElementAction(string strictElementName)
		{
			return UnknownElementAction.Ignore;
		}

		#endregion //GetUnknownElementAction

		#region InitializeForSerialization

		protected override void InitializeForSerialization()
		{
			base.InitializeForSerialization();
			this._contextStack = new ContextStack();
			this._xmlReadManager = null;
			this._xmlWriteManager = null;
		}

		#endregion //InitializeForSerialization

		#region LoadCore

		protected override WorkItem<object> LoadCore()
		{
			return this.LoadXmlPart().Then<object>(() => this.LoadedData);
		}

		#endregion //LoadCore

		#region LoadXmlPart

		/// <summary>
		/// Reads the part's XML, calling the registered callbacks of its elements.
		/// </summary>
		public WorkItem LoadXmlPart()
		{
			var settings = new XmlReaderSettings();
			settings.CloseInput = false;
			settings.DtdProcessing = DtdProcessing.Prohibit;

			return Async.Using(XmlReader.Create(this.PartStream, settings), reader =>
			{
				this._xmlReadManager = new XmlReadManager(this, reader);
				reader.Read();
				return this._xmlReadManager.LoadChildElements();
			});
		}

		#endregion //LoadXmlPart

		#region OnUnknown...

		/// <summary>
		/// Called with the outer XML of an unknown element whose action is <see cref="UnknownElementAction.CacheXml"/>.
		/// </summary>
		public virtual void OnUnknownXmlLoaded(string xml)
		{
		}

		/// <summary>
		/// Called with an unknown element whose action is <see cref="UnknownElementAction.CacheStructure"/>, once it has been read whole.
		/// </summary>
		public virtual void OnUnknownStructureLoaded(UnknownStructure unknownStructure)
		{
		}

		/// <summary>
		/// Called after each element inside a cached structure has been read with its children.
		/// </summary>
		public virtual void OnUnknownStructureElementAndChildrenLoaded(UnknownElementCache elementCache)
		{
		}

		#endregion //OnUnknown...

		#region Register...Callback

		protected internal void RegisterOnElementLoadedCallback(string strictElementName, Action<XmlPartManagerBase> callback)
		{
			var callbacks = this.GetElementLoadCallbacks(strictElementName);
			this._elementLoadCallbacks[strictElementName] = new ElementLoadCallbacks(callback, callbacks.OnChildrenLoaded);
		}

		protected internal void RegisterOnChildrenLoadedCallback(string strictElementName, Action<XmlPartManagerBase> callback)
		{
			var callbacks = this.GetElementLoadCallbacks(strictElementName);
			this._elementLoadCallbacks[strictElementName] = new ElementLoadCallbacks(callbacks.OnElementLoaded, callback);
		}

		#endregion //Register...Callback

		#region Save

		/// <summary>
		/// Writes the part's XML document: <see cref="PartManagerBase.SaveCore"/> writes its root element through <see cref="XmlWriteManager"/>.
		/// </summary>
		public override WorkItem Save(object context)
		{
			var settings = new XmlWriterSettings();
			settings.CloseOutput = false;
			settings.Encoding = new UTF8Encoding(false);

			return Async.Using(XmlWriter.Create(this.PartStream, settings), writer =>
			{
				writer.WriteStartDocument(true);
				this._xmlWriteManager = new XmlWriteManager(this, writer);
				return base.Save(context).Then(() => writer.WriteEndDocument());
			});
		}

		#endregion //Save

		#region ShouldLoadAlternateContentChoice

		/// <summary>
		/// Returns true if a markup compatibility choice which requires the namespace can be loaded.
		/// </summary>
		public virtual bool ShouldLoadAlternateContentChoice(string requiredNamespace)
		{
			return requiredNamespace != null && this.DocumentManager.IsNamespaceRecognized(requiredNamespace);
		}

		#endregion //ShouldLoadAlternateContentChoice

		#region ShouldLoadChildren

		/// <summary>
		/// Returns false to skip the children of the element.
		/// </summary>
		public virtual bool ShouldLoadChildren(string strictElementName)
		{
			return true;
		}

		#endregion //ShouldLoadChildren

		#region TryOverwriteRoundTripData

		/// <summary>
		/// Called before each element of a kept structure is written, so the part manager can change it first.
		/// </summary>
		public virtual OverwriteRoundTripDataResult TryOverwriteRoundTripData(UnknownElementCache elementData, Stack<UnknownElementCache> ancestorStack)
		{
			return OverwriteRoundTripDataResult.NotOverwritten;
		}

		#endregion //TryOverwriteRoundTripData

		#endregion //Methods

		#region Properties

		/// <summary>
		/// Objects the callbacks are working on; items pushed while an element loads are popped when the element ends.
		/// </summary>
		public ContextStack ContextStack
		{
			get { return this._contextStack; }
		}

		public XmlReadManager XmlReadManager
		{
			get { return this._xmlReadManager; }
		}

		public XmlWriteManager XmlWriteManager
		{
			get { return this._xmlWriteManager; }
		}

		#endregion //Properties
	}
}
