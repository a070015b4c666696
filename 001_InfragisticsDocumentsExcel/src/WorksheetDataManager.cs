/*
 * Measures text sizes, default row heights and underline heights for worksheet cell formats using
 * WinForms and GDI. The base class keeps the workbook and scales measured sizes from the process
 * DPI to the workbook's screen DPI. The WinForms provider keeps one Font per cell format and
 * measures through native GDI text metrics or TextRenderer, falling back to GDI+ measurement when
 * those calls throw. One Graphics over a 1x1 bitmap serves every measurement, and Dispose releases
 * it together with all cached fonts, so the provider cannot be used after Dispose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Security;
using System.Windows.Forms;

namespace Infragistics.Documents.Excel
{
    /// <summary>
    /// Base for text measurement; subclasses supply the row height and text size, and callers may
    /// call ScaleForDpi on any Size the subclass returns.
    /// </summary>
    internal abstract class TextMetricsProviderBase : IDisposable
    {
        /// <summary>
        /// Workbook passed to Workbook.GetScreenDpi when scaling, so each provider scales to its
        /// own workbook's screen DPI.
        /// </summary>
        protected readonly Workbook _workbook;

        protected TextMetricsProviderBase(Workbook workbook)
        {
            this._workbook = workbook;
        }

        public virtual void Dispose()
        { }

        public virtual bool IsDisplayProvider
        {
            get { return false; }
        }

        public abstract double GetDefaultRowHeight(WorksheetCellFormatData format);

        public virtual double GetUnderlineHeight(WorksheetCellFormatData format)
        {
            return 0;
        }

        public abstract Size MeasureText(WorksheetCellFormatData format, string text, Size? proposedSize = null, bool scaleForDpi = true, bool forceSingleLine = false);

        /// <summary>
        /// Only the two accounting underline styles add extra height; single, double and no
        /// underline leave measured heights unchanged.
        /// </summary>
        public static bool ShouldAddUnderlineHeight(FontUnderlineStyle underlineStyle)
        {
            return underlineStyle == FontUnderlineStyle.SingleAccounting ||
                underlineStyle == FontUnderlineStyle.DoubleAccounting;
        }

        /// <summary>
        /// Each axis is scaled separately and only when the screen DPI differs from the process
        /// DPI; for example, a screen DPI of 144 against a process DPI of 96 gives a factor of 1.5,
        /// so a width of 75 becomes 112.5 and rounds away from zero to 113.
        /// </summary>
        public void ScaleForDpi(ref Size size)
        {
            double screenDpi = Workbook.GetScreenDpi(this._workbook, false);

            if (screenDpi != Workbook.ProcessDpi.Width)
            {
                double factor = screenDpi / Workbook.ProcessDpi.Width;

                size.Width = (int)MathUtilities.MidpointRoundingAwayFromZero(size.Width * factor);
            }

            screenDpi = Workbook.GetScreenDpi(this._workbook, true);

            if (screenDpi != Workbook.ProcessDpi.Height)
            {
                double factor = screenDpi / Workbook.ProcessDpi.Height;

                size.Height = (int)MathUtilities.MidpointRoundingAwayFromZero(size.Height * factor);
            }
        }
    }

    internal class WinFormsTextMetricsProvider : TextMetricsProviderBase
    {
        #region Member Variables

        /// <summary>
        /// Lower bound applied only by GetMeasuredRowHeightSafe; the native path returns its result
        /// without this floor.
        /// </summary>
        private const int MinRowHeight = 7;

        /// <summary>
        /// Fonts created by GetFont, keyed by format; they belong to this provider and are disposed
        /// in Dispose.
        /// </summary>
        private readonly Dictionary<WorksheetCellFormatData, Font> _cachedFonts;
        private readonly Graphics _graphics;
        private readonly Bitmap _tempBitmap;
        private static readonly Size MaxSize = new Size(int.MaxValue, int.MaxValue);
        private readonly bool _isDisplayProvider;

        /// <summary>
        /// Multiplies every font size when the font is first created, so fonts already in the cache
        /// keep the factor they were created with.
        /// </summary>
        private float _fontSizeScaleFactor;

        #endregion // Member Variables

        #region Constructor

        /// <summary>
        /// isForDisplay only feeds IsDisplayProvider; fontScaleFactor defaults to 1, which leaves
        /// font sizes unchanged.
        /// </summary>
        public WinFormsTextMetricsProvider(Workbook workbook, bool isForDisplay = false, float fontScaleFactor = 1)
            : base(workbook)
        {
            this._cachedFonts = new Dictionary<WorksheetCellFormatData, Font>();
            this._isDisplayProvider = isForDisplay;
            this._fontSizeScaleFactor = fontScaleFactor;

            // I don't think this bitmap is really used by the graphics object, but we need to create the
            // Graphics from somewhere.
            this._tempBitmap = new Bitmap(1, 1);
            this._graphics = Graphics.FromImage(this._tempBitmap);
        }

        #endregion // Constructor

        #region Methods

        #region Public

        /// <summary>
        /// The Graphics is disposed before the bitmap it draws on, and every cached font is
        /// disposed, so fonts handed out by GetFont become unusable afterwards.
        /// </summary>
        public override void Dispose()
        {
            this._graphics.Dispose();
            this._tempBitmap.Dispose();

            foreach (Font font in this._cachedFonts.Values)
                font.Dispose();
        }

        #endregion // Public

        #region Internal

        /// <summary>
        /// Returns the cached Font for the format, creating it on first request; callers must not
        /// dispose it, since the cache still holds it.
        /// </summary>
        internal Font GetFont(WorksheetCellFormatData format)
        {
            Font font;
            if (this._cachedFonts.TryGetValue(format, out font) == false)
            {               
                // The resolved font height is divided by 20 and then scaled; for example, a height
                // of 220 with a factor of 1 gives an 11-point font.
                font = Utilities.CreateFont(
                    format.FontNameResolved,
                    format.FontHeightResolved / 20f * _fontSizeScaleFactor,
                    format.FontBoldResolved,
                    format.FontItalicResolved,
                    format.FontStrikeoutResolved,
                    format.FontUnderlineStyleResolved);

                this._cachedFonts.Add(format, font);
            }

            return font;
        }

        #endregion // Internal

        #region Private

        /// <summary>
        /// Tries the GDI text-metric path first; only security, missing-DLL and argument exceptions
        /// switch to the managed measurement, and any other exception propagates to the caller.
        /// </summary>
        [SecuritySafeCritical]
        public override double GetDefaultRowHeight(WorksheetCellFormatData format)
        {
            Font font = this.GetFont(format);
            bool addUnderlineHeight = TextMetricsProviderBase.ShouldAddUnderlineHeight(format.FontUnderlineStyleResolved);
            try
            {
                return this.GetMeasuredRowHeightUnsafe(font, addUnderlineHeight);
            }
            catch (SecurityException) { }
            catch (DllNotFoundException) { }
            catch (ArgumentException) { }
            return this.GetMeasuredRowHeightSafe(font, addUnderlineHeight);
        }

        private double GetMeasuredRowHeightSafe(Font font, bool addUnderlineHeight)
        {
            FontFamily fontFamily = font.FontFamily;
            int emHeight = fontFamily.GetEmHeight(font.Style);
            int lineSpacing = fontFamily.GetLineSpacing(font.Style);
            float fontHeight = font.GetHeight(this._graphics);
            // Leading is line spacing converted from design units to the font's pixel height; for
            // example, a 15-pixel font with line spacing 2355 and em height 2048 gives about
            // 17.25, so the height is (15 + 17.25) / 2, about 16.1.
            double leading = fontHeight * lineSpacing / emHeight;
            double height = (fontHeight + leading) / 2;
            if (addUnderlineHeight)
            {
                height += this.GetUnderlineHeightSafe(font);
            }
            // The floor of MinRowHeight keeps very small fonts from producing a row shorter than
            // 7.
            return Math.Max(WinFormsTextMetricsProvider.MinRowHeight, height);
        }

        /// <summary>
        /// Selects the font's HFONT into the Graphics' device context to read TEXTMETRIC, and
        /// OUTLINETEXTMETRIC when underline height is needed.
        /// </summary>
        [SecurityCritical]
        private int GetMeasuredRowHeightUnsafe(Font font, bool addUnderlineHeight)
        {
            NativeWindowMethods.TEXTMETRIC fontMetrics;
            int largestUnderlineHeight = 0;

            IntPtr hDc = IntPtr.Zero;
            IntPtr hOldFont = IntPtr.Zero;
            IntPtr hFont = IntPtr.Zero;
            try
            {
                hDc = this._graphics.GetHdc();
                hFont = font.ToHfont();
                hOldFont = NativeWindowMethods.SelectObjectApi(hDc, hFont);
                NativeWindowMethods.GetTextMetricsApi(hDc, out fontMetrics);
                if (addUnderlineHeight)
                {
                    NativeWindowMethods.OUTLINETEXTMETRIC outlineTextMetrics;
                    NativeWindowMethods.GetOutlineTextMetricsApi(hDc, out outlineTextMetrics);
                    largestUnderlineHeight = outlineTextMetrics.otmsUnderscoreSize * 3;
                }
            }
            finally
            {
                // Cleanup order matters: the old font is restored before the HFONT is deleted,
                // because a GDI object should not be deleted while still selected, and the HDC is
                // released last so the Graphics can be used again.
                if (hOldFont != IntPtr.Zero && hDc != IntPtr.Zero)
                {
                    NativeWindowMethods.SelectObjectApi(hDc, hOldFont);
                }

                if (hFont != IntPtr.Zero)
                {
                    NativeWindowMethods.DeleteObjectApi(hFont);
                }

                if (hDc != IntPtr.Zero)
                    this._graphics.ReleaseHdc();
            }
            // External leading is at least 1 and is forced odd by stepping down one; 0 becomes 1,
            // 2 becomes 1, and 3 stays 3.
            int numLeading = Math.Max(1, fontMetrics.tmExternalLeading);
            if (numLeading % 2 == 0)
                numLeading--;
            // Descent counts twice with a minimum of 2; for example, ascent 12, descent 3, leading
            // 1 and internal leading 2 give 12 + 6 + 1 - 2 = 17, while a descent of 1 still
            // contributes 4.
            int numHeight = fontMetrics.tmAscent + 2 * Math.Max(2, fontMetrics.tmDescent) +
                numLeading - fontMetrics.tmInternalLeading;

            if (addUnderlineHeight)
            {
                numHeight = numHeight + largestUnderlineHeight;
            }
            return numHeight;
        }

        /// <summary>
        /// Shares the cached font with the other measurements, so the underline height matches the
        /// font used for text.
        /// </summary>
        public override double GetUnderlineHeight(WorksheetCellFormatData format)
        {
            Font font = GetFont(format);
            return GetUnderlineHeight(font);
        }

        /// <summary>
        /// Unlike GetDefaultRowHeight, any exception from the native path falls back to the managed
        /// estimate.
        /// </summary>
        private double GetUnderlineHeight(Font font)
        {
            try
            {
                return GetUnderlineHeightUnsafe(font);
            }
            catch { }
            return GetUnderlineHeightSafe(font);
        }

        [SecurityCritical]
        private double GetUnderlineHeightUnsafe(Font font)
        {
            IntPtr hDc = IntPtr.Zero;
            IntPtr hOldFont = IntPtr.Zero;
            IntPtr hFont = IntPtr.Zero;
            try
            {
                hDc = this._graphics.GetHdc();
                hFont = font.ToHfont();
                hOldFont = NativeWindowMethods.SelectObjectApi(hDc, hFont);
                NativeWindowMethods.OUTLINETEXTMETRIC outlineTextMetrics;
                NativeWindowMethods.GetOutlineTextMetricsApi(hDc, out outlineTextMetrics);
                // The underscore stroke size from the outline metrics is tripled to give the extra
                // height.
                return outlineTextMetrics.otmsUnderscoreSize * 3;
            }
            finally
            {
                if (hOldFont != IntPtr.Zero && hDc != IntPtr.Zero)
                {
                    NativeWindowMethods.SelectObjectApi(hDc, hOldFont);
                }

                if (hFont != IntPtr.Zero)
                {
                    NativeWindowMethods.DeleteObjectApi(hFont);
                }

                if (hDc != IntPtr.Zero)
                    this._graphics.ReleaseHdc();
            }
        }

        /// <summary>
        /// Estimates the underscore size from font height against line spacing divided by 130, with
        /// at least 1, then triples it; for example, line spacing 2355 gives about 18.1, a height
        /// of 15 gives 0.83, which is raised to 1, so the result is 3.
        /// </summary>
        private double GetUnderlineHeightSafe(Font font)
        {
            var em = (double)font.FontFamily.GetLineSpacing(font.Style) / 130d;
            return MathUtilities.MidpointRoundingAwayFromZero(
                        Math.Max(1, font.Height / em)) * 3;
        }
        #endregion // Private

        #endregion // Methods

        #region Properties

        /// <summary>
        /// Reports the flag given to the constructor rather than the base class's false.
        /// </summary>
        public override bool IsDisplayProvider
        {
            get { return this._isDisplayProvider; }
        }

        #endregion

        /// <summary>
        /// Word breaking is on unless forceSingleLine is set; the underline height is added before
        /// DPI scaling, so it is scaled along with the text height.
        /// </summary>
        public override Size MeasureText(WorksheetCellFormatData format, string text, Size? proposedSize = null, bool scaleForDpi = true, bool forceSingleLine = false)
        {
            TextFormatFlags flags = TextFormatFlags.WordBreak | TextFormatFlags.NoPadding;
            if(forceSingleLine)
            {
                flags = flags | TextFormatFlags.SingleLine;
                // The line breaks go, as in MeasureTextSafe: Mono's TextRenderer still breaks lines at them under SingleLine.
                text = text.Replace("\r", string.Empty).Replace("\n", string.Empty);
            }
            Font font = this.GetFont(format);
            Size size = WinFormsTextMetricsProvider.MeasureTextCore(_graphics, text, font, flags, proposedSize);

            if (TextMetricsProviderBase.ShouldAddUnderlineHeight(format.FontUnderlineStyleResolved))
                size.Height += (int)this.GetUnderlineHeight(font);
            if (scaleForDpi)
            {
                this.ScaleForDpi(ref size);
            }
            return size;
        }

        /// <summary>
        /// A null proposedSize means the unbounded MaxSize; empty text returns width 0 with the
        /// height of "0".
        /// </summary>
        private static Size MeasureTextCore(Graphics graphics, string text, Font font, TextFormatFlags flags, Size? proposedSize = null)
        {
            Size proposed = proposedSize ?? MaxSize;
            if (text.Length == 0) // TextRenderer gives no height for empty text: it takes the height of "0", as MeasureTextSafe does
                return new Size(0, WinFormsTextMetricsProvider.MeasureTextCore(graphics, "0", font, flags, proposedSize).Height);
            Size proposedRounded = new Size((int)MathUtilities.MidpointRoundingAwayFromZero(proposed.Width), (int)MathUtilities.MidpointRoundingAwayFromZero(proposed.Height));
            try
            {                
                Size size = TextRenderer.MeasureText(graphics, text, font, proposedRounded, flags);
                // When the measured width overflows the proposed width, the measurement is
                // repeated once with TextBoxControl; the flag test stops the retry from repeating.
                if (size.Width > proposed.Width && (flags & TextFormatFlags.TextBoxControl) == 0)
                {                    
                    return WinFormsTextMetricsProvider.MeasureTextCore(graphics, text, font, flags | TextFormatFlags.TextBoxControl, proposedSize);
                }                

                return new Size(size.Width, size.Height);
            }
            catch (ArgumentException)
            {
                // This method has a tendency to throw random exceptions, so fall back to the safe measurement.
                return WinFormsTextMetricsProvider.MeasureTextSafe(graphics, text, font, proposed, flags, true);
            }
        }

        /// <summary>
        /// Measures through GDI+ character ranges; averageSingleCharacterMeasurements is passed as
        /// false on the inner calls, so the empty-text and single-character cases recurse at most
        /// once.
        /// </summary>
        private static Size MeasureTextSafe(Graphics graphics, string text, Font font, Size proposedSize, TextFormatFlags flags, bool averageSingleCharacterMeasurements)
        {
            // It has been found that the TextRenderer.MeasureText method has some unsupported use cases and throws
            // an unhelpful exception for them. One of these cases is when the string is empty. To address this,
            // we will handle the empty string separately.
            // Note, we are going to measure a zero character instead of a zero height since that is what Excel
            // does for row heights. It doesn't matter so much for column widths.
            if (text.Length == 0)
            {
                Size spaceSize = WinFormsTextMetricsProvider.MeasureTextSafe(graphics, "0", font, proposedSize, flags, false);
                return new Size(0, spaceSize.Height);
            }

            // I noticed some wrong behavior for the MeasureString method handling a single character. For some reason, it adds padding.
            if (averageSingleCharacterMeasurements && text.Length == 1 && proposedSize == WinFormsTextMetricsProvider.MaxSize)
            {
                // A single character is measured ten times over and the width divided by 10; for
                // example, a run measuring 95 wide gives 9 by integer division, and the height is
                // kept as measured.
                Size longerSize = WinFormsTextMetricsProvider.MeasureTextSafe(graphics, new string(text[0], 10), font, proposedSize, flags, false);
                return new Size(longerSize.Width / 10, longerSize.Height);
            }

            if ((flags & TextFormatFlags.SingleLine) != 0)
            {
                // If we will just be using one line, remove any newline characters.
                text = text.Replace("\r", string.Empty);
                text = text.Replace("\n", string.Empty);
            }

            StringFormat format = new StringFormat();
            // One range covers the whole string, so regions[0] bounds all of the text.
            format.SetMeasurableCharacterRanges(new CharacterRange[] { new CharacterRange(0, text.Length) });

            // The call to MeasureCharacterRanges can fail is we attempt to measure a newline character in a region which cannot wrap newline characters
            // (i.e. Width="1", Height="1").
            // This is pretty strange, but MeasureCharacterRanges has values close to MeasureString sometimes (such as for font size 13 in Arial) and sometimes
            // has much larger values (such as for font size 14 in Arial). It should really be returning approximately the same value as MeasureString.
            SizeF layoutSize = new SizeF(proposedSize.Width, proposedSize.Height);
            // Layout starts at the origin, so the Right and Bottom of the bounds are the text's
            // width and height.
            Region[] regions = graphics.MeasureCharacterRanges(text, font, new RectangleF(PointF.Empty, layoutSize), format);

            try
            {
                RectangleF bounds = regions[0].GetBounds(graphics);

                // Adding 1 before truncating rounds fractional bounds up; a right edge of 10.4
                // gives a width of 11.
                return new Size((int)(bounds.Right + 1), (int)(bounds.Bottom + 1));
            }
            finally
            {
                // The regions and the string format are disposed even if GetBounds throws, since
                // each one wraps a GDI+ handle.
                for (int i = 0; i < regions.Length; i++)
                    regions[i].Dispose();
                format.Dispose();
            }
        }
    }
}
