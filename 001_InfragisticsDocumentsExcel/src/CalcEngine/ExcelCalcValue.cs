using System;
using System.Globalization;
using Infragistics.Documents.Excel.FormulaUtilities.CalcEngine;

namespace Infragistics.Documents.Excel.CalcEngine
{
	/// <summary>
	/// A value passed to or returned from an <see cref="ExcelCalcFunction"/>: a number, text, a boolean, a date, an empty value,
	/// an array, an error value or a reference, with the conversions Excel applies between them.
	/// </summary>
	public class ExcelCalcValue
	{
		#region Member Variables

		private readonly object _value;

		internal CalculationContext CalculationContext;

		#endregion //Member Variables

		#region Constructors

		/// <summary>
		/// Creates a value holding a number.
		/// </summary>
		public ExcelCalcValue(double value) : this((object)value) { }

		/// <summary>
		/// Creates a value holding a boolean.
		/// </summary>
		public ExcelCalcValue(bool value) : this((object)value) { }

		/// <summary>
		/// Creates a value holding text; null makes an empty value.
		/// </summary>
		public ExcelCalcValue(string value) : this((object)value) { }

		/// <summary>
		/// Creates a value holding a date, read as a serial date where a number is needed.
		/// </summary>
		public ExcelCalcValue(DateTime value) : this((object)value) { }

		/// <summary>
		/// Creates a value holding an error value.
		/// </summary>
		public ExcelCalcValue(ExcelCalcErrorValue value) : this((object)value) { }

		/// <summary>
		/// Creates a value holding an exception; it counts as an error value.
		/// </summary>
		public ExcelCalcValue(Exception value) : this((object)value) { }

		/// <summary>
		/// Creates a value holding any object: a number of any numeric type, text, a boolean, a date, an error value, an exception,
		/// a reference, or a two-dimensional array (rows, columns), which becomes an array value. A number that is not a number
		/// (NaN) or infinite becomes the #NUM! error.
		/// </summary>
		public ExcelCalcValue(object value)
		{
			ExcelCalcValue other = value as ExcelCalcValue;
			if (other != null)
				value = other._value;

			if (value is double && (double.IsNaN((double)value) || double.IsInfinity((double)value)))
				value = new ExcelCalcErrorValue(ExcelCalcErrorCode.Num);

			Array array = value as Array;
			if (array != null && array.Rank == 2)
				value = new ArrayProxy(array);

			_value = value;
		}

		#endregion //Constructors

		#region Properties

		/// <summary>
		/// Gets an empty value.
		/// </summary>
		public static ExcelCalcValue Empty
		{
			get { return new ExcelCalcValue((object)null); }
		}

		/// <summary>
		/// Gets the culture used to read numbers and dates from text.
		/// </summary>
		public CultureInfo Culture
		{
			get { return CultureInfo.CurrentCulture; }
		}

		/// <summary>
		/// Gets whether the value, after resolving a reference, is an array.
		/// </summary>
		public bool IsArray
		{
			get { return this.GetResolvedValue() is ArrayProxy; }
		}

		/// <summary>
		/// Gets whether the value, after resolving a reference, is a group of arrays.
		/// </summary>
		public bool IsArrayGroup
		{
			get { return this.GetResolvedValue() is ArrayProxy[]; }
		}

		/// <summary>
		/// Gets whether the value, after resolving a reference, is a boolean.
		/// </summary>
		public bool IsBoolean
		{
			get { return this.GetResolvedValue() is bool; }
		}

		internal bool IsDynamicReference { get; set; }

		/// <summary>
		/// Gets whether the value, after resolving a reference, is an error value or an exception.
		/// </summary>
		public bool IsError
		{
			get
			{
				object value = this.GetResolvedValue();
				return value is ExcelCalcErrorValue || value is Exception;
			}
		}

		/// <summary>
		/// Gets whether the value, after resolving a reference, is empty.
		/// </summary>
		public bool IsNull
		{
			get { return this.GetResolvedValue() == null; }
		}

		/// <summary>
		/// Gets whether the value is a reference.
		/// </summary>
		public bool IsReference
		{
			get { return _value is IExcelCalcReference; }
		}

		/// <summary>
		/// Gets whether the value, after resolving a reference, is text.
		/// </summary>
		public bool IsString
		{
			get { return this.GetResolvedValue() is string; }
		}

		/// <summary>
		/// Gets the object the value holds, without resolving a reference.
		/// </summary>
		public object Value
		{
			get { return _value; }
		}

		#endregion //Properties

		#region Methods

