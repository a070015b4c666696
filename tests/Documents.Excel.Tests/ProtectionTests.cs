/*
 * Exercises protection of worksheets and workbooks with xUnit: protecting and unprotecting, how
 * repeated Protect calls and selection modes behave, which allowed edit ranges a sheet accepts,
 * and change events of document properties. Each test builds its own workbook, most of them
 * through NewSheet, so no state passes between tests. Each test reads the model back through its
 * public properties and events.
 */
using System;
using System.Collections.Generic;
using Infragistics.Documents.Excel;
using Xunit;

namespace Documents.Excel.Tests
{
	public class ProtectionTests
	{
		/// <summary>
		/// Returns the only worksheet of a new Excel 2007 format workbook and also hands out the
		/// workbook, for tests that need a second sheet in the same workbook.
		/// </summary>
		private static Worksheet NewSheet(out Workbook workbook)
		{
			workbook = new Workbook(WorkbookFormat.Excel2007);
			return workbook.Worksheets.Add("Sheet1");
		}

		// Protect a sheet with some allowances and a password, read them back, unprotect.
		[Fact]
		public void WorksheetProtectAndUnprotect()
		{
			Worksheet sheet = NewSheet(out _);
			Assert.False(sheet.IsProtected);
			bool? flagSeenByCallback = null;
			// The ?? keeps the first value seen, so the flag records AllowDeletingRows as it was
			// the first time IsProtectedChanged fired, not after any later change.
			sheet.IsProtectedChanged += (s, e) => flagSeenByCallback = flagSeenByCallback ?? sheet.Protection.AllowDeletingRows;

			sheet.Protect("password", allowDeletingRows: true, allowFiltering: true);

			// The allowances are set before the state changes, so the callback sees them.
			Assert.True(flagSeenByCallback);

			Assert.True(sheet.IsProtected);
			Assert.True(sheet.Protection.AllowDeletingRows);
			Assert.True(sheet.Protection.AllowFiltering);
			Assert.False(sheet.Protection.AllowSorting);
			Assert.False(sheet.Protection.AllowEditObjects);
			Assert.Equal((ushort)0x83AF, sheet.Protection.PasswordInfo.GetXorPasswordValue());

			// Unprotect clears the password as well as the state, so the XOR value then reads back
			// as null.
			sheet.Unprotect();
			Assert.False(sheet.IsProtected);
			Assert.Null(sheet.Protection.PasswordInfo.GetXorPasswordValue());
		}

		[Fact]
		public void ProtectingAProtectedSheetChangesNothing()
		{
			Worksheet sheet = NewSheet(out _);
			int changes = 0;
			sheet.IsProtectedChanged += (s, e) => changes++;

			sheet.Protect("test");
			// A second Protect on a sheet that is already protected raises no IsProtectedChanged
			// and applies neither its password nor its allowances, so sorting stays refused and
			// the stored value is the one the first call set.
			sheet.Protect("other", allowSorting: true);

			Assert.Equal(1, changes);
			Assert.False(sheet.Protection.AllowSorting);
			Assert.Equal((ushort)0xCBEB, sheet.Protection.PasswordInfo.GetXorPasswordValue());
		}

		[Fact]
		public void SelectionModePairsAndPropertyChanged()
		{
			WorksheetProtection protection = NewSheet(out _).Protection;
			var names = new List<string>();
			protection.PropertyChanged += (s, e) => names.Add(e.PropertyName);

			Assert.Equal(WorksheetProtectedSelectionMode.AllCells, protection.SelectionMode);
			Assert.True(protection.SelectLockedCells && protection.SelectUnlockedCells);

			protection.SelectionMode = WorksheetProtectedSelectionMode.UnlockedCells;
			Assert.False(protection.SelectLockedCells);
			Assert.True(protection.SelectUnlockedCells);

			// Setting the mode the sheet already has raises no PropertyChanged.
			protection.SelectionMode = WorksheetProtectedSelectionMode.UnlockedCells;
			// InitializeSelectionMode sets both flags at once; (false, false) allows selecting no
			// cells at all.
			protection.InitializeSelectionMode(false, false);
			Assert.False(protection.SelectLockedCells || protection.SelectUnlockedCells);

			// Locked wins: (true, false) reads back as (true, true).
			protection.InitializeSelectionMode(true, false);
			Assert.Equal(WorksheetProtectedSelectionMode.AllCells, protection.SelectionMode);
			Assert.True(protection.SelectUnlockedCells);

			// Four changes of mode give three names, because setting UnlockedCells a second time
			// raised nothing.
			Assert.Equal(new[] { "SelectionMode", "SelectionMode", "SelectionMode" }, names);
		}

