/*
 * Keeps an optional map from a string name to replacement text. Setting text stores it, while
 * setting null or resetting removes the entry. Getting a name with no stored text returns null.
 * The dictionary is created only on first use through the private property.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices; 


namespace Infragistics.Documents.Excel
{
	[ComVisibleAttribute(false)]
	public sealed class ExcelResourceCustomizer
	{
		#region Fields
		private Dictionary<string, string> customizedStrings;
		#endregion //Fields

		#region Properties
		#region Private Properties
		#region CustomizedStrings
		private Dictionary<string, string> CustomizedStrings
		{
			get
			{
				if (this.customizedStrings == null)
					this.customizedStrings = new Dictionary<string, string>();

				return this.customizedStrings;
			}
		}
		#endregion //CustomizedStrings
		#endregion //Private Properties
		#endregion //Properties 

		#region Methods
		#region Public Methods
		#region GetCustomizedString
		public string GetCustomizedString(string name)
		{
			// Checks the key first because the indexer throws for a name that is absent.
			if (this.CustomizedStrings.ContainsKey(name))
				return this.CustomizedStrings[name];

			return null;
		}
		#endregion //GetCustomizedString

		#region ResetAllCustomizedStrings
		public void ResetAllCustomizedStrings()
		{
			// Reads the field rather than the property, so a reset before any use does not create
			// the dictionary.
			if (this.customizedStrings != null)
				this.customizedStrings.Clear();
		}
		#endregion //ResetAllCustomizedStrings

		#region ResetCustomizedString
		public void ResetCustomizedString(string name)
		{
			this.SetCustomizedString(name, null);
		}
		#endregion //ResetCustomizedString

		#region SetCustomizedString
		public void SetCustomizedString(string name, string customizedText)
		{
			// Removing first lets a set replace existing text, because Add throws on a duplicate
			// key.
			if (this.CustomizedStrings.ContainsKey(name))
				this.CustomizedStrings.Remove(name);

			// by convention we dont store the text by default
			if (customizedText != null)
				this.CustomizedStrings.Add(name, customizedText);
		} 
		#endregion //SetCustomizedString
		#endregion //Public Methods
		#endregion //Methods
	}
}