		#region AreValuesEqual

		/// <summary>
		/// Compares two values the way Excel's = operator does: text ignoring case, an empty value equal to 0, "" and FALSE,
		/// and values of different kinds never equal.
		/// </summary>
		public static bool AreValuesEqual(ExcelCalcValue x, ExcelCalcValue y)
		{
			return CompareTo(x, y) == 0;
		}

		#endregion //AreValuesEqual

		#region CompareTo

		/// <summary>
		/// Orders two values the way Excel's comparison operators do: numbers before text before booleans, text ignoring case,
		/// and an empty value read as the other side's zero value (0, "" or FALSE).
		/// </summary>
		/// <returns>Less than zero, zero or more than zero as <paramref name="x"/> is less than, equal to or greater than <paramref name="y"/>.</returns>
		public static int CompareTo(ExcelCalcValue x, ExcelCalcValue y)
		{
			object left = ToComparable(x);
			object right = ToComparable(y);

			if (left == null)
				left = ZeroValueOf(right);
			if (right == null)
				right = ZeroValueOf(left);

			int leftRank = RankOf(left);
			int rightRank = RankOf(right);
			if (leftRank != rightRank)
				return leftRank.CompareTo(rightRank);

			if (left is string)
				return string.Compare((string)left, (string)right, CultureInfo.CurrentCulture, CompareOptions.IgnoreCase);

			return ((IComparable)left).CompareTo(right);
		}

		private static object ToComparable(ExcelCalcValue calcValue)
		{
			if (calcValue == null)
				return null;

			object value = calcValue.GetResolvedValue(true);
			if (value == null || value is string || value is bool || value is double)
				return value;

			double number;
			if (IsNumber(value) && calcValue.ToDouble(out number))
				return number;

			return calcValue.ToString();
		}

		private static int RankOf(object value)
		{
			if (value is double)
				return 0;
			if (value is string)
				return 1;
			return 2;
		}

		private static object ZeroValueOf(object other)
		{
			if (other is string)
				return string.Empty;
			if (other is bool)
				return false;
			return 0d;
		}

		#endregion //CompareTo

		#region GetResolvedValue

		/// <summary>
		/// Gets the object the value holds, reading through a single-cell reference to the cell's value.
		/// </summary>
		public object GetResolvedValue()
		{
			return this.GetResolvedValue(false);
		}

		/// <summary>
		/// Gets the object the value holds, reading through a single-cell reference to the cell's value.
		/// </summary>
		/// <param name="convertDateTimeToNumber">True to give a date as its serial date.</param>
		public object GetResolvedValue(bool convertDateTimeToNumber)
		{
			object value = _value;

			IExcelCalcReference reference = value as IExcelCalcReference;
			if (reference != null)
			{
				if (reference.IsEnumerable)
					return reference;

				ExcelCalcValue cellValue = reference.Value;
				value = cellValue == null ? null : cellValue.GetResolvedValue(false);
			}

			if (convertDateTimeToNumber && value is DateTime)
				return DateTimeToExcelDate((DateTime)value, this.Is1904DateSystem);

			return value;
		}

		#endregion //GetResolvedValue

		#region TimeOfDayToExcelDate

		/// <summary>
		/// Converts a time to the fraction of a day Excel stores for it (18:00 is 0.75).
		/// </summary>
		/// <param name="time">The time.</param>
		/// <param name="allowWholeDays">False to keep only the time of day, dropping whole days; true to count them too.</param>
		public static double TimeOfDayToExcelDate(TimeSpan time, bool allowWholeDays)
		{
			long ticks = allowWholeDays ? time.Ticks : time.Ticks % TimeSpan.TicksPerDay;
			return (double)ticks / TimeSpan.TicksPerDay;
		}

		#endregion //TimeOfDayToExcelDate

		#region ToArrayProxy

		internal ArrayProxy ToArrayProxy()
		{
			return this.GetResolvedValue() as ArrayProxy;
		}

		internal ArrayProxy[] ToArrayProxyGroup()
		{
			object value = this.GetResolvedValue();
			ArrayProxy array = value as ArrayProxy;
			if (array != null)
				return new ArrayProxy[] { array };

			return value as ArrayProxy[];
		}

		#endregion //ToArrayProxy

		#region ToBoolean