		// Protect a workbook; both allowances kept true leaves it unprotected.
		[Fact]
		public void WorkbookProtectAndUnprotect()
		{
			Workbook workbook = new Workbook();
			// With both allowances left true nothing would be restricted, so the workbook stays
			// unprotected.
			workbook.Protect(null, allowEditStructure: true, allowEditWindows: true);
			Assert.False(workbook.IsProtected);

			// The defaults refuse structure edits and allow window edits.
			workbook.Protect("pw");
			Assert.True(workbook.IsProtected);
			Assert.False(workbook.Protection.AllowEditStructure);
			Assert.True(workbook.Protection.AllowEditWindows);

			// As with sheets, protecting an already protected workbook keeps the allowances it
			// has.
			workbook.Protect("pw", allowEditStructure: true, allowEditWindows: false);
			Assert.False(workbook.Protection.AllowEditStructure);
			Assert.True(workbook.Protection.AllowEditWindows);

			// Unprotect puts both allowances back to true.
			workbook.Unprotect();
			Assert.False(workbook.IsProtected);
			Assert.True(workbook.Protection.AllowEditStructure);
			Assert.True(workbook.Protection.AllowEditWindows);
		}

		// Allowed edit ranges; the refused ranges change nothing.
		[Fact]
		public void AllowedEditRanges()
		{
			Worksheet sheet = NewSheet(out Workbook workbook);
			Worksheet other = workbook.Worksheets.Add("Sheet2");
			WorksheetProtectedRangeCollection ranges = sheet.Protection.AllowedEditRanges;

			var budget = new WorksheetProtectedRange("Budget");
			budget.Ranges.Add(sheet.GetRegion("A1:B2"));
			ranges.Add(budget);
			// Adding the range to the collection attaches it to the sheet, and from then on its
			// Ranges refuse regions of any other sheet.
			Assert.Same(sheet, budget.Worksheet);
			Assert.Throws<ArgumentException>(() => budget.Ranges.Add(other.GetRegion("A1")));

			// Names are compared without regard to case, so BUDGET clashes with Budget.
			var duplicate = new WorksheetProtectedRange("BUDGET");
			Assert.Throws<ArgumentException>(() => ranges.Add(duplicate));
			var foreign = new WorksheetProtectedRange("Foreign");
			foreign.Ranges.Add(other.GetRegion("C3"));
			// A range that holds a region of another sheet cannot join this sheet's collection.
			Assert.Throws<ArgumentException>(() => ranges.Insert(0, foreign));
			// A range already owned by one sheet cannot be added to another sheet's collection.
			Assert.Throws<ArgumentException>(() => other.Protection.AllowedEditRanges.Add(budget));
			// With one item in the collection, Insert accepts only index 0 or 1.
			Assert.Throws<ArgumentOutOfRangeException>(() => ranges.Insert(2, new WorksheetProtectedRange("Late")));

			// Every refused call left the collection at one item and left the refused ranges
			// unattached.
			Assert.Equal(1, ranges.Count);
			Assert.Null(duplicate.Worksheet);
			Assert.Null(foreign.Worksheet);
			// Find also ignores case, and Remove returns false for a range that is not in the
			// collection instead of throwing.
			Assert.Same(budget, ranges.Find("budget"));
			Assert.False(ranges.Remove(duplicate));
		}

		[Fact]
		public void RangeIsProtectedFollowsTheSheetAndClearDetaches()
		{
			Worksheet sheet = NewSheet(out _);
			var locked = new WorksheetProtectedRange("Locked");
			// Only this range gets password information. A range counts as protected when it has
			// one and its sheet is protected, so open, which has none, never does.
			locked.PasswordInfo.PendingValidationInfo = ProtectionValidationInfo.Create(0x83AF);
			var open = new WorksheetProtectedRange("Open");
			sheet.Protection.AllowedEditRanges.Add(locked);
			sheet.Protection.AllowedEditRanges.Add(open);

			sheet.Protect();
			Assert.True(locked.IsProtected);
			Assert.False(open.IsProtected);

			sheet.Unprotect();
			Assert.False(locked.IsProtected);

			sheet.Protect();
			// Clear empties the collection and detaches every range, so locked stops reporting
			// protection while the sheet is still protected.
			sheet.Protection.AllowedEditRanges.Clear();
			Assert.Equal(0, sheet.Protection.AllowedEditRanges.Count);
			Assert.Null(locked.Worksheet);
			Assert.False(locked.IsProtected);
			Assert.Null(open.Worksheet);
		}

		// Document properties raise PropertyChanged with each name; an equal value raises nothing.
		[Fact]
		public void DocumentPropertiesPropertyChanged()
		{
			DocumentProperties properties = new Workbook().DocumentProperties;
			var names = new List<string>();
			properties.PropertyChanged += (s, e) => names.Add(e.PropertyName);

			properties.Title = "Report";
			properties.Author = " Ann ";
			properties.Company = "Acme";
			// Setting Title to the value it already has raises no event, so three new values give
			// three names.
			properties.Title = "Report";

			Assert.Equal(new[] { "Title", "Author", "Company" }, names);
			Assert.Equal("Report", properties.Title);
			// Values are stored as given, without trimming.
			Assert.Equal(" Ann ", properties.Author);
		}
	}
}
