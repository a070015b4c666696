using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Infragistics.Documents.Core
{
	/// <summary>
	/// Replaces resource strings of the Documents Core library by strings of your own.
	/// </summary>
	[ComVisibleAttribute(false)]
	public sealed class DocumentsCoreResourceCustomizer
	{
		#region Fields
		private readonly Dictionary<string, string> customizedStrings = new Dictionary<string, string>();
		#endregion //Fields

		#region Methods
		#region GetCustomizedString
		/// <summary>
		/// Returns the string set for the resource name, or null if it is not customized.
		/// </summary>
		public string GetCustomizedString(string name)
		{
			string text;
			this.customizedStrings.TryGetValue(name, out text);
			return text;
		}
		#endregion //GetCustomizedString

		#region ResetAllCustomizedStrings
		/// <summary>
		/// Removes every string set.
		/// </summary>
		public void ResetAllCustomizedStrings()
		{
			this.customizedStrings.Clear();
		}
		#endregion //ResetAllCustomizedStrings

		#region ResetCustomizedString
		/// <summary>
		/// Removes the string set for the resource name.
		/// </summary>
		public void ResetCustomizedString(string name)
		{
			this.SetCustomizedString(name, null);
		}
		#endregion //ResetCustomizedString

		#region SetCustomizedString
		/// <summary>
		/// Sets the string used for the resource name in place of the library's; null removes it.
		/// </summary>
		public void SetCustomizedString(string name, string customizedText)
		{
			if (customizedText == null)
				this.customizedStrings.Remove(name);
			else
				this.customizedStrings[name] = customizedText;
		}
		#endregion //SetCustomizedString
		#endregion //Methods
	}
}
