/*
 * Static helpers for the Excel library: checks that enum values are named members, workbook format
 * detection, A1 and R1C1 address parsing, and small conversions. Format detection tries the file
 * name first, then the content. A structured storage header means the binary format; otherwise the
 * stream is opened as a package and the content type of its main document part decides. Region
 * parsing splits an address at its first colon and tries cell-to-cell, whole-column and whole-row
 * forms in turn, leaving -1 in the outputs when none matches. The R1C1 path also turns relative
 * offsets into indexes using an origin cell, which must be given whenever an offset is present.
 */
namespace Infragistics.Documents.Excel
{
    using Infragistics.Documents.Core;
    using Infragistics.Documents.Core.ConditionalFormatting;
    using Infragistics.Documents.Core.Dependencies;
    using Infragistics.Documents.Core.DrawingUtilities;
    using Infragistics.Documents.Core.Layout;
    using Infragistics.Documents.Core.Packaging;
    using Infragistics.Documents.Core.Sorting;
    using Infragistics.Documents.Core.StructuredStorage;
    using Infragistics.Documents.Excel.ConditionalFormatting;
    using Infragistics.Documents.Excel.Diagnostics;
    using Infragistics.Documents.Excel.Diagnostics.Internal;
    using Infragistics.Documents.Excel.FormulaUtilities;
    using Infragistics.Documents.Excel.FormulaUtilities.Tokens;
    using Infragistics.Documents.Excel.Pivot;
    using Infragistics.Documents.Excel.Serialization.OPC;
    using Infragistics.Documents.Excel.Serialization.OPC.Alternate;
    using Infragistics.Documents.Excel.Serialization.OpenXml.Drawing;
    using Infragistics.Documents.Excel.Serialization.OpenXml.Drawing.Charts;
    using Infragistics.Documents.Excel.Serialization.OpenXml.Pivot;
    using Infragistics.Documents.Excel.Serialization.ReaderWriter;
    using Infragistics.Documents.Excel.Serialization.ReaderWriter.Biff;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Security;
    using System.Text;

    internal static partial class Utilities
    {
        /// <summary>
        /// Returns the StringElement behind a value that is itself a StringElement, a
        /// FormattedString or a FormattedStringValueReference; any other value, including null,
        /// gives null.
        /// </summary>
        public static StringElement GetFormattedStringElement(object value)
        {
            StringElement element = value as StringElement;
            if (element != null)
            {
                return element;
            }
            FormattedString str = value as FormattedString;
            if (str != null)
            {
                return str.Element;
            }
            FormattedStringValueReference reference = value as FormattedStringValueReference;
            if (reference != null)
            {
                return reference.Element;
            }
            return null;
        }

        /// <summary>
        /// Splits value at "\r\n", a lone "\r" or a lone "\n". lineIndexes gets the start offset of
        /// each line and newlines the separator that ended each line, so lines and lineIndexes have
        /// the same count and newlines has one fewer. For "a\r\nb\nc" the result is "a", "b", "c",
        /// with lineIndexes 0, 3, 5 and newlines "\r\n", "\n". An empty string yields one empty
        /// line, and a trailing separator yields a trailing empty line.
        /// </summary>
        public static List<string> GetLines(string value, out List<int> lineIndexes, out List<string> newlines)
        {
            lineIndexes = new List<int>();
            // The first line starts at offset 0; each separator later adds the start of the line
            // that follows it.
            lineIndexes.Add(0);
            newlines = new List<string>();
            List<string> list = new List<string>();
            int startIndex = 0;
            for (int i = 0; i < value.Length; i++)
            {
                switch (value[i])
                {
                    case '\r':
                        list.Add(value.Substring(startIndex, i - startIndex));
                        // A '\r' at the very end, or one not followed by '\n', is a separator on
                        // its own.
                        if ((i >= (value.Length - 1)) || (value[i + 1] != '\n'))
                        {
                            newlines.Add("\r");
                            break;
                        }
                        newlines.Add("\r\n");
                        // Steps over the '\n' of the pair so it is not counted again as a separate
                        // separator; startIndex then lands just past it.
                        i++;
                        break;

                    case '\n':
                        newlines.Add("\n");
                        list.Add(value.Substring(startIndex, i - startIndex));
                        break;

                    default:
                        // Ordinary characters continue the for loop directly, skipping the
                        // startIndex and lineIndexes update below, which runs only after a
                        // separator.
                        continue;
                }
                startIndex = i + 1;
                lineIndexes.Add(startIndex);
            }
            // Whatever follows the last separator, possibly empty, becomes the final line.
            list.Add(value.Substring(startIndex));
            return list;
        }

        /// <summary>
        /// Maps a top, bottom, left or right border color or style to the same property on the
        /// opposite edge, for example LeftBorderStyle to RightBorderStyle. Any other value comes
        /// back unchanged.
        /// </summary>
        public static CellFormatValue GetOppositeBorderValue(CellFormatValue value)
        {
            switch (value)
            {
                case CellFormatValue.BottomBorderColorInfo:
                    return CellFormatValue.TopBorderColorInfo;

                case CellFormatValue.BottomBorderStyle:
                    return CellFormatValue.TopBorderStyle;

                case CellFormatValue.LeftBorderColorInfo:
                    return CellFormatValue.RightBorderColorInfo;

                case CellFormatValue.LeftBorderStyle:
                    return CellFormatValue.RightBorderStyle;

                case CellFormatValue.RightBorderColorInfo:
                    return CellFormatValue.LeftBorderColorInfo;

                case CellFormatValue.RightBorderStyle:
                    return CellFormatValue.LeftBorderStyle;

                case CellFormatValue.TopBorderColorInfo:
                    return CellFormatValue.BottomBorderColorInfo;

                case CellFormatValue.TopBorderStyle:
                    return CellFormatValue.BottomBorderStyle;
            }
            return value;
        }

