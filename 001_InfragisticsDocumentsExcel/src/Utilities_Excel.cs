namespace Infragistics.Documents.Excel
{
	using System;
	using System.Collections.Generic;
	using Infragistics.Documents.OfficeOpenXml.Core;

	/// <summary>
	/// A utility class full of various methods used throughout the Excel library.
	/// </summary>
	internal static partial class Utilities
	{
		#region Int32Comparer class

		/// <summary>
		/// A comparer for <see cref="Int32"/> instances.
		/// </summary>
		public class Int32Comparer : Comparer<Int32>
		{
			#region Private/Internal Methods

			private Int32Comparer() { }

			#endregion //Private/Internal Methods

			#region Base Overrides

			/// <summary>
			/// Compares two integers
			/// </summary>
			/// <param name="x">One of the values to compare.</param>
			/// <param name="y">The integer value to compare against.</param>
			/// <returns>-1 if x is less than y, 0 if x is equal to y, 1 if x is greater than y.</returns>
			public override int Compare(Int32 x, Int32 y)
			{
				if (x < y) return -1;
				if (y < x) return 1;
				return 0;
			} 

			#endregion //Base Overrides

			#region Static Members

			/// <summary>
			/// A static instance.
			/// </summary>
			public static readonly Int32Comparer Instance = new Int32Comparer();

			#endregion //Static Members
		} 

		#endregion //Int32Comparer class

		#region Int16Comparer class 

		/// <summary>
		/// A comparer for <see cref="Int16"/> instances.
		/// </summary>
		public class Int16Comparer : Comparer<Int16>
		{
			#region Private/Internal Methods

			private Int16Comparer() { }

			#endregion //Private/Internal Methods

			#region Base Overrides

			/// <summary>
			/// Compares two integers
			/// </summary>
			/// <param name="x">One of the values to compare.</param>
			/// <param name="y">The integer value to compare against.</param>
			/// <returns>-1 if x is less than y, 0 if x is equal to y, 1 if x is greater than y.</returns>
			public override int Compare(Int16 x, Int16 y)
			{
				if (x < y) return -1;
				if (y < x) return 1;
				return 0;
			} 

			#endregion //Base Overrides

			#region Static Members

			/// <summary>
			/// A static instance.
			/// </summary>
			public static readonly Int16Comparer Instance = new Int16Comparer();

			#endregion //Static Members
		} 

		#endregion //Int16Comparer class 

		#region WorkbookColorInfoCreator Class

		private class WorkbookColorInfoCreator :
			IEG_ColorChoiceVisitor<Workbook, WorkbookColorInfo>,
			IEG_FillPropertiesVisitor<Workbook, WorkbookColorInfo>
		{
			#region Static Members

			public static readonly WorkbookColorInfoCreator Instance = new WorkbookColorInfoCreator();

			#endregion // Static Members

			#region Constructor

			private WorkbookColorInfoCreator() { }

			#endregion // Constructor

			#region IEG_ColorChoiceVisitor<Workbook,WorkbookColorInfo> Members

			WorkbookColorInfo IEG_ColorChoiceVisitor<Workbook, WorkbookColorInfo>.VisitCT_SchemeColor(CT_SchemeColor value, Workbook workbook)
			{
				var color = new WorkbookColorInfo(value.Value.ToWorkbookThemeColorType());
				ApplyColorTransforms(value, workbook, ref color);

				return color;
			}

			WorkbookColorInfo IEG_ColorChoiceVisitor<Workbook, WorkbookColorInfo>.VisitCT_SRgbColor(CT_SRgbColor value, Workbook workbook)
			{
				var color = new WorkbookColorInfo(value.Value);
				ApplyColorTransforms(value, workbook, ref color);

				return color;
			}

			WorkbookColorInfo IEG_ColorChoiceVisitor<Workbook, WorkbookColorInfo>.VisitCT_SysColor(CT_SysColor value, Workbook workbook)
			{
				if (value.Value == ST_SystemColorVal.window && value.ColorTransforms.Count == 0)
					return WorkbookColorInfo.Automatic;

				var color = new WorkbookColorInfo(value.Value.ToColor());
				ApplyColorTransforms(value, workbook, ref color);

				return color;
			}

			#endregion // IEG_ColorChoiceVisitor<Workbook,WorkbookColorInfo> Members

			#region IEG_FillPropertiesVisitor<Workbook,WorkbookColorInfo> Members

            WorkbookColorInfo IEG_FillPropertiesVisitor<Workbook, WorkbookColorInfo>.VisitCT_BlipFillProperties(CT_BlipFillProperties value, Workbook context)
			{
				return null;
			}

			WorkbookColorInfo IEG_FillPropertiesVisitor<Workbook, WorkbookColorInfo>.VisitCT_GroupFillProperties(CT_GroupFillProperties value, Workbook context)
			{
				return null;
			}

			WorkbookColorInfo IEG_FillPropertiesVisitor<Workbook, WorkbookColorInfo>.VisitCT_NoFillProperties(CT_NoFillProperties value, Workbook context)
			{
				return null;
			}

			WorkbookColorInfo IEG_FillPropertiesVisitor<Workbook, WorkbookColorInfo>.VisitCT_SolidFillProperties(CT_SolidFillProperties value, Workbook workbook)
			{
				return value.Value.ToWorkbookColorInfo(workbook);
			}

			#endregion // IEG_FillPropertiesVisitor<Workbook,WorkbookColorInfo> Members

			#region Methods

			private static void ApplyColorTransforms(EG_ColorChoice colorChoice, Workbook workbook, ref WorkbookColorInfo color)
			{
				if (colorChoice.ColorTransforms.Count == 0)
					return;

				if (color.ThemeColorType != null && color.Tint == null)
				{
					if (colorChoice.ColorTransforms.Count == 1)
					{
						var lumModTransform = colorChoice.ColorTransforms[0] as ColorTransform_LumMod;
						if (lumModTransform != null)
						{
							color = new WorkbookColorInfo(color.ThemeColorType.Value, ((100.0 - lumModTransform.Value) / -100.0));
							return;
						}
					}
					// Common combination of transforms for solid fills in theme colors.
					else if (colorChoice.ColorTransforms.Count == 2)
					{
						var lumModTransform = colorChoice.ColorTransforms[0] as ColorTransform_LumMod;
						var lumOffTransform = colorChoice.ColorTransforms[1] as ColorTransform_LumOff;

						if (lumModTransform == null && lumOffTransform == null)
						{
							lumModTransform = colorChoice.ColorTransforms[1] as ColorTransform_LumMod;
							lumOffTransform = colorChoice.ColorTransforms[0] as ColorTransform_LumOff;
						}

						if (lumModTransform != null && lumOffTransform != null)
						{
							if (Math.Abs(lumModTransform.Value + lumOffTransform.Value - 100.0) < 0.00001) // If equal to 100 then possibly invertibility case
							{
								// lumMod m then lumOff o give L*m + o*HLSMAX, which is the tint o (= 1 - m): L*(1-t) + t*HLSMAX.
								color = new WorkbookColorInfo(color.ThemeColorType.Value, lumOffTransform.Value / 100.0);
								return;
							}
						}
					}
				}

				var transformedColor = color.GetResolvedColor(workbook);
				foreach (IEG_ColorTransform transform in colorChoice.ColorTransforms)
					transformedColor = transform.Accept(ColorTransformsApplicator.Instance, transformedColor);

				color = new WorkbookColorInfo(transformedColor);
			}

			#endregion // Methods
		}

		#endregion // WorkbookColorInfoCreator Class
	}
}
