namespace Infragistics.Documents.OfficeOpenXml.Core {

	/// <summary>
	/// The system colour names of a:sysClr, as the schema spells them.
	/// </summary>
	internal enum ST_SystemColorVal {
		scrollBar,
		background,
		activeCaption,
		inactiveCaption,
		menu,
		window,
		windowFrame,
		menuText,
		windowText,
		captionText,
		activeBorder,
		inactiveBorder,
		appWorkspace,
		highlight,
		highlightText,
		btnFace,
		btnShadow,
		grayText,
		btnText,
		inactiveCaptionText,
		btnHighlight,
		_3dDkShadow,
		_3dLight,
		infoText,
		infoBk,
		hotLight,
		gradientActiveCaption,
		gradientInactiveCaption,
		menuHighlight,
		menuBar,
	}
}