        [SecurityCritical]
        public static SizeF GetProcessDpi()
        {
            // Seeded with 96 by 96, so the caller gets this value if GetProcessDpiNative leaves
            // the ref argument untouched.
            SizeF dpi = new SizeF(96f, 96f);
            GetProcessDpiNative(ref dpi);
            return dpi;
        }

        public static int GetQuarter(DateTime value)
        {
            // With integer division, months 1 to 3 give 1, months 4 to 6 give 2, and so on; August
            // gives (8 - 1) / 3 + 1 = 3.
            return ((((value.Month - 1) / 3) + 1));
        }

        /// <summary>
        /// Collects cell and area references from a formula's postfix tokens, in token order. A
        /// null formula gives an empty list rather than null.
        /// </summary>
        public static List<CellAddressRange> GetRangesFromFormula(Formula formula)
        {
            List<CellAddressRange> list = new List<CellAddressRange>();
            if (formula == null)
            {
                return list;
            }
            foreach (FormulaToken token in formula.PostfixTokenList)
            {
                // Tokens of MemOperatorBase or UnionOperator type are passed over; references are
                // taken only from Ref3DToken and Area3DToken.
                if ((!(token is MemOperatorBase) && !(token is UnionOperator)))
                {
                    Ref3DToken refToken = token as Ref3DToken;
                    if (refToken != null)
                    {
                        // A single-cell reference becomes a range whose first and last address are
                        // the same cell.
                        list.Add(new CellAddressRange(refToken.CellAddress, refToken.CellAddress));
                    }
                    else
                    {
                        Area3DToken areaToken = token as Area3DToken;
                        if (areaToken != null)
                        {
                            list.Add(areaToken.CellAddressRange);
                        }
                    }
                }
            }
            return list;
        }

        [SecuritySafeCritical]
        public static SizeF GetRegistryDpi()
        {
            // Starts from the process DPI, so that value is returned if GetRegistryDpiNative does
            // not replace it.
            SizeF dpi = Workbook.ProcessDpi;
            GetRegistryDpiNative(ref dpi);
            return dpi;
        }

        /// <summary>
        /// Turns an R1C1 row number, which may be an offset, into a row through
        /// GetAddressNumberHelper. It passes the origin row's index and the maximum row count of
        /// the format the origin row's worksheet currently uses.
        /// </summary>
        private static int GetRowNumber(int rowNumber, bool rowNumberIsOffset, WorksheetRow originCellRow) =>
            GetAddressNumberHelper(rowNumber, rowNumberIsOffset, originCellRow.Index, Workbook.GetMaxRowCount(originCellRow.Worksheet.CurrentFormat));

        public static string GetString(string name) => 
            SR.GetString(name);

        public static string GetString(string name, params object[] args) => 
            SR.GetString(name, args);

        /// <summary>
        /// Returns the target of a weak reference, or null when the reference is null, no longer
        /// alive, or throws InvalidOperationException while being read. The object can be collected
        /// between the IsAlive check and the read of Target, so callers must still handle a null
        /// result.
        /// </summary>
        internal static object GetWeakReferenceTarget(WeakReference weakRef)
        {
            object target;
            try
            {
                if ((weakRef == null) || !weakRef.IsAlive)
                {
                    return null;
                }
                target = weakRef.Target;
            }
            catch (InvalidOperationException)
            {
                return null;
            }
            return target;
        }

        /// <summary>
        /// Public stream form that throws ArgumentException, naming parameterName, when the content
        /// is not a recognized workbook.
        /// </summary>
        public static WorkbookFormat GetWorkbookFormat(Stream stream, string parameterName, WorkbookOptionsBase options) => 
            GetWorkbookFormat(stream, parameterName, true, options);

        /// <summary>
        /// Detects the format from content. A null or empty stream is Undefined without throwing,
        /// even when throwExcepionOnError is true. A structured storage stream is reported as
        /// Excel97To2003, without telling templates apart. Any other stream is opened as a package
        /// and its main part decides.
        /// </summary>
        private static WorkbookFormat GetWorkbookFormat(Stream stream, string parameterName, bool throwExcepionOnError, WorkbookOptionsBase options)
        {
            if ((stream == null) || (stream.Length == 0L))
            {
                return WorkbookFormat.Undefined;
            }
            if (StructuredStorageManager.IsStructuredStorageStream(stream))
            {
                return WorkbookFormat.Excel97To2003;
            }
            try
            {
                // The package comes from the options' package factory and is disposed before
                // returning. Any exception from opening or inspecting it is swallowed, so an
                // unreadable package ends the same way as one with no workbook part.
                using (IPackage package = options.PackageFactoryResolved.Open(stream, FileMode.Open))
                {
                    WorkbookFormat? format = GetWorkbookFormat(package);
                    if (format != null)
                    {
                        return format.Value;
                    }
                }
            }
            catch (Exception)
            {
            }
            // Reached only when neither the structured storage check nor the package inspection
            // found a format.
            if (throwExcepionOnError)
            {
                throw new ArgumentException(GetString("LE_ArgumentException_InvalidFileFormat"), parameterName);
            }
            return WorkbookFormat.Undefined;
        }

