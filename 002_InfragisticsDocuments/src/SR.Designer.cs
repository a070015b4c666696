using System;
using System.Resources;
using System.Reflection;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Provides access to string resources.
/// </summary>
[SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "Generated code doesn't dispose ResourceManagers because they might be still needed after the method executes.")]
internal sealed class SR
{
    private static SR loader;
	private ResourceManager[] resources;

    private SR() 
    {
		string resources = "Infragistics.Documents.Core.strings";
		string[] retValue = resources.Split(new Char[] { ';' });
		int count = 0;
		foreach (string resource in retValue)
		{
			if (resource != null && resource.Length > 0)
				count++;
		}
		this.resources = new ResourceManager[count];

        Assembly resourceAssembly = GetType().Assembly;

        int i = 0;
		foreach (string resource in retValue)
		{
			if (resource != null && resource.Length > 0)
				this.resources[i++] = new ResourceManager(resource, resourceAssembly);
		}
	}

    private static SR GetLoader() 
    {
		if (SR.loader == null) 
        {
			lock (typeof(SR)) 
            {
				if (SR.loader == null) 
                {
					SR.loader = new SR();
				}
			}
		}

        return SR.loader;
    }
	
    /// <summary>
    /// Returns the resource data from Fensarix.Documents.Core.v16.1.dll
    /// which is identified by name.
    /// </summary>
    [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.Globalization.CultureInfo.get_CurrentCulture", Justification = "The case here is when the culture parameter is null in which case we get the current/UI culture when the strings manager queries")]
    public static string GetString(string name)
    {
        return SR.GetString((CultureInfo)null, name);
    }

    /// <summary>
    /// Returns the resource data from Fensarix.Documents.Core.v16.1.dll (that has been passed through string.Format)
    /// which is identified by name, and formatted using the supplied parameters.
    /// </summary>
    public static string GetString(string name, params object[] args)
    {
        return SR.GetString((CultureInfo)null, name, args);
    }

    /// <summary>
    /// Returns the resource data from Fensarix.Documents.Core.v16.1.dll
    /// using the specified CultureInfo.
    /// </summary>
    public static string GetString(CultureInfo culture, string name)
    {
		return SR.GetString(culture, name, (object[])null);
    }

    /// <summary>
    /// Returns the resource data from Fensarix.Documents.Core.v16.1.dll (that has been passed through string.Format)
    /// using the supplied CultureInfo and parameters.
    ///
    /// This function will first look for optional customized strings in the registered <see cref="IResourceCustomizer"/>.
    /// </summary>
    /// <seealso cref="Resources.Customizer"/>
    public static string GetString(CultureInfo culture, string name, params object[] args)
    {
		return SR.GetStringHelper(true, culture, name, args);
    }

	private static string GetStringHelper(bool allowCustomizedStrings, CultureInfo culture, string name, params object[] args)
	{
		string resource = null;

		//Create this class extending from DocumentsCoreResourceCustomizerBase and give it an instance field of type IResourceCustomizer 
		//(this class relies on NOT specifically generated DocumentsCoreResourceCustomizerBase class to generate an actual customizer of this name)
		if (allowCustomizedStrings)
			resource = ResourceCustomizerLocator.Customizer.GetCustomizedString(name);

		if (resource == null)
		{
			SR sys = SR.GetLoader();
			if (sys == null)
				return string.Empty;

			resource = sys.GetString(name, culture);
			if (resource == null)
				resource = string.Empty;
		}

		if (args != null && args.Length > 0 && resource.Length>2)
		{
			try
			{
				resource = String.Format(null, resource, args);
			}
			catch
			{
			}
		}

		return resource;
	}

    private string GetString(string name, CultureInfo culture)
    {
		foreach (ResourceManager resources in this.resources)
		{
			string value = resources.GetString(name, culture);
			if (value != null)
				return value;
		}

		return null;
    }

	//--- Methods which get uncustomized strings

	/// <summary>
	/// Returns the Uncustomized resource data from Fensarix.Documents.Core.v16.1.dll
	/// which is identified by name.
	/// </summary>
	[SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.Globalization.CultureInfo.get_CurrentCulture", Justification = "The case here is when the culture parameter is null in which case we get the current/UI culture when the strings manager queries")]
	public static string GetUncustomizedString(string name)
	{
		return SR.GetUncustomizedString((CultureInfo)null, name);
	}

	/// <summary>
	/// Returns the Uncustomized resource data from Fensarix.Documents.Core.v16.1.dll (that has been passed through string.Format)
	/// which is identified by name, and formatted using the supplied parameters.
	/// </summary>
	public static string GetUncustomizedString(string name, params object[] args)
	{
		return SR.GetUncustomizedString((CultureInfo)null, name, args);
	}

	/// <summary>
	/// Returns the Uncustomized resource data from Fensarix.Documents.Core.v16.1.dll
	/// using the specified CultureInfo.
	/// </summary>
	public static string GetUncustomizedString(CultureInfo culture, string name)
	{
		return SR.GetUncustomizedString(culture, name, (object[])null);
	}

	/// <summary>
	/// Returns the Uncustomized resource data from Fensarix.Documents.Core.v16.1.dll (that has been passed through string.Format)
	/// using the supplied CultureInfo and parameters.
	/// </summary>
	public static string GetUncustomizedString(CultureInfo culture, string name, params object[] args)
	{
		return SR.GetStringHelper(false, culture, name, args);
	}

    //--- Methods which get objects ---
	public static object GetObject(string name)
	{
		return SR.GetObject((CultureInfo)null, name);
	}
	
	public static object GetObject(CultureInfo culture, string name)
	{
        SR sys = SR.GetLoader();
        if (sys == null)
			return null;

		return sys.GetObject(name, culture);
	}

	private object GetObject(string name, CultureInfo culture)
	{
		foreach ( ResourceManager resources in this.resources )
		{
			object value = resources.GetObject(name, culture);
			if (value != null)
				return value;
		}

		return null;
	}
}
