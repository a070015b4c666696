/*
 * Unit tests pin down a worksheet's view settings and the workbook's load options: print-title
 * ranges, split pane sizes scaled by zoom, custom view display options, pane selection merging,
 * and password and package factory resolution. Each test builds its own objects, most through
 * NewSheet, so no state is shared between tests. The pane tests depend on the order of property
 * sets, because each magnification change rescales from whatever baseline the previous set left.
 */
using System;
using System.Security;
using Infragistics.Documents.Core.Packaging;
using Infragistics.Documents.Excel;
using Xunit;

namespace Documents.Excel.Tests
{
	public class ViewTests
	{
		/// <summary>
		/// The sheet comes from a new workbook each time, so its zoom starts at 100 percent, which
		/// the pane test relies on.
		/// </summary>
		private static Worksheet NewSheet()
		{
			return new Workbook(WorkbookFormat.Excel2007).Worksheets.Add("Sheet1");
		}

		// Print title ranges.
		[Fact]
		public void RepeatTitleRangeSpecs()
		{
			// The indices are passed in reverse, but the range stores them in order, so 5 and 2
			// give start 2 and end 5, and equality compares the ordered pair.
			var range = new RepeatTitleRange(5, 2);
			Assert.Equal(2, range.StartIndex);
			Assert.Equal(5, range.EndIndex);
			Assert.Equal(new RepeatTitleRange(2, 5), range);
			Assert.NotEqual(new RepeatTitleRange(2, 6), range);
			// The hash values are exact numbers, so any change to how the hash is computed breaks
			// these lines even if equality still holds.
			Assert.Equal(2, new RepeatTitleRange(2, 4).GetHashCode());
			Assert.Equal(3, new RepeatTitleRange(2, 9).GetHashCode());
			Assert.Equal("Repeat range from 2 to 4", new RepeatTitleRange(4, 2).ToString());
			// A negative index throws, with ParamName naming the parameter at fault, checked for
			// each position.
			Assert.Equal("startIndex", Assert.Throws<ArgumentException>(() => new RepeatTitleRange(-1, 2)).ParamName);
			Assert.Equal("endIndex", Assert.Throws<ArgumentException>(() => new RepeatTitleRange(1, -2)).ParamName);
		}

		// Split pane sizes follow the zoom from a cached baseline.
		[Fact]
		public void UnfrozenPaneSizesFollowZoom()
		{
			WorksheetDisplayOptions options = NewSheet().DisplayOptions;
			UnfrozenPaneSettings panes = options.UnfrozenPaneSettings;
			// These sizes are set at 100 percent and become the cached baseline for later
			// rescaling.
			panes.LeftPaneWidth = 101;
			panes.TopPaneHeight = 200;

			options.MagnificationInNormalView = 50;
			// 101 at half zoom is 50.5, which comes out as 51, while 200 halves exactly to 100.
			Assert.Equal(51, panes.LeftPaneWidth);
			Assert.Equal(100, panes.TopPaneHeight);
			options.MagnificationInNormalView = 100;
			// At 100 the width is 101 again, not 51 doubled to 102, so each size is computed from
			// the baseline and not from its last scaled value.
			Assert.Equal(101, panes.LeftPaneWidth);
			options.MagnificationInNormalView = 150;
			Assert.Equal(300, panes.TopPaneHeight);

			// An explicit size drops the baseline; a view not shown leaves the sizes alone.
			panes.LeftPaneWidth = 60;
			// The width of 60 set at 150 percent is the new baseline, and 60 × 300 / 150 gives
			// 120.
			options.MagnificationInNormalView = 300;
			Assert.Equal(120, panes.LeftPaneWidth);
			// Only the normal view's zoom rescales these panes, so a page layout zoom change
			// leaves 120 in place.
			options.MagnificationInPageLayoutView = 50;
			Assert.Equal(120, panes.LeftPaneWidth);
			Assert.Throws<ArgumentOutOfRangeException>(() => options.MagnificationInNormalView = 401);
		}

		[Fact]
		public void UnfrozenPaneBoundsSplitsAndReset()
		{
			UnfrozenPaneSettings panes = NewSheet().DisplayOptions.UnfrozenPaneSettings;
			// Negative sizes, heights above 65535 and a row index past the last sheet row are all
			// rejected.
			Assert.Throws<ArgumentOutOfRangeException>(() => panes.LeftPaneWidth = -1);
			Assert.Throws<ArgumentOutOfRangeException>(() => panes.TopPaneHeight = 65536);
			Assert.Throws<ArgumentOutOfRangeException>(() => panes.FirstRowInTopPane = 1048576);
			// 65535 is the largest height allowed. Any nonzero height gives a horizontal split,
			// while a width left at zero means there is no vertical split.
			panes.TopPaneHeight = 65535;
			Assert.True(panes.HasHorizontalSplit);
			Assert.False(panes.HasVerticalSplit);
			Assert.True(panes.ShouldSerialize());

			panes.FirstColumnInLeftPane = 3;
			// Reset returns every value tested here to zero, after which ShouldSerialize reports
			// that nothing needs writing.
			panes.Reset();
			Assert.Equal(0, panes.TopPaneHeight);
			Assert.Equal(0, panes.FirstColumnInLeftPane);
			Assert.False(panes.ShouldSerialize());
		}

