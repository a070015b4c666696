using System;
using System.Collections.Generic;
using System.Drawing;

namespace Infragistics.Documents.Excel
{
	
	internal class CellSizeMeasurementContext
	{
		private readonly Dictionary<WorksheetCellFormatData, double> _defaultRowHeightsForFont;
		private readonly TextMetricsProviderBase _metricsProvider;
		private readonly Dictionary<WorksheetCellFormatData, Size> _singleLineSizesByFont;
		private readonly Workbook _workbook;

		public CellSizeMeasurementContext(Workbook workbook, TextMetricsProviderBase metricsProvider)
		{
			_defaultRowHeightsForFont = new Dictionary<WorksheetCellFormatData, double>();
			_singleLineSizesByFont = new Dictionary<WorksheetCellFormatData, Size>();

			_workbook = workbook;
			_metricsProvider = metricsProvider;
		}

		
		
		





		public double GetAutoFitWidth(WorksheetCellFormatData format, string cellText, int rowHeightInTwips, int columnWidthInPixels)
		{
			
			
			
			bool wrapText = format.ComputedWrapText;

			
			
			int count = CellSizeMeasurementContext.GetCrlfCount( cellText );

			if ( wrapText )
				return this.MeasureWrappedText(format, cellText, rowHeightInTwips, Math.Max(columnWidthInPixels, 1), count);

			

			var width = _metricsProvider.MeasureText(format, cellText, scaleForDpi: true, forceSingleLine: count > 0).Width;

			if ( count > 0 )
			{
				width += count * 8;
			}

			
			return width;
		}

		public int GetDefaultRowHeightInTwips(WorksheetCellFormatData format)
		{
			double defaultHeight;
			if (!_defaultRowHeightsForFont.TryGetValue(format, out defaultHeight))
			{
				defaultHeight = _metricsProvider.GetDefaultRowHeight(format);
				_defaultRowHeightsForFont.Add(format, defaultHeight);
			}

			return (int)Workbook.ConvertPixelsToTwips(_workbook, defaultHeight, true);
		}

		


		public int GetHeightInTwips( WorksheetCellFormatData format, string cellText, int columnWidth )
		{
			double pixels = GetHeightInPixels(format, cellText, columnWidth);
			return (int)Math.Ceiling(Workbook.ConvertPixelsToTwips(_workbook, pixels, true));
		}

		
		

		




		private static int GetCrlfCount(string text)
		{

			int count = 0;
			int index = -1;

			while ((index = text.IndexOf('\r', index + 1)) >= 0)
				count++;

			index = -1;
			while ((index = text.IndexOf('\n', index + 1)) >= 0)
			{
				if ( index == 0 || text[index - 1] != '\r' ) count++;
			}

			
			return count;
		}

		private double GetHeightInPixels( WorksheetCellFormatData format, string cellText, int columnWidth )
		{
			
			
			



            try
			{
				return MeasureRowHeight(format, cellText, columnWidth);
			}
			catch ( Exception )
			{
				
				return 20;
			}
		}

		private Size GetSingleLineSize(WorksheetCellFormatData format)
		{
			Size size;

			if(!_singleLineSizesByFont.TryGetValue(format, out size))
			{
				size = _metricsProvider.MeasureText(format, "0", scaleForDpi: true, forceSingleLine: false);
				
				_singleLineSizesByFont.Add(format, size);
			}

			return size;
		}

		private double MeasureRowHeight(WorksheetCellFormatData format, string text, int width)
		{
			double defaultHeight;
			if(!_defaultRowHeightsForFont.TryGetValue(format, out defaultHeight))
			{
				defaultHeight = _metricsProvider.GetDefaultRowHeight(format);
				_defaultRowHeightsForFont.Add(format, defaultHeight);
			}

			Size singleLineSize = GetSingleLineSize(format);
            var textSize = _metricsProvider.MeasureText(format, text, 
				proposedSize: new Size(width, int.MaxValue), scaleForDpi: true, forceSingleLine: false);
			return RoundToIntegralLineRowHeight(textSize.Height, singleLineSize.Height, defaultHeight);
		}

