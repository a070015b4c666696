namespace Infragistics.Documents.Excel
{
	/// <summary>
	/// How a worksheet is scaled when printed.
	/// </summary>
	public enum ScalingType
	{
		/// <summary>The scaling factor is used.</summary>
		UseScalingFactor,

		/// <summary>The worksheet is fitted to a number of pages.</summary>
		FitToPages,
	}
}
