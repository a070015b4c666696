/*
 * Checks how the library's messages can be replaced at run time, and that every message name its
 * sources ask for exists in the embedded string tables. The first test works on the shared
 * Resources.Customizer and resets its string in a finally block, so a failed assertion cannot
 * leave the replaced message behind for other tests. The second test uses a customizer instance of
 * its own.
 */
using System;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;
using Infragistics.Documents.Excel;
using Xunit;

namespace Documents.Excel.Tests
{
	public class ResourceTests
	{
		private const string ImageMessageName = "LE_ArgumentNullException_Image";

		private static string ImageMessage()
		{
			// Returns the message of the exception that a WorksheetImage with a null image throws;
			// the test below changes it through ImageMessageName.
			return Assert.Throws<ArgumentNullException>(() => new WorksheetImage(null)).Message;
		}

		// A message of the library before and after its name is customized.
		[Fact]
		public void CustomizedMessageReplacesTheEmbeddedOne()
		{
			ExcelResourceCustomizer customizer = Infragistics.Documents.Excel.Resources.Customizer;
			Assert.StartsWith("The image cannot be null.", ImageMessage());

			customizer.SetCustomizedString(ImageMessageName, "Bitte ein Bild angeben.");
			try
			{
				Assert.StartsWith("Bitte ein Bild angeben.", ImageMessage());
				Assert.Equal("Bitte ein Bild angeben.", customizer.GetCustomizedString(ImageMessageName));
			}
			finally
			{
				customizer.ResetCustomizedString(ImageMessageName);
			}

			Assert.Null(customizer.GetCustomizedString(ImageMessageName));
			Assert.StartsWith("The image cannot be null.", ImageMessage());
		}

		[Fact]
		public void ResettingAllCustomizedStrings()
		{
			var customizer = new ExcelResourceCustomizer();
			// Resetting when nothing is set does not throw, and a second Set for the same name
			// replaces the first value.
			customizer.ResetAllCustomizedStrings();
			customizer.SetCustomizedString("A", "x");
			customizer.SetCustomizedString("A", "y");
			Assert.Equal("y", customizer.GetCustomizedString("A"));

			customizer.ResetAllCustomizedStrings();
			Assert.Null(customizer.GetCustomizedString("A"));
			Assert.Throws<ArgumentNullException>(() => customizer.GetCustomizedString(null));
		}

		// Every message name the library's files ask for is in one of the two embedded string tables.
		[Fact]
		public void EveryMessageNameExists()
		{
			string directory = AppDomain.CurrentDomain.BaseDirectory;
			// Walks up from the test output folder until it finds a folder that holds the
			// library's source folder. At the file system root GetDirectoryName returns null, and
			// then the NotNull assertion fails.
			while (directory != null && !Directory.Exists(Path.Combine(directory, "001_InfragisticsDocumentsExcel")))
				directory = Path.GetDirectoryName(directory);
			Assert.NotNull(directory);

			var assembly = typeof(ExcelResourceCustomizer).Assembly;
			var tables = new[] { "Infragistics.Documents.Excel.strings", "Infragistics.Documents.Excel.strings.CalcEngine" }
				.Select(name => new ResourceManager(name, assembly)).ToArray();

			var sources = new[] { "001_InfragisticsDocumentsExcel/src", "stubs/DocumentsExcel" }
				.SelectMany(folder => Directory.GetFiles(Path.Combine(directory, folder), "*.cs", SearchOption.AllDirectories));
			// Captures the quoted name that is passed first to GetString or assigned to
			// resourceName.
			var pattern = new Regex("(?:GetString\\(\\s*|resourceName = )\"([A-Za-z0-9_]+)\"");
			var names = sources.SelectMany(file => pattern.Matches(File.ReadAllText(file)).Cast<Match>().Select(m => m.Groups[1].Value)).Distinct().ToList();

			// Guards against a pattern that matches nothing, which would let the check below pass
			// without testing anything.
			Assert.NotEmpty(names);
			// ResourceManager.GetString returns null for a name that is not in its table, so a
			// name counts as missing only when both tables lack it.
			var missing = names.Where(name => tables.All(table => table.GetString(name) == null)).ToList();
			Assert.Empty(missing);
		}
	}
}