		/// <summary>
		/// Converts the value to a boolean: numbers are true when not zero, an empty value is false, and the text TRUE or FALSE
		/// (any case) gives its value.
		/// </summary>
		/// <exception cref="UltraCalcErrorException">The value is an error, or text other than TRUE or FALSE, or cannot be converted.</exception>
		public bool ToBoolean()
		{
			object value = this.GetResolvedValue(true);
			this.ThrowIfError(value);

			if (value == null)
				return false;
			if (value is bool)
				return (bool)value;

			string text = value as string;
			if (text != null)
			{
				text = text.Trim();
				if (string.Equals(text, "TRUE", StringComparison.OrdinalIgnoreCase))
					return true;
				if (string.Equals(text, "FALSE", StringComparison.OrdinalIgnoreCase))
					return false;
			}
			else if (IsNumber(value))
			{
				return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
			}

			throw new UltraCalcErrorException(new ExcelCalcErrorValue(ExcelCalcErrorCode.Value));
		}

		#endregion //ToBoolean

		#region ToDateTime

		/// <summary>
		/// Converts the value to a date: a number is read as a serial date, text is parsed as a date in <see cref="Culture"/>.
		/// </summary>
		/// <exception cref="UltraCalcErrorException">The value is an error, or cannot be read as a date (#VALUE!), or is a serial date
		/// out of range (#NUM!).</exception>
		public DateTime ToDateTime()
		{
			this.ThrowIfError(this.GetResolvedValue());

			DateTime dateTime;
			if (this.ToDateTimeHelper(this.Culture, out dateTime))
				return dateTime;

			return ExcelDateToDateTime(this.ToDouble(), this.Is1904DateSystem);
		}

		/// <summary>
		/// Reads the value as a date without throwing: a date gives itself, text is parsed as a date or time in <paramref name="culture"/>.
		/// </summary>
		/// <returns>True if the value could be read as a date.</returns>
		public bool ToDateTimeHelper(CultureInfo culture, out DateTime dateTime)
		{
			object value = this.GetResolvedValue();
			if (value is DateTime)
			{
				dateTime = (DateTime)value;
				return true;
			}

			string text = value as string;
			if (text != null && DateTime.TryParse(text, culture ?? this.Culture, DateTimeStyles.AllowWhiteSpaces, out dateTime))
				return true;

			dateTime = DateTime.MinValue;
			return false;
		}

		#endregion //ToDateTime

		#region ToDecimal

		/// <summary>
		/// Converts the value to a decimal, by the rules of <see cref="ToDouble()"/>.
		/// </summary>
		public decimal ToDecimal()
		{
			return (decimal)this.ToDouble();
		}

		#endregion //ToDecimal

		#region ToDouble

		/// <summary>
		/// Converts the value to a number.
		/// </summary>
		/// <exception cref="UltraCalcErrorException">The value is an error, or cannot be converted (#VALUE!).</exception>
		public double ToDouble()
		{
			this.ThrowIfError(this.GetResolvedValue());

			double number;
			if (!this.ToDouble(out number))
				throw new UltraCalcErrorException(new ExcelCalcErrorValue(ExcelCalcErrorCode.Value));

			return number;
		}

		/// <summary>
		/// Converts the value to a number without throwing: numbers give themselves, TRUE and FALSE give 1 and 0, an empty value
		/// gives 0, a date gives its serial date, and text is read as a number (or a percentage) in <see cref="Culture"/>.
		/// </summary>
		/// <returns>False for errors, arrays and text that is not a number.</returns>
		public bool ToDouble(out double number)
		{
			object value = this.GetResolvedValue(true);
			number = 0;

			if (value == null)
				return true;

			if (value is bool)
			{
				number = (bool)value ? 1 : 0;
				return true;
			}

			if (IsNumber(value))
			{
				number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
				return true;
			}

			string text = value as string;
			if (text == null)
				return false;

			text = text.Trim();
			bool isPercent = text.EndsWith("%", StringComparison.Ordinal);
			if (isPercent)
				text = text.Substring(0, text.Length - 1);

			if (!double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, this.Culture, out number))
				return false;

			if (isPercent)
				number /= 100;

			return true;
		}

		#endregion //ToDouble

		#region ToErrorValue

		/// <summary>
		/// Gets the error value this value holds: an exception gives the error it carries, #DIV/0! for a division by zero, #NUM!
		/// for a number out of range, else #VALUE!.
		/// </summary>
		/// <returns>The error value, or null if the value is not an error.</returns>
		public ExcelCalcErrorValue ToErrorValue()
		{
			object value = this.GetResolvedValue();

			ExcelCalcErrorValue errorValue = value as ExcelCalcErrorValue;
			if (errorValue != null)
				return errorValue;

			Exception exception = value as Exception;
			if (exception == null)
				return null;

			UltraCalcErrorException calcException = exception as UltraCalcErrorException;
			if (calcException != null)
				return calcException.Value;

			if (exception is DivideByZeroException)
				return new ExcelCalcErrorValue(ExcelCalcErrorCode.Div, exception.Message);

			if (exception is OverflowException || exception is ArgumentOutOfRangeException)
				return new ExcelCalcErrorValue(ExcelCalcErrorCode.Num, exception.Message);

			return new ExcelCalcErrorValue(ExcelCalcErrorCode.Value, exception.Message);
		}