        /// <summary>
        /// Searches the package-level relationships for officeDocument, in the transitional or
        /// strict namespace, and maps the content type of the part it targets. The template content
        /// type gives Excel2007Template, the macro-enabled template gives
        /// Excel2007MacroEnabledTemplate, and the macro-enabled sheet gives Excel2007MacroEnabled.
        /// The plain sheet gives StrictOpenXml through the strict relationship and Excel2007
        /// otherwise. Parts with a null or other content type are skipped, and null means nothing
        /// matched.
        /// </summary>
        private static WorkbookFormat? GetWorkbookFormat(IPackage package)
        {
            foreach (IPackageRelationship relationship in package.GetRelationships())
            {
                if ((relationship.RelationshipType == @"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument") || (relationship.RelationshipType == @"http://purl.oclc.org/ooxml/officeDocument/relationships/officeDocument"))
                {
                    Uri targetPartPath = PackageUtilities.GetTargetPartPath(relationship);
                    string contentType = package.GetPart(targetPartPath).ContentType;
                    if (contentType == null)
                    {
                        continue;
                    }
                    if (!(contentType == @"application/vnd.openxmlformats-officedocument.spreadsheetml.template.main+xml"))
                    {
                        if (!(contentType == @"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml"))
                        {
                            if (!(contentType == @"application/vnd.ms-excel.template.macroEnabled.main+xml"))
                            {
                                if (contentType != @"application/vnd.ms-excel.sheet.macroEnabled.main+xml")
                                {
                                    continue;
                                }
                            }
                            else
                            {
                                return WorkbookFormat.Excel2007MacroEnabledTemplate;
                            }
                        }
                        else
                        {
                            // Both relationship namespaces share the same sheet content type here,
                            // so the relationship type is what tells strict from transitional.
                            if (relationship.RelationshipType == @"http://purl.oclc.org/ooxml/officeDocument/relationships/officeDocument")
                            {
                                return WorkbookFormat.StrictOpenXml;
                            }
                            return WorkbookFormat.Excel2007;
                        }
                        return WorkbookFormat.Excel2007MacroEnabled;
                    }
                    return WorkbookFormat.Excel2007Template;
                }
            }
            return null;
        }

        /// <summary>
        /// Non-throwing form: Undefined is returned when detection fails.
        /// </summary>
        public static WorkbookFormat GetWorkbookFormat(string fileName, Stream workbookStream, WorkbookOptionsBase options) => 
            GetWorkbookFormat(fileName, workbookStream, null, false, options);

        /// <summary>
        /// Throwing form; when associatedStream is given, its content is examined instead of the
        /// file at fileName.
        /// </summary>
        public static WorkbookFormat GetWorkbookFormat(string fileName, string parameterName, WorkbookOptionsBase options, Stream associatedStream = null) => 
            GetWorkbookFormat(fileName, associatedStream, parameterName, true, options);

        /// <summary>
        /// A format that Workbook.GetWorkbookFormat derives from the file name wins when there is
        /// one. Only after that is the content examined, from workbookStream if supplied and
        /// otherwise from the file path.
        /// </summary>
        private static WorkbookFormat GetWorkbookFormat(string fileName, Stream workbookStream, string parameterName, bool throwExcepionOnError, WorkbookOptionsBase options)
        {
            WorkbookFormat? workbookFormat = Workbook.GetWorkbookFormat(fileName);
            if (workbookFormat != null)
            {
                return workbookFormat.Value;
            }
            if (workbookStream != null)
            {
                return GetWorkbookFormat(workbookStream, parameterName, throwExcepionOnError, options);
            }
            return GetWorkbookFormatFromPath(fileName, parameterName, throwExcepionOnError, options);
        }

        /// <summary>
        /// Piecewise-linear hue channel for HLS-to-RGB conversion. Across one HLSMAX cycle the
        /// result rises from n1 to n2 over the first sixth and stays at n2 until one half. It then
        /// falls back to n1 by two thirds and stays at n1 to the end. Adding HLSMAX / 12 before
        /// dividing by HLSMAX / 6 rounds to the nearest integer, so hue = HLSMAX / 12 lands about
        /// halfway between n1 and n2.
        /// </summary>
        private static int HueToRGB(int n1, int n2, int hue)
        {

            // A single wrap in each direction brings a hue that is at most one cycle out of range
            // back into 0..HLSMAX.
            if (hue < 0)
                hue += HLSMAX;
            if (hue > HLSMAX)
                hue -= HLSMAX;

            if (hue < (HLSMAX / 6))
                return (n1 + (((n2 - n1) * hue + (HLSMAX / 12)) / (HLSMAX / 6)));
            if (hue < (HLSMAX / 2))
                return n2;
            if (hue < ((HLSMAX * 2) / 3))
                return (n1 + (((n2 - n1) * (((HLSMAX * 2) / 3) - hue) + (HLSMAX / 12)) / (HLSMAX / 6)));

            return n1;
        }

        /// <summary>
        /// Defined as the negation of Is2007Format, so Undefined and any unnamed value also count
        /// as 2003 format.
        /// </summary>
        public static bool Is2003Format(WorkbookFormat format) => 
            !Is2007Format(format);