		// A custom view takes the magnification of the view the sheet shows; 10..400 inclusive.
		[Fact]
		public void CustomViewMagnification()
		{
			Worksheet sheet = NewSheet();
			// The sheet shows page layout view, so the custom view copies that view's
			// magnification, not the normal view's.
			sheet.DisplayOptions.View = WorksheetView.PageLayout;
			sheet.DisplayOptions.MagnificationInPageLayoutView = 150;

			CustomView view = sheet.Workbook.CustomViews.Add("Review", false, false);
			CustomViewDisplayOptions options = view.GetDisplayOptions(sheet);
			Assert.Equal(150, options.MagnificationInCurrentView);

			options.MagnificationInCurrentView = 10;
			options.MagnificationInCurrentView = 400;
			// A rejected value leaves the last valid one, 400, in place.
			Assert.Throws<ArgumentOutOfRangeException>(() => options.MagnificationInCurrentView = 9);
			Assert.Throws<ArgumentOutOfRangeException>(() => options.MagnificationInCurrentView = 401);
			Assert.Equal(400, options.MagnificationInCurrentView);

			options.Reset();
			// Reset goes back to 100, not to the 150 copied from the sheet.
			Assert.Equal(100, options.MagnificationInCurrentView);
			Assert.Same(view, sheet.Workbook.CustomViews[view.Id]);
		}

		[Fact]
		public void CustomViewKeepsOnlyTheActivePaneSelection()
		{
			Worksheet sheet = NewSheet();
			DisplayOptions display = sheet.DisplayOptions;
			display.Selection.PaneSelections.Add(WorksheetPaneSelection.CreateDefault());
			display.Selection.PaneSelections.Add(WorksheetPaneSelection.CreateDefault(PaneLocation.BottomRight));
			display.ActivePane = PaneLocation.BottomRight;

			// Only the selection of the active pane, bottom right, is copied into the custom view.
			CustomViewDisplayOptions options = sheet.Workbook.CustomViews.Add("v", false, false).GetDisplayOptions(sheet);

			WorksheetPaneSelection kept = Assert.Single(options.Selection.PaneSelections);
			Assert.Equal(PaneLocation.BottomRight, kept.Location);
			// The sheet still has both of its selections, so the custom view works on a copy of
			// the list.
			Assert.Equal(2, display.Selection.PaneSelections.Count);
		}

		[Fact]
		public void SelectionInitializeFromMerges()
		{
			var target = new WorksheetSelection();
			target.PaneSelections.Add(WorksheetPaneSelection.CreateDefault(PaneLocation.TopRight));
			var source = new WorksheetSelection();
			WorksheetPaneSelection first = WorksheetPaneSelection.CreateDefault();
			WorksheetPaneSelection second = WorksheetPaneSelection.CreateDefault();
			second.ActiveCell = new WorksheetCellAddress(4, 2);
			source.PaneSelections.Add(first);
			source.PaneSelections.Add(second);

			// Merging goes by pane location. The target's top-right selection stays, and of the
			// two top-left selections in the source, the one added last wins.
			target.InitializeFrom(source);

			Assert.Equal(2, target.PaneSelections.Count);
			Assert.Equal(new WorksheetCellAddress(4, 2), target.GetSelection(PaneLocation.TopLeft).ActiveCell);
			Assert.NotNull(target.GetSelection(PaneLocation.TopRight));
			// A location that neither list had stays empty.
			Assert.Null(target.GetSelection(PaneLocation.BottomLeft));
		}

		// Load options' defaults and the two open passwords clearing each other.
		[Fact]
		public void LoadOptionsDefaultsAndPasswords()
		{
			// A password passed to the constructor counts as an open password, and both flags
			// start true, also when a null secure password is given.
			var options = new WorkbookLoadOptions("secret");
			Assert.True(options.AutoResumeCalculations);
			Assert.True(options.IsDuplicateFormulaParsingOptimized);
			Assert.True(new WorkbookLoadOptions((SecureString)null).IsDuplicateFormulaParsingOptimized);
			Assert.True(options.HasOpenPassword);

			var secure = new SecureString();
			secure.AppendChar('x');
			// The plain and secure passwords clear each other, so only the one set last is kept.
			options.OpenPasswordSecure = secure;
			Assert.Null(options.OpenPassword);
			options.OpenPassword = "again";
			Assert.Null(options.OpenPasswordSecure);
			// The bytes are the password in UTF-16 little-endian, as Encoding.Unicode produces
			// them.
			Assert.Equal(System.Text.Encoding.Unicode.GetBytes("again"), options.GetOpenPasswordUnicode());

			options.OpenPassword = null;
			Assert.False(options.HasOpenPassword);
			// With no password, the bytes of a fixed fallback string are returned.
			Assert.Equal(System.Text.Encoding.Unicode.GetBytes("VelvetSweatshop"), options.GetOpenPasswordUnicode());
		}

		[Fact]
		public void LoadOptionsPackageFactoryResolution()
		{
			var options = new WorkbookLoadOptions();
			// With no factory set, a default PackageFactory is created and cached, so a second
			// read gives the same instance.
			IPackageFactory resolved = options.PackageFactoryResolved;
			Assert.IsType<PackageFactory>(resolved);
			Assert.Same(resolved, options.PackageFactoryResolved);

			var own = new PackageFactory();
			options.PackageFactory = own;
			Assert.Same(own, options.PackageFactoryResolved);
			options.PackageFactory = null;
			// Clearing the explicit factory falls back to another instance rather than keeping the
			// one just removed.
			Assert.NotSame(own, options.PackageFactoryResolved);
		}
	}
}
