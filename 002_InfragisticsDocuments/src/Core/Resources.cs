using Infragistics.Shared;
using System.Diagnostics.CodeAnalysis;

//Create this class extending from DocumentsCoreResourceCustomizerBase and give it an instance field of type IResourceCustomizer 
//(this class relies on NOT specifically generated DocumentsCoreResourceCustomizerBase class to generate an actual customizer of this name)
internal static class ResourceCustomizerLocator
{
	internal static readonly Infragistics.Documents.Core.DocumentsCoreResourceCustomizer Customizer = new Infragistics.Documents.Core.DocumentsCoreResourceCustomizer();
}

namespace Infragistics.Documents.Core
{
	/// <summary>
	/// Contains the methods that access the Infragistics.Documents.Core.strings.resources
	/// resource.  
	/// </summary>
	/// <remarks>
	/// 	<para><b>ResourceFinder</b> provides methods to get string resources and object
	/// resources.</para>
    ///     <para>
    ///     String resources provide a wide range of support for parameterized messages and
    /// deal with all aspects of handling errors that might arise, such as incorrect user input.
    ///     </para>
    ///     <para>If object resources are not defined for a given component, it will return
    /// null.  Be aware that support for satellite assemblies requires object resources not to be
    /// dependent on a specific culture.</para>
	/// </remarks>
	public class Resources
	{
		/// <summary>
		/// Gets the Infragistics Document Core class library resource customizer for any resources that are customizable.
		/// </summary>
		public static DocumentsCoreResourceCustomizer Customizer
		{
			get { return ResourceCustomizerLocator.Customizer; }
		}



		/// <summary>
        /// Returns the specified resource string. 
		/// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification="Intentionally delegate parameter checking to SR.GetString.")]
		public static string GetString(string name, params object[] args)
		{
			return SR.GetString(name, args);
		}

		/// <summary>
        /// Returns the specified resource string.
		/// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Intentionally delegate parameter checking to SR.GetString.")]
		public static string GetString(string name)
		{
			return SR.GetString(name);
		}
		
		/// <summary>
        /// Returns the specified object resource as an object.  
		/// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Intentionally delegate parameter checking to SR.GetString.")]
		public static object GetObject(string name)
		{
			return SR.GetObject(name);
		}

    }
}
