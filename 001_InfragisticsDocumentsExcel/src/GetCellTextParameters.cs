/*
 * Carry the inputs and outputs of getting a cell's text: a mutable options object bound to one
 * column, and a result struct whose text-only constructor marks the value as non-numeric, plain
 * text.
 */
using System;

using Infragistics.Documents.Excel.CalcEngine.ValueFormatter;

namespace Infragistics.Documents.Excel
{
    internal class GetCellTextParameters
    {
        public readonly short ColumnIndex;

        public PreventTextFormattingTypes PreventTextFormattingTypes;
        public TextFormatMode TextFormatMode;
        /// <summary>
        /// Nullable, so a caller can leave the choice of using calculated values unset.
        /// </summary>
        public bool? UseCalculatedValues;
		public Func<TextMetricsProviderBase> MetricsProviderFactory;
		public bool ReturnMeasureText;

        public GetCellTextParameters(short columnIndex)
        {
            this.ColumnIndex = columnIndex;
        }
    }

    internal struct GetCellTextResult
    {
        public string Text;
        public double NumericValue;
        public SectionType FormattedAs;
        public string Color;

        public GetCellTextResult(string text)
        {
            this.Text = text;
            // NaN stands for no numeric value until a caller assigns one.
            this.NumericValue = Double.NaN;
            // Defaulting to Text keeps IsFormattedAsDate false until FormattedAs is changed.
            this.FormattedAs = SectionType.Text;
            this.Color = null;
        }

        internal bool IsFormattedAsDate { get { return this.FormattedAs == SectionType.Date; } }
    }
}
