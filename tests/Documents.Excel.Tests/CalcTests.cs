/*
 * Runs calculation functions without a worksheet: arguments go onto a number stack as
 * ExcelCalcValue, a function's PerformEvaluation replaces them with one result, and the helpers
 * check the stack and unpack that result as a number, date or error code. Tests go family by
 * family through arithmetic, aggregates, logic, comparison, text, dates and depreciation. They
 * then cover how errors propagate and how values convert between numbers, booleans, dates, strings
 * and errors. Culture-dependent parsing and formatting run inside InCulture.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Infragistics.Documents.Excel;
using Infragistics.Documents.Excel.CalcEngine;
using Xunit;

namespace Documents.Excel.Tests
{
	// The built-in functions and operators, reached by name through Workbook.BuiltInFunctions and evaluated through
	// ExcelCalcFunction.PerformEvaluation on an ExcelCalcNumberStack, and the ExcelCalcValue conversions they rest on.
	public class CalcTests
	{
		#region Helpers

		/// <summary>
		/// The check that exactly two values remain fails when a function pops too many or too few
		/// arguments or pushes more than one result; an argument that is already an ExcelCalcValue
		/// is pushed as it is, so errors and arrays keep their form.
		/// </summary>
		private static ExcelCalcValue Evaluate(ExcelCalcFunction function, params object[] arguments)
		{
			ExcelCalcNumberStack stack = new ExcelCalcNumberStack();
			stack.Push(new ExcelCalcValue(0.5)); // a value of the enclosing expression, which must stay untouched

			foreach (object argument in arguments)
				stack.Push(argument as ExcelCalcValue ?? new ExcelCalcValue(argument));

			function.PerformEvaluation(stack, arguments.Length);

			Assert.Equal(2, stack.Count());
			ExcelCalcValue result = stack.Pop();
			Assert.Equal(0.5, stack.Pop().ToDouble());
			return result;
		}

		private static ExcelCalcValue Evaluate(string name, params object[] arguments)
		{
			return Evaluate(Workbook.BuiltInFunctions[name], arguments);
		}

		private static double Number(string name, params object[] arguments)
		{
			ExcelCalcValue result = Evaluate(name, arguments);
			Assert.False(result.IsError, name + " gave " + result);
			return result.ToDouble();
		}

		private static DateTime Date(string name, params object[] arguments)
		{
			ExcelCalcValue result = Evaluate(name, arguments);
			Assert.IsType<DateTime>(result.Value);
			return (DateTime)result.Value;
		}

		private static ExcelCalcErrorCode Error(string name, params object[] arguments)
		{
			ExcelCalcValue result = Evaluate(name, arguments);
			Assert.True(result.IsError, name + " gave " + result);
			return result.ToErrorValue().Code;
		}

		private static ExcelCalcErrorValue Err(ExcelCalcErrorCode code)
		{
			return new ExcelCalcErrorValue(code);
		}

		/// <summary>
		/// The previous culture is restored in finally, so a failing assertion does not leave a
		/// changed culture for later tests.
		/// </summary>
		private static void InCulture(string name, Action action)
		{
			CultureInfo old = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
			try { action(); }
			finally { Thread.CurrentThread.CurrentCulture = old; }
		}

		/// <summary>
		/// Takes one to three arguments, reads only the last and doubles it; the text "null" makes
		/// it return null, to show how PerformEvaluation treats a missing result.
		/// </summary>
		private sealed class Doubler : ExcelCalcFunction
		{
			public override string Name { get { return "doubler"; } }
			public override int MinArgs { get { return 1; } }
			public override int MaxArgs { get { return 3; } }

			protected override ExcelCalcValue Evaluate(ExcelCalcNumberStack numberStack, int argumentCount)
			{
				ExcelCalcValue last = numberStack.Pop();
				if (last.IsString && last.ToString() == "null")
					return null;

				return new ExcelCalcValue(last.ToDouble() * 2);
			}
		}

		#endregion //Helpers

		#region Built-in functions

		[Fact]
		public void EveryBuiltInFunctionIsReachedByNameAndEvaluates()
		{
			Type baseType = typeof(ExcelCalcFunction);
			Type[] types;
			// When some types fail to load, the exception still carries the ones that did, with
			// nulls for the rest, which the filter below drops.
			try { types = baseType.Assembly.GetTypes(); }
			catch (ReflectionTypeLoadException e) { types = e.Types; }
			Type[] classes = types
				.Where(t => t != null && !t.IsAbstract && baseType.IsAssignableFrom(t) && t.Namespace == baseType.Namespace).ToArray();

			Assert.Equal(54, classes.Length);
			Assert.Equal(classes.OrderBy(t => t.Name), Workbook.BuiltInFunctions.Values.Select(f => f.GetType()).OrderBy(t => t.Name));
			Assert.Equal(classes.Length, Workbook.BuiltInFunctionNames.Count());

			foreach (string name in Workbook.BuiltInFunctionNames)
			{
				// The same instance is found under the upper-cased name, so the lookup ignores
				// case.
				ExcelCalcFunction function = Workbook.BuiltInFunctions[name.ToUpperInvariant()];
				Assert.Same(function, Workbook.BuiltInFunctions[name]);

				// Each function gets its minimum number of 1.0 arguments, or one if it needs none,
				// and must still leave a single non-null result.
				object[] arguments = Enumerable.Repeat((object)1.0, Math.Max(1, function.MinArgs)).ToArray();
				ExcelCalcValue result = Evaluate(function, arguments);
				Assert.NotNull(result);
			}

			Assert.Equal(6, Number("SUM", 1, 2, 3));
		}

		[Fact]
		public void UserFunctionEvaluatesTheSameWay()
		{
			Doubler doubler = new Doubler();

			Assert.Equal(8, Evaluate(doubler, 4).ToDouble());
			// unread arguments are dropped from the stack
			Assert.Equal(6, Evaluate(doubler, 1, 2, 3).ToDouble());
			// a thrown conversion becomes an error value
			Assert.Equal(ExcelCalcErrorCode.Value, Evaluate(doubler, "abc").ToErrorValue().Code);
			Assert.IsType<UltraCalcErrorException>(Evaluate(doubler, "abc").Value); // kept as thrown: no built-in of that name
			// An error argument is not doubled; its #DIV/0! code comes back unchanged.
			Assert.Equal(ExcelCalcErrorCode.Div, Evaluate(doubler, Err(ExcelCalcErrorCode.Div)).ToErrorValue().Code);
			// a null result becomes #N/A
			Assert.Equal(ExcelCalcErrorCode.NA, Evaluate(doubler, "null").ToErrorValue().Code);
		}

		#endregion //Built-in functions

		#region Function families

		[Fact]
		public void ArithmeticAndTrigonometry()
		{
			Assert.Equal(3, Number("abs", "-3"));
			// MOD takes the divisor's sign: -1 minus 3 times floor(-1/3) is -1 + 3 = 2, and 5
			// minus -3 times floor(5/-3) is 5 - 6 = -1.
			Assert.Equal(2, Number("mod", -1, 3));
			Assert.Equal(-1, Number("mod", 5, -3));
			Assert.Equal(ExcelCalcErrorCode.Div, Error("mod", 5, 0));
			// INT rounds down, so -2.5 gives -3, and values far outside the Int32 range come back
			// unchanged.
			Assert.Equal(1E10, Number("int", 1E10));
			Assert.Equal(1E30, Number("int", 1E30));
			Assert.Equal(-3, Number("int", -2.5));
			Assert.Equal(4.35, Number("trunc", 4.35, 2));
			Assert.Equal(1200, Number("trunc", 1234.5, -2));
			// Halves round away from zero even though the binary value of 2.675 lies just below
			// the half, so it gives 2.68, and -2.5 gives -3.
			Assert.Equal(2.68, Number("round", 2.675, 2));
			Assert.Equal(1200, Number("round", 1234.567, -2));
			Assert.Equal(-3, Number("round", -2.5, 0));
			Assert.Equal(4, Number("sqrt", 16));
			Assert.Equal(ExcelCalcErrorCode.Num, Error("sqrt", -1));
			Assert.Equal(1024, Number("^", 2, 10));
			Assert.Equal(-3, Number("-()", "3"));
			Assert.Equal(0.5, Number("%", 50));
			Assert.Equal(Math.E, Number("exp", 1), 12);
			Assert.Equal(1, Number("cos", 0));
			Assert.Equal(0, Number("sin", 0));
			Assert.Equal(0.881373587019543, Number("asinh", 1), 12);
			Assert.Equal(0.549306144334055, Number("atanh", 0.5), 12);
			Assert.Equal(1.31695789692482, Number("acosh", 2), 12);
			Assert.Equal(ExcelCalcErrorCode.Num, Error("acosh", 0.5));
			// a result that is not a number or is infinite is #NUM!
			Assert.Equal(ExcelCalcErrorCode.Num, Error("acos", 2));
			Assert.Equal(ExcelCalcErrorCode.Num, Error("cosh", 1000));
		}

		[Fact]
		public void Aggregates()
		{
			ExcelCalcValue array = new ExcelCalcValue(new object[,] { { 1.0, 2.0 }, { 3.0, 4.0 } });

			// SUM counts booleans and skips text; AVERAGE skips both
			Assert.Equal(4, Number("sum", 1, 2, "3", true, null));
			Assert.Equal(10, Number("sum", array));
			// Only 1 and 2 count, so the mean is 1.5; with no numbers, as in the next line, the
			// result is #DIV/0!.
			Assert.Equal(1.5, Number("average", 1, 2, true, "4"));
			Assert.Equal(ExcelCalcErrorCode.Div, Error("average", "x"));
			Assert.Equal(5, Number("max", 1, 5, "7"));
			Assert.Equal(1, Number("min", 3, 1, 2));
			Assert.Equal(0, Number("max"));
			Assert.Equal(24, Number("product", 2, 3, 4));
			// An even count averages the two middle values: sorted 1, 2, 3, 4 gives 2.5; text
			// inside an array is skipped, so 1 and 3 give 2.
			Assert.Equal(2.5, Number("median", 3, 1, 4, 2));
			Assert.Equal(3, Number("median", 1, 2, 3, 4, 5));
			Assert.Equal(2.5, Number("median", array));
			Assert.Equal(2, Number("median", new ExcelCalcValue(new object[,] { { 1.0, "a", 3.0 } })));
			Assert.Equal(ExcelCalcErrorCode.Num, Error("median", "a"));
			// Sample variance: the eight values have mean 5 and squared deviations summing to 32,
			// divided by n - 1 = 7; a single value leaves n - 1 = 0 and #DIV/0!.
			Assert.Equal(32.0 / 7, Number("var", 2, 4, 4, 4, 5, 5, 7, 9), 12);
			Assert.Equal(32.0 / 7, Number("var", 2, 4, "x", 4, 4, 5, 5, 7, 9), 12);
			Assert.Equal(ExcelCalcErrorCode.Div, Error("var", 1));
			Assert.Equal(Math.Sqrt(32.0 / 7), Number("stdev", 2, 4, 4, 4, 5, 5, 7, 9), 12);
		}

		[Fact]
		public void LogicAndComparison()
		{
			Assert.Equal(1, Number("if", true, 1, 2));
			// A null condition counts as false, and with no third argument a false condition
			// returns false itself.
			Assert.Equal(2, Number("if", null, 1, 2));
			Assert.Equal(false, Evaluate("if", false, 1).Value);
			// AND skips the text "x" instead of failing, while OR reads the text "true" as true.
			Assert.Equal(true, Evaluate("and", true, "x", 1).Value);
			Assert.Equal(false, Evaluate("and", true, 0).Value);
			Assert.Equal(false, Evaluate("or", false, 0).Value);
			Assert.Equal(true, Evaluate("or", 0, "true").Value);
			Assert.Equal(true, Evaluate("not", 0).Value);

			// Text equality ignores case; null equals 0, the empty string and false alike, but a
			// number never equals text, even "1".
			Assert.Equal(true, Evaluate("=", "abc", "ABC").Value);
			Assert.Equal(true, Evaluate("=", null, 0).Value);
			Assert.Equal(true, Evaluate("=", null, "").Value);
			Assert.Equal(true, Evaluate("=", null, false).Value);
			Assert.Equal(false, Evaluate("=", 1, "1").Value);
			Assert.Equal(true, Evaluate("<>", 1, 2).Value);
			// numbers before text before booleans; text ignoring case; a date as its serial
			Assert.Equal(true, Evaluate("<", 1E300, "a").Value);
			Assert.Equal(true, Evaluate("<", "z", false).Value);
			Assert.Equal(true, Evaluate("<", "a", "B").Value);
			Assert.Equal(true, Evaluate(">=", null, -1).Value);
			// The DateTime compares as its serial 44927, so <= holds and > does not.
			Assert.Equal(true, Evaluate("<=", new DateTime(2023, 1, 1), 44927).Value);
			Assert.Equal(false, Evaluate(">", new DateTime(2023, 1, 1), 44927).Value);
		}

		[Fact]
		public void Text()
		{
			Assert.Equal("a1", Evaluate("&", "a", 1).Value);
			Assert.Equal("a1TRUE", Evaluate("concatenate", "a", 1, true, null).Value);

			InCulture("en-US", () =>
			{
				Assert.Equal("TRUE2.5", Evaluate("&", true, 2.5).Value);
				// FIXED rounds to the given decimals and groups thousands with the culture's
				// separator; -2 rounds to hundreds, the default is two decimals, and a true third
				// argument drops the separators.
				Assert.Equal("1,234.6", Evaluate("fixed", 1234.567, 1).Value);
				Assert.Equal("1,200", Evaluate("fixed", 1234.567, -2).Value);
				Assert.Equal("0.25", Evaluate("fixed", 0.25).Value);
				Assert.Equal("1234.6", Evaluate("fixed", 1234.567, 1, true).Value);
			});
		}

		[Fact]
		public void DateAndTime()
		{
			// Month 14 rolls into month 2 of the next year, and day 40 runs past that month's end
			// into the following one.
			Assert.Equal(new DateTime(2024, 3, 11), Date("date", 2023, 14, 40));
			// Day 0 is the last day of the previous month, and month 0 is the last month of the
			// previous year.
			Assert.Equal(new DateTime(2022, 12, 31), Date("date", 2023, 1, 0));
			Assert.Equal(new DateTime(2022, 12, 1), Date("date", 2023, 0, 1));
			Assert.Equal(new DateTime(1999, 1, 1), Date("date", 99, 1, 1));
			Assert.Equal(new DateTime(2023, 3, 2), Date("date", 2023, 2, 30));
			// A negative year or one of 10000 is refused with #NUM!.
			Assert.Equal(ExcelCalcErrorCode.Num, Error("date", -5, 1, 1));
			Assert.Equal(ExcelCalcErrorCode.Num, Error("date", 10000, 1, 1));

			Assert.Equal(15, Number("day", 45000));
			Assert.Equal(3, Number("month", 45000));
			Assert.Equal(2023, Number("year", 45000));
			// Null reads as serial 0, which gives day 0, month 1 and year 1900.
			Assert.Equal(0, Number("day", (object)null));
			Assert.Equal(1, Number("month", 0));
			Assert.Equal(1900, Number("year", 0));
			Assert.Equal(18, Number("hour", 45000.75));
			Assert.Equal(30, Number("minute", 0.5 + 30.0 / 1440));
			Assert.Equal(8, Number("second", new DateTime(1901, 1, 1, 12, 19, 8)));

			// Excess minutes and seconds carry over: 90 minutes is 1:30 and 3725 seconds is
			// 1:02:05, which together make 2:32:05 over 86400 seconds.
			Assert.Equal((2 * 3600 + 32 * 60 + 5) / 86400.0, Number("time", 0, 90, 3725), 12);
			// Hours past 24 wrap, so 25 gives one hour, and fractional seconds are dropped, so
			// 59.6 counts as 59.
			Assert.Equal(1 / 24.0, Number("time", 25, 0, 0), 12);
			Assert.Equal(59 / 86400.0, Number("time", 0, 0, 59.6), 12);
			Assert.Equal(0.75, Number("timevalue", 45000.75), 12);
			Assert.Equal(new DateTime(2023, 3, 15), Date("datevalue", "2023-03-15"));
			Assert.Equal(ExcelCalcErrorCode.Value, Error("datevalue", "no date"));

			// 1 March 1900 (serial 61) was a Thursday; earlier serials follow Excel's count from a Sunday
			Assert.Equal(5, Number("weekday", 61));
			Assert.Equal(5, Number("weekday", new DateTime(1900, 3, 1)));
			// In the default count serial 1 gives 1 and serial 59 gives 3.
			Assert.Equal(1, Number("weekday", 1));
			Assert.Equal(3, Number("weekday", 59));
			// Return type 2 counts Monday as 1 and type 3 counts Monday as 0, so a Sunday is 6;
			// type 4 gives #NUM!.
			Assert.Equal(3, Number("weekday", new DateTime(2023, 1, 4), 2));
			Assert.Equal(6, Number("weekday", new DateTime(2023, 1, 8), 3));
			Assert.Equal(ExcelCalcErrorCode.Num, Error("weekday", 45000, 4));
			// With type 2 weeks start on Monday, so a Sunday that opens the year is week 1 and the
			// Monday after begins week 2.
			Assert.Equal(1, Number("weeknum", new DateTime(2023, 1, 1), 2));
			Assert.Equal(2, Number("weeknum", new DateTime(2023, 1, 2), 2));
			// From a Friday one workday forward skips the weekend to Monday; naming that Monday a
			// holiday moves it to Tuesday, and one day back from Tuesday skips it again to reach
			// Friday.
			Assert.Equal(new DateTime(2023, 1, 9), Date("workday", new DateTime(2023, 1, 6), 1));
			Assert.Equal(new DateTime(2023, 1, 10), Date("workday", new DateTime(2023, 1, 6), 1, new DateTime(2023, 1, 9)));
			Assert.Equal(new DateTime(2023, 1, 6), Date("workday", new DateTime(2023, 1, 10), -1, new DateTime(2023, 1, 9)));
		}

		[Fact]
		public void DateSystem1904()
		{
			Workbook workbook = new Workbook();
			workbook.DateSystem = DateSystem.From1904;
			IExcelCalcReference owner = workbook.Worksheets.Add("Sheet1").Rows[0].GetCellCalcReference(0);

			ExcelCalcValue zero = new ExcelCalcValue(0.0);
			// Conversions read the date system through the formula owner, so each value gets one
			// on this workbook's sheet; serial 0 is then the first day of the 1904 system.
			zero.CalculationContext.FormulaOwner = owner;
			Assert.Equal(new DateTime(1904, 1, 1), zero.ToDateTime());
			ExcelCalcValue date = new ExcelCalcValue(new DateTime(1904, 1, 2));
			date.CalculationContext.FormulaOwner = owner;
			Assert.Equal(1, date.ToDouble());

			// Functions evaluated on a stack built with the owner use its date system, so YEAR of
			// serial 0 gives 1904 and a date before that system begins is #NUM!.
			ExcelCalcNumberStack stack = new ExcelCalcNumberStack(owner, null);
			stack.Push(new ExcelCalcValue(0.0));
			Workbook.BuiltInFunctions["year"].PerformEvaluation(stack, 1);
			Assert.Equal(1904, stack.Pop().ToDouble());
			stack.Push(new ExcelCalcValue(1903.0));
			stack.Push(new ExcelCalcValue(12.0));
			stack.Push(new ExcelCalcValue(31.0));
			Workbook.BuiltInFunctions["date"].PerformEvaluation(stack, 3);
			Assert.Equal(ExcelCalcErrorCode.Num, stack.Pop().ToErrorValue().Code);
		}

		[Fact]
		public void StraightLineDepreciation()
		{
			// SLN is cost minus salvage over life: 22500 / 10 = 2250; a life of 2.5 gives 9000 and
			// 0.5 gives 200, while 0 gives #DIV/0! and text gives #VALUE!.
			Assert.Equal(2250, Number("sln", 30000, 7500, 10));
			Assert.Equal(9000, Number("sln", 30000, 7500, 2.5));
			Assert.Equal(200, Number("sln", 100, 0, 0.5));
			Assert.Equal(ExcelCalcErrorCode.Div, Error("sln", 30000, 7500, 0));
			Assert.Equal(ExcelCalcErrorCode.Value, Error("sln", "x", 7500, 10));
		}

		#endregion //Function families

		#region Error paths

		[Fact]
		public void ErrorPaths()
		{
			// an error argument passes through; the leftmost error wins
			Assert.Equal(ExcelCalcErrorCode.NA, Error("abs", Err(ExcelCalcErrorCode.NA)));
			Assert.Equal(ExcelCalcErrorCode.Div, Error("day", Err(ExcelCalcErrorCode.Div)));
			Assert.Equal(ExcelCalcErrorCode.NA, Error("sum", 1, Err(ExcelCalcErrorCode.NA), Err(ExcelCalcErrorCode.Div)));
			Assert.Equal(ExcelCalcErrorCode.NA, Error("var", Err(ExcelCalcErrorCode.NA), Err(ExcelCalcErrorCode.Div)));
			Assert.Equal(ExcelCalcErrorCode.NA, Error("median", new ExcelCalcValue(new object[,] { { 1.0, Err(ExcelCalcErrorCode.NA) } })));
			Assert.Equal(ExcelCalcErrorCode.Name, Error("&", Err(ExcelCalcErrorCode.Name), Err(ExcelCalcErrorCode.NA)));

			// text that is not a number gives #VALUE!
			Assert.Equal(ExcelCalcErrorCode.Value, Error("abs", "x"));
			Assert.Equal(ExcelCalcErrorCode.Value, Error("-()", "x"));
			Assert.Equal(ExcelCalcErrorCode.Value, Error("and", "x"));

			// a thrown conversion becomes an error value
			Assert.Equal(ExcelCalcErrorCode.Value, Error("int", "x"));
			// For a built-in, the thrown conversion becomes an ExcelCalcErrorValue, unlike the
			// user function, where the exception is kept as the value.
			Assert.IsType<ExcelCalcErrorValue>(Evaluate("int", "abc").Value);
			Assert.Equal(ExcelCalcErrorCode.Value, Error("if", "x", 1, 2));
			Assert.Equal(ExcelCalcErrorCode.Value, Error("not", "maybe"));
			// A negative serial is no date, so DAY gives #NUM!.
			Assert.Equal(ExcelCalcErrorCode.Num, Error("day", -1));
		}

		#endregion //Error paths

		#region Conversion rules

		[Fact]
		public void ToDoubleRules()
		{
			double number;
			Assert.Equal(1, new ExcelCalcValue(true).ToDouble());
			Assert.Equal(0, ExcelCalcValue.Empty.ToDouble());
			Assert.Equal(3, new ExcelCalcValue(3).ToDouble());
			Assert.Equal(0.5, new ExcelCalcValue("50%").ToDouble());
			Assert.Equal(1, new ExcelCalcValue(new DateTime(1900, 1, 1)).ToDouble());
			Assert.Equal(59, new ExcelCalcValue(new DateTime(1900, 2, 28)).ToDouble());
			// Serial 60 is the extra leap day the 1900 system counts, so the day after serial 59
			// is 61.
			Assert.Equal(61, new ExcelCalcValue(new DateTime(1900, 3, 1)).ToDouble());
			Assert.Equal(45000.75, new ExcelCalcValue(new DateTime(2023, 3, 15, 18, 0, 0)).ToDouble());
			// Text is parsed with the current culture, here with the period grouping thousands and
			// the comma marking decimals.
			InCulture("de-DE", () => Assert.Equal(1234.5, new ExcelCalcValue("1.234,5").ToDouble()));
			Assert.False(new ExcelCalcValue("abc").ToDouble(out number));
			Assert.False(new ExcelCalcValue(Err(ExcelCalcErrorCode.NA)).ToDouble(out number));
			// The plain form throws UltraCalcErrorException carrying the error's own code, and
			// #VALUE! for text that does not parse.
			Assert.Equal(ExcelCalcErrorCode.NA, Assert.Throws<UltraCalcErrorException>(() => new ExcelCalcValue(Err(ExcelCalcErrorCode.NA)).ToDouble()).Value.Code);
			Assert.Equal(ExcelCalcErrorCode.Value, Assert.Throws<UltraCalcErrorException>(() => new ExcelCalcValue("abc").ToDecimal()).Value.Code);

			// whole numbers drop the fraction, as Excel does
			Assert.Equal(59, new ExcelCalcValue(59.6).ToInt32());
			// ToInt32 truncates toward zero, so -2.5 gives -2, and it throws OverflowException
			// outside the Int32 range.
			Assert.Equal(-2, new ExcelCalcValue(-2.5).ToInt32());
			Assert.Throws<OverflowException>(() => new ExcelCalcValue(1E10).ToInt32());
		}

		[Fact]
		public void ToBooleanToDateTimeAndToStringRules()
		{
			// Any non-zero number is true, even -0.1; text must read true or false in any case,
			// otherwise #VALUE!.
			Assert.True(new ExcelCalcValue(-0.1).ToBoolean());
			Assert.False(ExcelCalcValue.Empty.ToBoolean());
			Assert.True(new ExcelCalcValue("tRuE").ToBoolean());
			Assert.False(new ExcelCalcValue("FALSE").ToBoolean());
			Assert.Equal(ExcelCalcErrorCode.Value, Assert.Throws<UltraCalcErrorException>(() => new ExcelCalcValue("yes").ToBoolean()).Value.Code);

			// the 1900 system with its 29 February 1900: serials up to 59 are one day later as OLE dates
			Assert.Equal(new DateTime(1900, 1, 1), new ExcelCalcValue(1).ToDateTime());
			Assert.Equal(new DateTime(1900, 2, 28), new ExcelCalcValue(59).ToDateTime());
			Assert.Equal(new DateTime(1900, 3, 1), new ExcelCalcValue(61).ToDateTime());
			Assert.Equal(new DateTime(2023, 3, 15, 12, 19, 8), new ExcelCalcValue(45000 + (12 * 3600 + 19 * 60 + 8) / 86400.0).ToDateTime());
			Assert.Equal(new DateTime(2023, 3, 15), new ExcelCalcValue("2023-03-15").ToDateTime());
			Assert.Equal(ExcelCalcErrorCode.Num, Assert.Throws<UltraCalcErrorException>(() => new ExcelCalcValue(-1).ToDateTime()).Value.Code);
			Assert.Equal(ExcelCalcErrorCode.Value, Assert.Throws<UltraCalcErrorException>(() => new ExcelCalcValue("soon").ToDateTime()).Value.Code);
			// 42 hours is 1.75 days; the whole day is dropped and 0.75 kept.
			Assert.Equal(0.75, ExcelCalcValue.TimeOfDayToExcelDate(TimeSpan.FromHours(42), false));

			InCulture("en-US", () =>
			{
				Assert.Equal("1.5", new ExcelCalcValue(1.5).ToString());
				// 0.1 + 0.2 - 0.2 is not exactly 0.1 in binary, yet it prints as 0.1.
				Assert.Equal("0.1", new ExcelCalcValue(0.1 + 0.2 - 0.2).ToString());
				Assert.Equal("44927", new ExcelCalcValue(new DateTime(2023, 1, 1)).ToString());
			});
			Assert.Equal("FALSE", new ExcelCalcValue(false).ToString());
			Assert.Equal("", ExcelCalcValue.Empty.ToString());
			Assert.Equal("#DIV/0!", new ExcelCalcValue(Err(ExcelCalcErrorCode.Div)).ToString());
		}

		[Fact]
		public void ErrorValuesAndKinds()
		{
			// An exception maps to an error by its type: divide by zero to #DIV/0!, overflow to
			// #NUM!, format to #VALUE!, and UltraCalcErrorException to its own code.
			ExcelCalcValue exception = new ExcelCalcValue(new DivideByZeroException());
			Assert.True(exception.IsError);
			Assert.Equal(ExcelCalcErrorCode.Div, exception.ToErrorValue().Code);
			Assert.Equal(ExcelCalcErrorCode.Num, new ExcelCalcValue(new OverflowException()).ToErrorValue().Code);
			Assert.Equal(ExcelCalcErrorCode.Value, new ExcelCalcValue(new FormatException()).ToErrorValue().Code);
			Assert.Equal(ExcelCalcErrorCode.Name, new ExcelCalcValue(new UltraCalcErrorException(Err(ExcelCalcErrorCode.Name))).ToErrorValue().Code);
			Assert.Null(new ExcelCalcValue(1).ToErrorValue());

			Assert.True(ExcelCalcValue.Empty.IsNull);
			// A null string is a null value, while the empty string is still a string.
			Assert.True(new ExcelCalcValue((string)null).IsNull);
			Assert.True(new ExcelCalcValue("").IsString);
			Assert.True(new ExcelCalcValue(false).IsBoolean);
			Assert.True(new ExcelCalcValue(new object[,] { { 1.0 } }).IsArray);
			Assert.False(new ExcelCalcValue(1).IsReference);
		}

		#endregion //Conversion rules
	}
}
