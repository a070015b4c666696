using System.Collections.Generic;

namespace Infragistics.Documents.OfficeOpenXml.Core {

	/// <summary>
	/// A DrawingML colour choice: the colour itself is given by the derived element, and the transforms apply to it in
	/// order.
	/// </summary>
	internal abstract class EG_ColorChoice {
		private readonly List<IEG_ColorTransform> _colorTransforms = new List<IEG_ColorTransform>();

		public IList<IEG_ColorTransform> ColorTransforms { get { return _colorTransforms; } }

		public abstract TResult Accept<TArg, TResult>( IEG_ColorChoiceVisitor<TArg, TResult> visitor, TArg argument );
	}
}
