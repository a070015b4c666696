namespace Infragistics.Documents.OfficeOpenXml.Core {
	/// <summary>
	/// Marker object that is returned from Hydrate when we should not try to hydrate and load the children and we can just move to the next peer element.
	/// </summary>
	internal class IgnoreChildrenMarker {
		public static readonly IgnoreChildrenMarker Instance = new IgnoreChildrenMarker();


		/// <summary>
		/// Private so Instance stays the only object and callers can compare by reference.
		/// </summary>
		private IgnoreChildrenMarker() { }
	}
}
