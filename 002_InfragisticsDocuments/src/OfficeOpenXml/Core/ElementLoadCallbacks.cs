using Infragistics.Documents.OfficeOpenXml.Core.PartManagers;

namespace Infragistics.Documents.OfficeOpenXml.Core {
	/// <summary>
	/// Encapsulates callbacks for when elements being deserialized have been loaded and when their children have been loaded in case they have children that need to be
	/// bound to the parent.
	/// </summary>
	internal struct ElementLoadCallbacks {
		public readonly System.Action<XmlPartManagerBase> OnElementLoaded;

		public readonly System.Action<XmlPartManagerBase> OnChildrenLoaded;


		/// <summary>
		/// Either callback may be null when that stage needs no handling.
		/// </summary>
		public ElementLoadCallbacks( System.Action<XmlPartManagerBase> onElementLoaded, System.Action<XmlPartManagerBase> onChildrenLoaded ) {
			this.OnElementLoaded = onElementLoaded;
			this.OnChildrenLoaded = onChildrenLoaded;
		}


		/// <summary>
		/// A default struct is empty too, since both fields start as null.
		/// </summary>
		public bool IsEmpty {
			get {
				return OnElementLoaded == null && OnChildrenLoaded == null;
			}
		}
	}
}