        /// <summary>
        /// True only for the five Open XML based formats listed; the binary formats and unknown
        /// values give false.
        /// </summary>
        public static bool Is2007Format(WorkbookFormat fileFormat)
        {
            switch (fileFormat)
            {
                case WorkbookFormat.Excel97To2003:
                case WorkbookFormat.Excel97To2003Template:
                    return false;

                case WorkbookFormat.Excel2007:
                case WorkbookFormat.Excel2007MacroEnabled:
                case WorkbookFormat.Excel2007MacroEnabledTemplate:
                case WorkbookFormat.Excel2007Template:
                case WorkbookFormat.StrictOpenXml:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// This and the other IsXxxDefined methods check that a value is one of its enum's listed
        /// members, so an arbitrary integer cast to the enum type returns false.
        /// </summary>
        public static bool IsCellBorderLineStyleDefined(CellBorderLineStyle value)
        {
            switch (value)
            {
                case CellBorderLineStyle.Default:
                case CellBorderLineStyle.None:
                case CellBorderLineStyle.Thin:
                case CellBorderLineStyle.Medium:
                case CellBorderLineStyle.Dashed:
                case CellBorderLineStyle.Dotted:
                case CellBorderLineStyle.Thick:
                case CellBorderLineStyle.Double:
                case CellBorderLineStyle.Hair:
                case CellBorderLineStyle.MediumDashed:
                case CellBorderLineStyle.DashDot:
                case CellBorderLineStyle.MediumDashDot:
                case CellBorderLineStyle.DashDotDot:
                case CellBorderLineStyle.MediumDashDotDot:
                case CellBorderLineStyle.SlantedDashDot:
                    return true;
            }
            return false;
        }

        public static bool IsCellReferenceModeDefined(CellReferenceMode value)
        {
            switch (value)
            {
                case CellReferenceMode.R1C1:
                case CellReferenceMode.A1:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Compares only the LCID of CurrentCulture against a single value.
        /// </summary>
        public static bool IsCurrentCultureJapanese =>
            (CurrentCulture.LCID == 0x411);

        /// <summary>
        /// Tests just the DiagonalDown bit, whatever other bits are set; a value holding both
        /// diagonals is true here and in IsDiagonalUpSet.
        /// </summary>
        public static bool IsDiagonalDownSet(DiagonalBorders diagonalBorders) => 
            ((diagonalBorders & DiagonalBorders.DiagonalDown) == DiagonalBorders.DiagonalDown);

        public static bool IsDiagonalUpSet(DiagonalBorders diagonalBorders) => 
            ((diagonalBorders & DiagonalBorders.DiagonalUp) == DiagonalBorders.DiagonalUp);

        /// <summary>
        /// An edge is the top, bottom, left or right color or style; every other CellFormatValue
        /// gives false.
        /// </summary>
        public static bool IsEdgeBorderValue(CellFormatValue value) => 
            (IsHorizontalBorderValue(value) || IsVerticalBorderValue(value));

        /// <summary>
        /// Checked through the integer value: only 0, 1 and 2 count as defined.
        /// </summary>
        public static bool IsExcelDefaultableBooleanDefined(ExcelDefaultableBoolean value)
        {
            switch (ToInt(value))
            {
                case 0:
                case 1:
                case 2:
                    return true;
            }
            return false;
        }

        internal static bool IsHorizontalBorderValue(CellFormatValue value)
        {
            switch (value)
            {
                case CellFormatValue.BottomBorderColorInfo:
                case CellFormatValue.BottomBorderStyle:
                case CellFormatValue.TopBorderColorInfo:
                case CellFormatValue.TopBorderStyle:
                    return true;
            }
            return false;
        }

        public static bool IsHorizontalCellAlignmentDefined(HorizontalCellAlignment value)
        {
            switch (value)
            {
                case HorizontalCellAlignment.Default:
                case HorizontalCellAlignment.General:
                case HorizontalCellAlignment.Left:
                case HorizontalCellAlignment.Center:
                case HorizontalCellAlignment.Right:
                case HorizontalCellAlignment.Fill:
                case HorizontalCellAlignment.Justify:
                case HorizontalCellAlignment.CenterAcrossSelection:
                case HorizontalCellAlignment.Distributed:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The binary 97–2003 formats count as macro-capable, along with the two macro-enabled Open
        /// XML formats. Plain, template and strict Open XML formats, and unknown values, give
        /// false.
        /// </summary>
        public static bool IsMacroEnabledFormat(WorkbookFormat fileFormat)
        {
            switch (fileFormat)
            {
                case WorkbookFormat.Excel97To2003:
                case WorkbookFormat.Excel97To2003Template:
                case WorkbookFormat.Excel2007MacroEnabled:
                case WorkbookFormat.Excel2007MacroEnabledTemplate:
                    return true;

                case WorkbookFormat.Excel2007:
                case WorkbookFormat.Excel2007Template:
                case WorkbookFormat.StrictOpenXml:
                    return false;
            }
            return false;
        }

        /// <summary>
        /// True when the value is null after CoerceNullResolvedValue has adjusted it, so values
        /// that coerce to null count as well.
        /// </summary>
        public static bool IsNullResolved(object value)
        {
            CoerceNullResolvedValue(ref value);
            return (value == null);
        }

        /// <summary>
        /// Checks the boxed runtime type against the eleven built-in numeric types; bool, char,
        /// numeric strings and null all give false.
        /// </summary>
        public static bool IsNumber(object value) => 
            (((((((value is sbyte) || (value is byte)) || ((value is short) || (value is ushort))) || ((value is int) || (value is uint))) || ((value is long) || (value is ulong))) || ((value is float) || (value is double))) || (value is decimal));

        /// <summary>
        /// Stricter than IsNumber for doubles, because infinity and NaN are rejected. Other values
        /// count when IsPrimitive accepts their type, or the type is decimal, with bool and char
        /// excluded. value must not be null, since GetType is called on it.
        /// </summary>
        public static bool IsNumericType(object value)
        {
            if (value is double)
            {
                double d = (double) value;
                if (double.IsInfinity(d) || double.IsNaN(d))
                {
                    return false;
                }
                return true;
            }
            Type type = value.GetType();
            if ((IsPrimitive(type) || (type == typeof(decimal))) && ((type != typeof(bool)) && (type != typeof(char))))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true for angles in degrees in bands around 90, 270, -90 and so on. For 90, (90 +
        /// 45) % 180 = 135, which is at least 90, so the result is true. For 135 the sum is 180 and
        /// the remainder 0, so the result is false. Angles from -45 up to but not including 45
        /// always give false.
        /// </summary>
        internal static bool IsRotatedShapeAngle(float angle)
        {
            if (angle >= 45f)
            {
                return (((angle + 45f) % 180f) >= 90f);
            }
            // C# % keeps the sign of the dividend, so negative angles are compared against -90.
            // For -90, (-90 - 45) % 180 = -135, which is below -90, so the result is true. For
            // -135, the remainder of -180 is 0, so the result is false.
            return (((angle < -45f) && (((angle - 45f) % 180f) < -90f)));
        }

        public static bool IsTextFormatModeDefined(TextFormatMode value)
        {
            switch (value)
            {
                case TextFormatMode.AsDisplayed:
                case TextFormatMode.IgnoreCellWidth:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// True when any character lies above U+00FF. Each chunk of up to 100 characters is encoded
        /// as little-endian UTF-16, and only the high byte of each code unit, at the odd indexes,
        /// is tested. 'é' (U+00E9) encodes as E9 00 and passes, while U+0100 encodes as 00 01 and
        /// returns true. An empty string returns false.
        /// </summary>
        public static bool IsUnicodeString(string value)
        {
            byte[] bytes;
            int startIndex = 0;
            while (startIndex < value.Length)
            {
                int count = value.Length - startIndex;
                // Chunking keeps each temporary byte array small and lets a match early in a long
                // string return without encoding the rest.
                if (count > 100)
                {
                    count = 100;
                }
                bytes = Encoding.Unicode.GetBytes(value.Substring(startIndex, count));
                for (int i = 1; i < bytes.Length; i += 2)
                {
                    if (bytes[i] != 0)
                    {
                        return true;
                    }
                }
                startIndex += count;
            }
            return false;
        }

        internal static bool IsVerticalBorderValue(CellFormatValue value)
        {
            switch (value)
            {
                case CellFormatValue.LeftBorderColorInfo:
                case CellFormatValue.LeftBorderStyle:
                case CellFormatValue.RightBorderColorInfo:
                case CellFormatValue.RightBorderStyle:
                    return true;
            }
            return false;
        }

        public static bool IsVerticalCellAlignmentDefined(VerticalCellAlignment value)
        {
            switch (value)
            {
                case VerticalCellAlignment.Default:
                case VerticalCellAlignment.Top:
                case VerticalCellAlignment.Center:
                case VerticalCellAlignment.Bottom:
                case VerticalCellAlignment.Justify:
                case VerticalCellAlignment.Distributed:
                    return true;
            }
            return false;
        }

        public static bool IsWorksheetColumnWidthUnitDefined(WorksheetColumnWidthUnit value)
        {
            switch (value)
            {
                case WorksheetColumnWidthUnit.Character:
                case WorksheetColumnWidthUnit.Character256th:
                case WorksheetColumnWidthUnit.CharacterPaddingExcluded:
                case WorksheetColumnWidthUnit.Pixel:
                case WorksheetColumnWidthUnit.Point:
                case WorksheetColumnWidthUnit.Twip:
                    return true;
            }
            return false;
        }

        public static bool IsWorkbookFormatDefined(WorkbookFormat value)
        {
            switch (value)
            {
                case WorkbookFormat.Excel97To2003:
                case WorkbookFormat.Excel97To2003Template:

                case WorkbookFormat.Excel2007:
                case WorkbookFormat.Excel2007MacroEnabled:
                case WorkbookFormat.Excel2007MacroEnabledTemplate:
                case WorkbookFormat.Excel2007Template:
                case WorkbookFormat.StrictOpenXml:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns whatever LoadImageFromUriHelper stores through its ref argument, or null if it
        /// stores nothing.
        /// </summary>
        [SecuritySafeCritical]
        public static ImageData LoadImageFromUri(Workbook workbook, Uri link)
        {
            ImageData data = null;
            LoadImageFromUriHelper(workbook, link, ref data);
            return data;
        }

        /// <summary>
        /// On a tie, a is returned.
        /// </summary>
        public static BorderThickness Max(BorderThickness a, BorderThickness b)
        {
            if (a >= b)
            {
                return a;
            }
            return b;
        }

        /// <summary>
        /// Builds a new object whose public properties take majorObject's values where set and
        /// minorObject's otherwise. If either side is null, the other is returned. Differing
        /// runtime types, or a type Activator.CreateInstance cannot build, return majorObject
        /// itself rather than a merge.
        /// </summary>
        public static T MergeObject<T>(T majorObject, T minorObject) where T: class
        {
            object mergedValue;
            if (minorObject == null)
            {
                return majorObject;
            }
            if (majorObject == null)
            {
                return minorObject;
            }
            Type type = majorObject.GetType();
            if (type != minorObject.GetType())
            {
                return majorObject;
            }
            try
            {
                // Needs a public parameterless constructor; a failure here lands in the outer
                // catch and returns majorObject.
                T merged = (T) Activator.CreateInstance(type);
                foreach (PropertyInfo property in type.GetProperties())
                {
                    try
                    {
                        object majorValue = property.GetValue(majorObject, null);
                        object minorValue = property.GetValue(minorObject, null);
                        Type propertyType = property.PropertyType;
                        // List properties are filled, not assigned. Items come from major's list
                        // when it has any, otherwise from minor's, and are added to the list the
                        // new instance already exposes, so no setter is needed. A null major list
                        // throws into the inner catch, leaving the property as constructed.
                        if (typeof(IList).IsAssignableFrom(propertyType))
                        {
                            IList majorList = (IList) majorValue;
                            IList minorList = (IList) minorValue;
                            IList sourceList = (majorList.Count > 0) ? majorList : minorList;
                            IList mergedList = (IList) property.GetValue(merged, null);
                            foreach (object item in sourceList)
                            {
                                mergedList.Add(item);
                            }
                        }
                        else if (property.CanWrite)
                        {
                            // For types IsValueType accepts, and for strings, major's value is
                            // taken unless it is null. An empty string from major is kept over
                            // minor's value.
                            if (IsValueType(propertyType) || (propertyType == typeof(string)))
                            {
                                mergedValue = majorValue ?? minorValue;
                            }
                            else
                            {
                                // Other reference values are merged recursively by the same rules,
                                // using the runtime type of major's value.
                                mergedValue = MergeObject<object>(majorValue, minorValue);
                            }
                            // An exception while reading, merging or setting one property is
                            // caught, so the rest are still merged; that property keeps whatever
                            // the constructor gave it.
                            property.SetValue(merged, mergedValue, null);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                return merged;
            }
            catch (Exception)
            {
                return majorObject;
            }
        }

        /// <summary>
        /// Takes the rectangle by ref because Rectangle is a struct; Offset on a copy would not
        /// change the caller's value.
        /// </summary>
        public static void OffsetRectangle(ref Rectangle rectangle, int x, int y)
        {
            rectangle.Offset(x, y);
        }

        /// <summary>
        /// Treats the whole string as the address, so it succeeds only when nothing precedes or
        /// follows the cell reference.
        /// </summary>
        [Obsolete("Use the format specific directed method, trace calls to see what the source file foromat it.")]
        public static bool ParseA1CellAddress(string address, WorkbookFormat format, CultureInfo culture, out short columnIndex, out int rowIndex) => 
            ParseA1CellAddress(address, 0, address.Length, format, culture, out columnIndex, out rowIndex);

        /// <summary>
        /// Parses an A1 address at addressStartIndex as a column part immediately followed by a row
        /// part. It succeeds only when both parse and together consume exactly length characters.
        /// "B12" with length 3 passes, while the same text followed by extra characters fails. The
        /// relative flags the parsers report are discarded.
        /// </summary>
        public static bool ParseA1CellAddress(string valueWithAddress, int addressStartIndex, int length, WorkbookFormat format, CultureInfo culture, out short columnIndex, out int rowIndex)
        {
            columnIndex = 0;
            rowIndex = 0;
            bool isColumnRelative = false;
            int columnLength;
            if (!FormulaParser.ParseColumnAddressA1(valueWithAddress, addressStartIndex, format, culture, ref columnIndex, ref isColumnRelative, out columnLength))
            {
                return false;
            }
            bool isRowRelative = false;
            int rowLength;
            // The row parse starts where the column part ended.
            if (!FormulaParser.ParseRowAddressA1(valueWithAddress, addressStartIndex + columnLength, format, ref rowIndex, ref isRowRelative, out rowLength))
            {
                return false;
            }
            return ((rowLength + columnLength) == length);
        }

        /// <summary>
        /// Parses the address in the worksheet's current format and returns the worksheet's cached
        /// region for it, or null when parsing fails.
        /// </summary>
        public static WorksheetRegion ParseA1RegionAddress(string address, Worksheet worksheet, CultureInfo culture)
        {
            int firstRowIndex;
            short firstColumnIndex;
            int lastRowIndex;
            short lastColumnIndex;
            ParseA1RegionAddress(address, worksheet.CurrentFormat, culture, out firstRowIndex, out firstColumnIndex, out lastRowIndex, out lastColumnIndex);
            // A successful parse sets all four indexes together, so a non-negative lastRowIndex
            // means a full region.
            if (0 <= lastRowIndex)
            {
                return worksheet.GetCachedRegion(firstRowIndex, firstColumnIndex, lastRowIndex, lastColumnIndex);
            }
            if (0 <= firstRowIndex)
            {
                return worksheet.GetCachedRegion(firstRowIndex, firstColumnIndex, firstRowIndex, firstColumnIndex);
            }
            return null;
        }

        /// <summary>
        /// Fills the four outputs with an ordered rectangle, or leaves all of them at -1 when the
        /// address is not understood. With a colon, the two sides are tried as cell:cell, then
        /// column:column covering all rows, then row:row covering all columns. Without a colon,
        /// only a single cell is accepted. "C5:A1" gives the same result as "A1:C5".
        /// </summary>
        public static void ParseA1RegionAddress(string address, WorkbookFormat format, CultureInfo culture, out int firstRowIndex, out short firstColumnIndex, out int lastRowIndex, out short lastColumnIndex)
        {
            firstRowIndex = -1;
            firstColumnIndex = -1;
            lastRowIndex = -1;
            lastColumnIndex = -1;
            // TrimEnd with an empty array strips trailing white space.
            address = address.TrimEnd(new char[0]);
            // Splits at the first colon only; the two parts are then trimmed on the side next to
            // the colon.
            int index = address.IndexOf(':');
            if (index >= 0)
            {
                string firstAddress = address.Substring(0, index);
                firstAddress = firstAddress.TrimEnd(new char[0]);
                string lastAddress = address.Substring(index + 1);
                lastAddress = lastAddress.TrimStart(new char[0]);
                bool isParsed = false;
                short firstColumn = 0;
                int firstRow = 0;
                short lastColumn = 0;
                int lastRow = 0;
                if (ParseA1CellAddress(firstAddress, format, culture, out firstColumn, out firstRow) && ParseA1CellAddress(lastAddress, format, culture, out lastColumn, out lastRow))
                {
                    isParsed = true;
                }
                if (!isParsed)
                {
                    int length;
                    bool isRelative = false;
                    // Whole-column form such as "B:D". If a side parses as a column but has extra
                    // characters, the method returns here and the row form is not tried.
                    if (FormulaParser.ParseColumnAddressA1(firstAddress, 0, format, culture, ref firstColumn, ref isRelative, out length))
                    {
                        if (length != firstAddress.Length)
                        {
                            return;
                        }
                        if (FormulaParser.ParseColumnAddressA1(lastAddress, 0, format, culture, ref lastColumn, ref isRelative, out length))
                        {
                            if (length != lastAddress.Length)
                            {
                                return;
                            }
                            firstRow = 0;
                            // Column ranges span every row, from 0 to GetMaxRowCount(format) - 1.
                            lastRow = Workbook.GetMaxRowCount(format) - 1;
                            isParsed = true;
                        }
                    }
                }
                if (!isParsed)
                {
                    int length;
                    bool isRelative = false;
                    if (FormulaParser.ParseRowAddressA1(firstAddress, 0, format, ref firstRow, ref isRelative, out length))
                    {
                        if (length != firstAddress.Length)
                        {
                            return;
                        }
                        if (FormulaParser.ParseRowAddressA1(lastAddress, 0, format, ref lastRow, ref isRelative, out length))
                        {
                            if (length != lastAddress.Length)
                            {
                                return;
                            }
                            firstColumn = 0;
                            // Row ranges span every column, from 0 to GetMaxColumnCount(format) -
                            // 1.
                            lastColumn = (short)(Workbook.GetMaxColumnCount(format) - 1);
                            isParsed = true;
                        }
                    }
                }
                if (isParsed)
                {
                    // Reversed ranges are normalized so that first is never greater than last in
                    // either dimension.
                    if (lastColumn < firstColumn)
                    {
                        SwapValues<short>(ref firstColumn, ref lastColumn);
                    }
                    if (lastRow < firstRow)
                    {
                        SwapValues<int>(ref firstRow, ref lastRow);
                    }
                    firstRowIndex = firstRow;
                    firstColumnIndex = firstColumn;
                    lastRowIndex = lastRow;
                    lastColumnIndex = lastColumn;
                }
            }
            else
            {
                short columnIndex;
                int rowIndex;
                if (ParseA1CellAddress(address, format, culture, out columnIndex, out rowIndex))
                {
                    firstRowIndex = lastRowIndex = rowIndex;
                    firstColumnIndex = lastColumnIndex = columnIndex;
                }
            }
        }

        /// <summary>
        /// Treats the whole string as the R1C1 address.
        /// </summary>
        public static bool ParseR1C1CellAddress(string address, WorkbookFormat format, out short columnNumber, out bool columnNumberIsOffset, out int rowNumber, out bool rowNumberIsOffset) => 
            ParseR1C1CellAddress(address, 0, address.Length, format, out columnNumber, out columnNumberIsOffset, out rowNumber, out rowNumberIsOffset);

        /// <summary>
        /// In R1C1 the row part comes first and the column part immediately after it. Success needs
        /// both to parse and exactly length characters to be consumed. Each IsOffset flag reports
        /// whether its number is an offset rather than an absolute value.
        /// </summary>
        public static bool ParseR1C1CellAddress(string valueWithAddress, int addressStartIndex, int length, WorkbookFormat format, out short columnNumber, out bool columnNumberIsOffset, out int rowNumber, out bool rowNumberIsOffset)
        {
            columnNumber = 0;
            columnNumberIsOffset = false;
            rowNumber = 0;
            rowNumberIsOffset = false;
            int rowLength;
            if (!FormulaParser.ParseRowAddressR1C1(valueWithAddress, addressStartIndex, format, ref rowNumber, ref rowNumberIsOffset, out rowLength))
            {
                return false;
            }
            int columnLength;
            if (!FormulaParser.ParseColumnAddressR1C1(valueWithAddress, addressStartIndex + rowLength, format, ref columnNumber, ref columnNumberIsOffset, out columnLength))
            {
                return false;
            }
            return ((columnLength + rowLength) == length);
        }

        /// <summary>
        /// Same structure as the A1 version, plus offset handling. When any part is an offset, the
        /// numbers are converted using originCellRow and originCellColumnIndex. Without an origin
        /// row, the method returns with the outputs still -1. Whole-column ranges cover all rows
        /// and whole-row ranges all columns.
        /// </summary>
        public static void ParseR1C1RegionAddress(string address, WorkbookFormat format, WorksheetRow originCellRow, short originCellColumnIndex, out int firstRowIndex, out short firstColumnIndex, out int lastRowIndex, out short lastColumnIndex)
        {
            firstRowIndex = -1;
            firstColumnIndex = -1;
            lastRowIndex = -1;
            lastColumnIndex = -1;
            address = address.TrimEnd(new char[0]);
            int index = address.IndexOf(':');
            if (index >= 0)
            {
                string firstAddress = address.Substring(0, index);
                firstAddress = firstAddress.TrimEnd(new char[0]);
                string lastAddress = address.Substring(index + 1);
                lastAddress = lastAddress.TrimStart(new char[0]);
                bool isParsed = false;
                short firstColumn = 0;
                bool firstColumnIsOffset = false;
                int firstRow = 0;
                bool firstRowIsOffset = false;
                short lastColumn = 0;
                bool lastColumnIsOffset = false;
                int lastRow = 0;
                bool lastRowIsOffset = false;
                if (ParseR1C1CellAddress(firstAddress, format, out firstColumn, out firstColumnIsOffset, out firstRow, out firstRowIsOffset) && ParseR1C1CellAddress(lastAddress, format, out lastColumn, out lastColumnIsOffset, out lastRow, out lastRowIsOffset))
                {
                    isParsed = true;
                }
                if (!isParsed)
                {
                    int length;
                    if (FormulaParser.ParseColumnAddressR1C1(firstAddress, 0, format, ref firstColumn, ref firstColumnIsOffset, out length))
                    {
                        if (length != firstAddress.Length)
                        {
                            return;
                        }
                        if (FormulaParser.ParseColumnAddressR1C1(lastAddress, 0, format, ref lastColumn, ref lastColumnIsOffset, out length))
                        {
                            if (length != lastAddress.Length)
                            {
                                return;
                            }
                            firstRow = 0;
                            firstRowIsOffset = false;
                            lastRow = Workbook.GetMaxRowCount(format) - 1;
                            lastRowIsOffset = false;
                            isParsed = true;
                        }
                    }
                }
                if (!isParsed)
                {
                    int length;
                    if (FormulaParser.ParseRowAddressR1C1(firstAddress, 0, format, ref firstRow, ref firstRowIsOffset, out length))
                    {
                        if (length != firstAddress.Length)
                        {
                            return;
                        }
                        if (FormulaParser.ParseRowAddressR1C1(lastAddress, 0, format, ref lastRow, ref lastRowIsOffset, out length))
                        {
                            if (length != lastAddress.Length)
                            {
                                return;
                            }
                            firstColumn = 0;
                            firstColumnIsOffset = false;
                            lastColumn = (short)(Workbook.GetMaxColumnCount(format) - 1);
                            lastColumnIsOffset = false;
                            isParsed = true;
                        }
                    }
                }
                if (isParsed)
                {
                    // Offsets are converted before the swap below, so the comparison is between
                    // absolute indexes.
                    if ((((lastColumnIsOffset || lastRowIsOffset) || firstColumnIsOffset) || firstRowIsOffset))
                    {
                        // Offsets cannot be converted without an origin row, so the region is left
                        // unparsed.
                        if (originCellRow == null)
                        {
                            return;
                        }
                        // Once any part is an offset, all four parts go through the converters,
                        // each with its own flag.
                        firstColumn = (short)GetColumnNumber(firstColumn, firstColumnIsOffset, originCellRow, originCellColumnIndex);
                        firstRow = GetRowNumber(firstRow, firstRowIsOffset, originCellRow);
                        lastColumn = (short)GetColumnNumber(lastColumn, lastColumnIsOffset, originCellRow, originCellColumnIndex);
                        lastRow = GetRowNumber(lastRow, lastRowIsOffset, originCellRow);
                    }
                    if (lastColumn < firstColumn)
                    {
                        SwapValues<short>(ref firstColumn, ref lastColumn);
                    }
                    if (lastRow < firstRow)
                    {
                        SwapValues<int>(ref firstRow, ref lastRow);
                    }
                    firstRowIndex = firstRow;
                    firstColumnIndex = firstColumn;
                    lastRowIndex = lastRow;
                    lastColumnIndex = lastColumn;
                }
            }
            else
            {
                short columnNumber;
                bool columnNumberIsOffset;
                int rowNumber;
                bool rowNumberIsOffset;
                if (ParseR1C1CellAddress(address, format, out columnNumber, out columnNumberIsOffset, out rowNumber, out rowNumberIsOffset))
                {
                    if (columnNumberIsOffset || rowNumberIsOffset)
                    {
                        if (originCellRow == null)
                        {
                            return;
                        }
                        columnNumber = (short)GetColumnNumber(columnNumber, columnNumberIsOffset, originCellRow, originCellColumnIndex);
                        rowNumber = GetRowNumber(rowNumber, rowNumberIsOffset, originCellRow);
                    }
                    firstRowIndex = lastRowIndex = rowNumber;
                    firstColumnIndex = lastColumnIndex = columnNumber;
                }
                else
                {
                    // Without a colon, when the cell form fails, a lone column reference becomes a
                    // full column and a lone row reference a full row.
                    int columnLength;
                    if (FormulaParser.ParseColumnAddressR1C1(address, 0, format, ref columnNumber, ref columnNumberIsOffset, out columnLength))
                    {
                        if (columnLength != address.Length)
                        {
                            return;
                        }
                        // Only an offset column needs the origin; an absolute column is used as
                        // parsed.
                        if (columnNumberIsOffset)
                        {
                            if (originCellRow == null)
                            {
                                return;
                            }
                            columnNumber = (short)GetColumnNumber(columnNumber, columnNumberIsOffset, originCellRow, originCellColumnIndex);
                        }
                        firstRowIndex = 0;
                        firstColumnIndex = columnNumber;
                        lastRowIndex = Workbook.GetMaxRowCount(format) - 1;
                        lastColumnIndex = columnNumber;
                    }
                    int rowLength;
                    if (FormulaParser.ParseRowAddressR1C1(address, 0, format, ref rowNumber, ref rowNumberIsOffset, out rowLength))
                    {
                        if (rowLength != address.Length)
                        {
                            return;
                        }
                        // As with the column, the origin row is needed only when the row number is
                        // an offset.
                        if (rowNumberIsOffset)
                        {
                            if (originCellRow == null)
                            {
                                return;
                            }
                            rowNumber = GetRowNumber(rowNumber, rowNumberIsOffset, originCellRow);
                        }
                        firstRowIndex = rowNumber;
                        firstColumnIndex = 0;
                        lastRowIndex = rowNumber;
                        lastColumnIndex = (short)(Workbook.GetMaxColumnCountInternal(format) - 1);
                    }
                }
            }
        }

        /// <summary>
        /// Picks the parser by reference mode: culture is used only for A1, and the origin row and
        /// column only for R1C1.
        /// </summary>
        public static void ParseRegionAddress(string address, WorkbookFormat format, CellReferenceMode cellReferenceMode, CultureInfo culture, WorksheetRow originCellRow, short originCellColumnIndex, out int firstRowIndex, out short firstColumnIndex, out int lastRowIndex, out short lastColumnIndex)
        {
            if (cellReferenceMode == CellReferenceMode.A1)
            {
                ParseA1RegionAddress(address, format, culture, out firstRowIndex, out firstColumnIndex, out lastRowIndex, out lastColumnIndex);
            }
            else
            {
                ParseR1C1RegionAddress(address, format, originCellRow, originCellColumnIndex, out firstRowIndex, out firstColumnIndex, out lastRowIndex, out lastColumnIndex);
            }
        }

        /// <summary>
        /// Extension method that stores changeInfo at index; an index outside the array throws
        /// IndexOutOfRangeException.
        /// </summary>
        internal static void PopulateArray<T>(this T[] changeInfos, int index, T changeInfo) where T: class
        {
            changeInfos[index] = changeInfo;
        }
    }
}
