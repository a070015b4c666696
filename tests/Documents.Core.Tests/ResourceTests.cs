/*
 * Checks Resources.GetString and the library-wide Customizer: a customized string replaces the
 * library's text, and also the default exception message, until it is reset. Format arguments are
 * applied, a string that is not a valid format is returned as is, and unknown names give an empty
 * string or null. Tests that set strings reset them in finally so later tests see library values.
 */
using Infragistics.Documents.Core;
using Xunit;

namespace Documents.Core.Tests
{
	// The customizer is shared by the whole library, so every test that changes it is in this class (run one at a time).
	public class ResourceTests
	{
		/// <summary>
		/// A library string that is also the default message of DocumentEncryptedException.
		/// </summary>
		private const string Name = "LE_DocumentEncryptedException_DefaultMessage";

		[Fact]
		public void ACustomizedStringReplacesTheLibrarysUntilItIsReset()
		{
			string original = Resources.GetString(Name);
			Assert.False(string.IsNullOrEmpty(original));
			Assert.Equal(original, new DocumentEncryptedException().Message);
			try
			{
				Resources.Customizer.SetCustomizedString(Name, "Locked.");
				Assert.Equal("Locked.", Resources.GetString(Name));
				Assert.Equal("Locked.", new DocumentEncryptedException().Message);
			}
			finally
			{
				Resources.Customizer.ResetCustomizedString(Name);
			}

			Assert.Equal(original, Resources.GetString(Name));
			// A message given explicitly is used as is, not looked up.
			Assert.Equal("mine", new DocumentEncryptedException("mine").Message);
		}

		[Fact]
		public void ArgumentsAreFormattedInAndABrokenFormatIsKept()
		{
			try
			{
				Resources.Customizer.SetCustomizedString("T_Format", "Part {0} of {1}");
				Resources.Customizer.SetCustomizedString("T_Broken", "Part {x}");
				Assert.Equal("Part 1 of 2", Resources.GetString("T_Format", 1, 2));
				// Without arguments the text comes back unformatted, braces kept.
				Assert.Equal("Part {0} of {1}", Resources.GetString("T_Format"));
				Assert.Equal("Part {x}", Resources.GetString("T_Broken", 1));
			}
			finally
			{
				// Clears both strings set above, whether or not the asserts passed.
				Resources.Customizer.ResetAllCustomizedStrings();
			}
		}

		[Fact]
		public void UnknownNamesGiveAnEmptyStringAndNoObject()
		{
			Assert.Equal(string.Empty, Resources.GetString("T_NoSuchName"));
			Assert.Null(Resources.GetObject("T_NoSuchName"));
			Assert.Null(Resources.Customizer.GetCustomizedString("T_NoSuchName"));
		}
	}
}
