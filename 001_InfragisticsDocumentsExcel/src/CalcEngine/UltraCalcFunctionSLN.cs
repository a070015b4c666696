using System;
using System.Collections.Generic;
using System.Text;

namespace Infragistics.Documents.Excel.CalcEngine
{
	/// <summary>
	/// Returns the straight-line depreciation of an asset for one period.
	/// </summary>
	/// <seealso cref="Workbook.BuiltInFunctions"/>
	/// <seealso cref="Workbook.BuiltInFunctionNames"/>
	/// <seealso cref="WorkbookFormula"/>
	internal class UltraCalcFunctionSLN : BuiltInFunctionBase
	{
		#region Overrides of BuiltInFunctionBase

		/// <summary>
		/// Gets a value that indicates whether the instance will be more processor intensive if one or more of its subroutine parameters
		/// is an intermediate result array.
		/// </summary>
		/// <param name="parameterIndex">The index of the parameter on which to perform the test.</param>
		/// <param name="isCreatedFromRegionReference">Indicates whether the intermediate result array was created from a reference to a region of cells.</param>
		/// <returns>Flag that indicates whether or not the evaluation would cause the instance to be processor intensive.</returns>
		protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
		{
			//If this method does not throw a calc engine ArgumentException, the function can accept intermediate result arrays as parameters.
			return true;
		}

		/// <summary>
		/// Evaluates the function.
		/// </summary>
		/// <param name="numberStack">The stack containing function parameters as well as numeric constants.</param>
		/// <param name="argumentCount">The actual number of arguments to the function.</param>
		/// <returns>The result of the evaluation.</returns>
		protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
		{
			//Returns the straight-line depreciation of an asset for one period.

			//The parameters are pushed on the stack in reverse order of how they are declared (from right to left).
			//<depreciation period> will be popped first, then <salvage value>, then <initial cost of asset>.
			double depreciationPeriod = numberStack.Pop().ToDouble();

			// A zero period would divide by zero, so #DIV/0! is returned before the other
			// arguments are read.
			if (0 == depreciationPeriod)
				return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Div));

			// Example: a cost of 30000, salvage of 7500 and a period of 10 give (30000 - 7500) /
			// 10 = 2250 per period.
			double salvageValue, initialCostOfAsset;