		#endregion //ToErrorValue

		#region ToInt32

		/// <summary>
		/// Converts the value to an integer, by the rules of <see cref="ToDouble()"/>, dropping any fraction as Excel does.
		/// </summary>
		/// <exception cref="OverflowException">The number is outside the range of an integer.</exception>
		public int ToInt32()
		{
			return Convert.ToInt32(Math.Truncate(this.ToDouble()));
		}

		#endregion //ToInt32

		#region ToReference

		internal IExcelCalcReference ToReference()
		{
			return _value as IExcelCalcReference;
		}

		#endregion //ToReference

		#region ToString

		/// <summary>
		/// Converts the value to text: text gives itself, an empty value "", booleans TRUE or FALSE, errors their code (#N/A),
		/// and numbers and dates the number in up to 15 significant digits.
		/// </summary>
		public override string ToString()
		{
			object value = this.GetResolvedValue(true);

			if (value == null)
				return string.Empty;

			if (value is bool)
				return (bool)value ? "TRUE" : "FALSE";

			if (value is Exception)
				return this.ToErrorValue().ToString();

			if (IsNumber(value))
				return Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("G15", this.Culture);

			return value.ToString();
		}

		#endregion //ToString

		#endregion //Methods

		#region Private/Internal

		#region DateTimeToExcelDate

		internal static double DateTimeToExcelDate(DateTime dateTime, bool is1904DateSystem)
		{
			double serial = dateTime.ToOADate();

			// A time of day alone has no date part: it is its fraction of a day in both date systems.
			if (0 <= serial && serial < 1)
				return serial;

			if (is1904DateSystem)
				return serial - Days1900To1904;

			// The 1900 system counts a 29 February 1900 that never was, so dates before 1 March 1900 are one day lower
			// than their OLE automation dates.
			if (serial < FirstSerialAfterFalseLeapDay)
				serial -= 1;

			return serial;
		}

		#endregion //DateTimeToExcelDate

		#region ExcelDateToDateTime

		internal static DateTime ExcelDateToDateTime(double serial, bool is1904DateSystem)
		{
			if (serial < 0)
				throw new UltraCalcErrorException(new ExcelCalcErrorValue(ExcelCalcErrorCode.Num));

			if (is1904DateSystem)
				serial += Days1900To1904;
			else if (serial < FirstSerialAfterFalseLeapDay - 1)
				serial += 1; // serial 60, the false 29 February 1900, reads as 28 February

			if (serial >= MaxOADate)
				throw new UltraCalcErrorException(new ExcelCalcErrorValue(ExcelCalcErrorCode.Num));

			return DateTime.FromOADate(serial);
		}

		private const double Days1900To1904 = 1462;
		private const double FirstSerialAfterFalseLeapDay = 61;
		private const double MaxOADate = 2958466;

		#endregion //ExcelDateToDateTime

		#region Is1904DateSystem

		private bool Is1904DateSystem
		{
			get
			{
				Workbook workbook = null;

				RefBase reference = _value as RefBase;
				if (reference != null)
					workbook = reference.Workbook;
				else
				{
					RefBase owner = CalculationContext.GetFormulaOwner(ref this.CalculationContext) as RefBase;
					if (owner != null)
						workbook = owner.Workbook;
				}

				return workbook != null && workbook.DateSystem == DateSystem.From1904;
			}
		}

		#endregion //Is1904DateSystem

		#region IsNumber

		private static bool IsNumber(object value)
		{
			switch (Type.GetTypeCode(value.GetType()))
			{
				case TypeCode.Byte:
				case TypeCode.SByte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal:
					return true;
			}
			return false;
		}

		#endregion //IsNumber

		#region ThrowIfError

		private void ThrowIfError(object resolvedValue)
		{
			if (resolvedValue is ExcelCalcErrorValue || resolvedValue is Exception)
				throw new UltraCalcErrorException(this.ToErrorValue());
		}

		#endregion //ThrowIfError

		#endregion //Private/Internal
	}
}
