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

        public static List<string> GetLines(string value, out List<int> lineIndexes, out List<string> newlines)
        {
            lineIndexes = new List<int>();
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
                        if ((i >= (value.Length - 1)) || (value[i + 1] != '\n'))
                        {
                            newlines.Add("\r");
                            break;
                        }
                        newlines.Add("\r\n");
                        i++;
                        break;

                    case '\n':
                        newlines.Add("\n");
                        list.Add(value.Substring(startIndex, i - startIndex));
                        break;

                    default:
                        continue;
                }
                startIndex = i + 1;
                lineIndexes.Add(startIndex);
            }
            list.Add(value.Substring(startIndex));
            return list;
        }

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
            SizeF dpi = new SizeF(96f, 96f);
            GetProcessDpiNative(ref dpi);
            return dpi;
        }

        public static int GetQuarter(DateTime value)
        {
            return ((((value.Month - 1) / 3) + 1));
        }

        public static List<CellAddressRange> GetRangesFromFormula(Formula formula)
        {
            List<CellAddressRange> list = new List<CellAddressRange>();
            if (formula == null)
            {
                return list;
            }
            foreach (FormulaToken token in formula.PostfixTokenList)
            {
                if ((!(token is MemOperatorBase) && !(token is UnionOperator)))
                {
                    Ref3DToken token2 = token as Ref3DToken;
                    if (token2 != null)
                    {
                        list.Add(new CellAddressRange(token2.CellAddress, token2.CellAddress));
                    }
                    else
                    {
                        Area3DToken token3 = token as Area3DToken;
                        if (token3 != null)
                        {
                            list.Add(token3.CellAddressRange);
                        }
                    }
                }
            }
            return list;
        }

        [SecuritySafeCritical]
        public static SizeF GetRegistryDpi()
        {
            SizeF dpi = Workbook.ProcessDpi;
            GetRegistryDpiNative(ref dpi);
            return dpi;
        }

        private static int GetRowNumber(int rowNumber, bool rowNumberIsOffset, WorksheetRow originCellRow) =>
            GetAddressNumberHelper(rowNumber, rowNumberIsOffset, originCellRow.Index, Workbook.GetMaxRowCount(originCellRow.Worksheet.CurrentFormat));

        public static string GetString(string name) => 
            SR.GetString(name);

        public static string GetString(string name, params object[] args) => 
            SR.GetString(name, args);

        internal static object GetWeakReferenceTarget(WeakReference weakRef)
        {
            object obj2;
            try
            {
                if ((weakRef == null) || !weakRef.IsAlive)
                {
                    return null;
                }
                obj2 = weakRef.Target;
            }
            catch (InvalidOperationException)
            {
                return null;
            }
            return obj2;
        }

        public static WorkbookFormat GetWorkbookFormat(Stream stream, string parameterName, WorkbookOptionsBase options) => 
            GetWorkbookFormat(stream, parameterName, true, options);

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
            if (throwExcepionOnError)
            {
                throw new ArgumentException(GetString("LE_ArgumentException_InvalidFileFormat"), parameterName);
            }
            return WorkbookFormat.Undefined;
        }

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

        public static WorkbookFormat GetWorkbookFormat(string fileName, Stream workbookStream, WorkbookOptionsBase options) => 
            GetWorkbookFormat(fileName, workbookStream, (string) null, false, options);

        public static WorkbookFormat GetWorkbookFormat(string fileName, string parameterName, WorkbookOptionsBase options, Stream associatedStream = null) => 
            GetWorkbookFormat(fileName, associatedStream, parameterName, true, options);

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

        private static int HueToRGB(int n1, int n2, int hue)
        {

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

        public static bool Is2003Format(WorkbookFormat format) => 
            !Is2007Format(format);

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

        public static bool IsCurrentCultureJapanese =>
            (CurrentCulture.LCID == 0x411);

        public static bool IsDiagonalDownSet(DiagonalBorders diagonalBorders) => 
            ((diagonalBorders & DiagonalBorders.DiagonalDown) == DiagonalBorders.DiagonalDown);

        public static bool IsDiagonalUpSet(DiagonalBorders diagonalBorders) => 
            ((diagonalBorders & DiagonalBorders.DiagonalUp) == DiagonalBorders.DiagonalUp);

        public static bool IsEdgeBorderValue(CellFormatValue value) => 
            (IsHorizontalBorderValue(value) || IsVerticalBorderValue(value));

        public static bool IsExcelDefaultableBooleanDefined(ExcelDefaultableBoolean value)
        {
            int num = ToInt(value);
            switch (num)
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

        public static bool IsNullResolved(object value)
        {
            CoerceNullResolvedValue(ref value);
            return (value == null);
        }

        public static bool IsNumber(object value) => 
            (((((((value is sbyte) || (value is byte)) || ((value is short) || (value is ushort))) || ((value is int) || (value is uint))) || ((value is long) || (value is ulong))) || ((value is float) || (value is double))) || (value is decimal));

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

        internal static bool IsRotatedShapeAngle(float angle)
        {
            if (angle >= 45f)
            {
                return (((angle + 45f) % 180f) >= 90f);
            }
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

        public static bool IsUnicodeString(string value)
        {
            byte[] bytes;
            int startIndex = 0;
            while (startIndex < value.Length)
            {
                int count = value.Length - startIndex;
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

        [SecuritySafeCritical]
        public static ImageData LoadImageFromUri(Workbook workbook, Uri link)
        {
            ImageData data = null;
            LoadImageFromUriHelper(workbook, link, ref data);
            return data;
        }

        public static BorderThickness Max(BorderThickness a, BorderThickness b)
        {
            if (a >= b)
            {
                return a;
            }
            return b;
        }

        public static T MergeObject<T>(T majorObject, T minorObject) where T: class
        {
            object obj2;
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
                T local = (T) Activator.CreateInstance(type);
                foreach (PropertyInfo info in type.GetProperties())
                {
                    try
                    {
                        object obj3 = info.GetValue(majorObject, null);
                        object obj4 = info.GetValue(minorObject, null);
                        Type propertyType = info.PropertyType;
                        if (typeof(IList).IsAssignableFrom(propertyType))
                        {
                            IList list = (IList) obj3;
                            IList list2 = (IList) obj4;
                            IList list3 = (list.Count > 0) ? list : list2;
                            IList list4 = (IList) info.GetValue(local, null);
                            foreach (object obj5 in list3)
                            {
                                list4.Add(obj5);
                            }
                        }
                        else if (info.CanWrite)
                        {
                            if (IsValueType(propertyType) || (propertyType == typeof(string)))
                            {
                                obj2 = obj3 ?? obj4;
                            }
                            else
                            {
                                obj2 = MergeObject<object>(obj3, obj4);
                            }
                            info.SetValue(local, obj2, null);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                return local;
            }
            catch (Exception)
            {
                return majorObject;
            }
        }

        public static void OffsetRectangle(ref Rectangle rectangle, int x, int y)
        {
            rectangle.Offset(x, y);
        }

        [Obsolete("Use the format specific directed method, trace calls to see what the source file foromat it.")]
        public static bool ParseA1CellAddress(string address, WorkbookFormat format, CultureInfo culture, out short columnIndex, out int rowIndex) => 
            ParseA1CellAddress(address, 0, address.Length, format, culture, out columnIndex, out rowIndex);

        public static bool ParseA1CellAddress(string valueWithAddress, int addressStartIndex, int length, WorkbookFormat format, CultureInfo culture, out short columnIndex, out int rowIndex)
        {
            columnIndex = 0;
            rowIndex = 0;
            bool ignoreAddress = false;
            int n;
            if (!FormulaParser.ParseColumnAddressA1(valueWithAddress, addressStartIndex, format, culture, ref columnIndex, ref ignoreAddress, out n))
            {
                return false;
            }
            bool flag2 = false;
            int num2;
            if (!FormulaParser.ParseRowAddressA1(valueWithAddress, addressStartIndex + n, format, ref rowIndex, ref flag2, out num2))
            {
                return false;
            }
            return ((num2 + n) == length);
        }

        public static WorksheetRegion ParseA1RegionAddress(string address, Worksheet worksheet, CultureInfo culture)
        {
            int num;
            short num2;
            int num3;
            short num4;
            ParseA1RegionAddress(address, worksheet.CurrentFormat, culture, out num, out num2, out num3, out num4);
            if (0 <= num3)
            {
                return worksheet.GetCachedRegion(num, num2, num3, (int)num4);
            }
            if (0 <= num)
            {
                return worksheet.GetCachedRegion(num, num2, num, (int)num2);
            }
            return null;
        }

        public static void ParseA1RegionAddress(string address, WorkbookFormat format, CultureInfo culture, out int firstRowIndex, out short firstColumnIndex, out int lastRowIndex, out short lastColumnIndex)
        {
            firstRowIndex = -1;
            firstColumnIndex = -1;
            lastRowIndex = -1;
            lastColumnIndex = -1;
            address = address.TrimEnd(new char[0]);
            int index = address.IndexOf(':');
            if (index >= 0)
            {
                string valueWithAddress = address.Substring(0, index);
                valueWithAddress = valueWithAddress.TrimEnd(new char[0]);
                string str2 = address.Substring(index + 1);
                str2 = str2.TrimStart(new char[0]);
                bool flag = false;
                short columnIndex = 0;
                int rowIndex = 0;
                short num4 = 0;
                int num5 = 0;
                if (ParseA1CellAddress(valueWithAddress, format, culture, out columnIndex, out rowIndex) && ParseA1CellAddress(str2, format, culture, out num4, out num5))
                {
                    flag = true;
                }
                if (!flag)
                {
                    int num6;
                    bool flag2 = false;
                    if (FormulaParser.ParseColumnAddressA1(valueWithAddress, 0, format, culture, ref columnIndex, ref flag2, out num6))
                    {
                        if (num6 != valueWithAddress.Length)
                        {
                            return;
                        }
                        if (FormulaParser.ParseColumnAddressA1(str2, 0, format, culture, ref num4, ref flag2, out num6))
                        {
                            if (num6 != str2.Length)
                            {
                                return;
                            }
                            rowIndex = 0;
                            num5 = Workbook.GetMaxRowCount(format) - 1;
                            flag = true;
                        }
                    }
                }
                if (!flag)
                {
                    int num7;
                    bool flag3 = false;
                    if (FormulaParser.ParseRowAddressA1(valueWithAddress, 0, format, ref rowIndex, ref flag3, out num7))
                    {
                        if (num7 != valueWithAddress.Length)
                        {
                            return;
                        }
                        if (FormulaParser.ParseRowAddressA1(str2, 0, format, ref num5, ref flag3, out num7))
                        {
                            if (num7 != str2.Length)
                            {
                                return;
                            }
                            columnIndex = 0;
                            num4 = (short)(Workbook.GetMaxColumnCount(format) - 1);
                            flag = true;
                        }
                    }
                }
                if (flag)
                {
                    if (num4 < columnIndex)
                    {
                        SwapValues<short>(ref columnIndex, ref num4);
                    }
                    if (num5 < rowIndex)
                    {
                        SwapValues<int>(ref rowIndex, ref num5);
                    }
                    firstRowIndex = rowIndex;
                    firstColumnIndex = columnIndex;
                    lastRowIndex = num5;
                    lastColumnIndex = num4;
                }
            }
            else
            {
                short num9;
                int num10;
                if (ParseA1CellAddress(address, format, culture, out num9, out num10))
                {
                    firstRowIndex = lastRowIndex = num10;
                    firstColumnIndex = lastColumnIndex = num9;
                }
            }
        }

        public static bool ParseR1C1CellAddress(string address, WorkbookFormat format, out short columnNumber, out bool columnNumberIsOffset, out int rowNumber, out bool rowNumberIsOffset) => 
            ParseR1C1CellAddress(address, 0, address.Length, format, out columnNumber, out columnNumberIsOffset, out rowNumber, out rowNumberIsOffset);

        public static bool ParseR1C1CellAddress(string valueWithAddress, int addressStartIndex, int length, WorkbookFormat format, out short columnNumber, out bool columnNumberIsOffset, out int rowNumber, out bool rowNumberIsOffset)
        {
            columnNumber = 0;
            columnNumberIsOffset = false;
            rowNumber = 0;
            rowNumberIsOffset = false;
            int n;
            if (!FormulaParser.ParseRowAddressR1C1(valueWithAddress, addressStartIndex, format, ref rowNumber, ref rowNumberIsOffset, out n))
            {
                return false;
            }
            int num2;
            if (!FormulaParser.ParseColumnAddressR1C1(valueWithAddress, addressStartIndex + n, format, ref columnNumber, ref columnNumberIsOffset, out num2))
            {
                return false;
            }
            return ((num2 + n) == length);
        }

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
                string valueWithAddress = address.Substring(0, index);
                valueWithAddress = valueWithAddress.TrimEnd(new char[0]);
                string str2 = address.Substring(index + 1);
                str2 = str2.TrimStart(new char[0]);
                bool flag = false;
                short columnNumber = 0;
                bool columnNumberIsOffset = false;
                int rowNumber = 0;
                bool rowNumberIsOffset = false;
                short num5 = 0;
                bool flag3 = false;
                int num6 = 0;
                bool flag4 = false;
                if (ParseR1C1CellAddress(valueWithAddress, format, out columnNumber, out columnNumberIsOffset, out rowNumber, out rowNumberIsOffset) && ParseR1C1CellAddress(str2, format, out num5, out flag3, out num6, out flag4))
                {
                    flag = true;
                }
                if (!flag)
                {
                    int num7;
                    if (FormulaParser.ParseColumnAddressR1C1(valueWithAddress, 0, format, ref columnNumber, ref columnNumberIsOffset, out num7))
                    {
                        if (num7 != valueWithAddress.Length)
                        {
                            return;
                        }
                        if (FormulaParser.ParseColumnAddressR1C1(str2, 0, format, ref num5, ref flag3, out num7))
                        {
                            if (num7 != str2.Length)
                            {
                                return;
                            }
                            rowNumber = 0;
                            rowNumberIsOffset = false;
                            num6 = Workbook.GetMaxRowCount(format) - 1;
                            flag4 = false;
                            flag = true;
                        }
                    }
                }
                if (!flag)
                {
                    int num8;
                    if (FormulaParser.ParseRowAddressR1C1(valueWithAddress, 0, format, ref rowNumber, ref rowNumberIsOffset, out num8))
                    {
                        if (num8 != valueWithAddress.Length)
                        {
                            return;
                        }
                        if (FormulaParser.ParseRowAddressR1C1(str2, 0, format, ref num6, ref flag4, out num8))
                        {
                            if (num8 != str2.Length)
                            {
                                return;
                            }
                            columnNumber = 0;
                            columnNumberIsOffset = false;
                            num5 = (short)(Workbook.GetMaxColumnCount(format) - 1);
                            flag3 = false;
                            flag = true;
                        }
                    }
                }
                if (flag)
                {
                    if ((((flag3 || flag4) || columnNumberIsOffset) || rowNumberIsOffset))
                    {
                        if (originCellRow == null)
                        {
                            return;
                        }
                        columnNumber = (short)GetColumnNumber(columnNumber, columnNumberIsOffset, originCellRow, originCellColumnIndex);
                        rowNumber = GetRowNumber(rowNumber, rowNumberIsOffset, originCellRow);
                        num5 = (short)GetColumnNumber(num5, flag3, originCellRow, originCellColumnIndex);
                        num6 = GetRowNumber(num6, flag4, originCellRow);
                    }
                    if (num5 < columnNumber)
                    {
                        SwapValues<short>(ref columnNumber, ref num5);
                    }
                    if (num6 < rowNumber)
                    {
                        SwapValues<int>(ref rowNumber, ref num6);
                    }
                    firstRowIndex = rowNumber;
                    firstColumnIndex = columnNumber;
                    lastRowIndex = num6;
                    lastColumnIndex = num5;
                }
            }
            else
            {
                short num10;
                bool flag5;
                int num11;
                bool flag7;
                if (ParseR1C1CellAddress(address, format, out num10, out flag5, out num11, out flag7))
                {
                    if (flag5 || flag7)
                    {
                        if (originCellRow == null)
                        {
                            return;
                        }
                        num10 = (short)GetColumnNumber(num10, flag5, originCellRow, originCellColumnIndex);
                        num11 = GetRowNumber(num11, flag7, originCellRow);
                    }
                    firstRowIndex = lastRowIndex = num11;
                    firstColumnIndex = lastColumnIndex = num10;
                }
                else
                {
                    int num13;
                    if (FormulaParser.ParseColumnAddressR1C1(address, 0, format, ref num10, ref flag5, out num13))
                    {
                        if (num13 != address.Length)
                        {
                            return;
                        }
                        if (flag5)
                        {
                            if (originCellRow == null)
                            {
                                return;
                            }
                            num10 = (short)GetColumnNumber(num10, flag5, originCellRow, originCellColumnIndex);
                        }
                        firstRowIndex = 0;
                        firstColumnIndex = num10;
                        lastRowIndex = Workbook.GetMaxRowCount(format) - 1;
                        lastColumnIndex = num10;
                    }
                    int num14;
                    if (FormulaParser.ParseRowAddressR1C1(address, 0, format, ref num11, ref flag7, out num14))
                    {
                        if (num14 != address.Length)
                        {
                            return;
                        }
                        if (flag7)
                        {
                            if (originCellRow == null)
                            {
                                return;
                            }
                            num11 = GetRowNumber(num11, flag7, originCellRow);
                        }
                        firstRowIndex = num11;
                        firstColumnIndex = 0;
                        lastRowIndex = num11;
                        lastColumnIndex = (short)(Workbook.GetMaxColumnCountInternal(format) - 1);
                    }
                }
            }
        }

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

        internal static void PopulateArray<T>(this T[] changeInfos, int index, T changeInfo) where T: class
        {
            changeInfos[index] = changeInfo;
        }
    }
}