			// Salvage is popped before cost because arguments come off the stack right to left.
			// Either one failing to convert gives #VALUE!.
			if (!numberStack.Pop().ToDouble(out salvageValue) || !numberStack.Pop().ToDouble(out initialCostOfAsset))
				return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Value));

			//Perform the calculation with the declared parameters in they order they were declared.
			double result = (initialCostOfAsset - salvageValue) / depreciationPeriod;

			//Return the result of the calculation wrapped in an ExcelCalcValue object.
			//Always wrap the result of the evaluation in an ExcelCalcValue object.
			return new ExcelCalcValue(result);
		}

		#endregion Overrides of BuiltInFunctionBase

		#region Public Methods and Properties

		#region Name

		/// <summary>
		/// Returns the name of the function.
		/// </summary>
		public override string Name { get { return "sln"; } }

		#endregion Name

		#region MinArgs

		/// <summary>
		/// The minimum number of parameters required for the function.
		/// </summary>
		public override int MinArgs { get { return 3; } }

		#endregion MinArgs

		#region MaxArgs

		/// <summary>
		/// The maximum number of parameters permitted for the function.
		/// </summary>
		public override int MaxArgs { get { return 3; } }

		#endregion MaxArgs

		#endregion Public Methods and Properties
	}

	/// <summary>
	/// Returns the serial number of a particular date.
	/// </summary>
	/// <seealso cref="Workbook.BuiltInFunctions"/>
	/// <seealso cref="Workbook.BuiltInFunctionNames"/>
	/// <seealso cref="WorkbookFormula"/>
	internal class UltraCalcFunctionDateValue : BuiltInFunctionBase
	{
		#region Overrides of BuiltInFunctionBase

		/// <summary>
		/// Gets a value that indicates whether the instance will be more processor intensive if one or more of its subroutine parameters
		/// is an intermediate result array.
		/// </summary>
		/// <param name="parameterIndex">The index of the parameter on which to perform the test.</param>
		/// <param name="isCreatedFromRegionReference">Indicates whether the intermediate result array was created from a reference to a region of cells.</param>
		/// <returns>Flag that indicates whether or not the evaluation would cause the instance to be processor intensive.</returns>
		protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
		{
			//If this method does not throw a calc engine ArgumentException, the function can accept intermediate result arrays as parameters.
			return true;
		}

		/// <summary>
		/// Evaluates the function.
		/// </summary>
		/// <param name="numberStack">The stack containing function parameters as well as numeric constants.</param>
		/// <param name="argumentCount">The actual number of arguments to the function.</param>
		/// <returns>The result of the evaluation.</returns>
		protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
		{
			ExcelCalcValue dateValue = numberStack.Pop();

			DateTime dateTime;
			
			// Text is parsed with the argument's own culture. If the value cannot be read as a
			// date, the result is #VALUE!.
			if(!dateValue.ToDateTimeHelper(dateValue.Culture, out dateTime))
				return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Value));

			// The result is returned as a DateTime value, the same way DATE returns its result.
			return new ExcelCalcValue(dateTime);
		}

		#endregion Overrides of BuiltInFunctionBase

		#region Public Methods and Properties

		#region Name

		/// <summary>
		/// Returns the name of the function.
		/// </summary>
		public override string Name { get { return "datevalue"; } }

		#endregion Name

		#region MinArgs

		/// <summary>
		/// The minimum number of parameters required for the function.
		/// </summary>
		public override int MinArgs { get { return 1; } }

		#endregion MinArgs

		#region MaxArgs

		/// <summary>
		/// The maximum number of parameters permitted for the function.
		/// </summary>
		public override int MaxArgs { get { return 1; } }

		#endregion MaxArgs

		#endregion Public Methods and Properties
	}

	/// <summary>
	/// Returns the serial number of a particular date.
	/// </summary>
	/// <seealso cref="Workbook.BuiltInFunctions"/>
	/// <seealso cref="Workbook.BuiltInFunctionNames"/>
	/// <seealso cref="WorkbookFormula"/>
	internal class UltraCalcFunctionDate : BuiltInFunctionBase
	{
		#region Overrides of BuiltInFunctionBase

		/// <summary>
		/// Gets a value that indicates whether the instance will be more processor intensive if one or more of its subroutine parameters
		/// is an intermediate result array.
		/// </summary>
		/// <param name="parameterIndex">The index of the parameter on which to perform the test.</param>
		/// <param name="isCreatedFromRegionReference">Indicates whether the intermediate result array was created from a reference to a region of cells.</param>
		/// <returns>Flag that indicates whether or not the evaluation would cause the instance to be processor intensive.</returns>
		protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
		{
			//If this method does not throw a calc engine ArgumentException, the function can accept intermediate result arrays as parameters.
			return true;
		}

		/// <summary>
		/// Evaluates the function.
		/// </summary>
		/// <param name="numberStack">The stack containing function parameters as well as numeric constants.</param>
		/// <param name="argumentCount">The actual number of arguments to the function.</param>
		/// <returns>The result of the evaluation.</returns>
		protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
		{
			// Arguments come off the stack right to left, so the day is popped first and the year
			// last.
			ExcelCalcValue dayValue = numberStack.Pop();

			ExcelCalcValue monthValue = numberStack.Pop();

			//The third parameter may or may not an error.
			ExcelCalcValue yearValue = numberStack.Pop();
			// Errors are checked in argument order: year, then month, then day. When several
			// arguments are errors, the year's error is the one returned, and each error value is
			// passed back unchanged.
			if (yearValue.IsError)
				return yearValue;

			double doubledYear;
			
			//The value must be numeric.
			if (!yearValue.ToDouble(out doubledYear))
				return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Value));
			
			//The second parameter may or may not an error.
			if (monthValue.IsError)
				return monthValue;

			double doubledMonth;

			//The value must be numeric.
			if (!monthValue.ToDouble(out doubledMonth))
				return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Value));
			
			//The first parameter may or may not an error.
			if (dayValue.IsError)
				return dayValue;

			double doubledDay;

			//The value must be numeric.
			if (!dayValue.ToDouble(out doubledDay))
				return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Value));

			// Math.Floor is applied before the int cast so negative fractions round down. For
			// example, -0.5 becomes -1, where a plain cast would give 0. Positive fractions such
			// as 2.7 become 2 either way.
			int year = (int)Math.Floor(doubledYear);
			int month = (int)Math.Floor(doubledMonth);
			int day = (int)Math.Floor(doubledDay);

			// Years below 1900 are treated as offsets from 1900, so 99 becomes 1999 and 0 becomes
			// 1900. A negative year such as -5 becomes 1895 and is rejected with #NUM! after the
			// loop.
			if (year < 1900)
				year += 1900;

			//Ensure the month is in the valid range, adjusting to each month
			//to ensure we have the correct number of days
			int tmpMonth, tmpYear, daysInMonth;
			// This loop first carries months above 12 into whole years, then carries days beyond
			// the current month's length into following months. It repeats until the day fits.
			// Example: DATE(2023,14,40) carries the month to February 2024, whose 29 days leave
			// day 11 of March, giving 2024-03-11.
			do
			{
				// The month is made zero-based so the division and modulo below map 13 to the next
				// January rather than to month 0. For example, month 13 gives tmpMonth 12, which
				// is one year and month 1.
				tmpMonth = month - 1;

				// Integer division gives the whole years contained in the month count. Only a
				// non-zero result changes year and month, so months 1 to 12 pass through
				// untouched.
				// (floored, so that months below 1 borrow whole years: month 0 is December of the year before)
				tmpYear = (int)Math.Floor(tmpMonth / 12.0);
				if (tmpYear != 0)
				{
					year += tmpYear;

					// This brings the month back into the range 1 to 12 after the years are
					// carried. Month 25 gives tmpMonth 24, which adds two years and leaves month
					// 1.
					month = tmpMonth - tmpYear * 12 + 1;
				}

				// This check sits inside the loop, ahead of DateTime.DaysInMonth, because that
				// call throws for years above 9999. Carrying days or months can push the year past
				// that limit partway through the loop.
				if (10000 <= year)
					return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Num));

				// DaysInMonth accounts for leap years, so the same day count can land on different
				// dates depending on the year reached. Day 30 of month 2 is 1 March in 2024 but 2
				// March in 2023.
				daysInMonth = DateTime.DaysInMonth(year, month);

				// a day below 1 borrows the days of the month before: DATE(2023,1,0) is 31 December 2022
				if (day < 1)
				{
					month--;
					day += month < 1 ? 31 : DateTime.DaysInMonth(year, month);
					continue;
				}

				if (day <= daysInMonth)
					break;

				// The days of the current month are consumed and the next month is tried. If
				// month++ produces 13, the next pass of the loop carries it into the following
				// year.
				day -= daysInMonth;

				month++;
			}
			while (true);

			//checks for a year that is not supported by a DateTime instance
			if (year < 1900)
				return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Num));
				
			// When no workbook is available, only the 1900 rules below apply.
			Workbook workbook = GetWorkbook(numberStack);

			//also ensure the year is >= 1904 for a workbook using the non-default From1904 date system
			if (null != workbook && DateSystem.From1904 == workbook.DateSystem && year < 1904)
				return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Num));

			//checks for a year that is not supported by a DateTime instance
			if (10000 <= year)
				return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Num));

			// By this point the year lies between 1900 and 9999 and the day fits within the month
			// the loop settled on.
			DateTime dateTimeResult = new DateTime(year, month, day);
			
			//This will return an ExcelCalcValue of type DateTime, but cellDataResolver will convert it to a number (the Excel date).
			return new ExcelCalcValue(dateTimeResult);
		}

		#endregion Overrides of BuiltInFunctionBase

		#region Public Methods and Properties

		#region Name

		/// <summary>
		/// Returns the name of the function.
		/// </summary>
		public override string Name { get { return "date"; } }

		#endregion Name

		#region MinArgs

		/// <summary>
		/// The minimum number of parameters required for the function.
		/// </summary>
		public override int MinArgs { get { return 3; } }

		#endregion MinArgs

		#region MaxArgs

		/// <summary>
		/// The maximum number of parameters permitted for the function.
		/// </summary>
		public override int MaxArgs { get { return 3; } }

		#endregion MaxArgs

		#endregion Public Methods and Properties
	}

	/// <summary>
	/// Returns a day's corresponding day of month.
	/// </summary>
	/// <seealso cref="Workbook.BuiltInFunctions"/>
	/// <seealso cref="Workbook.BuiltInFunctionNames"/>
	/// <seealso cref="WorkbookFormula"/>
	internal class UltraCalcFunctionDay : BuiltInFunctionBase
	{
		#region Overrides of BuiltInFunctionBase

		/// <summary>
		/// Gets a value that indicates whether the instance will be more processor intensive if one or more of its subroutine parameters
		/// is an intermediate result array.
		/// </summary>
		/// <param name="parameterIndex">The index of the parameter on which to perform the test.</param>
		/// <param name="isCreatedFromRegionReference">Indicates whether the intermediate result array was created from a reference to a region of cells.</param>
		/// <returns>Flag that indicates whether or not the evaluation would cause the instance to be processor intensive.</returns>
		protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
		{
			//If this method does not throw a calc engine ArgumentException, the function can accept intermediate result arrays as parameters.
			return true;
		}

		/// <summary>
		/// Evaluates the function.
		/// </summary>
		/// <param name="numberStack">The stack containing function parameters as well as numeric constants.</param>
		/// <param name="argumentCount">The actual number of arguments to the function.</param>
		/// <returns>The result of the evaluation.</returns>
		protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
		{
			//the argument to this function will either be a DateTime object or a double representation of
			//a DateTime; the formula engine wil resolve either a date constant or a cell reference to the
			//Excel serial representation of a DateTime value
			ExcelCalcValue argument = numberStack.Pop();
			// The error is rewrapped in a new value rather than returned as the same instance.
			if (argument.IsError)
				return new ExcelCalcValue(argument.ToErrorValue());

			double doubledArgument;
			// An empty cell or a serial of exactly 0 gives day 0 without converting to a DateTime.
			// Values that do not convert to a number, such as date text, fall through to
			// ToDateTime.
			if ( argument.IsNull || ( argument.ToDouble( out doubledArgument ) && doubledArgument == 0 ) )
				return new ExcelCalcValue( 0 );

			int day = argument.ToDateTime().Day;
			return new ExcelCalcValue(day);
		}

		#endregion Overrides of BuiltInFunctionBase

		#region Public Methods and Properties

		#region Name

		/// <summary>
		/// Returns the name of the function.
		/// </summary>
		public override string Name { get { return "day"; } }

		#endregion Name

		#region MinArgs

		/// <summary>
		/// The minimum number of parameters required for the function.
		/// </summary>
		public override int MinArgs { get { return 1; } }

		#endregion MinArgs

		#region MaxArgs

		/// <summary>
		/// The maximum number of parameters permitted for the function.
		/// </summary>
		public override int MaxArgs { get { return 1; } }

		#endregion MaxArgs

		#endregion Public Methods and Properties
	}

	/// <summary>
	/// Returns a day's corresponding month.
	/// </summary>
	/// <seealso cref="Workbook.BuiltInFunctions"/>
	/// <seealso cref="Workbook.BuiltInFunctionNames"/>
	/// <seealso cref="WorkbookFormula"/>
	internal class UltraCalcFunctionMonth : BuiltInFunctionBase
	{
		#region Overrides of BuiltInFunctionBase

		/// <summary>
		/// Gets a value that indicates whether the instance will be more processor intensive if one or more of its subroutine parameters
		/// is an intermediate result array.
		/// </summary>
		/// <param name="parameterIndex">The index of the parameter on which to perform the test.</param>
		/// <param name="isCreatedFromRegionReference">Indicates whether the intermediate result array was created from a reference to a region of cells.</param>
		/// <returns>Flag that indicates whether or not the evaluation would cause the instance to be processor intensive.</returns>
		protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
		{
			//If this method does not throw a calc engine ArgumentException, the function can accept intermediate result arrays as parameters.
			return true;
		}

		/// <summary>
		/// Evaluates the function.
		/// </summary>
		/// <param name="numberStack">The stack containing function parameters as well as numeric constants.</param>
		/// <param name="argumentCount">The actual number of arguments to the function.</param>
		/// <returns>The result of the evaluation.</returns>
		protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
		{
			//the argument to this function will either be a DateTime object or a double representation of
			//a DateTime; the formula engine wil resolve either a date constant or a cell reference to the
			//Excel serial representation of a DateTime value
			ExcelCalcValue argument = numberStack.Pop();
			if (argument.IsError)
				return new ExcelCalcValue(argument.ToErrorValue());

			double doubledArgument;
			// An empty cell or a serial of exactly 0 gives month 1 without converting to a
			// DateTime.
			if ( argument.IsNull || (argument.ToDouble(out doubledArgument) && doubledArgument == 0 ) )
				return new ExcelCalcValue( 1 );

			int month = argument.ToDateTime().Month;
			return new ExcelCalcValue(month);
		}

		#endregion Overrides of BuiltInFunctionBase

		#region Public Methods and Properties

		#region Name

		/// <summary>
		/// Returns the name of the function.
		/// </summary>
		public override string Name { get { return "month"; } }

		#endregion Name

		#region MinArgs

		/// <summary>
		/// The minimum number of parameters required for the function.
		/// </summary>
		public override int MinArgs { get { return 1; } }

		#endregion MinArgs

		#region MaxArgs

		/// <summary>
		/// The maximum number of parameters permitted for the function.
		/// </summary>
		public override int MaxArgs { get { return 1; } }

		#endregion MaxArgs

		#endregion Public Methods and Properties
	}

	/// <summary>
	/// Returns a day's corresponding year.
	/// </summary>
	/// <seealso cref="Workbook.BuiltInFunctions"/>
	/// <seealso cref="Workbook.BuiltInFunctionNames"/>
	/// <seealso cref="WorkbookFormula"/>
	internal class UltraCalcFunctionYear : BuiltInFunctionBase
	{
		#region Overrides of BuiltInFunctionBase

		/// <summary>
		/// Gets a value that indicates whether the instance will be more processor intensive if one or more of its subroutine parameters
		/// is an intermediate result array.
		/// </summary>
		/// <param name="parameterIndex">The index of the parameter on which to perform the test.</param>
		/// <param name="isCreatedFromRegionReference">Indicates whether the intermediate result array was created from a reference to a region of cells.</param>
		/// <returns>Flag that indicates whether or not the evaluation would cause the instance to be processor intensive.</returns>
		protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
		{
			//If this method does not throw a calc engine ArgumentException, the function can accept intermediate result arrays as parameters.
			return true;
		}

		/// <summary>
		/// Evaluates the function.
		/// </summary>
		/// <param name="numberStack">The stack containing function parameters as well as numeric constants.</param>
		/// <param name="argumentCount">The actual number of arguments to the function.</param>
		/// <returns>The result of the evaluation.</returns>
		protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
		{
			//the argument to this function will either be a DateTime object or a double representation of
			//a DateTime; the formula engine wil resolve either a date constant or a cell reference to the
			//Excel serial representation of a DateTime value
			ExcelCalcValue argument = numberStack.Pop();
			if (argument.IsError)
				return new ExcelCalcValue(argument.ToErrorValue());

			double doubledArgument;
			// An empty cell or a serial of exactly 0 gives the base year of the workbook's date
			// system: 1904 for From1904, otherwise 1900.
			if ( argument.IsNull || (argument.ToDouble(out doubledArgument) && doubledArgument == 0 ) )
			{
				Workbook workbook = numberStack.Workbook;

				// With no workbook available, the 1900 date system is assumed.
				if (null != workbook && DateSystem.From1904 == workbook.DateSystem )
					return new ExcelCalcValue(1904);

				return new ExcelCalcValue( 1900 );
			}

			int year = argument.ToDateTime().Year;
			
			return new ExcelCalcValue(year);
		}

		#endregion Overrides of BuiltInFunctionBase

		#region Public Methods and Properties

		#region Name

		/// <summary>
		/// Returns the name of the function.
		/// </summary>
		public override string Name { get { return "year"; } }

		#endregion Name

		#region MinArgs

		/// <summary>
		/// The minimum number of parameters required for the function.
		/// </summary>
		public override int MinArgs { get { return 1; } }

		#endregion MinArgs

		#region MaxArgs

		/// <summary>
		/// The maximum number of parameters permitted for the function.
		/// </summary>
		public override int MaxArgs { get { return 1; } }

		#endregion MaxArgs

		#endregion Public Methods and Properties
	}

	/// <summary>
	/// Returns a time's corresponding hour.
	/// </summary>
	/// <seealso cref="Workbook.BuiltInFunctions"/>
	/// <seealso cref="Workbook.BuiltInFunctionNames"/>
	/// <seealso cref="WorkbookFormula"/>
	internal class UltraCalcFunctionHour : BuiltInFunctionBase
	{
		#region Overrides of BuiltInFunctionBase

		/// <summary>
		/// Gets a value that indicates whether the instance will be more processor intensive if one or more of its subroutine parameters
		/// is an intermediate result array.
		/// </summary>
		/// <param name="parameterIndex">The index of the parameter on which to perform the test.</param>
		/// <param name="isCreatedFromRegionReference">Indicates whether the intermediate result array was created from a reference to a region of cells.</param>
		/// <returns>Flag that indicates whether or not the evaluation would cause the instance to be processor intensive.</returns>
		protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
		{
			//If this method does not throw a calc engine ArgumentException, the function can accept intermediate result arrays as parameters.
			return true;
		}

		/// <summary>
		/// Evaluates the function.
		/// </summary>
		/// <param name="numberStack">The stack containing function parameters as well as numeric constants.</param>
		/// <param name="argumentCount">The actual number of arguments to the function.</param>
		/// <returns>The result of the evaluation.</returns>
		protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
		{
			//the argument to this function will either be a DateTime object or a double representation of
			//a DateTime; the formula engine wil resolve either a date constant or a cell reference to the
			//Excel serial representation of a DateTime value
			ExcelCalcValue argument = numberStack.Pop();
			if (argument.IsError)
				return new ExcelCalcValue(argument.ToErrorValue());

			double doubledArgument;
			// An empty cell or a serial of exactly 0 gives hour 0 without converting to a
			// DateTime.
			if ( argument.IsNull || (argument.ToDouble(out doubledArgument) && doubledArgument == 0 ) )
				return new ExcelCalcValue( 0 );

			int hour = argument.ToDateTime().Hour;
			return new ExcelCalcValue(hour);
		}

		#endregion Overrides of BuiltInFunctionBase

		#region Public Methods and Properties

		#region Name

		/// <summary>
		/// Returns the name of the function.
		/// </summary>
		public override string Name { get { return "hour"; } }

		#endregion Name

		#region MinArgs

		/// <summary>
		/// The minimum number of parameters required for the function.
		/// </summary>
		public override int MinArgs { get { return 1; } }

		#endregion MinArgs

		#region MaxArgs

		/// <summary>
		/// The maximum number of parameters permitted for the function.
		/// </summary>
		public override int MaxArgs { get { return 1; } }

		#endregion MaxArgs

		#endregion Public Methods and Properties
	}

	/// <summary>
	/// Returns a time's corresponding minute.
	/// </summary>
	/// <remarks>
	/// <para class="body">
	/// The MINUTE function derives its value from the fractional part of the excel date serial value.
	/// Therefore, January 1, 1901 12:19:08 PM would return the same value as January 5, 1967 12:19:08 PM
	/// because the fractional part of the dates is the same.
	/// </para>
	/// </remarks>
	/// <seealso cref="Workbook.BuiltInFunctions"/>
	/// <seealso cref="Workbook.BuiltInFunctionNames"/>
	/// <seealso cref="WorkbookFormula"/>
	internal class UltraCalcFunctionMinute : BuiltInFunctionBase
	{
		#region Overrides of BuiltInFunctionBase

		/// <summary>
		/// Gets a value that indicates whether the instance will be more processor intensive if one or more of its subroutine parameters
		/// is an intermediate result array.
		/// </summary>
		/// <param name="parameterIndex">The index of the parameter on which to perform the test.</param>
		/// <param name="isCreatedFromRegionReference">Indicates whether the intermediate result array was created from a reference to a region of cells.</param>
		/// <returns>Flag that indicates whether or not the evaluation would cause the instance to be processor intensive.</returns>
		protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
		{
			//If this method does not throw a calc engine ArgumentException, the function can accept intermediate result arrays as parameters.
			return true;
		}

		/// <summary>
		/// Evaluates the function.
		/// </summary>
		/// <param name="numberStack">The stack containing function parameters as well as numeric constants.</param>
		/// <param name="argumentCount">The actual number of arguments to the function.</param>
		/// <returns>The result of the evaluation.</returns>
		protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
		{
			//the argument to this function will either be a DateTime object or a double representation of
			//a DateTime; the formula engine wil resolve either a date constant or a cell reference to the
			//Excel serial representation of a DateTime value
			ExcelCalcValue argument = numberStack.Pop();
			if (argument.IsError)
				return new ExcelCalcValue(argument.ToErrorValue());

			double doubledArgument;
			// An empty cell or a serial of exactly 0 gives minute 0 without converting to a
			// DateTime.
			if ( argument.IsNull || ( argument.ToDouble( out doubledArgument ) && doubledArgument == 0 ) )
				return new ExcelCalcValue( 0 );

			int minute = argument.ToDateTime().Minute;
			return new ExcelCalcValue(minute);
		}

		#endregion Overrides of BuiltInFunctionBase

		#region Public Methods and Properties

		#region Name

		/// <summary>
		/// Returns the name of the function.
		/// </summary>
		public override string Name { get { return "minute"; } }

		#endregion Name

		#region MinArgs

		/// <summary>
		/// The minimum number of parameters required for the function.
		/// </summary>
		public override int MinArgs { get { return 1; } }

		#endregion MinArgs

		#region MaxArgs

		/// <summary>
		/// The maximum number of parameters permitted for the function.
		/// </summary>
		public override int MaxArgs { get { return 1; } }

		#endregion MaxArgs

		#endregion Public Methods and Properties
	}

	/// <summary>
	/// Returns a time's corresponding second.
	/// </summary>
	/// <remarks>
	/// <para class="body">
	/// The second function derives its value from the fractional part of the excel date serial value.
	/// Therefore, January 1, 1901 12:19:08 PM would return the same value as January 5, 1967 12:19:08 PM
	/// because the fractional part of the dates is the same.
	/// </para>
	/// </remarks>
	/// <seealso cref="Workbook.BuiltInFunctions"/>
	/// <seealso cref="Workbook.BuiltInFunctionNames"/>
	/// <seealso cref="WorkbookFormula"/>
	internal class UltraCalcFunctionSecond : BuiltInFunctionBase
	{
		#region Overrides of BuiltInFunctionBase

		/// <summary>
		/// Gets a value that indicates whether the instance will be more processor intensive if one or more of its subroutine parameters
		/// is an intermediate result array.
		/// </summary>
		/// <param name="parameterIndex">The index of the parameter on which to perform the test.</param>
		/// <param name="isCreatedFromRegionReference">Indicates whether the intermediate result array was created from a reference to a region of cells.</param>
		/// <returns>Flag that indicates whether or not the evaluation would cause the instance to be processor intensive.</returns>
		protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
		{
			//If this method does not throw a calc engine ArgumentException, the function can accept intermediate result arrays as parameters.
			return true;
		}

		/// <summary>
		/// Evaluates the function.
		/// </summary>
		/// <param name="numberStack">The stack containing function parameters as well as numeric constants.</param>
		/// <param name="argumentCount">The actual number of arguments to the function.</param>
		/// <returns>The result of the evaluation.</returns>
		protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
		{
			//the argument to this function will either be a DateTime object or a double representation of
			//a DateTime; the formula engine wil resolve either a date constant or a cell reference to the
			//Excel serial representation of a DateTime value
			ExcelCalcValue argument = numberStack.Pop();
			if (argument.IsError)
				return new ExcelCalcValue(argument.ToErrorValue());

			double doubledArgument;
			// An empty cell or a serial of exactly 0 gives second 0 without converting to a
			// DateTime.
			if ( argument.IsNull || ( argument.ToDouble( out doubledArgument ) && doubledArgument == 0 ) )
				return new ExcelCalcValue( 0 );

			int second = argument.ToDateTime().Second;
			return new ExcelCalcValue(second);
		}

		#endregion Overrides of BuiltInFunctionBase

		#region Public Methods and Properties

		#region Name

		/// <summary>
		/// Returns the name of the function.
		/// </summary>
		public override string Name { get { return "second"; } }

		#endregion Name

		#region MinArgs

		/// <summary>
		/// The minimum number of parameters required for the function.
		/// </summary>
		public override int MinArgs { get { return 1; } }

		#endregion MinArgs

		#region MaxArgs

		/// <summary>
		/// The maximum number of parameters permitted for the function.
		/// </summary>
		public override int MaxArgs { get { return 1; } }

		#endregion MaxArgs

		#endregion Public Methods and Properties
	}

	/// <summary>
	/// Returns the serial number of a particular time.
	/// </summary>
	/// <seealso cref="Workbook.BuiltInFunctions"/>
	/// <seealso cref="Workbook.BuiltInFunctionNames"/>
	/// <seealso cref="WorkbookFormula"/>
	internal class UltraCalcFunctionTimeValue : BuiltInFunctionBase
	{
		#region Overrides of BuiltInFunctionBase

		/// <summary>
		/// Gets a value that indicates whether the instance will be more processor intensive if one or more of its subroutine parameters
		/// is an intermediate result array.
		/// </summary>
		/// <param name="parameterIndex">The index of the parameter on which to perform the test.</param>
		/// <param name="isCreatedFromRegionReference">Indicates whether the intermediate result array was created from a reference to a region of cells.</param>
		/// <returns>Flag that indicates whether or not the evaluation would cause the instance to be processor intensive.</returns>
		protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
		{
			//If this method does not throw a calc engine ArgumentException, the function can accept intermediate result arrays as parameters.
			return true;
		}

		/// <summary>
		/// Evaluates the function.
		/// </summary>
		/// <param name="numberStack">The stack containing function parameters as well as numeric constants.</param>
		/// <param name="argumentCount">The actual number of arguments to the function.</param>
		/// <returns>The result of the evaluation.</returns>
		protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
		{
			ExcelCalcValue timeValue = numberStack.Pop();
			// The error value is returned as the same instance, not rewrapped.
			if (timeValue.IsError)
				return timeValue;

			//the .NET TimeOfDay is the Excel fractional part of a date where
			//Excel does not consider the integer part
			TimeSpan serialTime = timeValue.ToDateTime().TimeOfDay;

			// Only the time of day is converted, so any whole-day part of the argument is dropped.
			// A serial of 45000.75 gives 0.75, which is 18:00.
			double excelTime = ExcelCalcValue.TimeOfDayToExcelDate(serialTime, false);
			
			return new ExcelCalcValue(excelTime);
		}

		#endregion Overrides of BuiltInFunctionBase

		#region Public Methods and Properties

		#region Name

		/// <summary>
		/// Returns the name of the function.
		/// </summary>
		public override string Name { get { return "timevalue"; } }

		#endregion Name

		#region MinArgs

		/// <summary>
		/// The minimum number of parameters required for the function.
		/// </summary>
		public override int MinArgs { get { return 1; } }

		#endregion MinArgs

		#region MaxArgs

		/// <summary>
		/// The maximum number of parameters permitted for the function.
		/// </summary>
		public override int MaxArgs { get { return 1; } }

		#endregion MaxArgs

		#endregion Public Methods and Properties
	}

	/// <summary>
	/// Returns the serial number of a particular time.
	/// </summary>
	/// <seealso cref="Workbook.BuiltInFunctions"/>
	/// <seealso cref="Workbook.BuiltInFunctionNames"/>
	/// <seealso cref="WorkbookFormula"/>
	internal class UltraCalcFunctionTime : BuiltInFunctionBase
	{
		#region Overrides of BuiltInFunctionBase

		/// <summary>
		/// Gets a value that indicates whether the instance will be more processor intensive if one or more of its subroutine parameters
		/// is an intermediate result array.
		/// </summary>
		/// <param name="parameterIndex">The index of the parameter on which to perform the test.</param>
		/// <param name="isCreatedFromRegionReference">Indicates whether the intermediate result array was created from a reference to a region of cells.</param>
		/// <returns>Flag that indicates whether or not the evaluation would cause the instance to be processor intensive.</returns>
		protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
		{
			//If this method does not throw a calc engine ArgumentException, the function can accept intermediate result arrays as parameters.
			return true;
		}

		/// <summary>
		/// Evaluates the function.
		/// </summary>
		/// <param name="numberStack">The stack containing function parameters as well as numeric constants.</param>
		/// <param name="argumentCount">The actual number of arguments to the function.</param>
		/// <returns>The result of the evaluation.</returns>
		protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
		{
			/* hours, minutes, seconds */
			ExcelCalcValue secondValue = numberStack.Pop();
			// Arguments come off the stack right to left: seconds, then minutes, then hours.
			// Errors are checked afterwards in argument order, so the hour's error wins.
			ExcelCalcValue minuteValue = numberStack.Pop();
			ExcelCalcValue hourValue = numberStack.Pop();

			//must be a numeric for each of the arguments
			//The first parameter may or may not an error.
			if (hourValue.IsError)
				return hourValue;

			//The second parameter may or may not an error.
			if (minuteValue.IsError)
				return minuteValue;

			//The third parameter may or may not an error.
			if (secondValue.IsError)
				return secondValue;

			int hour = hourValue.ToInt32();
			int minute = minuteValue.ToInt32();
			int second = secondValue.ToInt32();

			const int maxVal = 32767;

			// Each component must be between 0 and 32767, otherwise #NUM! is returned. Within that
			// range the carries below cannot overflow an int.
			if ( hour < 0 || minute < 0 || second < 0 || maxVal < hour || maxVal < minute || maxVal < second )
				return new ExcelCalcValue( new ExcelCalcErrorValue( ExcelCalcErrorCode.Num ) );

			/* there is no overflow in Excel! You just cycle around to 0 if you pass 
               the 23 hour barrier with your minutes! :)                             */

			/* extract extra hour or minute */
			minute += second / 60;
			// Surplus seconds carry into minutes and surplus minutes into hours. Example: TIME(0,
			// 90, 3725) carries 3725 seconds into 62 minutes and 5 seconds, then 152 minutes into
			// 2 hours and 32 minutes, giving 2:32:05.
			second %= 60;
			hour += minute / 60;
			minute %= 60;

			/* rollover on hour */
			hour %= 24;

			// After the modulo steps, hour is below 24, minute below 60 and second below 60, so
			// the TimeSpan holds only a time of day. TIME(25,0,0) gives 1:00.
			TimeSpan serialTime = new TimeSpan( hour, minute, second );

			double excelTime = ExcelCalcValue.TimeOfDayToExcelDate(serialTime, false);

			//Return the result of the calculation wrapped in an ExcelCalcValue object.
			//Always wrap the result of the evaluation in an ExcelCalcValue object.
			return new ExcelCalcValue(excelTime);
		}

		#endregion Overrides of BuiltInFunctionBase

		#region Public Methods and Properties

		#region Name

		/// <summary>
		/// Returns the name of the function.
		/// </summary>
		public override string Name { get { return "time"; } }

		#endregion Name

		#region MinArgs

		/// <summary>
		/// The minimum number of parameters required for the function.
		/// </summary>
		public override int MinArgs { get { return 3; } }

		#endregion MinArgs

		#region MaxArgs

		/// <summary>
		/// The maximum number of parameters permitted for the function.
		/// </summary>
		public override int MaxArgs { get { return 3; } }

		#endregion MaxArgs

		#endregion Public Methods and Properties
	}

	/// <summary>
	/// Returns the middle value for a contiguous region containing numbers.
	/// </summary>
	/// <remarks>
	/// <para class="note"><b>Note:</b> The median is computed for a sorted list. For list with even
	/// count, this function returns the mean of the values in the middle.</para>
	/// </remarks>
	/// <seealso cref="Workbook.BuiltInFunctions"/>
	/// <seealso cref="Workbook.BuiltInFunctionNames"/>
	/// <seealso cref="WorkbookFormula"/>
	internal class UltraCalcFunctionMedian : BuiltInFunctionBase
	{
		#region Overrides of BuiltInFunctionBase

		/// <summary>
		/// Gets a value that indicates whether the instance will be more processor intensive if one or more of its subroutine parameters
		/// is an intermediate result array.
		/// </summary>
		/// <param name="parameterIndex">The index of the parameter on which to perform the test.</param>
		/// <param name="isCreatedFromRegionReference">Indicates whether the intermediate result array was created from a reference to a region of cells.</param>
		/// <returns>Flag that indicates whether or not the evaluation would cause the instance to be processor intensive.</returns>
		protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
		{
			// Intermediate arrays are accepted except those built from a cell region reference.
			return !isCreatedFromRegionReference;
		}

		/// <summary>
		/// Evaluates the function.
		/// </summary>
		/// <param name="numberStack">The stack containing function parameters as well as numeric constants.</param>
		/// <param name="argumentCount">The actual number of arguments to the function.</param>
		/// <returns>The result of the evaluation.</returns>
		protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
		{
			List<double> argsList = new List<double>();

			// When the arguments cannot be gathered, the value left on top of the stack is
			// returned as the result.
			if (!ExcelCalcFunction.PopArrayList(numberStack, argumentCount, argsList, true, true))
				return numberStack.Pop();

			// Sorting puts the middle values at index mid and, for an even count, at mid - 1.
			argsList.Sort();

			// With no numeric values there is no median, so the result is #NUM!.
			if (argsList.Count == 0)
				return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Num));

			double result;
			// For 5 values, mid is 2 and index 2 is the middle. For 4 values, mid is 2 and indexes
			// 1 and 2 are averaged: {3,1,4,2} sorts to 1,2,3,4, giving (2 + 3) / 2 = 2.5.
			int mid = argsList.Count/2;
			if (argsList.Count % 2 == 1) // odd
			{
				result = argsList[mid];
			}
			else // if even
			{
				result = (argsList[mid - 1] + argsList[mid])/2.0;
			}
			return new ExcelCalcValue(result);
		}

		/// <summary>
		/// Gets a value that indicates whether the parameter at the specified index can be enumerated.
		/// </summary>
		/// <param name="parameterIndex">The index of the parameter to check.</param>
		/// <returns>
		/// True if the parameter at the specified index represents a region of cells that can carry out the calculation independently.the 
		/// formula engine may use this information to determine how to handle the parameter during evaluation.
		/// </returns>
		/// <remarks>
		/// <para class="body">
		/// This hint allows the formula engine to identify function parameters that can be enumerated and thereby optimize the calculation.
		/// </para>
		/// </remarks>
		public override bool CanParameterBeEnumerable(int parameterIndex)
		{
			return true;
		}

		#endregion Overrides of BuiltInFunctionBase

		#region Public Methods and Properties

		#region Name

		/// <summary>
		/// Returns the name of the function.
		/// </summary>
		public override string Name { get { return "median"; } }

		#endregion Name

		#region MinArgs

		/// <summary>
		/// The minimum number of parameters required for the function.
		/// </summary>
		public override int MinArgs { get { return 1; } }

		#endregion MinArgs

		#region MaxArgs

		/// <summary>
		/// The maximum number of parameters permitted for the function.
		/// </summary>
		public override int MaxArgs { get { return int.MaxValue; } }

		#endregion MaxArgs

		#endregion Public Methods and Properties
	}

	/// <summary>
	/// Returns the variance of the supplied set of argument values, treated as a sample of a population.
	/// </summary>
	/// <seealso cref="Workbook.BuiltInFunctions"/>
	/// <seealso cref="Workbook.BuiltInFunctionNames"/>
	/// <seealso cref="WorkbookFormula"/>
	internal class UltraCalcFunctionVar : BuiltInFunctionBase
	{
		#region Overrides of BuiltInFunctionBase

		/// <summary>
		/// Gets a value that indicates whether the instance will be more processor intensive if one or more of its subroutine parameters
		/// is an intermediate result array.
		/// </summary>
		/// <param name="parameterIndex">The index of the parameter on which to perform the test.</param>
		/// <param name="isCreatedFromRegionReference">Indicates whether the intermediate result array was created from a reference to a region of cells.</param>
		/// <returns>Flag that indicates whether or not the evaluation would cause the instance to be processor intensive.</returns>
		protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
		{
			// Intermediate arrays are accepted except those built from a cell region reference.
			return !isCreatedFromRegionReference;
		}

		/// <summary>
		/// Evaluates the function.
		/// </summary>
		/// <param name="numberStack">The stack containing function parameters as well as numeric constants.</param>
		/// <param name="argumentCount">The actual number of arguments to the function.</param>
		/// <returns>The result of the evaluation.</returns>
		protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
		{
			// Evaluation goes through the non-virtual CalculateVariance, so a subclass overriding
			// Evaluate does not change what this path computes.
			return CalculateVariance(numberStack, argumentCount);
		}

		/// <summary>
		/// Gets a value that indicates whether the parameter at the specified index can be enumerated.
		/// </summary>
		/// <param name="parameterIndex">The index of the parameter to check.</param>
		/// <returns>
		/// True if the parameter at the specified index represents a region of cells that can carry out the calculation independently.the 
		/// formula engine may use this information to determine how to handle the parameter during evaluation.
		/// </returns>
		/// <remarks>
		/// <para class="body">
		/// This hint allows the formula engine to identify function parameters that can be enumerated and thereby optimize the calculation.
		/// </para>
		/// </remarks>
		public override bool CanParameterBeEnumerable(int parameterIndex)
		{
			return true;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Non-virtual evaluation of the variance.
		/// </summary>
		/// <param name="numberStack"></param>
		/// <param name="argumentCount"></param>
		/// <returns></returns>
		protected ExcelCalcValue CalculateVariance(ExcelCalcNumberStack numberStack, int argumentCount)
		{
			ExcelCalcValue[] allParams = this.GetArguments(numberStack, argumentCount, true);

			return EvaluateHelper(allParams);
		}

		/// <summary>
		/// The sample variance is found in two passes: first the mean, then the squared deviations
		/// from it, divided by count - 1. Example: 2,4,4,4,5,5,7,9 has mean 5 and squared
		/// deviations totalling 32, so the variance is 32 / 7 ≈ 4.571. UltraCalcFunctionStdev
		/// reuses this result.
		/// </summary>
		internal static ExcelCalcValue EvaluateHelper(IList<ExcelCalcValue> args)
		{
			double sumVals = 0.0;
			int count = 0;

			// Double check for errors
			foreach (ExcelCalcValue arg in args)
			{
				if (null != arg)
				{
					// The first error met in argument order is returned before any arithmetic is
					// done.
					if (arg.IsError)
						return new ExcelCalcValue(arg.ToErrorValue());

					/* ignore cells that do not contain numbers */
					if (!arg.IsString)
					{
						double val;
						if (arg.ToDouble(out val))
						{
							sumVals += val;
							count++;
						}
						else
							return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Num));
					}
				}
			}

			// With no numeric values there is no mean, so the result is #NUM!.
			if (count == 0)
				return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Num));

			// With a single value the divisor count - 1 would be zero, so the result is #DIV/0!.
			if (count == 1)
				return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Div));

			// From here on sumVals holds the mean, not the sum.
			sumVals /= count;

			double sumDeviate = 0.0;
			foreach (ExcelCalcValue arg in args)
			{
				if (null != arg)
				{
					if (arg.IsError)
						return new ExcelCalcValue(arg.ToErrorValue());

					// text is left out here too, as in the first pass
					if (arg.IsString)
						continue;

					double val;
					if (arg.ToDouble(out val))
					{
						double deviate = val - sumVals;
						sumDeviate += deviate * deviate;
					}
					else
						return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Num));
				}
			}

			// The divisor is count - 1, not count, which makes this the sample variance.
			double result = sumDeviate / (count - 1);

			return new ExcelCalcValue(result);
		}

		#endregion

		#region Public Methods and Properties

		#region Name

		/// <summary>
		/// Returns the name of the function.
		/// </summary>
		public override string Name { get { return "var"; } }

		#endregion Name

		#region MinArgs

		/// <summary>
		/// The minimum number of parameters required for the function.
		/// </summary>
		public override int MinArgs { get { return 1; } }

		#endregion MinArgs

		#region MaxArgs

		/// <summary>
		/// The maximum number of parameters permitted for the function.
		/// </summary>
		public override int MaxArgs { get { return int.MaxValue; } }

		#endregion MaxArgs

		#endregion Public Methods and Properties
	}

	/// <summary>
	/// Returns the standard deviation of the supplied set of argument values.
	/// </summary>
	/// <seealso cref="Workbook.BuiltInFunctions"/>
	/// <seealso cref="Workbook.BuiltInFunctionNames"/>
	/// <seealso cref="WorkbookFormula"/>
	internal class UltraCalcFunctionStdev : UltraCalcFunctionVar
	{
		#region Overrides of BuiltInFunctionBase

		/// <summary>
		/// Gets a value that indicates whether the instance will be more processor intensive if one or more of its subroutine parameters
		/// is an intermediate result array.
		/// </summary>
		/// <param name="parameterIndex">The index of the parameter on which to perform the test.</param>
		/// <param name="isCreatedFromRegionReference">Indicates whether the intermediate result array was created from a reference to a region of cells.</param>
		/// <returns>Flag that indicates whether or not the evaluation would cause the instance to be processor intensive.</returns>
		protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
		{
			// Intermediate arrays are accepted except those built from a cell region reference.
			return !isCreatedFromRegionReference;
		}

		/// <summary>
		/// Evaluates the function.
		/// </summary>
		/// <param name="numberStack">The stack containing function parameters as well as numeric constants.</param>
		/// <param name="argumentCount">The actual number of arguments to the function.</param>
		/// <returns>The result of the evaluation.</returns>
		protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
		{
			// Get the arguments for later processing
			ExcelCalcValue[] allParams = this.GetArguments(numberStack, argumentCount, true);

			// Inside this class, the name EvaluateHelper resolves to the hiding static method
			// below. That method returns the square root; calling CalculateVariance here would
			// return the variance instead.
			return EvaluateHelper(allParams);
		}

		/// <summary>
		/// Gets a value that indicates whether the parameter at the specified index can be enumerated.
		/// </summary>
		/// <param name="parameterIndex">The index of the parameter to check.</param>
		/// <returns>
		/// True if the parameter at the specified index represents a region of cells that can carry out the calculation independently.the 
		/// formula engine may use this information to determine how to handle the parameter during evaluation.
		/// </returns>
		/// <remarks>
		/// <para class="body">
		/// This hint allows the formula engine to identify function parameters that can be enumerated and thereby optimize the calculation.
		/// </para>
		/// </remarks>
		public override bool CanParameterBeEnumerable(int parameterIndex)
		{
			return true;
		}

		#endregion Overrides of BuiltInFunctionBase

		#region Private Methods

		/// <summary>
		/// This hides the variance helper of the same name. It takes that result and returns its
		/// square root.
		/// </summary>
		internal static new ExcelCalcValue EvaluateHelper(IList<ExcelCalcValue> args)
		{
			// Errors from the variance, including #NUM! for no values and #DIV/0! for a single
			// value, pass through unchanged.
			ExcelCalcValue result = UltraCalcFunctionVar.EvaluateHelper(args);

			if (result.IsError)
				return result;

			//retrieve the double representation of the result
			double doubledResult;

			if (!result.ToDouble(out doubledResult))
				return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Num));

			// The name 'variance' holds the square root of the sample variance. For the example
			// values, √4.571 ≈ 2.138.
			double variance = Math.Sqrt(doubledResult);

			return new ExcelCalcValue(variance);
		}

		#endregion Private Methods

		#region Public Methods and Properties

		#region Name

		/// <summary>
		/// Returns the name of the function.
		/// </summary>
		public override string Name { get { return "stdev"; } }

		#endregion Name

		#region MinArgs

		/// <summary>
		/// The minimum number of parameters required for the function.
		/// </summary>
		public override int MinArgs { get { return 1; } }

		#endregion MinArgs

		#region MaxArgs

		/// <summary>
		/// The maximum number of parameters permitted for the function.
		/// </summary>
		public override int MaxArgs { get { return int.MaxValue; } }

		#endregion MaxArgs

		#endregion Public Methods and Properties
	}

	/// <summary>
	/// Returns a string representation of a formatted number, optionally without thousand separators based on the
	/// regional settings.
	/// </summary>
	/// <seealso cref="Workbook.BuiltInFunctions"/>
	/// <seealso cref="Workbook.BuiltInFunctionNames"/>
	/// <seealso cref="WorkbookFormula"/>
	internal class UltraCalcFunctionFixed : BuiltInFunctionBase
	{
		#region Overrides of BuiltInFunctionBase

		/// <summary>
		/// Gets a value that indicates whether the instance will be more processor intensive if one or more of its subroutine parameters
		/// is an intermediate result array.
		/// </summary>
		/// <param name="parameterIndex">The index of the parameter on which to perform the test.</param>
		/// <param name="isCreatedFromRegionReference">Indicates whether the intermediate result array was created from a reference to a region of cells.</param>
		/// <returns>Flag that indicates whether or not the evaluation would cause the instance to be processor intensive.</returns>
		protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
		{
			//If this method does not throw a calc engine ArgumentException, the function can accept intermediate result 
			//arrays as parameters.
			return true;
		}

		/// <summary>
		/// Evaluates the function.
		/// </summary>
		/// <param name="numberStack">The stack containing function parameters as well as numeric constants.</param>
		/// <param name="argumentCount">The actual number of arguments to the function.</param>
		/// <returns>The result of the evaluation.</returns>
		protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
		{
			// Each parameter is checked for an error as soon as it is popped, so an error in a
			// later argument is returned before earlier arguments are inspected.
			double value = 0.0;
			int decimalPlace = 2;
			bool noComma = false;

			//retrieve a reference to a StringBuilder object to hold the format string
			//that will create the output string
			StringBuilder formatString = new StringBuilder(100);

			//third parameter may or may not be passed
			ExcelCalcValue parameter;
			// Optional arguments are popped right to left. The no-commas flag is popped only when
			// three arguments were passed, and the decimal count only when at least two were
			// passed. Otherwise the defaults stay: two decimals, with thousands separators.
			if (2 < argumentCount)
			{
				//use the overload of ToBoolean that takes no parameters
				parameter = numberStack.Pop();
				if (parameter.IsError)
					return new ExcelCalcValue(parameter.ToErrorValue());
				
				// A true value suppresses the thousands separators.
				noComma = parameter.ToBoolean();
			}

			//second parameter may or may not be passed
			if (1 < argumentCount)
			{
				parameter = numberStack.Pop();
				if (parameter.IsError)
					return new ExcelCalcValue(parameter.ToErrorValue());

				decimalPlace = parameter.ToInt32();
			}
			//the final parameter must always be popped
			parameter = numberStack.Pop();
			if (parameter.IsError)
				return new ExcelCalcValue(parameter.ToErrorValue());

			//get the double representation of the parameter
			value = parameter.ToDouble();

			//find the length of the longest decimal in order to create the number formatter
			int unit = MathUtilities.DecimalToStringNonScientific(Decimal.MaxValue, numberStack.Culture).Length;

			//append to the formatter presumptive zeroes and for all other digits
			for ( int i = 0; i < unit; i++ )
			{
				// The last integer placeholder is '0' so a value below one still shows a leading
				// digit. For example, 0.25 with two decimals is formatted as "0.25", not ".25".
				if ( i == unit - 1 )
					formatString.Append( "0" );
				else
					formatString.Append( "#" );
			}

			//append the thousands separator for numbers of double length
			if ( false == noComma )
			{
				// In a .NET custom format, a comma between digit placeholders switches on grouping
				// using the culture's group sizes. The exact positions therefore only need to fall
				// between placeholders, and the loop stops before index 0 so no comma leads the
				// string.
				for ( int i = formatString.Length - 4; i > 0; i -= 3 )
				{
					formatString.Insert( i, "," );
				}
			}

			//append the decimal separator token if any decimal digits were specified
			//and append one decimal zero specifier for each decimal digit
			if ( 0 < decimalPlace )
			{
				// In a custom format the '.' stands for the culture's decimal separator, and each
				// '0' after it forces one decimal digit. FIXED(1234.567, 1) gives "1,234.6" under
				// an English culture.
				formatString.Append( "." );
				for ( int i = 0; i < decimalPlace; i++ )
					formatString.Append( "0" );
			}
			else //otherwise, round off to the proper decimal place
			{
				// With zero or negative decimals no fractional part is formatted, so the value
				// itself is rounded before formatting.
				value = UltraCalcFunctionRound.Round( value, decimalPlace );
			}

			//call the conversion of the number by applying the number format constructed
			//in above code
			string str = value.ToString( formatString.ToString(), numberStack.Culture );

			//if we couldn't convert it and the string is empty, fallback to "0"
			if ( null == str || 0 == str.Length )
				str = "0";

			return new ExcelCalcValue(str);
		}

		#endregion Overrides of BuiltInFunctionBase

		#region Public Methods and Properties

		#region Name

		/// <summary>
		/// Returns the name of the function.
		/// </summary>
		public override string Name { get { return "fixed"; } }

		#endregion Name

		#region MinArgs

		/// <summary>
		/// The minimum number of parameters required for the function.
		/// </summary>
		public override int MinArgs { get { return 1; } }

		#endregion MinArgs

		#region MaxArgs

		/// <summary>
		/// The maximum number of parameters permitted for the function.
		/// </summary>
		public override int MaxArgs { get { return 3; } }

		#endregion MaxArgs

		#endregion Public Methods and Properties
	}

	/// <summary>
	/// Returns the arcsinh (inverse hyperbolic sine) of a number, which is the value whose hyperbolic sine
	/// is number. ASINH is the inverse of the SINH function.
	/// </summary>
	/// <remarks>
	/// <para class="body">
	/// Hyperbolic sinh can be expressed as e to the x minus e to the negative x, all over 2.
	/// ASINH returns the inverse calculation of hyperbolic sinh.
	/// </para>
	/// </remarks>
	/// <seealso cref="Workbook.BuiltInFunctions"/>
	/// <seealso cref="Workbook.BuiltInFunctionNames"/>
	/// <seealso cref="WorkbookFormula"/>
	internal class UltraCalcFunctionASinh : BuiltInFunctionBase
	{
		#region Overrides of BuiltInFunctionBase

		/// <summary>
		/// Gets a value that indicates whether the instance will be more processor intensive if one or more of its subroutine parameters
		/// is an intermediate result array.
		/// </summary>
		/// <param name="parameterIndex">The index of the parameter on which to perform the test.</param>
		/// <param name="isCreatedFromRegionReference">Indicates whether the intermediate result array was created from a reference to a region of cells.</param>
		/// <returns>Flag that indicates whether or not the evaluation would cause the instance to be processor intensive.</returns>
		protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
		{
			//If this method does not throw a calc engine ArgumentException, the function can accept intermediate result arrays as parameters.
			return true;
		}

		/// <summary>
		/// Evaluates the function.
		/// </summary>
		/// <param name="numberStack">The stack containing function parameters as well as numeric constants.</param>
		/// <param name="argumentCount">The actual number of arguments to the function.</param>
		/// <returns>The result of the evaluation.</returns>
		protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
		{
			ExcelCalcValue arg = numberStack.Pop();

			if (arg.IsError)
				return new ExcelCalcValue(arg.ToErrorValue());

			double val;
			if (!arg.ToDouble(out val))
				return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Value));

			// This computes ln(x + √(x² + 1)), which is defined for every real x. For example,
			// asinh(1) ≈ 0.8814.
			double result = Math.Log(val + Math.Sqrt(val * val + 1));

			return new ExcelCalcValue(result);
		}

		#endregion Overrides of BuiltInFunctionBase

		#region Public Methods and Properties

		#region Name

		/// <summary>
		/// Returns the name of the function.
		/// </summary>
		public override string Name { get { return "asinh"; } }

		#endregion Name

		#region MinArgs

		/// <summary>
		/// The minimum number of parameters required for the function.
		/// </summary>
		public override int MinArgs { get { return 1; } }

		#endregion MinArgs

		#region MaxArgs

		/// <summary>
		/// The maximum number of parameters permitted for the function.
		/// </summary>
		public override int MaxArgs { get { return 1; } }

		#endregion MaxArgs

		#endregion Public Methods and Properties
	}

	/// <summary>
	/// Returns the arc hyperbolic tangent of a number, which is the value whose hyperbolic tangent is number.
	/// ATANH is the inverse of the TANH function.
	/// </summary>
	/// <remarks>
	/// <para class="body">
	/// Hyperbolic tangent can be expressed as the hyperbolic sine divided by the hyperbolic cosine of a value.
	/// ATANH returns the inverse calculation of hyperbolic tangent.
	/// </para>
	/// <para class="body">The equation for returning the arc hyperbolic tangent is: 1/2 * ln((1+number)/(1-number)).
	/// <para class="note"><b>Note:</b> Given a number of 1 or -1, whose result is infinite, return #NUM!.</para>
	/// </para>
	/// </remarks>
	/// <seealso cref="Workbook.BuiltInFunctions"/>
	/// <seealso cref="Workbook.BuiltInFunctionNames"/>
	/// <seealso cref="WorkbookFormula"/>
	internal class UltraCalcFunctionATanh : BuiltInFunctionBase
	{
		#region Overrides of BuiltInFunctionBase

		/// <summary>
		/// Gets a value that indicates whether the instance will be more processor intensive if one or more of its subroutine parameters
		/// is an intermediate result array.
		/// </summary>
		/// <param name="parameterIndex">The index of the parameter on which to perform the test.</param>
		/// <param name="isCreatedFromRegionReference">Indicates whether the intermediate result array was created from a reference to a region of cells.</param>
		/// <returns>Flag that indicates whether or not the evaluation would cause the instance to be processor intensive.</returns>
		protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
		{
			//If this method does not throw a calc engine ArgumentException, the function can accept intermediate result arrays as parameters.
			return true;
		}

		/// <summary>
		/// Evaluates the function.
		/// </summary>
		/// <param name="numberStack">The stack containing function parameters as well as numeric constants.</param>
		/// <param name="argumentCount">The actual number of arguments to the function.</param>
		/// <returns>The result of the evaluation.</returns>
		protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
		{
			// an argument of 1 or -1 would calculate to infinity, so those are pegged
			// to positive/negative infinity respectively
			ExcelCalcValue arg = numberStack.Pop();

			if (arg.IsError)
				return new ExcelCalcValue(arg.ToErrorValue());

			double val;
			if (!arg.ToDouble(out val))
				return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Value));

			double result;

			// The arguments 1 and -1 are pinned to positive and negative infinity. Any other value
			// goes through ½·ln((1 + x)/(1 - x)), so atanh(0.5) = ln 3 / 2 ≈ 0.5493.
			if (1 == val)
				result = Double.PositiveInfinity;
			else if (-1 == val)
				result = Double.NegativeInfinity;
			else
				result = Math.Log((1 + val) / (1 - val)) / 2;

			return new ExcelCalcValue(result);
		}

		#endregion Overrides of BuiltInFunctionBase

		#region Public Methods and Properties

		#region Name

		/// <summary>
		/// Returns the name of the function.
		/// </summary>
		public override string Name { get { return "atanh"; } }

		#endregion Name

		#region MinArgs

		/// <summary>
		/// The minimum number of parameters required for the function.
		/// </summary>
		public override int MinArgs { get { return 1; } }

		#endregion MinArgs

		#region MaxArgs

		/// <summary>
		/// The maximum number of parameters permitted for the function.
		/// </summary>
		public override int MaxArgs { get { return 1; } }

		#endregion MaxArgs

		#endregion Public Methods and Properties
	}

	/// <summary>
	/// Returns the arc hyperbolic cosine of a number, which is the value whose hyperbolic cosine is number.
	/// ACOSH is the inverse of the COSH function.
	/// </summary>
	/// <remarks>
	/// <para class="body">
	/// Hyperbolic cosine can be expressed as e to the x plus e to the negative x, all over 2.
	/// ACOSH returns the inverse calculation of hyperbolic cosine.
	/// </para>
	/// <para class="body">
	/// The equation for returning the arc hyperbolic cosine is: ln(x + sqrt(x * x - 1)).
	/// <para class="note"><b>Note:</b> Given a number smaller than 1, return #NUM!.</para>
	/// </para>
	/// </remarks>
	/// <seealso cref="Workbook.BuiltInFunctions"/>
	/// <seealso cref="Workbook.BuiltInFunctionNames"/>
	/// <seealso cref="WorkbookFormula"/>
	internal class UltraCalcFunctionACosh : BuiltInFunctionBase
	{
		#region Overrides of BuiltInFunctionBase

		/// <summary>
		/// Gets a value that indicates whether the instance will be more processor intensive if one or more of its subroutine parameters
		/// is an intermediate result array.
		/// </summary>
		/// <param name="parameterIndex">The index of the parameter on which to perform the test.</param>
		/// <param name="isCreatedFromRegionReference">Indicates whether the intermediate result array was created from a reference to a region of cells.</param>
		/// <returns>Flag that indicates whether or not the evaluation would cause the instance to be processor intensive.</returns>
		protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
		{
			//If this method does not throw a calc engine ArgumentException, the function can accept intermediate result arrays as parameters.
			return true;
		}

		/// <summary>
		/// Evaluates the function.
		/// </summary>
		/// <param name="numberStack">The stack containing function parameters as well as numeric constants.</param>
		/// <param name="argumentCount">The actual number of arguments to the function.</param>
		/// <returns>The result of the evaluation.</returns>
		protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
		{
			ExcelCalcValue arg = numberStack.Pop();

			if (arg.IsError)
				return new ExcelCalcValue(arg.ToErrorValue());

			double val;
			if (!arg.ToDouble(out val))
				return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Value));

			// acosh is defined only for x ≥ 1. Below 1 the square root below would receive a
			// negative number, so #NUM! is returned first.
			if (val < 1)
				return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Num));

			// Example: acosh(1) = 0 and acosh(2) = ln(2 + √3) ≈ 1.317.
			double result = Math.Log(val + Math.Sqrt(val * val - 1));

			return new ExcelCalcValue(result);
		}

		#endregion Overrides of BuiltInFunctionBase

		#region Public Methods and Properties

		#region Name

		/// <summary>
		/// Returns the name of the function.
		/// </summary>
		public override string Name { get { return "acosh"; } }

		#endregion Name

		#region MinArgs

		/// <summary>
		/// The minimum number of parameters required for the function.
		/// </summary>
		public override int MinArgs { get { return 1; } }

		#endregion MinArgs

		#region MaxArgs

		/// <summary>
		/// The maximum number of parameters permitted for the function.
		/// </summary>
		public override int MaxArgs { get { return 1; } }

		#endregion MaxArgs

		#endregion Public Methods and Properties
	}

	/// <summary>
	/// Returns a number from 1-7 to identify the day of the week of a date.
	/// </summary>
	/// <remarks>
	/// <para class="body">
	/// PLEASE NOTE PROBLEM: Excel does not believe the year of 1900 was a leap year and therefore should
	/// not have 29 days in February. This would cause all sorts of bugs when handing days before March 1, 1900.
	/// Take extra care.
	/// </para>
	/// </remarks>
	/// <seealso cref="Workbook.BuiltInFunctions"/>
	/// <seealso cref="Workbook.BuiltInFunctionNames"/>
	/// <seealso cref="WorkbookFormula"/>
	internal class UltraCalcFunctionWeekDay : BuiltInFunctionBase
	{
		#region Overrides of BuiltInFunctionBase

		/// <summary>
		/// Gets a value that indicates whether the instance will be more processor intensive if one or more of its subroutine parameters
		/// is an intermediate result array.
		/// </summary>
		/// <param name="parameterIndex">The index of the parameter on which to perform the test.</param>
		/// <param name="isCreatedFromRegionReference">Indicates whether the intermediate result array was created from a reference to a region of cells.</param>
		/// <returns>Flag that indicates whether or not the evaluation would cause the instance to be processor intensive.</returns>
		protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
		{
			//If this method does not throw a calc engine ArgumentException, the function can accept intermediate result arrays as parameters.
			return true;
		}

		/// <summary>
		/// Evaluates the function.
		/// </summary>
		/// <param name="numberStack">The stack containing function parameters as well as numeric constants.</param>
		/// <param name="argumentCount">The actual number of arguments to the function.</param>
		/// <returns>The result of the evaluation.</returns>
		protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
		{
			int weekType = ( 2 == argumentCount ) ? numberStack.Pop().ToInt32() : 1;// always pop one number back
			DateTime arg = numberStack.Pop().ToDateTime();

			// if the date passed is before 3/1/1900, subtract 1 day
			DateTime date = arg.Date;
			// Dates before 1 March 1900 are moved back one day before the weekday is
			// read, in line with the class remarks about early 1900 (1 March 1900 was a Thursday).
			if ( date < new DateTime( 1900, 03, 01 ) )
				date = date.AddDays( -1 );

			DayOfWeek dayOfWeek = date.DayOfWeek;

			int offset, extra;
			// DayOfWeek runs from Sunday = 0 to Saturday = 6, and the offset maps it onto the
			// requested numbering. Type 1 runs Sunday = 1 to Saturday = 7. Type 2 runs Monday = 1
			// to Sunday = 7. Type 3 runs Monday = 0 to Sunday = 6. For example, Wednesday gives 4,
			// 3 and 2 in turn.
			switch (weekType)
			{
				// sunday is the beginning of the week
				case 1:
					offset = 1;

					break;
				// monday is the beginning of the week
				case 2:
					// Sunday moves to the end of the week, so its enum value 0 becomes 7.
					offset = ( dayOfWeek != DayOfWeek.Sunday ) ? 0 : 7;

					break;
				// monday is the beginning of the week, counted from zero
				case 3:
					// Sunday moves to the end of the week, giving 6, while the other days shift
					// down by one so that Monday is 0.
					offset = ( dayOfWeek != DayOfWeek.Sunday ) ? -1 : 6;

					break;

				// Any week type other than 1, 2 or 3 returns #NUM!.
				default:
					return new ExcelCalcValue( new ExcelCalcErrorValue( ExcelCalcErrorCode.Num ) );
			}

			extra = (int)dayOfWeek;				// return the start day of the week
			extra += offset;					// apply the offset
			
			return new ExcelCalcValue( extra );
		}

		#endregion Overrides of BuiltInFunctionBase

		#region Public Methods and Properties

		#region Name

		/// <summary>
		/// Returns the name of the function.
		/// </summary>
		public override string Name { get { return "weekday"; } }

		#endregion Name

		#region MinArgs

		/// <summary>
		/// The minimum number of parameters required for the function.
		/// </summary>
		public override int MinArgs { get { return 1; } }

		#endregion MinArgs

		#region MaxArgs

		/// <summary>
		/// The maximum number of parameters permitted for the function.
		/// </summary>
		public override int MaxArgs { get { return 2; } }

		#endregion MaxArgs

		#endregion Public Methods and Properties
	}

	/// <summary>
	/// Returns the number of the week within a particular year.
	/// </summary>
	/// <seealso cref="Workbook.BuiltInFunctions"/>
	/// <seealso cref="Workbook.BuiltInFunctionNames"/>
	/// <seealso cref="WorkbookFormula"/>
	internal class UltraCalcFunctionWeekNum : BuiltInFunctionBase
	{
		#region Overrides of BuiltInFunctionBase

		/// <summary>
		/// Gets a value that indicates whether the instance will be more processor intensive if one or more of its subroutine parameters
		/// is an intermediate result array.
		/// </summary>
		/// <param name="parameterIndex">The index of the parameter on which to perform the test.</param>
		/// <param name="isCreatedFromRegionReference">Indicates whether the intermediate result array was created from a reference to a region of cells.</param>
		/// <returns>Flag that indicates whether or not the evaluation would cause the instance to be processor intensive.</returns>
		protected internal override bool DoesParameterAllowIntermediateResultArray( int parameterIndex, bool isCreatedFromRegionReference )
		{
			// Intermediate arrays are accepted except those built from a cell region reference.
			return !isCreatedFromRegionReference;
		}

		/// <summary>
		/// Evaluates the function.
		/// </summary>
		/// <param name="numberStack">The stack containing function parameters as well as numeric constants.</param>
		/// <param name="argumentCount">The actual number of arguments to the function.</param>
		/// <returns>The result of the evaluation.</returns>
		protected override ExcelCalcValue Evaluate( ExcelCalcNumberStack numberStack, int argumentCount )
		{
			int weekType = ( 2 == argumentCount ) ? numberStack.Pop().ToInt32() : 1;// always pop one number back

			DayOfWeek weekStart;
			// Only week types 1 (weeks start on Sunday) and 2 (weeks start on Monday) are
			// accepted. Any other value returns #NUM!.
			switch (weekType)
			{
					// begin sunday
				case  1:
					weekStart = DayOfWeek.Sunday;
					break;
					// begin monday
				case  2:
					weekStart = DayOfWeek.Monday;
					break;
				default:
					return new ExcelCalcValue(new ExcelCalcErrorValue(ExcelCalcErrorCode.Num ));
			}

			DateTime arg = numberStack.Pop ().ToDateTime().Date;

			// Only the date part of the argument is used. This makes the week count depend on the
			// calendar day alone, not the time of day.
			DateTime first = new DateTime( arg.Year, 1, 1 );        // get the first day of the year
			DateTime udtFirstWeekDay = first;
			// This loop takes at most six steps to reach the first day on or after 1 January that
			// matches weekStart.
			while ( udtFirstWeekDay.DayOfWeek != weekStart )        // increase it by one until it is the beginning of the week
				udtFirstWeekDay = udtFirstWeekDay.AddDays( 1 );

			// count the full weeks since the first week start
			int weeks = ( arg - udtFirstWeekDay ).Days / 7 + 1;
			// When the year does not begin on the week-start day, the days before the first start
			// already make up week 1, so every date from that start onward is one week later.
			// Example for 2023, which began on a Sunday, with weekType 2: 1 January is week 1 and
			// Monday 2 January is week 2.
			if ( first != udtFirstWeekDay && arg >= udtFirstWeekDay ) // add one because the partial first week is week 1
				weeks++;

			return new ExcelCalcValue( weeks );
		}

		#endregion Overrides of BuiltInFunctionBase

		#region Public Methods and Properties

		#region Name

		/// <summary>
		/// Returns the name of the function.
		/// </summary>
		public override string Name { get { return "weeknum"; } }

		#endregion Name

		#region MinArgs

		/// <summary>
		/// The minimum number of parameters required for the function.
		/// </summary>
		public override int MinArgs { get { return 1; } }

		#endregion MinArgs

		#region MaxArgs

		/// <summary>
		/// The maximum number of parameters permitted for the function.
		/// </summary>
		public override int MaxArgs { get { return 2; } }

		#endregion MaxArgs

		#endregion Public Methods and Properties
	}

	/// <summary>
	/// Returns a date a specified number of working days, from a specific starting date.
	/// </summary>
	/// <remarks>
	/// <para class="body">
	/// Weekends and the optional holidays are not counted as working days. A negative number of
	/// working days moves backwards from the starting date.
	/// </para>
	/// </remarks>
	/// <seealso cref="Workbook.BuiltInFunctions"/>
	/// <seealso cref="Workbook.BuiltInFunctionNames"/>
	/// <seealso cref="WorkbookFormula"/>
	internal class UltraCalcFunctionWorkDay : BuiltInFunctionBase
	{
		#region Overrides of BuiltInFunctionBase

		/// <summary>
		/// Gets a value that indicates whether the instance will be more processor intensive if one or more of its subroutine parameters
		/// is an intermediate result array.
		/// </summary>
		/// <param name="parameterIndex">The index of the parameter on which to perform the test.</param>
		/// <param name="isCreatedFromRegionReference">Indicates whether the intermediate result array was created from a reference to a region of cells.</param>
		/// <returns>Flag that indicates whether or not the evaluation would cause the instance to be processor intensive.</returns>
		protected internal override bool DoesParameterAllowIntermediateResultArray(int parameterIndex, bool isCreatedFromRegionReference)
		{
			// Intermediate arrays are accepted except those built from a cell region reference.
			return !isCreatedFromRegionReference;
		}

		/// <summary>
		/// Evaluates the function.
		/// </summary>
		/// <param name="numberStack">The stack containing function parameters as well as numeric constants.</param>
		/// <param name="argumentCount">The actual number of arguments to the function.</param>
		/// <returns>The result of the evaluation.</returns>
		protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
		{
			// all other parameters in the stack are cells for holidays
			ExcelCalcValue[] holidayRefs = this.GetArguments(numberStack, argumentCount - 2, true);

			Dictionary<DateTime, object> holidays;
			ExcelCalcValue errorValue;

			// The first error value found among the holidays becomes the function's result.
			if (!GetHolidayList(holidayRefs, out holidays, out errorValue))
				return errorValue;

			// pop the next highest item off of the stack, which is shifts
			int shifts = numberStack.Pop().ToInt32();
			// The time part is dropped so the dates compared against holiday keys, which are also
			// date-only, can match.
			DateTime date = numberStack.Pop().ToDateTime().Date; // base day

			DateTime workDay = date;

			int shiftLeft = Math.Abs(shifts);
			int workingDaysFound = 0;

			// move only if there are working days to shift
			if (shifts != 0)
			{
				int multiply = shifts < 0 ? -1 : 1;

				do
				{
					// The base date itself is never counted. Stepping starts from the day after
					// it, or the day before it for a negative count, so any nonzero count always
					// ends on a working day.
					workDay = workDay.AddDays(multiply);

					// Only working days count toward the shift. Example: Friday 2023-01-06 plus 1
					// gives Monday 2023-01-09; with 9 January listed as a holiday it gives Tuesday
					// 2023-01-10.
					if (this.IsWorkDay(workDay, holidays))
						workingDaysFound++;

				} while (workingDaysFound < shiftLeft);
			}

			return new ExcelCalcValue(workDay);
		}

		/// <summary>
		/// Gets a value that indicates whether the parameter at the specified index can be enumerated.
		/// </summary>
		/// <param name="parameterIndex">The index of the parameter to check.</param>
		/// <returns>
		/// True if the parameter at the specified index represents a region of cells that can carry out the calculation independently.the 
		/// formula engine may use this information to determine how to handle the parameter during evaluation.
		/// </returns>
		/// <remarks>
		/// <para class="body">
		/// This hint allows the formula engine to identify function parameters that can be enumerated and thereby optimize the calculation.
		/// </para>
		/// </remarks>
		public override bool CanParameterBeEnumerable(int parameterIndex)
		{
			// Only the third parameter, the holiday list, may be enumerated.
			return (parameterIndex == 2);
		}

		#endregion Overrides of BuiltInFunctionBase

		#region Private Methods

		/// <summary>
		/// Determines whether the day is a work day.
		/// </summary>
		/// <param name="workDay">The day to test.</param>
		/// <param name="holidays">List of holidays.</param>
		/// <returns>True if the date stands out as being a work day.</returns>
		private bool IsWorkDay(DateTime workDay, Dictionary<DateTime, object> holidays)
		{
			if (IsWeekend(workDay))
				return false;

			// A null dictionary means no holiday arguments were supplied, so only weekends are
			// excluded.
			if (holidays != null && holidays.ContainsKey(workDay))
				return false;

			return true;
		}

		#region Public Methods and Properties

		#region Name

		/// <summary>
		/// Returns the name of the function.
		/// </summary>
		public override string Name { get { return "workday"; } }

		#endregion Name

		#region MinArgs

		/// <summary>
		/// The minimum number of parameters required for the function.
		/// </summary>
		public override int MinArgs { get { return 2; } }

		#endregion MinArgs

		#region MaxArgs

		/// <summary>
		/// The maximum number of parameters permitted for the function.
		/// </summary>
		public override int MaxArgs { get { return 3; } }

		#endregion MaxArgs

		#endregion Public Methods and Properties

		#endregion Private Methods

		#region Internal Methods

		internal static bool GetHolidayList(ExcelCalcValue[] holidayRefs, out Dictionary<DateTime, object> holidays,
			out ExcelCalcValue errorValue)
		{
			// When there are no holiday arguments, holidays is set to null rather than to an empty
			// dictionary. Callers must accept null.
			if (holidayRefs.Length > 0)
			{
				holidays = new Dictionary<DateTime, object>(holidayRefs.Length);

				// process all holidays
				foreach (ExcelCalcValue holidayRef in holidayRefs)
				{
					// Processing stops at the first error. Both out parameters are still assigned
					// before returning false.
					if (holidayRef.IsError)
					{
						errorValue = new ExcelCalcValue(holidayRef.ToErrorValue());
						return false;
					}

					// Holidays are keyed by date alone, so a holiday value that carries a time
					// still matches.
					DateTime key = holidayRef.ToDateTime().Date;

					// add the date if it isn't a weekend and hasn't been added yet
					if (!IsWeekend(key) &&
						!holidays.ContainsKey(key))
						holidays.Add(key, null);
				}
			}
			else holidays = null;

			errorValue = null;
			return true;
		}

		/// <summary>
		/// Returns true if the date is saturday or sunday.
		/// </summary>
		/// <param name="date">The date to test.</param>
		/// <returns>True if the date is a saturday or sunday.</returns>
		internal static bool IsWeekend(DateTime date)
		{
			return IsWeekend(date.DayOfWeek);
		}

		/// <summary>
		/// Returns true if the enum <see cref="DayOfWeek"/> is saturday or sunday.
		/// </summary>
		/// <param name="dayOfWeek">The date to test.</param>
		/// <returns>True if the date is a saturday or sunday.</returns>
		internal static bool IsWeekend(DayOfWeek dayOfWeek)
		{
			return dayOfWeek == DayOfWeek.Saturday ||
				dayOfWeek == DayOfWeek.Sunday;
		}

		#endregion Internal Methods
	}
}