		private double MeasureWrappedText(WorksheetCellFormatData format, string text, int rowHeightInTwips, int columnWidthInPixels, int crlfCount)
		{
			// Rather than returning a raw text width for a wrapped text string,
			// this function finds the column width at which the text first 
			// wraps and returns that width instead.

			double workingRowHeight = Workbook.ConvertTwipsToPixels(_workbook, rowHeightInTwips, true, false);

			int workingColumnWidth = columnWidthInPixels;
			// Use the current column width as the starting value for the width 
			// constraint to help algorythm performance
			Size proposedSize = new Size(workingColumnWidth, (int)MathUtilities.MidpointRoundingAwayFromZero(workingRowHeight));




			// Begin by measuring the text as wrapped to the width of the column
			int singleLineTextHeight = GetSingleLineSize(format).Height;
			// In order to calculate the row's measure, we need to know the 
			// number of lines that will fit in a row at its normal height
			double workingLines = workingRowHeight / singleLineTextHeight;

			// Now measure the requested text... if the height is less then
			// the row height, we can safely assume that no word wrapping 
			// occurs because the width of the column is more the sufficient
			// to hold the whole of the word.  In such a case, we return the 
			// column with since no such wrapping will occur.
			Size measuredTextSize = _metricsProvider.MeasureText(format, text, proposedSize: proposedSize, scaleForDpi: true, forceSingleLine: false);
			// Calculate the LineCount for the measured string
			int lineCount = measuredTextSize.Height / singleLineTextHeight;

			// There are three cases.  
			//    1) The whole of the text will fit within the given rowHeight before
			//       the column width needs to be extended.
			//
			//    2) The text needs to go beyond the column widht, so we need to adjust
			//       the width of the callulation block and find the number that fits
			//       within the text's needed rowHeight.
			//
			//    3) Users have explicity inforced line breaks.  If these line breaks 
			//		 are consistent with the working row height, we can perform a quick
			//		 estimation to find the desired size of the column and return it.

			// =================================================================================
			// Case 1
			// =================================================================================
			// if the height of the string has gone beyond the height of the 
			// working row height, we are in case 2.
			if (measuredTextSize.Height > workingRowHeight)
			{
				// It may be the case that the text is just one long word, or that it's
				// only wrapping at the beginning of the string.  Before we continue, we
				// need to determine if there are any line breaks in the string.  If it's
				// just one long word, we can use the calculation for the length of one line
				// Set the width to a really large value and measure it
				if (crlfCount == 0)
				{
					proposedSize.Width = int.MaxValue;
					measuredTextSize = _metricsProvider.MeasureText(format, text, proposedSize: proposedSize, scaleForDpi: true, forceSingleLine: false);

					// Finding the width of the column in which the text will first wrap is then a matter of
					// iterating through the widths until the a proposed text height is greater then the workingRowHeight

					if (workingLines > 1)
					{
						workingColumnWidth = (int)Math.Ceiling((measuredTextSize.Width / workingLines));

						do
						{
							proposedSize.Width = workingColumnWidth;
							measuredTextSize = _metricsProvider.MeasureText(format, text, proposedSize: proposedSize, scaleForDpi: true, forceSingleLine: false);
							workingColumnWidth += 2;

							
						} while (measuredTextSize.Height > workingRowHeight);
					}
				}
				else
				{
					// We have multiple lines in the string separated by user-defined
					// white space.  We know then that we have at least 2 lines in 
					// the string.  We now want to find the smallest width in which 
					// the text fits into the lineCount == crlfCount + 1 (+1 because for 
					// n delimiters there are n+1 substrings.)
					int desiredLineCount = crlfCount + 1;

					// Case 3
					if (desiredLineCount <= workingLines)
					{
						// First set the widht constraint to be as huge a value that we can find
						proposedSize.Width = int.MaxValue;
						measuredTextSize = _metricsProvider.MeasureText(format, text, proposedSize: proposedSize, scaleForDpi: true, forceSingleLine: false);

						// Because we know all the lines in the string that will fit, we can do
						// a quick estimation of the width of the string and improve the running
						// time of the algorythm.  

						if (desiredLineCount != workingLines)
						{
							
							int leftBound = workingColumnWidth;
							int rightBound = (int)MathUtilities.MidpointRoundingAwayFromZero(measuredTextSize.Width);

							lineCount = measuredTextSize.Height / singleLineTextHeight;
							while (leftBound <= rightBound)
							{
								// Set the width proposal to the value midway between rightBound and
								// leftBound
								workingColumnWidth = leftBound + (rightBound - leftBound) / 2;
								proposedSize.Width = workingColumnWidth;

								measuredTextSize = _metricsProvider.MeasureText(format, text, proposedSize: proposedSize, scaleForDpi: true, forceSingleLine: false);

								// Update the lineCount
								lineCount = measuredTextSize.Height / singleLineTextHeight;

								// Perform the binary search.  If lineCount is less then the workingLines
								// move to the right
								if (lineCount < workingLines)
								{
									// Search to the right  
									rightBound = workingColumnWidth - 1;
								}
								else if (lineCount > workingLines)
								{
									// Search to the left
									leftBound = workingColumnWidth + 1;
								}
								else if (lineCount == workingLines)
								{
									// We've found our halting condition, so break out of the while loop
									break;
								}
							}

							// Now that the binary search is over, it's aimed to overshoot the 
							// target by a little bit.  We clean up the last of the approximation by 
							// running the linear search from the overshost downwards while the 
							// number of lines is correct
							int current = (int)MathUtilities.MidpointRoundingAwayFromZero(measuredTextSize.Width) - 1;
							for (; current > leftBound; current -= 2)
							{
								proposedSize.Width = current;
								Size tempSize = _metricsProvider.MeasureText(format, text, proposedSize: proposedSize, scaleForDpi: true, forceSingleLine: false);
								lineCount = tempSize.Height / singleLineTextHeight;

								// break when the number of lines in the text does not fit in,
								// otherwise, we don't have to do this calculation.
								if (lineCount != workingLines)
									break;

								measuredTextSize = tempSize;
							}
						}
					}
				}
			}
			// else don't search--we have what we want

			// ========================  CASES ARE DONE ========================================




			return measuredTextSize.Width;
			

		}

        private static double RoundToIntegralLineRowHeight(double textHeight, double singleLineHeight, double singleLineRowHeight)
        {
			
            return (Math.Round(textHeight / singleLineHeight)) * singleLineRowHeight;
        }
    }
}
